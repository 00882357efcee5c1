/*
 * Moves a highlight between menu buttons in response to arrow keys read from the DORBENOInput
 * component, following the up, down, left and right links stored in ButtonSelectionInfo entries.
 * InitButtons picks the portrait or landscape entry array, caches one ButtonAnimator per entry and
 * nudges the selection onto an active button. On each frame that gets past its early returns,
 * Update highlights the entry at selection and resets the rest. Entries whose object name starts
 * with ScrollViewBaseItem hand navigation and highlighting over to the ScrollListView items. While
 * onlyActiveIfJoystickOrKeysControls is set, buttons start with the bright colour set and switch
 * to the normal set once joypad or keyboard remote input appears.
 */
using UnityEngine;


public class SelectedButtonHighlighter : MonoBehaviour {

	/// <summary>
	/// While true, SetColours(true) paints every button with the bright colour set; the first frame
	/// Update sees joypad or keyboard remote input, it repaints with the normal set and clears this
	/// flag.
	/// </summary>
	public bool onlyActiveIfJoystickOrKeysControls = true;

	private GameController gc;
	/// <summary>
	/// Screen width recorded by the last InitButtons; Update reruns InitButtons when GameController
	/// reports a different width, which can switch between the portrait and landscape arrays.
	/// </summary>
	private float oldScreenWidth;
	private DORBENOInput gmtinput;
	private GameObject imageGO;

	/// <summary>
	/// When true, the highlighted button is enlarged only while joypad remote input is in use;
	/// keyboard remote input does not count here.
	/// </summary>
	public bool onlyScaleIfActive = false;

	/// <summary>
	/// When true, Update ignores input and only repaints every button as highlighted during the
	/// repeatColourTime countdown.
	/// </summary>
	public bool disableMovements = false;

	bool currentActiveState;

	private bool usingJoystick;

	/// <summary>
	/// Frame countdown used while disableMovements is set: starting at 3, SetAllButtonsSelected
	/// runs on the first three Update calls and then stops.
	/// </summary>
	int repeatColourTime = 3;

	/// <summary>
	/// Landscape navigation entries; also the fallback when portrait is requested but no portrait
	/// entries exist.
	/// </summary>
	[Header("Button List")]
	public ButtonSelectionInfo[] buttonsSelectionInfo;

	/// <summary>
	/// Portrait entries, used instead of buttonsSelectionInfo only when GameController reports
	/// portrait and this array is non-empty.
	/// </summary>
	public ButtonSelectionInfo[] buttonsSelectionInfoP;
	ButtonSelectionInfo[] buttonSelInfoActive;			// portrait or landscape depending on screen

	/// <summary>
	/// Index into buttonSelInfoActive of the highlighted entry; -1 makes the Selection methods
	/// return at once and GetSelectedButton return null.
	/// </summary>
	int selection;
	/// <summary>
	/// One ButtonAnimator per entry, parallel to buttonSelInfoActive and rebuilt each time
	/// InitButtons runs.
	/// </summary>
	ButtonAnimator[] bAnim;

	/// <summary>
	/// When both flags are set, either input kind enables the swing; when neither is set, the swing
	/// is not gated by input at all.
	/// </summary>
	public bool SRIfJoystickControls = false;			// If set then will only swing rotate if joypad controls ...
	public bool SRIfKeyboardControls = false;			// If set then will only swing rotate if keyboard controls ...

	/// <summary>
	/// Multipliers on each ButtonAnimator's own scaler: 1.1 with a scaler of 2 gives a scale ratio
	/// of 2.2 while highlighted.
	/// </summary>
	public float buttonScaleHighlighted = 1.1f;
	public float buttonScaleNormal = 1.0f;

	/// <summary>
	/// When set, the highlighted button also tilts toward the input's axis intention offsets, and
	/// the swing-rotate flags below are bypassed.
	/// </summary>
	[Header("Other FX")]
	public bool rotateWithIntentionAnim = false;

	/// <summary>
	/// Main and emission colour pairs passed to ButtonAnimator.SetButtonColourSet for the up,
	/// highlight and down states; SetColoursBright and SetColoursDown reuse a single pair for all
	/// three states.
	/// </summary>
	[Header("Button Highlight Colors")]

	[Header("Button Act")]
	Color32 buttonUpColor = new Color32(165-42, 128-35, 128-35, 255);			
	Color32 buttonUpEmissionColor = new Color32(0,0,0,255);	
	Color32 buttonHighlightColor = new Color32(211,211,211,255);
	Color32 buttonHighlightEmissionColor = new Color32(80,80,80,255);			
	/// <summary>
	/// Implicitly converted from Color, whose components are clamped to 0..1 before scaling, so the
	/// 255f alpha becomes 255.
	/// </summary>
	Color32 buttonDownColor = new Color(0f, 0f, 0f, 255f);	
	Color32 buttonDownEmissionColor = new Color32(255,255,255,255);
	
	/// <summary>
	/// Enables the scale changes in SetButtonSelected and SetButtonNotSelected; an entry's
	/// doNotScale flag still keeps it out of the enlarged scale.
	/// </summary>
	public bool scaleHighlightedButtons = true;
	public float scaleHighlighted = 140f;
	public float scaleNormal = 60f;
	
	
	/// <summary>
	/// Each axis gets its own angle and speed, passed unchanged to
	/// ButtonAnimator.SetButtonSwingRotate.
	/// </summary>
	[Header("Swing Rotate Highlight")]
	public bool swingRotateOnHighlight = true;
	public float angleX = 1.0f;
	public float speedX = 1.0f;
	public float angleY = 1.0f;
	public float speedY = 1.0f;
	public float angleZ = 1.0f;
	public float speedZ = 1.0f;

	/// <summary>
	/// Played through GameController on each successful move; init loads a default from Resources
	/// when none is assigned.
	/// </summary>
	[Header("Audio")]
	public AudioClip ButtonMoveSelectionClip;

	[Header("Debug Output")]
	public bool debugOutWindowsDPad = false;

	// Other Controls

	GameObject sliderKnobGO;
	/// <summary>
	/// Left and right moves never call SetupSelectedButton, so only an up or down move can set or
	/// clear this.
	/// </summary>
	SliderController sliderKnob;

	public GameObject[] shopItemsGO;
	ScrollListView scrollListView;
	GameObject scrollListViewGO;
		
	bool initialised;

	void Start () {
		init();
	}

	/// <summary>
	/// The first call, or any forced call, rebuilds the button tables, prepares a ScrollListView on
	/// this object, loads the move sound and paints all buttons highlighted. Later unforced calls
	/// only reapply colours, and skip even that while disableMovements is set.
	/// </summary>
	public void init( bool bForce = false) {

		if (initialised && !bForce) {
			if (!disableMovements) {
				SetColours (true);	
			}
			return;		// already initialised
		}
		initialised = true;

		InitButtons ();

		// Cached for the ScrollViewBaseItem entries, whose navigation, highlighting and item
		// queries all go through it.
		scrollListView = GetComponent<ScrollListView> ();
		if (scrollListView != null) {
			if (scrollListViewGO == null) {
				scrollListViewGO = transform.FindChild ("ScrollViewItems").gameObject;
			}
			scrollListView.Init ();
		}

		if (ButtonMoveSelectionClip == null) {
			ButtonMoveSelectionClip = (AudioClip)Resources.Load("Audio/ButtonMoveSelection", typeof(AudioClip));
		}

		// Starts with every button highlighted; Update paints the per-selection state on later
		// frames.
		SetAllButtonsSelected ();
	}

	/// <summary>
	/// Also rerun by Update on a width change, so it rebuilds bAnim from scratch and reapplies
	/// colours each time.
	/// </summary>
	void InitButtons() {

		if (gc == null) {
			gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		}

		// Example: portrait with a buttonsSelectionInfoP of length 0 falls back to the landscape
		// array.
		if (gc.bPortrait && buttonsSelectionInfoP != null && buttonsSelectionInfoP.Length > 0) {
			buttonSelInfoActive = buttonsSelectionInfoP;					// use portrait array
		} else {
			buttonSelInfoActive = buttonsSelectionInfo;
		}

		bAnim = new ButtonAnimator[buttonSelInfoActive.Length];
		for (int i = 0; i < buttonSelInfoActive.Length; i++) {
			// Slot i pairs with entry i, so selection indexes both arrays.
			bAnim [i] = buttonSelInfoActive [i].buttonsGO.transform.GetComponent<ButtonAnimator> ();
		}

		currentActiveState = onlyActiveIfJoystickOrKeysControls;
		// Example: selection 5 with a new array of 3 entries becomes 2.
		if (selection >= buttonSelInfoActive.Length) {
			selection = buttonSelInfoActive.Length - 1;
		}

		// An inactive selected button is moved off by trying down, then up, left and right, each
		// only while the button is still inactive. These go through the normal Selection methods,
		// so a successful move also plays the move sound.
		if ( !buttonSelInfoActive[selection].buttonsGO.name.StartsWith("ScrollViewBaseItem") ) {
			if (!bAnim [selection].gameObject.activeSelf) {
				SelectionDown ();
				if (!bAnim [selection].gameObject.activeSelf) {
					SelectionUp ();
				}
				if (!bAnim [selection].gameObject.activeSelf) {
					SelectionLeft ();
				}
				if (!bAnim [selection].gameObject.activeSelf) {
					SelectionRight ();
				}
			}
		}

		SetColours (true);


		// Recorded last so Update does not rerun InitButtons until the width changes again.
		oldScreenWidth = gc.currentScreenWidth;
	}

	void Update () {
		
		if (disableMovements) {
			if (repeatColourTime != 0) {
				repeatColourTime--;
				SetAllButtonsSelected ();
			}

			return;
		}


		if (oldScreenWidth != gc.currentScreenWidth) {
			InitButtons();
		}

		// The switch happens once: SetColours(false) sees remote input and repaints with the
		// normal set, then the flag is cleared so later frames skip this block.
		if (onlyActiveIfJoystickOrKeysControls) {
			if (usingJoystick) {
				return;
			}

			if (!usingJoystick) {
				if (gc.UsingJoypadRemoteInput () || gc.UsingKeyboardRemoteInput ()) {
					SetColours (false);
					this.onlyActiveIfJoystickOrKeysControls = false;
				}
			}
		}


		// The input component lives on the object tagged Persistant, so the lookup is retried each
		// frame and nothing below runs until it is found.
		if (gmtinput == null) {
			if (GameObject.FindWithTag ("Persistant") != null) {
				gmtinput = GameObject.FindWithTag ("Persistant").gameObject.transform.GetComponent<DORBENOInput> ();
			}
			if (gmtinput == null) {
				return;
			}
		}

		// No navigation or repaint while GameController reports it is paused after losing focus.
		if (gc.pausedLostFocus) {
			return;
		}


		// Each arrow is tested separately, so two arrows pressed in the same frame apply both
		// moves in the order up, down, left, right.
		if ( gmtinput.GetKeyDown(KeyCode.UpArrow) ) {
			SelectionUp ();
		}
		if ( gmtinput.GetKeyDown(KeyCode.DownArrow) ) {
			SelectionDown ();
		}
		if ( gmtinput.GetKeyDown(KeyCode.LeftArrow) ) {
			SelectionLeft ();
		}
		if ( gmtinput.GetKeyDown(KeyCode.RightArrow) ) {
			SelectionRight ();
		}


		// The selected entry is highlighted and all others reset; for a scroll-list entry only the
		// list's selectedItem is highlighted, and only while that entry holds the selection.
		// Example: selection 1 on a scroll entry with selectedItem 4 highlights item 4 and resets
		// every other item.
		for (int i = 0; i < buttonSelInfoActive.Length; i++) {

			if ( bAnim[i] != null && bAnim[i].gameObject.name.StartsWith("ScrollViewBaseItem") ) {

				for (int j = 0; j < scrollListView.GetCount (); j++) {
					ButtonAnimator ba = scrollListView.GetItemsButtonAnimator (j);
					if (ba != null) {
						if (selection == i && j == scrollListView.selectedItem) {
							SetButtonSelected (ba);
						} else {
							SetButtonNotSelected (ba);
						}
					}
				}
			} else {
				if (selection == i) {
					SetButtonSelected (bAnim [i]);
				} else {
					SetButtonNotSelected (bAnim [i]);
				}
			}
		}
	}

	/// <summary>
	/// Puts every button, and every item of each scroll-list entry, into the highlighted state
	/// regardless of selection; used by init and by the disableMovements countdown.
	/// </summary>
	void SetAllButtonsSelected () {
		
		for (int i = 0; i < buttonSelInfoActive.Length; i++) {

			if ( bAnim[i] != null && bAnim[i].gameObject.name.StartsWith("ScrollViewBaseItem") ) {

				for (int j = 0; j < scrollListView.GetCount (); j++) {

					ButtonAnimator ba = scrollListView.GetItemsButtonAnimator (j);
				
					ba.SetButtonStateHighlighted ();
				
				}

			} else {
			
				bAnim[i].SetButtonStateHighlighted ();
			}
	
		}

	}

	/// <summary>
	/// Highlights one animator, then adds rotation and scaling according to the inspector flags and
	/// the entry at selection. The parameter shadows the bAnim field, so the null checks here test
	/// the argument.
	/// </summary>
	void SetButtonSelected (ButtonAnimator bAnim) {

		if (bAnim == null) {
			this.init (true);
		}

		if (bAnim == null) {
			return;
		}

		bAnim.SetButtonStateHighlighted ();

		if (rotateWithIntentionAnim) {
			
			bAnim.SetButtonSwingRotate(true, angleX, speedX, angleY, speedY, angleZ, speedZ);

			// gmtinput is non-null here because Update only reaches this call after finding it.
			// The tilt is the intention offset times 30: a Y offset of 0.5 rotates 15 about X, and
			// the X offset is negated for the Y rotation.
			float amount = 30.0f;
			bAnim.SetButtonRotate (gmtinput.GetYAxisIntentionOffset () * amount, -gmtinput.GetXAxisIntentionOffset () * amount, 0f);

		} else {

			// An entry's doNotSwingAnimate opts it out; the SR flags then limit the swing to
			// joypad and/or keyboard remote input, while with neither flag set it swings for any
			// input.
			if (swingRotateOnHighlight && selection != -1 && !buttonSelInfoActive [selection].doNotSwingAnimate) {
				if (SRIfJoystickControls || SRIfKeyboardControls) {

					if (SRIfJoystickControls && SRIfKeyboardControls) {
						if (gc.UsingJoypadRemoteInput () || gc.UsingKeyboardRemoteInput ()) {
							bAnim.SetButtonSwingRotate (true, angleX, speedX, angleY, speedY, angleZ, speedZ);
						}
					} else if (SRIfJoystickControls) {
						if (gc.UsingJoypadRemoteInput ()) {
							bAnim.SetButtonSwingRotate (true, angleX, speedX, angleY, speedY, angleZ, speedZ);
						}
					} else if (SRIfKeyboardControls) {
						if (gc.UsingKeyboardRemoteInput ()) {
							bAnim.SetButtonSwingRotate (true, angleX, speedX, angleY, speedY, angleZ, speedZ);
						}
					}

				} else {
					bAnim.SetButtonSwingRotate (true, angleX, speedX, angleY, speedY, angleZ, speedZ);
				}
			}

		}

		// Scale is relative to each animator's scaler; with onlyScaleIfActive, the enlarged scale
		// waits for joypad input.
		if (scaleHighlightedButtons && selection != -1 && !buttonSelInfoActive [selection].doNotScale) {
			if (onlyScaleIfActive) {
				if (gc.UsingJoypadRemoteInput ()) {
					bAnim.SetScaleRatio (buttonScaleHighlighted * bAnim.scaler);
				}
			}else{
				bAnim.SetScaleRatio (buttonScaleHighlighted * bAnim.scaler);
			}
		}

	}

	/// <summary>
	/// Resets scale only when scaleHighlightedButtons is set and stops the swing only when
	/// swingRotateOnHighlight is set; the up state is applied either way.
	/// </summary>
	void SetButtonNotSelected (ButtonAnimator bAnim) {

		if (bAnim == null) {
			this.init (true);
		}

		if (bAnim == null) {
			return;
		}

		if (scaleHighlightedButtons) {
			bAnim.SetScaleRatio(buttonScaleNormal * bAnim.scaler);
		}

		bAnim.SetButtonStateUp();

		if (swingRotateOnHighlight) {
			bAnim.SetButtonSwingRotate(false, 0f, 0f, 0f, 0f, 0f, 0f);
		}
	}


	/// <summary>
	/// Linear search by reference; an object not in the active array maps to 0, so an unknown
	/// target selects the first entry.
	/// </summary>
	int GetButtonNumberFromGameObject (GameObject go) {

		for (int i = 0; i < buttonSelInfoActive.Length; i++) {
			if (buttonSelInfoActive [i].buttonsGO == go) {
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Inactive objects are ignored and leave the selection unchanged; the table is built first if
	/// InitButtons has not run yet.
	/// </summary>
	public void SelectButton (GameObject buttonGO) {
		
		if (buttonGO.activeSelf) {

			if (buttonSelInfoActive == null) {
				InitButtons ();
			}

			selection = GetButtonNumberFromGameObject (buttonGO);
		}
	}

	/// <summary>
	/// No range check: the index is stored as given, and -1 stops navigation.
	/// </summary>
	public void SelectButton (int button) {
		
		selection = button;
	}

	public void SetButtonDisabled( GameObject go ) {
		int whichButton = GetButtonNumberFromGameObject (go);
	}



	/// <summary>
	/// Caches a slider when the newly selected button has a SliderKnob child. While it is selected,
	/// left and right move the knob instead of the focus.
	/// </summary>
	void SetupSelectedButton ( GameObject selectedGO ) {

		selection = GetButtonNumberFromGameObject (selectedGO);
		sliderKnob = null;

		if (selectedGO.transform.FindChild ("SliderKnob") != null) {
			sliderKnobGO = selectedGO.transform.FindChild ("SliderKnob").gameObject;
			if (sliderKnobGO) {
				// The knob was found as a child of the selected button, so its parent is that
				// button and the controller is read from it.
				sliderKnob = sliderKnobGO.transform.parent.GetComponent<SliderController> ();
			}
			if (sliderKnob != null) {

				// It is cleared again when the focus moves up or down to a button without a knob.
				Debug.Log ("Slider button selected, have sliderGrip");
			}
		}
	}

	/// <summary>
	/// With no up link, a scroll-list entry passes the move to the list instead. Otherwise the
	/// method follows up links past inactive buttons and commits the first active one with the move
	/// sound. If the chain ends on an inactive scroll-list entry, that entry is still selected,
	/// silently when the move started from a scroll-list entry.
	/// </summary>
	public void SelectionUp() {
		
		bool bScrollItems = false;

		if (selection == -1) {
			return;
		}

		if (buttonSelInfoActive [selection].buttonsGO.name.StartsWith ("ScrollViewBaseItem")) {
			bScrollItems = true;
		}

		if ( buttonSelInfoActive [selection].up == null ) {
			if ( bScrollItems ) {
				if (scrollListView.SelectionUp ()) {
				}
			}
			return;
		}

		GameObject goUpNext = buttonSelInfoActive [selection].up.gameObject;
		// Example: A links up to inactive B, which links to active C. The first pass re-reads A's
		// link to B and moves the cursor to B, the second reads B's link to C, and the loop stops
		// because C is active. A link to an object outside the array continues from entry 0, and i
		// bounds the walk to one pass per entry.
		for ( int i = 0, button = selection ; !goUpNext.activeSelf && buttonSelInfoActive[button].up != null && i < buttonSelInfoActive.Length ; i++ ) {
			if ( buttonSelInfoActive[button].up != null ) {
				goUpNext = buttonSelInfoActive[button].up;
				button = GetButtonNumberFromGameObject (goUpNext);
			}
		}

		// Only a move onto an active button runs SetupSelectedButton, so a slider knob there takes
		// over left and right.
		if (goUpNext.activeSelf) {
			selection = GetButtonNumberFromGameObject (goUpNext);
			SetupSelectedButton (goUpNext);
			gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
		} else if (goUpNext.name.StartsWith ("ScrollViewBaseItem")) {
			selection = GetButtonNumberFromGameObject (goUpNext);
			if (!bScrollItems) {
				gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
			}
		}

	}

	/// <summary>
	/// The same walk as SelectionUp, along the down links.
	/// </summary>
	public void SelectionDown() {

		bool bScrollItems = false;

		if (selection == -1) {
			return;
		}

		if (buttonSelInfoActive [selection].buttonsGO.name.StartsWith ("ScrollViewBaseItem")) {
			bScrollItems = true;
		}

		if ( buttonSelInfoActive [selection].down == null ) {
			if ( bScrollItems ) {
				if (scrollListView.SelectionDown ()) {
				}
			}
			return;
		}

		GameObject goDownNext = buttonSelInfoActive [selection].down.gameObject;
		for ( int i = 0, button = selection ; !goDownNext.activeSelf && buttonSelInfoActive[button].down != null && i < buttonSelInfoActive.Length ; i++ ) {
			if ( buttonSelInfoActive[button].down != null ) {
				goDownNext = buttonSelInfoActive[button].down;
				button = GetButtonNumberFromGameObject (goDownNext);
			}
		}

		if (goDownNext.activeSelf) {
			selection = GetButtonNumberFromGameObject (goDownNext);
			SetupSelectedButton (goDownNext);
			gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
		} else if (goDownNext.name.StartsWith ("ScrollViewBaseItem")) {
			selection = GetButtonNumberFromGameObject (goDownNext);
			if (!bScrollItems) {
				gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
			}
		}
	}

	/// <summary>
	/// While a slider is attached, left moves it one step and the focus stays put. Otherwise it
	/// walks left links like SelectionUp, but the target is not passed to SetupSelectedButton.
	/// </summary>
	public void SelectionLeft() {

		bool bScrollItems = false;

		if (selection == -1) {
			return;
		}

		if (buttonSelInfoActive [selection].buttonsGO.name.StartsWith ("ScrollViewBaseItem")) {
			bScrollItems = true;
		}

		if (sliderKnob != null) {
			sliderKnob.Left ();
			return;
		}
			
		if ( buttonSelInfoActive [selection].left == null ) {
			if (buttonSelInfoActive [selection].buttonsGO.name.StartsWith ("ScrollViewBaseItem")) {
				if (scrollListView.SelectionLeft ()) {
				}
			}
			return;
		}

		GameObject goLeftNext = buttonSelInfoActive [selection].left.gameObject;
		for ( int i = 0, button = selection ; !goLeftNext.activeSelf && buttonSelInfoActive[button].left != null && i < buttonSelInfoActive.Length ; i++ ) {
			if ( buttonSelInfoActive[button].left != null ) {
				goLeftNext = buttonSelInfoActive[button].left;
				button = GetButtonNumberFromGameObject (goLeftNext);
			}
		}

		if (goLeftNext.activeSelf) {
			selection = GetButtonNumberFromGameObject (goLeftNext);
			gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
		} else if (goLeftNext.name.StartsWith ("ScrollViewBaseItem")) {
			selection = GetButtonNumberFromGameObject (goLeftNext);
			if (!bScrollItems) {
				gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
			}
		}

	}

	/// <summary>
	/// Mirror of SelectionLeft along the right links, stepping an attached slider to the right.
	/// </summary>
	public void SelectionRight() {

		bool bScrollItems = false;

		if (selection == -1) {
			return;
		}

		if (buttonSelInfoActive [selection].buttonsGO.name.StartsWith ("ScrollViewBaseItem")) {
			bScrollItems = true;
		}

		if (sliderKnob != null) {
			sliderKnob.Right ();
			return;
		}


		if ( buttonSelInfoActive [selection].right == null ) {
			if ( buttonSelInfoActive[selection].buttonsGO.name.StartsWith("ScrollViewBaseItem") ) {
				if (scrollListView.SelectionRight ()) {
				}
			}
			return;
		}

		GameObject goRightNext = buttonSelInfoActive [selection].right.gameObject;
		for ( int i = 0, button = selection ; !goRightNext.activeSelf && buttonSelInfoActive[button].right != null && i < buttonSelInfoActive.Length ; i++ ) {
			if ( buttonSelInfoActive[button].right != null ) {
				goRightNext = buttonSelInfoActive[button].right;
				button = GetButtonNumberFromGameObject (goRightNext);
			}
		}

		if (goRightNext.activeSelf) {
			selection = GetButtonNumberFromGameObject (goRightNext);
			gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
		} else if (goRightNext.name.StartsWith ("ScrollViewBaseItem")) {
			selection = GetButtonNumberFromGameObject (goRightNext);
			if (!bScrollItems) {
				gc.PlayOneShot (ButtonMoveSelectionClip, 1f);
			}
		}
	}


	/// <summary>
	/// Normal set: distinct up, highlight and down pairs.
	/// </summary>
	public void SetColours(ButtonAnimator buttonAnimator){
		buttonAnimator.SetButtonColourSet (buttonUpColor, buttonUpEmissionColor,
			buttonHighlightColor, buttonHighlightEmissionColor,
			buttonDownColor, buttonDownEmissionColor);
	}

	/// <summary>
	/// Bright set: the highlight pair for all three states, so the button looks highlighted
	/// whatever state it is in.
	/// </summary>
	public void SetColoursBright(ButtonAnimator buttonAnimator){
		buttonAnimator.SetButtonColourSet (buttonHighlightColor, buttonHighlightEmissionColor,
			buttonHighlightColor, buttonHighlightEmissionColor,
			buttonHighlightColor, buttonHighlightEmissionColor);
	}

	/// <summary>
	/// The down pair for all three states.
	/// </summary>
	public void SetColoursDown(ButtonAnimator buttonAnimator){
		buttonAnimator.SetButtonColourSet (buttonDownColor, buttonDownEmissionColor,
			buttonDownColor, buttonDownEmissionColor,
			buttonDownColor, buttonDownEmissionColor);
	}

	/// <summary>
	/// With onlyActiveIfJoystickOrKeysControls set, it paints every button bright unless remote
	/// input is present, and initialUpdate forces the bright branch even then. Otherwise it applies
	/// the normal set and highlights only the selected entry; usingJoystick is set when the flag is
	/// on and remote input caused that path.
	/// </summary>
	void SetColours (bool initialUpdate) {

		if (onlyActiveIfJoystickOrKeysControls) {
			usingJoystick = false;
			// && binds tighter than ||, so this reads (no joypad and no keyboard remote input) or
			// initialUpdate.
			if (!gc.UsingJoypadRemoteInput () && !gc.UsingKeyboardRemoteInput () || initialUpdate) {

				for (int i = 0; i < buttonSelInfoActive.Length; i++) {

					SetColoursBright (bAnim [i]);
					// Up, then highlighted, so each button ends in the highlighted state with the
					// bright colours.
					bAnim [i].SetButtonStateUp ();
					bAnim [i].SetButtonStateHighlighted ();
				}
				return;
			} else {
				usingJoystick = true;
			}
		}

		for (int i = 0; i < buttonSelInfoActive.Length; i++) {

			SetColours (bAnim [i]);

			if (selection == i) {
				bAnim [i].SetButtonStateHighlighted ();
			} else {
				bAnim [i].SetButtonStateUp ();
			}
		}
	}

	public GameObject  GetSelectedButton() {
		if (selection == -1) {
			return null;
		}
		return buttonSelInfoActive [selection].buttonsGO;
	}

	/// <summary>
	/// These pass through to the ScrollListView found by init, using its selectedItem as the
	/// current item.
	/// </summary>
	public string GetSelectedScrollItemName() {
		return scrollListView.GetKeyName (scrollListView.selectedItem);
	}

	public string GetSelectedScrollItemIconName() {
		return scrollListView.GetIcon (scrollListView.selectedItem);
	}

	public string GetScrollItemNameFromObject( GameObject go ) {
		return scrollListView.GetKeyName (go);
	}

	public int GetSelectedScrollItem() {
		return scrollListView.selectedItem;
	}
	
	public void SetSelectedScrollItem( int item, bool bScroll ) {
		scrollListView.SelectItem (item, bScroll);
	}

	public void SetSelectedScrollItem( GameObject go ) {
		scrollListView.SelectItem (go);
	}

	public bool WasScrolling() {
		return scrollListView.WasScrolling ();
	}

	/// <summary>
	/// Builds a sprite from a Resources texture covering the whole image with its pivot at the
	/// centre, and shows it as the overrideSprite of the button's child named Image.
	/// </summary>
	public void SetImage( GameObject button, string iconName ) {

		Texture2D spriteTexture = Resources.Load (iconName) as Texture2D;
		Sprite sprite = Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0.5f, 0.5f));

		// The Image object is cached, and looked up again when another button is passed in.
		if (imageGO == null || imageGO.transform.parent != button.transform) {
			imageGO = button.transform.Find ("Image").gameObject;
		}

		imageGO.GetComponent<UnityEngine.UI.Image> ().overrideSprite = sprite;
	}

	/// <summary>
	/// Ignored when this object has no ScrollListView.
	/// </summary>
	public void SetScrollItemTexts (int item, string str1, string str2, string str3, string str4, string str5) {
		if (scrollListView != null) {
			scrollListView.SetScrollItemTexts (item, str1, str2, str3, str4, str5);
		}
	}

	// set button bright
	public void SetButtonHighlightedAll( int buttonNo ) {

		SetColoursBright (bAnim [buttonNo]);
	}

	/// <summary>
	/// Gives one button the down colour pair in every state; buttonNo indexes bAnim with no range
	/// check.
	/// </summary>
	public void SetButtonDownAll( int buttonNo ) {

		SetColoursDown (bAnim [buttonNo]);
	}



}
