using UnityEngine;

public class TurnOffOnLowFPS : MonoBehaviour {

	// This script will turn ON/OFF all children objects that I put into it

	private QualityController2 qc;

	private float lowFPSOff = 24.0f;				// below this turn off
	private float highFPSOn = 45.0f;				// above this turn on

	private static int CHECKS_TOMAKE = 5;

	private bool on = true;

	private float delayNextCheck = 2.0f;		// don't do anything at begining
	private bool firstCheck = true;

	private int checkCount = CHECKS_TOMAKE;
	void Awake() {
		GameObject obj = GameObject.FindWithTag ("Persistant").gameObject;
		GameObject qcObj = obj.transform.FindChild ("QualityController").gameObject;
		qc = qcObj.transform.GetComponent<QualityController2> ();

		

	}

	/// <summary>
	/// Hysteresis: children turn off after five low readings below 24 fps and back on after five
	/// readings above 45, so values between leave the state unchanged.
	/// </summary>
	void Update() {
		
		if (delayNextCheck != 0.0f) {
			
			delayNextCheck -= Time.deltaTime;
			if (delayNextCheck < 0.0f) { delayNextCheck = 0.0f; }
			return;
		}

		if (on == true && qc.fpsTenReady == true) {
			
			if (qc.fpsTen < lowFPSOff) {
				checkCount--;
				// Readings are spaced half a second apart, so five low readings take about two and
				// a half seconds.
				delayNextCheck = 0.5f;
				if (checkCount == 0) {
					on = false;
					SetChildrenActive (false);
					delayNextCheck = 2.0f;
					checkCount = CHECKS_TOMAKE;
				} 
			} else {
				checkCount = CHECKS_TOMAKE;
			}
				
		} else if (qc.fpsTen > highFPSOn) {
			checkCount--;
			if (checkCount == 0) {
				on = true;
				SetChildrenActive (true);
				delayNextCheck = 2.0f;
				checkCount =  CHECKS_TOMAKE;
			} 
		} else {
			checkCount = CHECKS_TOMAKE;			
		}
		// Every evaluated frame ends with at least a half-second wait; a switch keeps its two-second
		// wait.
		if (delayNextCheck == 0.0f) delayNextCheck = 0.5f;
	}

	void SetChildrenActive(bool active) {
		foreach (Transform child in gameObject.transform)
		{
			child.gameObject.SetActive(active);
			
		}
	}
}
