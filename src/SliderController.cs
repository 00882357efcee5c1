/*
 * Drives a horizontal slider whose knob child sits at a local x derived from value. Update
 * repositions the knob whenever value changes. While the left mouse button is held, it raycasts
 * from the GameController's GUI camera to turn a click on the bar's box colliders into a new
 * value. Left and Right step the value for key navigation, and valueChanged is raised on changes
 * but never cleared by this class.
 */
using UnityEngine;

public class SliderController : MonoBehaviour {

	[ReadOnly]
	private float minValue;
	[ReadOnly]
	private float maxValue = 1.0f;
	
	[HideInInspector]
	public bool valueChanged;

	private GameController gc;
	private GameObject knobGO;
	private float pointSize;
	private float stepSize;
	public float value = 1.0f;
	/// <summary>
	/// Starts outside the default 0..1 range, so the first Update positions the knob.
	/// </summary>
	private float oldValue = -99.0f;

	private float range;
	public float sliderSteps = 16;

	public float slideAnimSpeed = 0.5f;
	public float startGapOffset = 0.02f;

	Vector2 mousePosDragStart;

	Renderer  rend;

	void Awake () {
		gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		knobGO = transform.FindChild("SliderKnob").gameObject;
		rend = GetComponent<Renderer> ();
	}

	void Update () {

		if (value != oldValue) {
			UpdatePosition ();
			oldValue = value;
			valueChanged = true;
		}

		if (Input.GetMouseButton (0)) {
			Vector2 mousePos = (Vector2)Input.mousePosition;

			// Clicks do nothing until the GameController has a GUI camera.
			if (gc.cameraGUI != null) {
				Ray ray = gc.cameraGUI.ScreenPointToRay (mousePos);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 1000.0f)) { // massive arbitrary distance
					if (hit.collider.gameObject == knobGO || hit.collider.gameObject == gameObject) {

						// The hit is matched against this slider's box colliders, so the value
						// comes from that collider's centre rather than the exact hit point.
						BoxCollider[] col = GetComponentsInChildren<BoxCollider> ();
						foreach (BoxCollider bc in col) {
							if (bc == hit.collider) {
								BarClickedCollider (bc.center.x);
							}
						}

						mouseDownSlideKnob = true;

					}
				}
			}
		} else {
			mouseDownSlideKnob = false;
		}
	}


	bool mouseDownSlideKnob = false;


	/// <summary>
	/// Also sets stepSize, so Left and Right move by 0 until this has run once. value is snapped
	/// down to a multiple of 0.05, with anything under 0.05 becoming 0 and over 0.95 becoming 1;
	/// 0.37 becomes 0.35 and the knob sits at x = 0.02 + (0.35 - 0.5) = -0.13.
	/// </summary>
	void UpdatePosition() {
		
		Vector3 pos = knobGO.transform.localPosition;
		float fullWidth = 0.0f;

		fullWidth = rend.bounds.size.x - startGapOffset;

		range = maxValue - minValue;
		
		stepSize = range / sliderSteps;
		pointSize = fullWidth / sliderSteps;

		int n = (int)(value / 0.05f);
		value = n * 0.05f;
		if (value < 0.05) {
			value = 0f;
		}
		if (value > 0.95) {
			value = 1f;
		}

		pos.x = (startGapOffset + (value - 0.5f));

		knobGO.transform.localPosition = pos;
	}

	/// <summary>
	/// Maps a collider's local centre x to a value by shifting by 0.45 and scaling by 1.1, taking
	/// anything above 0.9 as 1; a centre of 0 gives 0.495, which SetPosition then clamps to the
	/// min/max range.
	/// </summary>
	public void BarClickedCollider(float xPos) {
		
		xPos += 0.45f;
		xPos *= 1.1f;
		if (xPos > 0.9f) {
			xPos = 1.0f;
		}

		SetPosition (xPos);
	}

	/// <summary>
	/// Converts the mouse x to a fraction of the bar's on-screen width, measured from its projected
	/// centre, and snaps the outer 2% at each end to 0 or 1; a click 25 pixels from the left of a
	/// 100 pixel bar gives 0.25.
	/// </summary>
	public void BarClicked(Vector2 mousePos){
		Vector3 screenPos = gc.cameraGUI.WorldToScreenPoint(transform.position);

		mousePosDragStart = mousePos;

		float barWidth = gc.cameraGUI.WorldToScreenPoint(rend.bounds.max).x - gc.cameraGUI.WorldToScreenPoint(rend.bounds.min).x;

		float barLeft = screenPos.x - barWidth / 2.0f;

		float pos = Input.mousePosition.x;

		float relativeClickPos = pos - barLeft;

		float posPercentage = relativeClickPos / barWidth;

		if (posPercentage > 0.98) {
			posPercentage = 1f;
		}

		if (posPercentage < 0.02) {
			posPercentage = 0f;
		}

		SetPosition (posPercentage);
	}

	public void SetPosition(float pos) {
		value = pos;
		if (value < minValue) {
			value = minValue;
		}
		if (value > maxValue) {
			value = maxValue;
		}
	}

	public void SetMinMax(float min, float max) {
		minValue = min;
		maxValue = max;
		if (value < minValue) {
			value = minValue;
		}
		if (value > maxValue) {
			value = maxValue;
		}
	}

	public float GetPosition() {
		return value;
	}

	/// <summary>
	/// Steps by stepSize and clamps to maxValue; returns false when already at the maximum.
	/// </summary>
	public bool Right() {

		bool bMoved = false;

		if (value < maxValue) {
			value += stepSize;
			bMoved = true;
			valueChanged = true;
		}
		if (value > maxValue) {
			value = maxValue;
		}

		return bMoved;
	}

	/// <summary>
	/// Example: from 1 with 16 steps over 0..1, one step gives 0.9375, which the next
	/// UpdatePosition snaps to 0.9.
	/// </summary>
	public bool Left() {

		bool bMoved = false;

		if (value > minValue) {
			value -= stepSize;
			bMoved = true;
			valueChanged = true;
		}
		if (value < minValue) {
			value = minValue;
		}

		return bMoved;
	}

	/// <summary>
	/// Any collider entering the trigger marks the value as changed without altering it.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		valueChanged = true;
	}

}
