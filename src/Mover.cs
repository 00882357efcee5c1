/*
 * Moves a target between its starting local position and that position plus move, and turns it
 * between its start rotation and that rotation turned by rotate, in a closed, opening, open,
 * closing cycle. init captures both end points once and finds the GameController used for sounds.
 * Update advances a slide time per second and a rotate time per frame; when both reach their end,
 * modes other than MoveSetDistanceOnSignal call OpenDoor for the opposite stroke, so they shuttle
 * back and forth. MoveSetDistanceOnSignal stays put until OpenDoor, SetDirection or
 * ReverseDirection is called. swingRotate separately sets a sway each frame.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

	public enum MoverType
	{
		MoveSetDistanceOnSignal,
		MoveSetDistanceToAndFrom,
		slideAndRotateOnZPlus,
		slideAndRotateOnZMinus,
		slideAndRotateLeft,
		slideAndRotateRight,
		rotate,
		wobble,
		soundEffectOnly,
		doNothing
	};

	GameController gc;

	public GameObject target;
	public Vector3 move = new Vector3(1f,1f,1f);
	public Vector3 rotate = new Vector3(0f,0f,0f);
	private MoverType lastMode;

	private float DoorSlidingTime = 0;
	private float DoorRotatingTime = 0;
	public float Door1OpenAngle = 90;
	public float SlidingSpeed = 0.02f;
	public float RotatingSpeed = 0.01f;
	public MoverType Mode = MoverType.MoveSetDistanceToAndFrom; 
	private Vector3 door1StartPos;
	private Vector3 door1EndPos;
	private Quaternion door1StartRotation;
	private Quaternion door1EndRotation;
	
	public enum DoorState
	{
		closed,
		opening,
		open,
		closing
	};
	private DoorState doorState;

	public AudioClip doorOpenClip; 
	public AudioClip doorCloseClip;
	public AudioClip wallHitTailClip;
	public AudioClip wallHitWallClip; 
	public bool noMoveIfQuality1;
	public bool diableIfQuality1;
	public bool swingRotate;
	private Vector3 swingOrigRotation = new Vector3(0,0,0);
	public bool pauseMovement = false;

	private bool initialised = false;

	void Awake()
	{
		init();
	}
	
	public float angleX= 20.0f;
	public float speedX = 0.5f;
	
	public float angleY= 30.0f;
	public float speedY = 0.5f;
	
	public float angleZ= 10.0f;
	public float speedZ = 0.5f;

	public bool startOpening;
	
	
	/// <summary>
	/// The guard means an early direct call and the later Awake capture the end points only once,
	/// from the pose at the first call.
	/// </summary>
	public void init()
	{	if (initialised)
		{	return;
		}
		initialised = true;

		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		if (doorOpenClip != null)
		{doorOpenClip.LoadAudioData();}
		if (doorCloseClip != null)
		{doorCloseClip.LoadAudioData();}

		// With no target set, the mover moves its own object.
		if (target == null)
		{	target = this.gameObject;
		}

		
		DoorSlidingTime = DoorRotatingTime = 0;
		door1StartPos = target.transform.localPosition;
		door1EndPos = door1StartPos;
		// End position is start plus move in local space, e.g. start (0,2,0) with the default move
		// (1,1,1) gives (1,3,1).
		door1EndPos += move;
		
		door1StartRotation = target.transform.rotation;
		door1EndRotation = target.transform.rotation;
		// Turns by rotate, in degrees about the target's own axes, from its starting rotation.
		door1EndRotation *= Quaternion.Euler(rotate);

		// Every mode except MoveSetDistanceOnSignal starts opening at once; that mode waits in
		// closed, the enum's first value, unless startOpening is set.
		if (Mode != MoverType.MoveSetDistanceOnSignal)
		{	doorState = DoorState.opening;
		}

		swingOrigRotation = target.transform.localEulerAngles;
		lastMode = Mode;
		if (startOpening)
		{
			doorState = DoorState.opening;
		}
	}
	void Update()
	{
		if (swingRotate)
		{
			// The sway is computed from Time.time rather than added up, so it stays bounded:
			// angleX 20 swings x within 20 degrees of its base, with a period of 2π/speedX, about
			// 12.6 s at 0.5.
			target.transform.localEulerAngles = (new Vector3(swingOrigRotation.x + angleX * Mathf.Cos (speedX * Time.time), 
		                                                 swingOrigRotation.y + angleY * Mathf.Sin (speedY * Time.time),
		                                                 swingOrigRotation.z + angleZ * Mathf.Cos (speedZ * Time.time)));
		}

		// doNothing skips all sliding and rotating but keeps the swing above; StopMoving uses it
		// to freeze the cycle in place.
		if (Mode == MoverType.doNothing)
			return;

		if ((doorState == DoorState.opening) || (doorState == DoorState.closing))
		{	if (doorState == DoorState.opening)
			{	DoorSlidingTime += SlidingSpeed*Time.deltaTime;
			}
			else
			{	DoorSlidingTime -= SlidingSpeed*Time.deltaTime;
			}
			if (DoorSlidingTime < 0)
			{ DoorSlidingTime = 0; }
			if (DoorSlidingTime > 1)
			{ DoorSlidingTime = 1; }

			switch (Mode)
			{
			case MoverType.MoveSetDistanceOnSignal:
			case MoverType.MoveSetDistanceToAndFrom:
			case MoverType.slideAndRotateOnZPlus:
			case MoverType.slideAndRotateOnZMinus:
			case MoverType.slideAndRotateLeft:
			case MoverType.slideAndRotateRight:
				// A pause from PauseMovementThisFrame skips one position update and is cleared.
				// The rotation switch below checks the same flag, so sliding modes clear it here
				// and still rotate this frame. The slide time above has already advanced.
				if (pauseMovement == true)
				{	pauseMovement = false;
				}
				else
				{	target.transform.localPosition = Vector3.Lerp (door1StartPos, door1EndPos, DoorSlidingTime);
				}
				break;
			case MoverType.rotate:
			case MoverType.wobble:
			case MoverType.doNothing:
			case MoverType.soundEffectOnly:
			default:
				break;
			}

			// Rotation time grows by RotatingSpeed each frame rather than per second; at either
			// end it clamps and flips the sign of RotatingSpeed.
			DoorRotatingTime += RotatingSpeed;
			if (DoorRotatingTime < 0)
			{ DoorRotatingTime = 0; RotatingSpeed = -RotatingSpeed; }
			if (DoorRotatingTime > 1)
			{ DoorRotatingTime = 1; RotatingSpeed = -RotatingSpeed; }

			switch (Mode)
			{
			case MoverType.MoveSetDistanceOnSignal:
			case MoverType.MoveSetDistanceToAndFrom:
			case MoverType.rotate:
				if (pauseMovement == true)
				{	pauseMovement = false;
				}
				else
				{	
					// Slerp from the current rotation by a growing fraction closes in on the
					// target and lands on it when DoorRotatingTime reaches 1.
					if (doorState == DoorState.opening)
					{	target.transform.rotation = Quaternion.Slerp(target.transform.rotation, door1EndRotation, DoorRotatingTime);
					}
					else
					{	target.transform.rotation = Quaternion.Slerp(target.transform.rotation, door1StartRotation, DoorRotatingTime);
					}
				}
				break;
			case MoverType.wobble:
			case MoverType.slideAndRotateOnZPlus:
			case MoverType.slideAndRotateOnZMinus:
			case MoverType.slideAndRotateLeft:
			case MoverType.slideAndRotateRight:
			case MoverType.doNothing:
			case MoverType.soundEffectOnly:
			default:
				break;
			}

			// A stroke ends only when both the slide and the rotation times reach their ends, even
			// in modes that use only one of them.
			if ((doorState == DoorState.opening) && (DoorSlidingTime >= 1.0f) && (DoorRotatingTime >= 1))
			{	doorState = DoorState.open;
				DoorRotatingTime = 0;
				DoorSlidingTime = 1;
				if (Mode != MoverType.MoveSetDistanceOnSignal)
				{	OpenDoor(false);
				}
			}
			else if ((doorState == DoorState.closing) && (DoorSlidingTime <= 0) && (DoorRotatingTime >= 1))
			{	doorState = DoorState.closed;
				DoorRotatingTime = 0;
				DoorSlidingTime = 0;
				if (Mode != MoverType.MoveSetDistanceOnSignal)
				{	OpenDoor(true);
				}
			}
		}
	}
	/// <summary>
	/// Starts a stroke, with its sound, only when the door is at rest on the other side or moving
	/// the other way; asking to open a door already opening or open does nothing. Rotation time
	/// restarts, but slide time carries on, so a mid-way reversal slides back from that point.
	/// </summary>
	public void OpenDoor(bool bOpen)
	{
		if (bOpen)
		{	if ((doorState == DoorState.closed) || (doorState == DoorState.closing))
			{	gc.PlayOneShot(doorOpenClip, 1);
				doorState = DoorState.opening;
				DoorRotatingTime = 0;
			}
		}
		else
		{
			if ((doorState == DoorState.open) || (doorState == DoorState.opening))
			{	gc.PlayOneShot(doorCloseClip, 1);
				doorState = DoorState.closing;
				DoorRotatingTime = 0;
			}
		}
	}
	public bool isOpen()
	{	if (doorState == DoorState.open)
		{ return true; }
		else return false;
			
	}
	public void PauseMovementThisFrame()
	{	pauseMovement = true;
	}
	public void ReverseDirectionHitAnotherWall()
	{	gc.PlayOneShot(wallHitWallClip, 1);
		ReverseDirection();
	}
	public void ReverseDirectionHitTail()
	{	if (wallHitTailClip != null)
		{	gc.PlayOneShot(wallHitTailClip, 1);
		}
		ReverseDirection();
	}

	/// <summary>
	/// Flips only a moving door; a door at rest is unchanged and no sound plays.
	/// </summary>
	public void ReverseDirection()
	{
		if (doorState == DoorState.opening)
		{	doorState = DoorState.closing;
		}
		else if (doorState == DoorState.closing)
		{	doorState = DoorState.opening;
		}
	}
	/// <summary>
	/// Unlike OpenDoor, this can start a resting door silently and keeps the rotation time; it
	/// returns false only when the door is already moving that way.
	/// </summary>
	public bool SetDirection(bool close)
	{
		if (close)
		{	if (doorState != DoorState.closing)
			{	doorState = DoorState.closing;
				return true;
			}
		}
		else
		{	if (doorState != DoorState.opening)
			{	doorState = DoorState.opening;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The mode is remembered only if it is not already doNothing, so a second StopMoving does not
	/// lose what StartMoving restores.
	/// </summary>
	public void StopMoving()
	{	if (Mode != MoverType.doNothing)
		{	lastMode = Mode;
		}
		Mode = MoverType.doNothing;
	}
	public void StartMoving()
	{	Mode = lastMode;
	}
}
