/*
 * Moves a spawned copy of a prefab in a straight line over about half a second. Init creates the
 * copy under the given parent and sets the two endpoints. Each frame, Update adds deltaTime / 0.5
 * to animTime and lerps the copy's position until animTime reaches 1.
 */
using UnityEngine;

public class DotsAddAnimation : MonoBehaviour {
    public Vector3 fromAnimPos;
    public Vector3 toAnimPos;
    public float animTime;
    public GameObject dotGO;

    float speedSeconds = 0.5f;

    public void Init(Vector3 from, Vector3 to, GameObject prefab, GameObject parent)
    {
        from = new Vector3(0f, 0f, 0f);
        to = new Vector3(-Screen.width / 2, Screen.height / 2, 0f);

        fromAnimPos = from;
        toAnimPos = to;

        dotGO = Instantiate<GameObject>(prefab);
        dotGO.transform.parent = parent.transform;
        dotGO.SetActive(true);
    }

    void Update()
    {
        if (dotGO != null && animTime < 1f)
        {
            animTime += Time.deltaTime / speedSeconds;
            dotGO.transform.position = Vector3.Lerp(fromAnimPos, toAnimPos, animTime);
        }
    }
}
