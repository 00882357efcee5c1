using UnityEngine;

public class buttonpresser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Called with every frame previous to the object being updated.
	void Update () {
	
	}

	/// <summary>
	/// Logs each trigger entry from any collider. Start and Update do nothing.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		Debug.Log("Hit");
	}

}
