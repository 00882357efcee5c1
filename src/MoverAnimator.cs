/*
 * Animates an object in local space each frame in three separate ways: it moves along a looped
 * list of waypoints with a duration and a pause for each leg, it grows or shrinks its scale, and
 * it swings its rotation around its starting angles. Scaling can be tied to an activation area so
 * the object appears only while the player is inside, and movement can wait until the grow has
 * finished. Leg starts can play clips, either on the local audio source or through the game
 * controller.
 */
using UnityEngine;

public class MoverAnimator : MonoBehaviour {
	GameController gc;
	float rotation;
	Vector3 currentRotation;
	Renderer ren;
	public bool swingRotate;
	Vector3 swingOrigRotation;
	[Header("Swing Rotate Animation")]
	public float rotationSpeed = 0.5f;
	public float angleX = 20, speedX = 0.5f, angleY = 30, speedY = 0.5f, angleZ = 10, speedZ = 0.5f;
	[Header("Scaling Animation")]
	public bool animateWithScale = true;
	public Vector3 startScale = new Vector3(0.01f, 0.01f, 0.01f);
	public Vector3 endScale = new Vector3(1, 1, 1);
	float animateScale;
	public float scaleTimeGrow = 1.0f;
	public float scaleTimeShrink = 1.0f;
	float startScaleTime = 0.2f;
	[Header("Movement Animation")]
	public bool moveFromPlaceToPlace = false;
	/// <summary>
	/// 0 picks the next leg, 1 interpolates along it and 2 waits at its end; more than one of these
	/// can run in the same frame.
	/// </summary>
	int moveState = 0;
	/// <summary>
	/// Starting at -1 and 0 makes the first leg run from waypoint 0 to 1, so three waypoints give
	/// 0→1, 1→2, 2→0 and then repeat.
	/// </summary>
	int moveFrom = -1, moveTo = 0;
	public Vector3[] movementList;
	/// <summary>
	/// Per waypoint: x is the duration in seconds of the leg leaving it, and y is the pause in
	/// seconds after arriving at it, where -1 stops movement for good.
	/// </summary>
	public Vector2[] SpeedAndPause;
	Vector3 movingTo, movingFrom;
	float moveTimeTotal;
	public bool moveAfterScale = false;
	public bool playClip1OnMove1 = false, stopPlayingClipEndOfMove1 = false;
	public bool playClip2OnMove2 = false, stopPlayingClipEndOfMove2 = false;
	int moveCount = 0;
	bool stopMoving;

	[Header("Audio Clips (need Audio Source component)")]
	AudioSource audioSource;
	public AudioClip clip1;
	public AudioClip clip2;
	public float clip1Volume = 1.0f, clip2Volume = 1.0f; 

	[Header("Link Animation to GO Area")]
	public GameObject activationAreaGO;
	public bool useWithMovementAnimation = false;
	public bool useWithScalingAnimation = true;
	ActivationArea activationArea;

	// Use this for initialization
	void Awake () {
		gc = GameObject.FindWithTag ("GameController").GetComponent<GameController>();
		swingOrigRotation = transform.localEulerAngles;
		// Legs index SpeedAndPause by waypoint, so movement needs at least two waypoints and a
		// speed/pause entry for each one.
		if (movementList.Length <= 1 ) moveFromPlaceToPlace = false;
		if (movementList.Length > SpeedAndPause.Length) {
			// prevent incorrect array lengths
			moveFromPlaceToPlace = false;
		}
		audioSource = GetComponent <AudioSource>();

		// With an activation area the object starts hidden at zero scale and grows only once the
		// player enters.
		if (activationAreaGO != null) {
			activationArea = activationAreaGO.GetComponent<ActivationArea> ();
			ren = GetComponent<Renderer>();
			transform.localScale = Vector3.zero;
			animateScale = 0.0f;
			DisableRendererAndChildren ();
		}
	}

	void Update () {
		// Once set, by StopMoving or a -1 pause, this also freezes scaling and swinging.
		if (stopMoving) return;
		// Movement runs when place-to-place is on (Awake turns it off for too few waypoints): at once,
		// or when it waits for scale, once scaling is off or the scale animation has reached exactly 1.
		if ((moveFromPlaceToPlace && !moveAfterScale) || (moveFromPlaceToPlace && moveAfterScale && !animateWithScale) || (moveFromPlaceToPlace && moveAfterScale && animateWithScale && animateScale == 1.0f) ) {
			if (moveState == 0) { // starting point
				moveFrom++; moveTo++;
				if (moveFrom >= movementList.Length) moveFrom = 0;
				if (moveTo >= movementList.Length) moveTo = 0;
				movingFrom = movementList[moveFrom];
				movingTo = movementList[moveTo];
				moveState = 1;
				moveTimeTotal = 0;
				if (playClip1OnMove1 && playClip2OnMove2) {
					// With both clip flags set, even legs play clip1 and odd legs play clip2
					// through the game controller; with one flag, the branch below plays its clip so.
					if (((moveCount & 1) == 0)) {
						gc.PlayOneShot (clip1, clip1Volume);
					} else {
						gc.PlayOneShot (clip2, clip2Volume);
					}
					moveCount++;
				} else {
					if (playClip1OnMove1 && ((moveCount & 1) == 0)) {
						audioSource.volume = clip1Volume;
						audioSource.PlayOneShot (clip1);
					}
					if (playClip2OnMove2 && ((moveCount & 1) == 1)) {
						audioSource.volume = clip2Volume;
						audioSource.PlayOneShot (clip2);
					}
					moveCount++;
				}
			}
			if (moveState == 1) { // moving
				// With x = 2 and a 0.02 s frame, progress rises by 0.01, so the leg takes 2
				// seconds; clamping to exactly 1 is what the end-of-move test relies on.
				moveTimeTotal += Time.deltaTime / SpeedAndPause[moveFrom].x;
				if (moveTimeTotal >= 1.0f) moveTimeTotal = 1;
				transform.localPosition = Vector3.Lerp(movingFrom, movingTo, moveTimeTotal);
				if (moveTimeTotal == 1) { // end of move 
					if (playClip1OnMove1 || playClip2OnMove2) {
						// moveCount was incremented when this leg started, so an odd count here
						// means the leg just finished was an even, clip1 leg.
						if (stopPlayingClipEndOfMove1 && ((moveCount & 1) == 1)) {
							audioSource.Stop ();
						}
						if (stopPlayingClipEndOfMove2 && ((moveCount & 1) == 0)) {
							audioSource.Stop ();
						}
					} else {
						if (stopPlayingClipEndOfMove1) {
							audioSource.Stop ();
						}
					}
					moveState = 2;
					if (SpeedAndPause [moveTo].y == -1) {
						stopMoving = true;
					}
					moveTimeTotal = 0;
				}
			}
			if (moveState == 2) { // pause
				moveTimeTotal += Time.deltaTime;
				if (moveTimeTotal > SpeedAndPause[moveTo].y) {
					moveState = 0;
					moveTimeTotal = 0;
				}
			}
		}
		if (animateWithScale) {
			bool animateOne = true;
			if (activationArea != null) {
				if (useWithScalingAnimation) {
					// With no area, or with the area link off, the object always grows.
					if (!activationArea.playerInside) animateOne = false;
				}
			}
			if (animateOne) {  // animate in
				if (animateScale != 1.0f) {
					// Leaving zero shows again what Awake or the shrink hid.
					if (animateScale == 0) {
						EnableRendererAndChildren ();
					}
					animateScale += Time.deltaTime / scaleTimeGrow;
					// The exact 1 stops further growth and lets movement that waits for scale
					// begin.
					if (animateScale >= 1.0f) animateScale = 1;
					transform.localScale = Vector3.Lerp (startScale, endScale, animateScale);
				}
			} else {
				if (animateScale != 0.0f) {  // animate out
					animateScale -= Time.deltaTime / scaleTimeShrink;
					// At the bottom the scale keeps its last interpolated value and the object is
					// hidden instead.
					if (animateScale < 0.0f) {
						animateScale = 0.0f;
						DisableRendererAndChildren ();
					} else {
						transform.localScale = Vector3.Lerp (startScale, endScale, animateScale);
					}
				}
			}
		}
		if (swingRotate) {
			// Offsets are in degrees from the rotation taken in Awake, with speeds in radians per
			// second of game time; X and Z use cosine, so they start at full amplitude.
			transform.localEulerAngles = new Vector3(swingOrigRotation.x + angleX * Mathf.Cos(speedX * Time.time), swingOrigRotation.y + angleY * Mathf.Sin(speedY * Time.time), swingOrigRotation.z + angleZ * Mathf.Cos(speedZ * Time.time));
		}
	}

	public void StopMoving() {
		stopMoving = true;
	}

	/// <summary>
	/// Only direct children are switched, and the renderer only when Awake fetched it, which
	/// happens only with an activation area.
	/// </summary>
	void DisableRendererAndChildren() {
		if (ren != null) {
			ren.enabled = false;
		}
		foreach (Transform ch in transform) {
			ch.gameObject.SetActive (false);
		}
	}

	void EnableRendererAndChildren() {
		if (ren != null) {
			ren.enabled = true;
		}
		foreach (Transform ch in transform) {
			ch.gameObject.SetActive (true);
		}
	}
}
