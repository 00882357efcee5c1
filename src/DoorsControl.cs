/*
 * Animates one or two door objects between a closed pose and an open pose, driven by player pads,
 * and can put linked play areas to sleep once the door has shut behind the player. Awake caches
 * each door's start and end local position and world rotation, resolves the pad and play-area
 * components, and finds an optional DoorLock child. Each frame, Update polls the close pads, runs
 * a two-tick sleep countdown, reopens on the open pads, and then steps the sliding and rotating
 * timers. OpenDoor is the single entry that plays the clip and flips the state, and both the pads
 * and outside callers use it.
 */
using UnityEngine;

using System.Xml.Serialization;

public class DoorsControl : MonoBehaviour {

	/// <summary>
	/// slide only translates and rotate only turns, about the door's Y axis by minus the angle. The
	/// four slideAndRotate modes do both.
	/// </summary>
	public enum DoorOpenType { slide, slideAndRotateOnZPlus, slideAndRotateOnZMinus, slideAndRotateLeft, slideAndRotateRight, rotate }
	/// <summary>
	/// The animation in Update runs only in opening and closing. frozen is entered only through
	/// StopMoving, and neither the pads nor OpenDoor(true) take a door out of it.
	/// </summary>
	public enum DoorState { closed, opening, open, closing, frozen }

	// Private class variables
	GameController gc;
	
	// Door objects (left and right)
	[Header("Door Objects (left and right)")]
	public GameObject door1;
	[Header("Door Objects (left and right)")]
	public GameObject door2;

	// Door Movement
	[Header("Door Movement")]
	public bool StartOpen;
	public float Door1OpenMoveMeters = 1.95f;
	public float Door2OpenMoveMeters = 1.95f;
	public Vector3 Door1OpenMove = new Vector3(0, 1, 1.5f);
	public Vector3 Door2OpenMove = new Vector3(0, 1, 1.5f);
	public float Door1OpenAngle = 90;
	public float Door2OpenAngle = 90;
	public float SlidingSpeed = 0.02f;
	public float RotatingSpeed = 0.01f;
	public DoorOpenType Door1_Mode = DoorOpenType.slideAndRotateOnZPlus;
	public DoorOpenType Door2_Mode = DoorOpenType.slideAndRotateOnZMinus;
	/// <summary>
	/// These are normalised progress values clamped to 0..1. Sliding runs up while opening and down
	/// while closing. Rotating always counts up from 0 because the slerp target is swapped instead.
	/// </summary>
	private float DoorSlidingTime, DoorRotatingTime;

	/// <summary>
	/// Positions are local. Rotations are world rotations, captured from transform.rotation.
	/// </summary>
	private Vector3 door1StartPos, door1EndPos, door2StartPos, door2EndPos;
	private Quaternion door1StartRotation, door1EndRotation, door2StartRotation, door2EndRotation;
	DoorState doorState;

	// Shared Door State
	[Header("Audio Clips")]
	public AudioClip doorOpenAndCloseClip;

	[Header("Door Pad (auto close/open)")]
	public GameObject playAreaToRemoveOnClose;
	ShowAndHidePlayArea[] playAreaToRemoveOnCloseShowHider;

	public GameObject[] moreAreasToRemoveOnClose;

	/// <summary>
	/// Number of seconds the close pad is re-checked after the player is seen on it. The door shuts
	/// on the first check that finds the pad empty.
	/// </summary>
	static float DELAY_CLOSE_DELAY = 1.0f;
	public GameObject[] doorClosePadGO;
	ActivationArea[] activationAreaDoorClose;
	public GameObject[] doorOpenPadGO;
	ActivationArea[] activationAreaDoorOpen;
	bool closeDoorWhenThrough;
	float delayClose;

	GameObject doorLock;
	NumberDisplay numberDisplay;

	[Header("Platform Connections")]
	// PLATFORM CONNECTION (sibling scripts)
	public PlatfromActionSettings[] platformActions;
	/// <summary>
	/// sleepPACount counts the remaining one-second ticks of sleepPATimer. 0 on the timer means no
	/// sleep countdown is running.
	/// </summary>
	int sleepPACount;
	float sleepPATimer;

	[Header("Platform Connections (Audio)")]
	public AudioClip platformAppearClip;
	public AudioClip platformFallClip;

	// Use this for initialization
	void Awake () 
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		DoorSlidingTime = DoorRotatingTime = 0;
		if (door1 == null)
		{
			door1 = transform.Find("Door-Left-TOP").gameObject;
		}
		if (door2 == null)
		{
			door2 = transform.Find("Door-Right-TOP").gameObject;
		}
		door1StartPos = door1.transform.localPosition;
		// End pose is the start pose plus the Door1OpenMove offset. With the default (0, 1, 1.5)
		// the door ends 1 unit higher and 1.5 further along local Z.
		door1EndPos = door1StartPos + Door1OpenMove;

		// These loads replace whatever clips were assigned in the inspector.
		doorOpenAndCloseClip = (AudioClip)Resources.Load("Audio/snakeDoorOpen", typeof(AudioClip));
		platformFallClip = (AudioClip)Resources.Load("Audio/platformFallWhoosh", typeof(AudioClip));
		if (doorClosePadGO != null && doorClosePadGO.Length > 0)
		{
			activationAreaDoorClose = new ActivationArea[doorClosePadGO.Length];
			for (int i = 0; i < doorClosePadGO.Length; i++)
			{
				activationAreaDoorClose[i] = doorClosePadGO[i].GetComponent<ActivationArea>();
			}
		}
		if (doorOpenPadGO.Length > 0)
		{
			activationAreaDoorOpen = new ActivationArea[doorOpenPadGO.Length];
			for (int i = 0; i < doorOpenPadGO.Length; i++)
			{
				if (doorOpenPadGO[i] == null)
				{
					Debug.Log("Null door pad in " + gameObject.name);
				}
				activationAreaDoorOpen[i] = doorOpenPadGO[i].GetComponent<ActivationArea>();
			}
		}

		if (door2)
		{
			door2StartPos = door2.transform.localPosition;
			door2EndPos = door2StartPos + Door2OpenMove;
		}

		// Each end rotation is the start rotation multiplied on the right, so the turn is about
		// the door's own axes. For example, slideAndRotateOnZPlus with 90 ends turned +90° about
		// its local Z.
		door1StartRotation = door1.transform.rotation;
		if (door2)
		{
			door2StartRotation = door2.transform.rotation;
		}

		switch (Door1_Mode)
		{
		case DoorOpenType.rotate:
			door1EndRotation = door1StartRotation * Quaternion.Euler(0, -Door1OpenAngle, 0);
			break;
		case DoorOpenType.slideAndRotateOnZPlus:
			door1EndRotation = door1StartRotation * Quaternion.Euler(0, 0, Door1OpenAngle);
			break;
		case DoorOpenType.slideAndRotateOnZMinus:
			door1EndRotation = door1StartRotation * Quaternion.Euler(0, 0, -Door1OpenAngle);
			break;
		case DoorOpenType.slideAndRotateLeft:
			door1EndRotation = door1StartRotation * Quaternion.Euler(0, Door1OpenAngle, 0);
			break;
		case DoorOpenType.slideAndRotateRight:
			door1EndRotation = door1StartRotation * Quaternion.Euler(0, -Door1OpenAngle, 0);
			break;
		}
		if (door2)
		{
			switch (Door2_Mode)
			{
			case DoorOpenType.rotate:
				door2EndRotation = door2StartRotation * Quaternion.Euler(0, -Door2OpenAngle, 0);
				break;
			case DoorOpenType.slideAndRotateOnZPlus:
				door2EndRotation = door2StartRotation * Quaternion.Euler(0, 0, Door2OpenAngle);
				break;
			case DoorOpenType.slideAndRotateOnZMinus:
				door2EndRotation = door2StartRotation * Quaternion.Euler(0, 0, -Door2OpenAngle);
				break;
			case DoorOpenType.slideAndRotateLeft:
				door2EndRotation = door2StartRotation * Quaternion.Euler(0, Door2OpenAngle, 0);
				break;
			case DoorOpenType.slideAndRotateRight:
				door2EndRotation = door2StartRotation * Quaternion.Euler(0, -Door2OpenAngle, 0);
				break;
			}
		}

		// The door opens from its closed pose on the first frames, without the sound that OpenDoor
		// would play.
		if (StartOpen)
		{
			doorState = DoorState.opening;
		}
		if (transform.FindChild("DoorLock")!= null)
		{
			doorLock = transform.FindChild("DoorLock").gameObject;
			if (doorLock != null)
			{
				numberDisplay = doorLock.transform.GetComponent<NumberDisplay>();
			}
		}

		// Platform connections (remove doors)
		if (playAreaToRemoveOnClose != null)
		{
			// Slot 0 holds the primary area and slot i holds moreAreasToRemoveOnClose[i-1]. With
			// two extra areas the array has 3 entries.
			int iSize = 1;
			if (moreAreasToRemoveOnClose != null)
			{
				iSize += moreAreasToRemoveOnClose.Length;
			}

			playAreaToRemoveOnClose.SetActive(true);
			playAreaToRemoveOnCloseShowHider = new ShowAndHidePlayArea[iSize];
			playAreaToRemoveOnCloseShowHider[0] = playAreaToRemoveOnClose.GetComponent<ShowAndHidePlayArea>();

			for (int i = 1; i < iSize; i++)
			{
				playAreaToRemoveOnCloseShowHider[i] = moreAreasToRemoveOnClose[i -1].GetComponent<ShowAndHidePlayArea>();
			}
		}
			
		// Runs after the pad arrays are filled so that their Reset calls reach every pad.
		ResetDoorState();

	}
	
	// Update is called once per frame
	void Update () 
	{

		// **** DOOR PAD CONDITION ****
		if (activationAreaDoorClose != null)
		{
			// Close pads are ignored while a sleep countdown runs, so one close cannot start a
			// second sleep sequence.
			if (sleepPATimer == 0) // Always be checking...
			{
				// While the countdown runs, the pads are not read. When it reaches 0 they are read
				// again on the next frame.
				if (delayClose > 0)
				{
					delayClose -= Time.deltaTime;
					if (delayClose < 0)
					{
						delayClose = 0.0f;
					}
				}
				else
				{
					for (int i = 0; i < activationAreaDoorClose.Length; i++)
					{
						// Specifically 'already on pad'
						if (activationAreaDoorClose[i].playerInside || activationAreaDoorClose[i].playerBodyInside)
						{
							// Only if we need to start the count down...
							delayClose = DELAY_CLOSE_DELAY; 
							closeDoorWhenThrough = true;
						}
					}
					// This branch is reached only on a frame where no pad had the player. A pad
					// that did would have set delayClose back to 1. So the door closes after the
					// player steps off, within about one second.
					if (delayClose == 0 && closeDoorWhenThrough == true)
					{
						bool bOKClose = false;
						for (int i = 0; i < activationAreaDoorClose.Length; i++)
						{			
							// Specifically 'already on pad'
							if (activationAreaDoorClose[i].playerInside || activationAreaDoorClose[i].playerBodyInside)
							{
								bOKClose = true;
							}
						}
						if (bOKClose == false && sleepPATimer == 0)
						{
							OpenDoor(false);
							closeDoorWhenThrough = false;
							// The sleep sequence starts only when the first area reports that it
							// is awake.
							if(playAreaToRemoveOnCloseShowHider != null && playAreaToRemoveOnCloseShowHider[0].isAwake())
							{
								sleepPACount = 2;
								sleepPATimer = 1.0f; // make sleep timer 1 second - making the door collider for 2 seconds
							}
						}
					}
				}
			}
		}
		// Two ticks of 1 second each, so about 2 s after closing the fall clip plays, every linked
		// area is sent to sleep, and the pads and timers are reset.
		if (sleepPATimer != 0)
		{
			sleepPATimer -= Time.deltaTime;
			if (sleepPATimer < 0)
			{
				sleepPATimer = 0;
				sleepPACount--;
				if (sleepPACount == 0)
				{					

					gc.PlayOneShot(platformFallClip, 1);
					foreach(ShowAndHidePlayArea sHide in playAreaToRemoveOnCloseShowHider)
					{
							sHide.SendAreaToSleep();
					}
					ResetDoorState();
				}
				else
				{
					sleepPATimer = 1.0f;
				}
			}
		}
		// Open pads act even during the close delay. They run after the close check, so a player
		// standing on an open pad reverses a close begun this same frame.
		if (activationAreaDoorOpen != null && activationAreaDoorOpen.Length > 0)
		{
			for (int i = 0; i < activationAreaDoorOpen.Length; i++)
			{
				if (activationAreaDoorOpen[i].playerInside)
				{
					if (doorState == DoorState.closing || doorState == DoorState.closed)
					{
						OpenDoor(true);
					}
				}
			}
		}
		// **** DOOR PAD CONDITION ****


		if (doorState == DoorState.opening || doorState == DoorState.closing)
		{
			if (doorState == DoorState.opening)
			{
				// With SlidingSpeed 0.02 the timer needs 1 / 0.02 = 50 s of opening to go from 0
				// to 1. Reversing midway continues from the current value without a jump.
				DoorSlidingTime += SlidingSpeed * Time.deltaTime;
			}
			else
			{
				DoorSlidingTime -= SlidingSpeed * Time.deltaTime;
			}
			if (DoorSlidingTime < 0)
			{
				DoorSlidingTime= 0;
			}
			if (DoorSlidingTime > 1)
			{
				DoorSlidingTime = 1;
			}

			// Translation
			switch (Door1_Mode)
			{
			case DoorOpenType.slide:
			case DoorOpenType.slideAndRotateOnZPlus:
			case DoorOpenType.slideAndRotateOnZMinus:
			case DoorOpenType.slideAndRotateLeft:
			case DoorOpenType.slideAndRotateRight:
				door1.transform.localPosition = Vector3.Lerp(door1StartPos, door1EndPos, DoorSlidingTime);
				break;
			}
			if (door2)
			{
				switch (Door2_Mode)
				{
				case DoorOpenType.slide:
				case DoorOpenType.slideAndRotateOnZPlus:
				case DoorOpenType.slideAndRotateOnZMinus:
				case DoorOpenType.slideAndRotateLeft:
				case DoorOpenType.slideAndRotateRight:
					door2.transform.localPosition = Vector3.Lerp(door2StartPos, door2EndPos, DoorSlidingTime);
					break;
				}
			}

			// With RotatingSpeed 0.01, reaching 1 takes 100 s. Both timers must reach their limit
			// before the state settles, so this is also a gate on slide-only doors that never
			// turn.
			DoorRotatingTime += RotatingSpeed * Time.deltaTime;
			if (DoorRotatingTime < 0)
			{
				DoorRotatingTime= 0;
			}
			if (DoorRotatingTime > 1)
			{
				DoorRotatingTime = 1;
			}

			switch (Door1_Mode)
			{
			case DoorOpenType.slideAndRotateOnZPlus:
			case DoorOpenType.slideAndRotateOnZMinus:
			case DoorOpenType.slideAndRotateLeft:
			case DoorOpenType.slideAndRotateRight:
			case DoorOpenType.rotate:
				if (doorState == DoorState.opening)
				{
					// The slerp starts from the current rotation, so each frame covers a growing
					// fraction of the remaining angle. For example, t = 0.5 covers half of what is
					// left, and the door lands exactly on the target when t reaches 1.
					door1.transform.rotation = Quaternion.Slerp(door1.transform.rotation, door1EndRotation, DoorRotatingTime);				
				}
				else
				{
					door1.transform.rotation = Quaternion.Slerp(door1.transform.rotation, door1StartRotation, DoorRotatingTime);				
				}
				break;
			}
			if (door2)
			{
				switch (Door2_Mode)
				{
				case DoorOpenType.slideAndRotateOnZPlus:
				case DoorOpenType.slideAndRotateOnZMinus:
				case DoorOpenType.slideAndRotateLeft:
				case DoorOpenType.slideAndRotateRight:
				case DoorOpenType.rotate:
					if (doorState == DoorState.opening)
					{
						door2.transform.rotation = Quaternion.Slerp(door2.transform.rotation, door2EndRotation, DoorRotatingTime);				
					}
					else
					{
						door2.transform.rotation = Quaternion.Slerp(door2.transform.rotation, door2StartRotation, DoorRotatingTime);				
					}
					break;
				}				
			}

			// Opening needs sliding at 1 and rotating at 1. Closing needs sliding at 0 and
			// rotating at 1.
			if (doorState == DoorState.opening && DoorSlidingTime >= 1 && DoorRotatingTime >= 1)
			{
				doorState = DoorState.open;
				DoorRotatingTime = 0;
				// Sliding is pinned to the fully open value so that a later close starts from
				// there.
				DoorSlidingTime = 1;
				if (doorLock != null)
				{
					// The lock is hidden once the door is fully open. OpenDoor re-enables it when
					// closing starts.
					doorLock.SetActive(false);
				}
			}
			else if (doorState == DoorState.closing && DoorSlidingTime <= 0 && DoorRotatingTime >= 1)
			{
				doorState = DoorState.closed;
				DoorRotatingTime = 0;
				DoorSlidingTime = 0;
			}

			// door lock animation
			if (doorLock != null)
			{
				if (doorState == DoorState.opening)
				{
					// The lock shrinks with the slide progress: 0 gives full size, 0.5 gives half
					// size, and 1 gives zero.
					doorLock.transform.localScale = new Vector3(1 - DoorSlidingTime, 1 - DoorSlidingTime, 1 - DoorSlidingTime);
				}
				else
				{
					doorLock.transform.localScale = new Vector3(1 - DoorSlidingTime, 1 - DoorSlidingTime, 1 - DoorSlidingTime);
				}
			}
		}
	}

	/// <summary>
	/// true starts opening only from closed or closing. false starts closing only from open or
	/// opening. Each start plays the clip and restarts the rotation timer from 0. A close request
	/// on a door that is already closed, closing or frozen starts the two-tick sleep instead, if
	/// areas are linked and no countdown is running.
	/// </summary>
	public void OpenDoor(bool bOpen)
	{
		// should not have to do a reference - but I have hit issue after issue of them not being there...
		if(doorOpenAndCloseClip == null)
		{
			doorOpenAndCloseClip = (AudioClip)Resources.Load("Audio/snakeDoorOpen", typeof(AudioClip));
		}
		if(gc == null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		if (bOpen)
		{
			if (doorState == DoorState.closed || doorState == DoorState.closing)
			{
				// Audio event
				gc.PlayOneShot(doorOpenAndCloseClip, 1);
				doorState = DoorState.opening;
				DoorRotatingTime = 0;
			}
		}
		else
		{
			if (doorState == DoorState.open  || doorState == DoorState.opening)
			{
				// Audio event
				gc.PlayOneShot(doorOpenAndCloseClip, 1);
				doorState = DoorState.closing;
				DoorRotatingTime = 0;
				if (doorLock)
				{
					doorLock.SetActive(true);
				}
			}
			else
			{
				if (playAreaToRemoveOnCloseShowHider != null && sleepPATimer == 0)
				{
					sleepPACount = 2;
					sleepPATimer = 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// This works only when a DoorLock child with a NumberDisplay was found in Awake. Otherwise
	/// nothing happens.
	/// </summary>
	public void SetNumberDisplay(int iVal)
	{
		if (numberDisplay != null)
		{
			numberDisplay.SetNumber(iVal);
		}
	}

	/// <summary>
	/// Update animates only the opening and closing states, so the doors stay wherever they are
	/// now.
	/// </summary>
	public void StopMoving()
	{
		doorState = DoorState.frozen;
	}

	/// <summary>
	/// Resets every pad, clears the pending close, and stops the sleep countdown. doorState,
	/// delayClose and sleepPACount keep their values.
	/// </summary>
	public void ResetDoorState()
	{
		if (activationAreaDoorClose != null)
		{
			for (int i = 0; i < activationAreaDoorClose.Length; i++)
			{
				activationAreaDoorClose[i].Reset();
			}
		}
		if (activationAreaDoorOpen != null)
		{
			for (int i = 0; i < activationAreaDoorOpen.Length; i++)
			{
				activationAreaDoorOpen[i].Reset();
			}
		}
		closeDoorWhenThrough = false;
		sleepPATimer = 0;

	}

}
