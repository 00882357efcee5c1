using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {
	/// <summary>
	/// Entries are addressed by the LTID values.
	/// </summary>
	public static string[] texts = {
		"Easy",
		"Hard",
		"Buy",
		"Unavailable",
	};

	public enum LTID {
		EASY = 0,
		HARD = 1,
	};
	
	void Start() {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
