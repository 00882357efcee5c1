using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only copies the GameController's control mode into the slider once, at Start.
/// </summary>
public class SetControlsSlider : MonoBehaviour {

    Slider slider;
    GameController gc;

	// Use this for initialization
	void Start () {
        slider = GetComponent<Slider>();
        
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        slider.value = gc.inputControlsMode;

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
