/*
 * Runs a four-stage steering tutorial for a remote and a game controller. Each frame, Update
 * animates a thumb icon between the four arrow anchors on the tutorial canvas, steers the snake to
 * match, and moves to the next stage on each debounced button press. SetState must be called
 * first, because it looks up the snake, input and canvas objects that Update and the animation
 * methods use; until then state stays -1 and nothing runs. The three animation methods share
 * pointAt, udlrState and moveTime as one small cycle: pick the next path, play the move, then
 * pause. After stage 3 the snake can hit its tail again and the game controller starts the real
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class TutorialtvOS : MonoBehaviour {

	private GameController gc;
	private SnakeHead snakeHead;
	private DORBENOInput gmtinput;
	private QualityController2 qualityController;

	private GameObject tutorialGUIGO;
	private GameObject[] pointer90 = new GameObject[4];
	private GameObject[] pointer180 = new GameObject[2];
	private GameObject thumbGO, arrowDownGO, arrowUpGO, arrowLeftGO, arrowRightGO;
	private GameObject arrowDownGOPoint, arrowUpGOPoint, arrowLeftGOPoint, arrowRightGOPoint;
	/// <summary>
	/// A value of -1 means SetState has not run yet, and any value outside 0–3 leaves Update idle.
	/// </summary>
	private int state = -1;  // 0-3 are the tutorial steps
	/// <summary>
	/// These are the ends of the current thumb move, taken from two arrow anchors plus a fixed
	/// offset while udlrState is 0.
	/// </summary>
	private Vector3 pointFrom, pointTo;   // stage for the direction arrows are going
	/// <summary>
	/// This is the index of the next path to animate. It is advanced as soon as a path is chosen,
	/// so while a move plays it already names the following path, and the direction switches read
	/// that value. Its range is 0–3 for the 90-degree and controller stages and 0–7 for the
	/// 180-degree stage.
	/// </summary>
	private int pointAt;	// shows the angle to turn to
	/// <summary>
	/// 0 picks the next path, 1 plays the move and 2 plays the pause; each animation method checks
	/// these in order on every frame.
	/// </summary>
	private int udlrState;
	/// <summary>
	/// Seconds elapsed in the current move or pause; it is reset to 0 at each step change.
	/// </summary>
	private float moveTime;
	/// <summary>
	/// Seconds left before GetButtonPress looks at input again; 0 means no delay.
	/// </summary>
	private float delayInput;
	/// <summary>
	/// Stays true until a frame sees no fire, play/pause or OK input, so a press held over from the
	/// last stage does not count again.
	/// </summary>
	private bool waitForButtonRelease=true;

	// Tutorial text
	public void initTexts(){

		// initTexts looks up the controller itself, so it does not depend on SetState having run.
		gc = GameObject.FindWithTag("GameController").GetComponent <GameController> ();
		GameObject tutorialGUIGO = gc.tutorialGUI;

		// Each label gets localized text by key; SetState, not this method, decides which labels
		// are visible.
		tutorialGUIGO.transform.Find ("label-Message1").gameObject.GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Tutorial_AppleTV1");
		tutorialGUIGO.transform.Find ("label-Message2").gameObject.GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Tutorial_AppleTV2");
		tutorialGUIGO.transform.Find ("label-Message3").gameObject.GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Tutorial_AppleTV3");
		tutorialGUIGO.transform.Find ("label-Message4").gameObject.GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Tutorial_AppleTV4");
		tutorialGUIGO.transform.Find ("OKButton/label").gameObject.GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Confirm_OK");

	}
		
	void Update () {

		// Stages 0–2 each animate and move to the next stage on a press; only a press in stage 3
		// ends the tutorial.
		switch (state) {

		  case 0:   DoUpDownLeftRight ();
						if (GetButtonPress()) {
					   	gc.PlayButtonClickSound ();
						SetState (1);
					}
			break;

		  case 1:   DoUpDownLeftRight ();
						if (GetButtonPress()) {
					   	gc.PlayButtonClickSound ();
					   	SetState (2);
						}
			break;

		  case 2:   DoUpDownLeftRight ();
						if (GetButtonPress()) {
					   	gc.PlayButtonClickSound ();
					   	SetState (3);
						}
			break;

		  case 3:   DoUpDownLeftRight ();
					if (GetButtonPress()) {
					   gc.PlayButtonClickSound ();
					   // Turns tail collisions back on, since DoUpDownLeftRight switches them off
					   // on every tutorial frame.
					   snakeHead.cheatsCantHitTail = false;
					   gc.EndTutorialStartGame ();
					}
			break;

		  default:   
			break;
		}
	}

	private bool GetButtonPress() {

		// After an accepted press, input is held off for 0.1 s, counted down by frame time and
		// clamped at zero; at 60 fps that is about six frames returning false.
		if (delayInput !=0) {		// debounce key press to stop it reacting back and forward in UI buttons
			delayInput-= Time.deltaTime;
			if (delayInput<0)
				delayInput=0;
			return false; 
		}
		// Even after the delay, input still held from the last press, or from before SetState, is
		// ignored until one frame sees it released.
		if (waitForButtonRelease) {
			if (gmtinput.GetFireButton () || gmtinput.GetPlayPause () || gc.ButtonClick ()=="OKButton") {
				return false;
			} 
			else{
				waitForButtonRelease=false;
			}
		}
		// These are the same three inputs as the release check, so any one of them both arms and
		// consumes a press.
		if (gmtinput.GetFireButton () || gmtinput.GetPlayPause () || gc.ButtonClick ()=="OKButton") {
			waitForButtonRelease=true;
			delayInput=0.1f;
			return true;
		}
		return false;
	}

	private void DoUpDownLeftRight () {

		// This is set every frame rather than once, so the snake cannot die on its own tail while
		// the demo steers it around.
		snakeHead.cheatsCantHitTail = true;

		// Stages 2 and 3 share the controller animation; any other value only logs.
		switch (state) {

		  case 0:   DoTurning90Animations ();
			break;

		  case 1:   DoTurning180Animations ();
			break;

		  case 2:   DoTurningControllerAnimations ();
			break;

		  case 3:   DoTurningControllerAnimations ();
			break;

	default:  Debug.Log("Tutorial remote: error UDLR");
			break;
		}
	}

	/// <summary>
	/// Moves the thumb clockwise around the four anchors, with a 1 s move followed by a 1 s pause.
	/// It steers the snake but lights no arrows.
	/// </summary>
	private void DoTurningControllerAnimations () {

		float totalTime = 1.0f;			// the time for one move

		if (udlrState==0) {

			// Clockwise paths: Up to Right, Right to Down, Down to Left and Left to Up.
			switch (pointAt) {
				case 0: pointFrom = arrowUpGOPoint.transform.localPosition;    // start point on joystick
				pointTo = arrowRightGOPoint.transform.localPosition;    // start point on joy
					break;
				case 1: pointFrom = arrowRightGOPoint.transform.localPosition;
				pointTo = arrowDownGOPoint.transform.localPosition;
					break;
				case 2: pointFrom = arrowDownGOPoint.transform.localPosition;
				pointTo = arrowLeftGOPoint.transform.localPosition;
					break;
				case 3: pointFrom = arrowLeftGOPoint.transform.localPosition;
				pointTo = arrowUpGOPoint.transform.localPosition;
					break;
			}
				// The same offset goes on both ends, so the path keeps its length and only shifts;
				// the z step of -1 also goes on both ends.
				pointFrom.x+=0.14f*1000;   // 0.14f = 140 / 1000
				pointTo.x+=0.14f*1000;
				pointFrom.y+=0.15f*1000;
				pointTo.y+=0.15f*1000;
				pointFrom.z-=1;
				pointTo.z-=1;
				pointAt++;			// increment for next move
				pointAt%=4;			// loop round after 4 moves
				moveTime=0;
				udlrState ++;					// move to next section
		}

		if (udlrState == 1) {
			moveTime += Time.deltaTime;						// move the direction button around
			// This is the fraction of the move done. SmoothStep clamps it, so the thumb stops at
			// pointTo even when a long frame pushes mtime past 1.
			float mtime = moveTime / totalTime;
			thumbGO.transform.localPosition = Vector3.Lerp (pointFrom, pointTo, Mathf.SmoothStep (0.0f, 1.0f, mtime));

			// Before 40% of the move the snake takes the old heading, after 60% it takes the new
			// one, and in between the heading is left as it was.
			bool runIt = false;
			bool doneIt = false;
			if (mtime< 0.4f)
				runIt = true;
			if (mtime> 0.6f)
				doneIt = true;

			// pointAt is one past the chosen path here. For example, path 3 (Left to Up) runs with
			// pointAt 0, which gives X_DEC and then Z_INC.
			switch (pointAt) {

				case 0:   if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							}
					break;

				case 1:    if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							}
					break;

				  case 2:   if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							}
					break;

				  case 3:   	if (runIt) { 
									snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
								}
								if (doneIt) { 
									snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
								}
					break;
			}
			// This is checked after the direction switch, so the last frame of a move has already
			// set the new heading.
			if (mtime >= 1.0f) {			// move finished, go to the pause
				udlrState++;
				mtime = 0;
				moveTime = 0;
			}
		}

		if (udlrState==2) {
			moveTime+=Time.deltaTime;
			// After the 1 s pause udlrState ends at 0, so the next frame picks the next path.
			if (moveTime >= 1.0f) {			// pause finished
				udlrState++;
				moveTime = 0;
				udlrState = 0;		// reset to end of 90 loop end to restart 
			}
		}
	}

	/// <summary>
	/// Plays pairs of quick 0.28 s swipes that reverse the snake, lighting the arrow for each
	/// heading, and pauses only after each pair.
	/// </summary>
	private void DoTurning180Animations () {

		float totalTime = 0.28f;			// the time for one move

		if (udlrState==0) {
			Debug.Log ("Tutorial remote: DoTurn anim 180 - "+pointAt);

			// Eight paths form four pairs: Up-Right-Down, Down-Right-Up, Up-Left-Down and
			// Down-Left-Up. Each pair makes two 90-degree turns, for example north to east to
			// south, which reverse the heading.
			switch (pointAt) {
				case 0: pointFrom = arrowUpGOPoint.transform.localPosition;    // start point on joystick
				pointTo = arrowRightGOPoint.transform.localPosition;    // start point on joy
					break;
				case 1: pointFrom = arrowRightGOPoint.transform.localPosition;
				pointTo = arrowDownGOPoint.transform.localPosition;
					break;
				case 2: pointFrom = arrowDownGOPoint.transform.localPosition;
				pointTo = arrowRightGOPoint.transform.localPosition;
					break;
				case 3: pointFrom = arrowRightGOPoint.transform.localPosition;
				pointTo = arrowUpGOPoint.transform.localPosition;
					break;
				case 4: pointFrom = arrowUpGOPoint.transform.localPosition;
				pointTo = arrowLeftGOPoint.transform.localPosition;
					break;
				case 5: pointFrom = arrowLeftGOPoint.transform.localPosition;
				pointTo = arrowDownGOPoint.transform.localPosition;
					break;
				case 6: pointFrom = arrowDownGOPoint.transform.localPosition;
				pointTo = arrowLeftGOPoint.transform.localPosition;
					break;
				case 7: pointFrom = arrowLeftGOPoint.transform.localPosition;
				pointTo = arrowUpGOPoint.transform.localPosition;
					break;
			}
			pointFrom.x+=0.14f*1000;   // 0.14f = 140 / 1000
			pointTo.x+=0.14f*1000;
			pointFrom.y+=0.15f*1000;
			pointTo.y+=0.15f*1000;
			pointFrom.z-=1;
			pointTo.z-=1;
			pointAt++;			// increment for next move
			pointAt%=8;			// loop round after 8 moves
			moveTime=0;
				udlrState ++;					// move to next section
		}

		if (udlrState == 1) {
			moveTime += Time.deltaTime;						// move the direction button around
			float mtime = moveTime / totalTime;
			thumbGO.transform.localPosition = Vector3.Lerp (pointFrom, pointTo, Mathf.SmoothStep (0.0f, 1.0f, mtime));

			bool runIt = false;
			bool doneIt = false;
			// The split is at exactly half, so an mtime of exactly 0.5 changes nothing on that
			// frame.
			if (mtime< 0.5f)
				runIt = true;
			if (mtime> 0.5f)
				doneIt = true;

			switch (pointAt) {

				// Each case first hides the arrows it may light, then lights the one for the
				// heading just set, so the arrow follows the heading as it changes partway through
				// the move.
				case 0:   arrowUpGO.SetActive(false);   // make the arrow flash when activated
							arrowDownGO.SetActive(false);
							arrowLeftGO.SetActive(false);
							if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
								arrowLeftGO.SetActive(true);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
								arrowUpGO.SetActive(true);
							}
					break;

				case 1:   	arrowRightGO.SetActive(false);
							arrowDownGO.SetActive(false);
							arrowUpGO.SetActive(false);
							if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
								arrowUpGO.SetActive(true);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
								arrowRightGO.SetActive(true);
							}
					break;

				  case 2:   arrowRightGO.SetActive(false);
							arrowDownGO.SetActive(false);
							if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
								arrowRightGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
					break;

				  case 3:   arrowDownGO.SetActive(false);
							arrowRightGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							arrowRightGO.SetActive(true);
							}
							break;

				  case 4:   arrowUpGO.SetActive(false);
							arrowRightGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							arrowRightGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							arrowUpGO.SetActive(true);
							}
					break;

				  case 5:   arrowLeftGO.SetActive(false);
							arrowDownGO.SetActive(false);
							arrowUpGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							arrowUpGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							arrowLeftGO.SetActive(true);
							}
					break;

				  case 6:   arrowLeftGO.SetActive(false);
							arrowDownGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							arrowLeftGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
					break;

				  case 7:   arrowDownGO.SetActive(false);
							arrowLeftGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							arrowLeftGO.SetActive(true);
							}
					break;
		}

			if (mtime >= 1.0f) {			// move finished, go to the pause
				udlrState++;
				mtime = 0;
				moveTime = 0;
			}
		}

		if (udlrState==2) {
			moveTime+=Time.deltaTime;
			// pointAt is already the next index here. An even value means a pair has just ended,
			// so the 1 s pause runs; an odd value skips the pause, and the second swipe starts on
			// the next frame. For example, after path 0 pointAt is 1 and there is no pause; after
			// path 1 it is 2 and the pause runs.
			switch (pointAt) {
				case 0:  case 2:  case 4: case 6: 
				if (moveTime >= 1.0f) { 		// pause finished
					udlrState++;
					moveTime = 0;
					udlrState = 0;		// reset to end of 90 loop end to restart 
				}
				break;

			default: udlrState = 0;
				break;
			}


		}
	}

	/// <summary>
	/// Works like the controller animation, with 1 s moves and 1 s pauses, but also lights the
	/// arrow for the snake's current heading.
	/// </summary>
	private void DoTurning90Animations () {

		float totalTime = 1.0f;			// the time for one move

		if (udlrState==0) {
			Debug.Log ("Tutorial remote: DoTurn anim move 90 - "+pointAt);

			switch (pointAt) {
				case 0: pointFrom = arrowUpGOPoint.transform.localPosition;    // start point on joystick
				pointTo = arrowRightGOPoint.transform.localPosition;    // start point on joy
					break;
				case 1: pointFrom = arrowRightGOPoint.transform.localPosition;
				pointTo = arrowDownGOPoint.transform.localPosition;
					break;
				case 2: pointFrom = arrowDownGOPoint.transform.localPosition;
				pointTo = arrowLeftGOPoint.transform.localPosition;
					break;
				case 3: pointFrom = arrowLeftGOPoint.transform.localPosition;
				pointTo = arrowUpGOPoint.transform.localPosition;
					break;
			}
				pointFrom.x+=0.14f*1000;   // 0.14f = 140 / 1000
				pointTo.x+=0.14f*1000;
				pointFrom.y+=0.15f*1000;
				pointTo.y+=0.15f*1000;
				pointFrom.z-=1;
				pointTo.z-=1;
				pointAt++;			// increment for next move
				pointAt%=4;			// loop round after 4 moves
				moveTime=0;
				udlrState ++;					// move to next section
		}

		if (udlrState == 1) {
			moveTime += Time.deltaTime;						// move the direction button around
			float mtime = moveTime / totalTime;
			thumbGO.transform.localPosition = Vector3.Lerp (pointFrom, pointTo, Mathf.SmoothStep (0.0f, 1.0f, mtime));

			bool runIt = false;
			bool doneIt = false;
			if (mtime< 0.4f)
				runIt = true;
			if (mtime> 0.6f)
				doneIt = true;

			switch (pointAt) {

				// Hides the arrows for this move's two headings and relights the one matching the
				// heading just set; in the 0.4–0.6 middle of the move both stay hidden.
				case 0:     arrowLeftGO.SetActive(false);
							arrowUpGO.SetActive(false);
							if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							arrowLeftGO.SetActive(true);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							arrowUpGO.SetActive(true);
							}
					break;

				case 1:    arrowUpGO.SetActive(false);
							arrowRightGO.SetActive(false);
							if (runIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
							arrowUpGO.SetActive(true);
							}
							if (doneIt) { 
								snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							arrowRightGO.SetActive(true);
							}
					break;

				  case 2:   arrowRightGO.SetActive(false);
							arrowDownGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_INC);
							arrowRightGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
					break;

				  case 3:   arrowDownGO.SetActive(false);
							arrowLeftGO.SetActive(false);
							if (runIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_DEC);
							arrowDownGO.SetActive(true);
							}
							if (doneIt) { 
							snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.X_DEC);
							arrowLeftGO.SetActive(true);
							}
					break;
			}
	
			if (mtime >= 1.0f) {			// move finished, go to the pause
				udlrState++;
				mtime = 0;
				moveTime = 0;
				Debug.Log ("Tutorial remote: move 90 move done");
			}
		}


		if (udlrState==2) {
			moveTime+=Time.deltaTime;
			if (moveTime >= 1.0f) { 		// pause finished
				udlrState++;
				moveTime = 0;
				udlrState = 0;		// reset to end of 90 loop end to restart 
			Debug.Log ("Tutorial remote: move 90 Pause done");
			}
		}
	}

	/// <summary>
	/// Enters a stage. It resets the animation and release flags, looks up the snake, input and
	/// canvas objects, records a tutorial run for stage 0, and shows only that stage's label and
	/// art. It returns 1 for stages 0–3 and 0 otherwise.
	/// </summary>
	public int SetState (int stateSet) {

		Debug.Log ("Tutorial remote: state " + stateSet);

		// reset the animations
		udlrState = 0;
		// pointAt is left unchanged, so each stage carries on from the previous stage's index. A
		// value of 4–7 left by the 180-degree stage matches no case in the four-path switches, so
		// the first move there reuses the old endpoints until the modulo brings pointAt back into
		// 0–3.
		waitForButtonRelease = true;
		// Update reads this on the next frame; any value outside 0–3 leaves it idle.
		state=stateSet;

//  The set up
		snakeHead = GameObject.FindGameObjectWithTag ("Player").GetComponent<SnakeHead> ();	// start moving north
		// Every stage change turns the snake north and grows it by two segments, so entering all
		// four stages adds eight.
		snakeHead.SetTutorialSnakeDirection (CameraFollow.Directions.Z_INC);
		snakeHead.GrowSnakeSilently ();
		snakeHead.GrowSnakeSilently ();

		// Input and canvas objects are looked up again on every call; the first call is what gives
		// Update the references it needs.
		GameObject Persistant2 = GameObject.FindWithTag ("Persistant"); // dorbeno input
		gmtinput = Persistant2.transform.GetComponent<DORBENOInput> (); // swipe control

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController> ();	// find the tutorial canvas objects
		tutorialGUIGO = gc.GetManagedObject (GameController.ManagedObject.tutorialGUI);
		Transform pb = tutorialGUIGO.gameObject.transform;

		// Track plays in quick dirty way - make more accurate like other platforms via a bool : calling this too often doesn't help correlate anything
		if (stateSet == 0) {
			// The count defaults to 1, so the first run reports 1 and stores 2. Every entry into
			// stage 0 counts, including repeats.
			int playCount = PlayerPrefs.GetInt ("tutorialPlays", 1);
			gc.SendAnlytics ("Run Info", "Tutorial Runs", "Apple TV", playCount);
			playCount++;
			PlayerPrefs.SetInt ("tutorialPlays", playCount);

		}

		// initialise animation data
		thumbGO = pb.Find ("pb-Thumb").gameObject;
		arrowDownGO = pb.Find ("pb-Arrow-down").gameObject;
		arrowUpGO = pb.Find ("pb-Arrow-up").gameObject;
		arrowLeftGO = pb.Find ("pb-Arrow-left").gameObject;
		arrowRightGO = pb.Find ("pb-Arrow-right").gameObject;
		arrowDownGOPoint = pb.Find ("Arrow-down").gameObject;
		arrowUpGOPoint = pb.Find ("Arrow-up").gameObject;
		arrowLeftGOPoint = pb.Find ("Arrow-left").gameObject;
		arrowRightGOPoint = pb.Find ("Arrow-right").gameObject;
		// The index order differs from the name suffixes; these arrays are only ever hidden, in
		// ArrowsOff.
		pointer90 [0] = pb.Find ("pb-swipe_turn3").gameObject;
		pointer90 [1] = pb.Find ("pb-swipe_turn4").gameObject;
		pointer90 [2] = pb.Find ("pb-swipe_turn1").gameObject;
		pointer90 [3] = pb.Find ("pb-swipe_turn2").gameObject;
		pointer180 [0] = pb.Find ("pb-swipe_turn5").gameObject;
		pointer180 [1] = pb.Find ("pb-swipe_turn6").gameObject;
			
		moveTime = 0;

		// reset turn prompts
		pb.Find ("label-Message1").gameObject.SetActive (false);
		pb.Find ("label-Message2").gameObject.SetActive (false);
		pb.Find ("label-Message3").gameObject.SetActive (false);
		pb.Find ("label-Message4").gameObject.SetActive (false);

		pb.Find ("Remote").gameObject.SetActive (false);
		pb.Find ("Controller").gameObject.SetActive (false);
		// The thumb is shown again only for stages 0 and 1, so in stages 2 and 3 the controller
		// animation steers the snake with the thumb hidden.
		pb.Find ("pb-Thumb").gameObject.SetActive (false);   // moves the thumb around

		switch (stateSet) {

		case 0:   pb.Find ("label-Message1").gameObject.SetActive (true);
			pb.Find ("Remote").gameObject.SetActive (true);
			pb.Find ("pb-Thumb").gameObject.SetActive (true);   // moves the thumb around
			ArrowsOff ();
			break;
		case 1:   pb.Find ("label-Message2").gameObject.SetActive (true);
			pb.Find ("Remote").gameObject.SetActive (true);
			pb.Find ("pb-Thumb").gameObject.SetActive (true);
			ArrowsOff ();
			break;

		case 2:   pb.Find ("label-Message3").gameObject.SetActive (true); // and then teach joypad on early level
			pb.Find ("Controller").gameObject.SetActive (true);
			ArrowsOff ();
			break;
		case 3:   pb.Find ("label-Message4").gameObject.SetActive (true); // and then teach joypad on early level
			ArrowsOff ();
			break;


		// Out-of-range stages still hide the arrows, and state keeps the value, so Update stops
		// running the tutorial.
		default:	ArrowsOff ();
			return (0);	// value no longer used

		}

		Debug.Log ("Tutorial remote: state done OK ");
		return (1);
	}

	/// <summary>
	/// Hides the four direction arrows and all six swipe guides; it needs SetState to have filled
	/// both arrays first.
	/// </summary>
	private void ArrowsOff() {
		arrowDownGO.SetActive(false);
		arrowUpGO.SetActive(false);
		arrowLeftGO.SetActive(false);
		arrowRightGO.SetActive(false);
		// hide the guide arrows
		for (int i=0; i<4; i++) {
			pointer90 [i].SetActive (false);
		}
		for (int i=0; i<2; i++) {
			pointer180 [i].SetActive (false);
		}
	}
}
