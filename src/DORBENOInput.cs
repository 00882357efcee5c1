/*
 * Turns mouse, keyboard arrows, pressure touch and up to three joysticks into four-way direction
 * presses and one-shot button flags. Update runs each frame and does the following in order: it
 * tracks the left mouse button, counts down the key delay and repeat timer, and re-lays out the
 * arrow buttons when the screen width changes. It then checks 3D touch pressure and calls
 * ReadJoysticksAndKeys, which sums the axes and raises a new press for each direction that went
 * from released to pushed. Callers read presses through GetKeyDown, GetKeyDownLast and the Get
 * methods for buttons, most of which clear their flag on read, so only the first caller sees a
 * press. Direction state lives in static fields shared by every instance of the component.
 */
using UnityEngine;

public class DORBENOInput : MonoBehaviour {

	public bool debugOutWindowsDPad;

	/// <summary>
	/// Update counts this down by the frame time and clamps it at zero, e.g. 0.05 with 0.02 s
	/// frames goes 0.03, 0.01, then 0 rather than -0.01.
	/// </summary>
	public float keyDelay = 0;
	public AnimateSize animSize;
	/// <summary>
	/// Serializable lets Unity show and save this nested settings class in the Inspector.
	/// </summary>
	[System.Serializable]
	public class AnimateSize
	{
		public float buttonUpAnimScale = 0;
		public bool buttonAnimShrink = true;
		public float buttonDownAnimScale = -0.1f;
	}
	public bool buttonAnimColor = true;
	public Color buttonAnimDownColor = Color.red;
	public Color buttonAnimUpColor = Color.white;
	public AnimateFrame animFrame;
	[System.Serializable]
	public class AnimateFrame
	{
		public bool buttonAnimFrame = false;
	}
	public enum Directions
	{
		NONE,
		LEFT,
		RIGHT,
		UP,
		DOWN
	};

	//-------------------------------------
	// Keyboard/Arrow KEy Lockout system
	//-------------------------------------
	private static bool bUpLast = false;
	/// <summary>
	/// These four Last flags, with bUpLast above, hold the direction pressed most recently; every
	/// place that sets one clears the other three first, so at most one is true.
	/// </summary>
	private static bool bDownLast = false;
	private static bool bLeftLast = false;
	private static bool bRightLast = false;
	// This allows button presses registerd to only be done once no matter how many times they are called.
	private static bool bNewUp = false; 
	private static bool bNewDown = false;
	private static bool bNewLeft = false;
	private static bool bNewRight = false;
	// This allows button presses to be held. .
	private static bool bNewLeftReleased; 
	/// <summary>
	/// A direction can raise a new press only while its Released flag is true. ReadJoysticksAndKeys
	/// sets it again when that axis leaves the direction, and Update sets all four when the repeat
	/// timer runs out, which makes a held direction press again.
	/// </summary>
	private static bool bNewRightReleased;
	private static bool bNewUpReleased;
	private static bool bNewDownReleased;

	/// <summary>
	/// One on-screen arrow per direction, passed the down sprite through SetDown whenever a press
	/// registers or a direction is set from outside.
	/// </summary>
	private static ButtonData LeftButton = new ButtonData();
	private static ButtonData RightButton = new ButtonData();
	private static ButtonData UpButton = new ButtonData();
	private static ButtonData DownButton = new ButtonData();

	/// <summary>
	/// ReInit mirrors the landscape offset to -200 only for 0; any other value keeps +200.
	/// </summary>
	private static int controlsPosition = 1; //0-Left, 1-Right, ect... need to use index.

	// Use this for initialization
	void Awake () 
	{
		// Clear the key positions
		bRightLast = bLeftLast = bDownLast = bUpLast = false;
		bNewRight = bNewLeft = bNewDown = bNewUp = false;
		// Released starts true so the first push in any direction registers at once.
		bNewDownReleased = bNewUpReleased = bNewRightReleased = bNewLeftReleased = true;
		useItem1 = useItem2 = useItem3 = useItem4 = false;
		// The scene must hold an object tagged GameController with a GameController component, or
		// this line throws when the component wakes.
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		mouseDown = false;
		joysticksConnected = false;
	}
	public void SetAbsoluteValues(bool bSet)
	{
	}
	/// <summary>
	/// While true, ReadJoysticksAndKeys also reads the arrow keys and joystick button 0; it starts
	/// true.
	/// </summary>
	public void SetInMenus(bool bSet)
	{
		inMenus = bSet;
	}

	/// <summary>
	/// Returns true once per hard press found by the pressure check in Update and clears it, so a
	/// second call in the same frame gets false.
	/// </summary>
	public bool GetForceTouched()
	{
		if (doForceTouchRepeat)
		{	doForceTouchRepeat = false;
			return true;
		}
		else
		{return false;}
	}
	/// <summary>
	/// mouseDown follows the left button; mouseUp is latched on release and stays set until MouseUp
	/// or MouseUpClear clears it.
	/// </summary>
	bool mouseDown;
	bool mouseUp;
	/// <summary>
	/// Of these flags, only usingMouse and usingKeyboardArrows are set in this class, once that
	/// input is seen, and nothing here resets them.
	/// </summary>
	[ReadOnly]
	public bool usingMouse;
	[ReadOnly]
	public bool usingJoypad;
	[ReadOnly]
	public bool usingTouch;
	[ReadOnly]
	public bool usingRemote;
	[ReadOnly]
	public bool usingKeyboardArrows;

	public bool MouseUp()
	{
		if (mouseUp)
		{	mouseUp = false;
			return true;
		}
		else
		{	return false;
		}
	}
	public void MouseUpClear()
	{	mouseUp = false;

	}

	[Header("3D/Pressure Touch")]
	[ReadOnly]
	public bool touchDevicePressure3D = false;
	/// <summary>
	/// Fraction of the device's maximum pressure that counts as a hard press; re-arming needs
	/// pressure below 80% of that level, e.g. maximum 4 and 0.5 press at 2 and re-arm below 1.6.
	/// </summary>
	public float pressureFor180TouchTurnPercent = 0.5f;
	private float pressureFor180TouchTurnRelease;
	private float pressureFor180TouchTurn = 0.5f;
	private bool touch3DWaitRelease = false;
	float touchTurnRepateCount;
	bool doForceTouchRepeat = false;

	void Update()
	{
		// Edge detection: mouseUp is raised only on the frame the button goes from down to up.
		if (!mouseDown)
		{	if (GetMouseButton(0))
			{	mouseDown = true;
				usingMouse = true;
			}
		}
		else
		{
			if (!GetMouseButton(0))
			{	mouseDown = false;
				mouseUp = true;
			}
		}

		// ReadJoysticksAndKeys at the end of this method sets the axes again for this frame.
		yAxis = xAxis = 0;
		if (keyDelay > 0)
		{ keyDelay -= Time.deltaTime;
			if (keyDelay < 0)
			{ keyDelay = 0; }
		}

		// oldScreenWith starts at 0, so the first frame always calls ReInit; after that only a
		// width change such as a rotation does, clearing all direction state.
		if (Screen.width != oldScreenWith)
		{	oldScreenWith = Screen.width;
			ReInit();
		}

		// This block runs only once touchDevicePressure3D is already true; the assignment inside
		// never turns it on.
		if (touchDevicePressure3D)
		{
			if (Input.touchCount > 0 && Input.touchPressureSupported)
			{
				touchDevicePressure3D = true;
				pressureFor180TouchTurn = Input.GetTouch(0).maximumPossiblePressure * pressureFor180TouchTurnPercent;
				pressureFor180TouchTurnRelease = pressureFor180TouchTurn * 0.8f;

				// After a hard press, pressure must drop below the release level before another
				// press can be raised, so one sustained push gives one press.
				if (touch3DWaitRelease)
				{
					if (Input.GetTouch(0).pressure < pressureFor180TouchTurnRelease)
					{	touch3DWaitRelease = false;
					}
				}
				else
				{
					if (Input.touchCount > 0 && Input.GetTouch(0).pressure >= pressureFor180TouchTurn)
					{	touch3DWaitRelease = doForceTouchRepeat = true;
						touchTurnRepateCount = 0.2f; // dealay next move
					}	
				}
			}

		}

		// Each new direction press arms this timer. When it runs out, all Released flags are set,
		// so a direction still held raises another press in the ReadJoysticksAndKeys call just
		// below. Holding Left thus gives presses about 0.25 s apart.
		if (repeatTime != 0)
		{	repeatTime -= Time.deltaTime;
			if (repeatTime  < 0)
			{	repeatTime = 0;
				bNewDownReleased = bNewUpReleased = bNewRightReleased = bNewLeftReleased = true;
			}
		}
		ReadJoysticksAndKeys();
	}

	/// <summary>
	/// Dead zone: zeroes an axis whose magnitude is under the threshold, e.g. with 0.2 both 0.15
	/// and -0.15 become 0, while 0.2 and 0.3 pass unchanged.
	/// </summary>
	void DampenJoyValues(float joystickThreshold)
	{
		if( xAxis > 0 && xAxis < joystickThreshold) // Sensitivity
		{	xAxis = 0;
		}
		else if( xAxis < 0 && xAxis > -joystickThreshold) // Sensitivity
		{	xAxis = 0;
		}
		if( yAxis > 0 && yAxis < joystickThreshold) // Sensitivity
		{	yAxis = 0;
		}
		else if(yAxis < 0 && yAxis > -joystickThreshold) // Sensitivity
		{	yAxis = 0;
		}
	}
	
	private float joyStickCheckTime = 0.05f;
	/// <summary>
	/// Used as the dead-zone size and as the cap returned by the intention offset methods.
	/// </summary>
	private float joystickThreshold = 0.2f;
	private float[] axisValues = new float[20];
	private float[] axisValuesLast = new float[20];
	float repeatAfter = 0.25f; // repeat movement if held down past this time, i.e controller ball, arrow keys etc..
	float repeatTime = 0; // repeat movement if held down past this time, i.e controller ball, arrow keys etc..
	private float repeatAfterNext = 0.1f; // speed repeat movement if held down '
	private float xSwipeSpeed=0, ySwipeSpeed=0;
	bool swipeStart =false;
	
	bool waitForFingerRelease = false;
	
	bool joysticksConnected = false;
	float xAxis = 0;
	float yAxis = 0;
	bool fireButton=false;
	bool backButton=false;
	bool menuButton = false;
	bool playPauseButton =  false;
	bool pauseButton = false;
	bool newKeyPress = true;
	int xInfluence = 0;
	int yInfluence = 0;
	float xDiff = 0;
	float yDiff = 0;
	float xAxisLast = 0;
	float yAxisLast=0;
	float xAccumulate = 0;
	float yAccumulate = 0;

	private int rDirectionX = 0;
	private int rDirectionY = 0;
	public bool AppleTVAbsoluteRemoteValues = true;
	private bool inMenus = true;
	private float xLock = 0;
	private float yLock = 0;
	public float remoteDeadArea1_SwipeOrClick = 0.4f;
	public float remoteDeadArea1_SwipePass = 0.5f;
	private bool readyForTouch = true;
	private float lockTime = 0.2f;

	void ReadJoysticksAndKeys()
	{
		int index = 0;
		int controCount = 0;
		string[] controllers = Input.GetJoystickNames();
		controCount = controllers.Length;

		// Only the first three joystick entries are read; a fourth controller is ignored.
		if (controCount > 3)
		{
			controCount = 3;
		}

		//------------------------------------
		// GAMEPAD CONTROLLERS-------
		//---------------------------------
		xAxis = 0;
		yAxis = 0;
		// In the menus the arrow keys move the selection and the joypad's first button fires.
		if (inMenus)
		{	xAxis = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			yAxis = (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
			fireButton |= Input.GetKeyDown(KeyCode.JoystickButton0);
		}
		// Each connected controller's left stick and d-pad add to the axes (up positive); the dead zone
		// drops small stick values.
		for (index = 0; index < controCount; index++)
		{	string joy = "Joystick " + (index + 1);
			xAxis += Input.GetAxis(joy + " Horizontal Left Stick") + Input.GetAxis(joy + " DPad Right") - Input.GetAxis(joy + " DPad Left");
			yAxis += Input.GetAxis(joy + " Vertical Left Stick") + Input.GetAxis(joy + " DPad Up") - Input.GetAxis(joy + " DPad Down");
		}
		// The dead zone applies after summing, so two controllers each at 0.15 give 0.3 and pass.
		DampenJoyValues(joystickThreshold);

		// A push raises a press only if Left was released since its last press. It then makes Left
		// the only Last direction, sets the one-shot bNewLeft and restarts the repeat timer. An x
		// of zero or more re-arms it.
		if (xAxis < 0f)
		{
			if (bNewLeftReleased)
			{
				bRightLast = bDownLast = bUpLast = bLeftLast = false;
				bLeftLast = bNewLeft = true; bNewLeftReleased = false;
				LeftButton.SetDown(true, arrowButtonSpriteDown);
				repeatTime = repeatAfter;
			}
		}
		else
		{	bNewLeftReleased = true;
		}

		// Same pattern as Left, for positive x.
		if (xAxis > 0f)
		{
			if (bNewRightReleased)
			{	bLeftLast = bDownLast = bUpLast =bRightLast = false;
				bRightLast = bNewRight = true; bNewRightReleased = false;
				RightButton.SetDown(true, arrowButtonSpriteDown);
				repeatTime = repeatAfter;
			}
		}
		else
		{	bNewRightReleased = true;
		}

		// Same pattern for positive y, which is up.
		if (yAxis > 0f)
		{
			if (bNewUpReleased)
			{	bLeftLast = bRightLast = bDownLast = bUpLast = false;
				bUpLast = bNewUp = true; bNewUpReleased = false;
				UpButton.SetDown(true, arrowButtonSpriteDown);
				repeatTime = repeatAfter;

			}
		}
		else
		{	bNewUpReleased = true;
		}

		// Down is negative y; opposite arrows or d-pad directions held together cancel to 0, so
		// neither fires.
		if (yAxis < 0f)
		{
			if (bNewDownReleased)
			{	bLeftLast = bRightLast = bUpLast = bDownLast = false;
				bDownLast = bNewDown = true; bNewDownReleased = false;
				DownButton.SetDown(true, arrowButtonSpriteDown);
				repeatTime = repeatAfter;
				
			}
		}
		else
		{	bNewDownReleased = true;
		}
	}

	/// <summary>
	/// Does not consume anything. It stays true while the direction is the last one set and also
	/// reports a fresh arrow key press straight from Unity's Input. Any key other than the four
	/// arrows returns false.
	/// </summary>
	public bool GetKeyDownLast (KeyCode key) 
	{
		switch (key)
		{
		case KeyCode.LeftArrow:
		{if (bLeftLast)
			{	return true;
			}
			else if (Input.GetKeyDown(key))
			{	usingKeyboardArrows = true;
				return true;
			}

			break;
		}
		case KeyCode.RightArrow:
		{if (bRightLast)
			{	return true;
			}
			else if (Input.GetKeyDown(key))
			{	usingKeyboardArrows = true;
				return true;
			}
			break;
		}
		case KeyCode.UpArrow:
		{if (bUpLast)
			{	return true;
			}
			else if (Input.GetKeyDown(key))
			{	usingKeyboardArrows = true;
				return true;
			}
			break;
		}
		case KeyCode.DownArrow:
		{if (bDownLast)
			{	return true;
			}
			else if (Input.GetKeyDown(key))
			{	usingKeyboardArrows = true;
				return true;
			}
			break;
		}
		};
		return false;
	}
	
	/// <summary>
	/// Consumes the one-shot press: the first call after a press returns true and clears it.
	/// Because the flags are static, a call from any instance consumes it for all. Non-arrow keys
	/// return false.
	/// </summary>
	public bool GetKeyDown (KeyCode key) 
	{
		switch (key)
		{
		case KeyCode.LeftArrow:
		{if (bNewLeft)
			{	bNewLeft = false;
				return true;
			}
			break;
		}
		case KeyCode.RightArrow:
		{if (bNewRight)
			{	bNewRight = false;
				return true;
			}
			break;
		}
		case KeyCode.UpArrow:
		{if (bNewUp)
			{	bNewUp = false;
				return true;
			}
			break;
		}
		case KeyCode.DownArrow:
		{if (bNewDown)
			{	bNewDown = false;
				return true;
			}
			break;
		}
		};
		return false;
	}

	public static bool GetMouseButton(int button)
	{	
		return Input.GetMouseButton(button);
	}

	/// <summary>
	/// Sets the direction from outside without a one-shot press, so GetKeyDownLast sees it but
	/// GetKeyDown does not.
	/// </summary>
	public void setDirectionLeft()
	{	bRightLast = bDownLast = bUpLast = false;
		bLeftLast = true;
		externalSetDirection = DORBENOInput.Directions.LEFT;
		LeftButton.SetDown(true, arrowButtonSpriteDown);
	}
	public void setDirectionRight()
	{	bLeftLast = bDownLast = bUpLast = false;
		bRightLast = true;
		externalSetDirection = DORBENOInput.Directions.RIGHT;
		RightButton.SetDown(true, arrowButtonSpriteDown);
	}
	public void setDirectionUp()
	{	bRightLast = bDownLast = bLeftLast = false;
		bUpLast = true;
		externalSetDirection = DORBENOInput.Directions.UP;
		UpButton.SetDown(true, arrowButtonSpriteDown);
	}
	public void setDirectionDown()
	{	bRightLast = bUpLast = bLeftLast = false;
		bDownLast = true;
		externalSetDirection = DORBENOInput.Directions.DOWN;
		DownButton.SetDown(true, arrowButtonSpriteDown);
	}
		
	/// <summary>
	/// In landscape, the arrow buttons shift 200 units, to the left when controlsPosition is 0,
	/// e.g. 1920x1080 with position 0 gives -200; portrait gives 0. All direction and press flags
	/// are then cleared, so a pending press is dropped.
	/// </summary>
	public void ReInit()
	{
		float offsetX=0;
		// Shift the controls sideways when in landscape
		if (Screen.width > Screen.height)
		{	offsetX = 200f;
			if (controlsPosition == 0)
			{	offsetX = -offsetX;
			}
		}

		if (LeftButton != null && LeftButton.animator != null)
		{	LeftButton.animator.SetOffsets(offsetX, 0);
			RightButton.animator.SetOffsets(offsetX, 0);
		}
		if (LeftButton != null && LeftButton.animator != null)
		{	UpButton.animator.SetOffsets(offsetX, 0);
			DownButton.animator.SetOffsets(offsetX, 0);
		}

		// Clear the key positions
		bRightLast = bLeftLast = bDownLast = bUpLast = false;
		bNewRight = bNewLeft = bNewDown = bNewUp = false;
		bNewDownReleased = bNewUpReleased = bNewRightReleased = bNewLeftReleased = true;
	}
	//--------------------------------------------------
	//		Start of the Data Values
	//--------------------------------------------------
	public void SetControlButtonsOffset(int val)
	{
		// Static, so the choice is shared by every instance.
		controlsPosition = val;
		ReInit();
	}
	/// <summary>
	/// Clamps x to plus or minus joystickThreshold. After the dead zone, x is either 0 or at least
	/// the threshold in size, so the result is 0 or ±0.2, e.g. 0.7 gives 0.2.
	/// </summary>
	public float GetXAxisIntentionOffset()
	{
		if( xAxis > 0)
		{	if (xAxis >= joystickThreshold)
			{	return (joystickThreshold);
			}
			else
			{	return (xAxis);
			}
		}
		else
		{	if (xAxis <= -joystickThreshold)
			{	return (-joystickThreshold);
			}
			else
			{	return (xAxis);
			}
		}
	}
	/// <summary>
	/// Same clamp for y, positive up.
	/// </summary>
	public float GetYAxisIntentionOffset()
	{
		if( yAxis > 0)
		{	if (yAxis >= joystickThreshold)
			{	return (joystickThreshold);
			}
			else
			{	return (yAxis);
			}
		}
		else
		{	if (yAxis <= -joystickThreshold)
			{	return (-joystickThreshold);
			}
			else
			{	return (yAxis);
			}
		}
	}
	
	/// <summary>
	/// fireButton is raised only by joystick button 0 while in menus and accumulates until read;
	/// reading it clears it and also clears backButton.
	/// </summary>
	public bool GetFireButton()
	{
		bool b = fireButton;
		if (fireButton)
		{	fireButton = false;
		}
		backButton = false;
		return b;
	}
	public bool GetBackButton()
	{	bool b = backButton;
		backButton = false;
		return b;
	}
	public bool GetPlayPause()
	{	bool b = playPauseButton;
		playPauseButton = false;
		return b;
	}
	public bool GetPause()
	{	bool b =  pauseButton;
		pauseButton = false;
		return b;
	}
	public bool GetMenu()
	{	bool b = menuButton;
		menuButton = false;
		return b;
	}

	public bool useItem1 = false;
	public bool useItem2 = false;
	public bool useItem3 = false;
	public bool useItem4 = false;
	public bool useItem1WaitRelease = false;
	public bool useItem2WaitRelease = false;
	public bool useItem3WaitRelease = false;
	public bool useItem4WaitRelease = false;

	public GameObject playButton;
	public GameObject infoButton;
	public GameObject resumeButton;
	public GameObject quitLevelButton;

	public GameObject GetCurrentSelectionButton()
	{
		return null;
	}
	private int recordedLastKeypress = 0; // Just a flag to record the last key press prior to giong into power off - i.e switching gain and app suspended.
	/// <summary>
	/// Codes the Last direction as 1 up, 2 down, 3 left, 4 right, or 0 for none; at most one Last
	/// flag is set, so a later check never overwrites an earlier one.
	/// </summary>
	public void RecordLastKeypress()
	{
		recordedLastKeypress = 0;
		if (bUpLast)
		{	recordedLastKeypress = 1;
		}
		if (bDownLast)
		{	recordedLastKeypress = 2;
		}
		if (bLeftLast)
		{	recordedLastKeypress = 3;
		}
		if (bRightLast)
		{	recordedLastKeypress = 4;
		}
	}
	/// <summary>
	/// Restores the saved direction after clearing all four; 0 or any other code leaves none set,
	/// and no one-shot press is restored.
	/// </summary>
	public void SetLastRecordedDirection()
	{
		bRightLast = bLeftLast = bDownLast = bUpLast = false;
		if (recordedLastKeypress == 1)
		{	bUpLast = true;
		}
		if (recordedLastKeypress == 2)
		{	bDownLast = true;
		}
		if (recordedLastKeypress == 3)
		{	bLeftLast = true;
		}
		if (recordedLastKeypress == 4)
		{	bRightLast = true;
		}
	}

	public Sprite arrowButtonSpriteUp;
	public Sprite arrowButtonSpriteDown;
	public string sheetname;
	Sprite[] sprites;
	SpriteRenderer sr;
	string[] names;

	private Directions externalSetDirection = DORBENOInput.Directions.NONE;
	private float oldScreenWith;

	private GameController gc;
}
