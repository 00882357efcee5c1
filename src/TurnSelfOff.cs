using UnityEngine;

/// <summary>
/// Deactivates its own object as soon as it starts.
/// </summary>
public class TurnSelfOff : MonoBehaviour {

	// This is a hack as using the Particle Emitter sucks. The auto level import breaks it :( lame....

	void Start () {
		// turn self off
		this.gameObject.SetActive (false);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
