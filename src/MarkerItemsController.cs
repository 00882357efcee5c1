/*
 * Places one item at each marker object in the scene. Awake chooses the item prefab, falling back
 * to JumpUpArrow under the GameController's MapItems. It chooses the marker the same way, falling
 * back to the first child, and then pools one item per active marker. Start gathers and hides
 * those markers and spawns an item at each, copying the marker's local position and scale. Each
 * item also receives regenerateTime through SendMessage. OnDestroy destroys the spawned items.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkerItemsController : MonoBehaviour {
	private GameController gc;
    public GameObject ItemMarker;
    public GameObject ItemPrefab;
	[HideInInspector]
    public List<GameObject> markerGOs;
    public List<GameObject> activeMarkerGOs;

    public float regenerateTime;
	
	
	void Awake () {

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController>(); 
        if (ItemPrefab == null)
            ItemPrefab = gc.itemEditsGO.transform.Find("MapItems").gameObject.transform.Find("JumpUpArrow").gameObject;

        if (ItemMarker == null)
            ItemMarker = transform.GetChild(0).gameObject;

        if (ItemMarker == null || ItemPrefab == null)
            Application.Quit();

        ItemPrefab.CreatePool(CountMarkers());
	}
    void Start() {
        DeactivateAreaMarkers();

        GenerateItems();

    }


    void GenerateItems() {
        foreach (GameObject markerGO in markerGOs)
        {
            GameObject newItemGO = ItemPrefab.Spawn(markerGO.transform.localPosition, ItemPrefab.transform.localRotation);
            activeMarkerGOs.Add(newItemGO);

            // The item is parented here and then given the marker's local position, so the
            // marker's offset from its own parent is reused relative to this object.
            newItemGO.transform.SetParent(gameObject.transform, true);
            Vector3 pos = markerGO.transform.localPosition;
            newItemGO.transform.localPosition = pos;

            newItemGO.transform.localScale = markerGO.transform.localScale;

            newItemGO.SendMessage("ControllerSetParameters", regenerateTime);
        }
    }
    void DeactivateAreaMarkers () {
        // Matches by name prefix over every loaded GameObject, not just children, and only active
        // ones. Awake counts with the same test before anything is hidden here.
        foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            if (go.name.StartsWith(ItemMarker.name) && go.active)
            {
                markerGOs.Add(go);
                go.SetActive(false);
            }
        }
    }
    int CountMarkers()
    {
        int ret = 0;
        foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            if (go.name.StartsWith(ItemMarker.name) && go.active)
            {
                ret++;
            }
        }
        return ret;
    }


    protected virtual void OnDestroy()
    {
        foreach(GameObject go in activeMarkerGOs)
        {
            Destroy(go);
        }
    }
}
