/*
 * On Start it finds the scene's GameController and shows the icon sprite on this object's Image.
 * Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class InGameItemButton : MonoBehaviour {

	GameController gc;
	public Sprite icon;
	public Sprite iconIfJoypad;
	Image image;

	// Use this for initialization
	void Start () {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		image = GetComponent<Image>();
		image.sprite = icon;

	}
	
	void Update () {
	}
}
