/*
 * Moves a camera between a play pose and a menu pose and, while in play, trails a target. init
 * picks the portrait or landscape pose pair from the screen shape, puts the camera on the menu
 * pose and sets the mode to MENUS. MoveToPositionMode records a start pose, an end pose and
 * nextMode. FixedUpdate then blends between them over a fixed time. After the blend it either
 * follows the target at a stored offset, with a smoothing factor that ramps up, or bobs the camera
 * along animateDirections while in a menu. A tilt-shift blur can be set at once, or stepped toward
 * a goal on each fixed step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    /// <summary>
    /// Selects which play pose SetCameraDistancesWithDirection uses on portrait screens. STOP
    /// matches no case there, so the play pose is left as it was.
    /// </summary>
    public enum Directions 
	{
		STOP = 0,
		X_DEC = 1,
		X_INC = 2,
		Z_INC = 3,
		Z_DEC = 4
	};

	/// <summary>
	/// NONE in nextMode means no blend is running. MoveToPositionMode sets currentMode to NONE for
	/// the length of a blend, so neither the follow nor the menu bob runs until the blend ends.
	/// RESUME is only ever a destination and becomes PLAY on arrival.
	/// </summary>
	public enum modes 
	{
		NONE	    	 = -1,
		PLAY	    	  = 0,
		MENUS	   		  = 1,
		PAUSED_MENU 	  = 2,
		RESUME  		  = 3,
	};

	modes currentMode = modes.NONE;
	modes nextMode = modes.NONE;
	
	
	public Transform target;

    private Vector3 targetStartPosition;

	/// <summary>
	/// Static, so it is shared by every CameraFollow. It sets how much of the gap to the target the
	/// camera closes on each fixed step, and the follow code raises it from smoothingLow toward
	/// smoothingHigh at smoothingAccel per second.
	/// </summary>
	[ReadOnly]
    public static float smoothing;

	private static float smoothingAccel  = 10f;
	private static float smoothingLow	  =  2f;
	private static float smoothingHigh	  = 50f;

    /// <summary>
    /// The play pose minus the target's position when the offset was recorded, so following keeps
    /// the camera where the play pose sat relative to the target at that time.
    /// </summary>
    private Vector3 currentPositionOffset;

	public int startMode=0;

	/// <summary>
	/// A mode blend finishes when elapsed time times moveSpeed reaches journeyLength: 10 / 4 = 2.5
	/// s, however far apart the two poses are.
	/// </summary>
	float moveSpeed  =  4f;    // increase this to decrease the time it takes to move from start to end
	float journeyLength = 10f;

	/// <summary>
	/// In each pose pair, index 0 is the play pose and index 1 the menu pose. The plain arrays
	/// serve screens taller than wide and the Landscape arrays every other shape. Rotations are
	/// Euler angles in degrees.
	/// </summary>
	public  Vector3 []  modePosition	      = new  Vector3 []{new Vector3(){ x=0,y=19,z=-10},new  Vector3(){ x=0,y=2,z=1}}; // starts at menu;
	public  Vector3 []  modePositionLeft  = new  Vector3 []{new Vector3(){ x=1,y=19,z=-10},new  Vector3(){ x=0,y=2,z=1}}; // starts at menu;
	public  Vector3 []  modePositionRight = new  Vector3 []{new Vector3(){ x=-1,y=19,z=-10},new  Vector3(){ x=0,y=2,z=1}}; // starts at menu;
	public  Vector3 []  modePositionDown  = new  Vector3 []{new Vector3(){ x=0,y=19,z=-10},new  Vector3(){ x=0,y=2,z=1}}; // starts at menu;
	public  Vector3 []  modeRotation	      = new  Vector3 []{new Vector3(){ x=55,y=0,z=0},new  Vector3(){ x=30,y=0,z=0}}; // starts at menu;

	public  Vector3 []  modePositionLandscape	     = new  Vector3 []{new Vector3(){ x=0,y=16,z=-6.5f},new  Vector3(){ x=0,y=2,z=-1}}; // starts at menu;
	public  Vector3 []  modePositionLandscapeLeft  = new  Vector3 []{new Vector3(){ x=1,y=16,z=-6.5f},new  Vector3(){ x=0,y=2,z=-1}}; // starts at menu;
	public  Vector3 []  modePositionLandscapeRight = new  Vector3 []{new Vector3(){ x=-1,y=16,z=-6.5f},new  Vector3(){ x=0,y=2,z=-1}}; // starts at menu;
	public  Vector3 []  modePositionLandscapeDown  = new  Vector3 []{new Vector3(){ x=0,y=16,z=-6.5f},new  Vector3(){ x=0,y=2,z=-1}}; // starts at menu;
	public  Vector3 []  modeRotationLandscape	     = new  Vector3 []{new Vector3(){ x=55,y=0,z=0},new  Vector3(){ x=35,y=0,z=0}}; // starts at menu;

	public bool animateInMenus = true;
	/// <summary>
	/// Each vector is one menu bob leg: the camera travels out by it and then back by the same
	/// amount before the next vector is used, so each pair of legs ends where it began.
	/// </summary>
	public Vector3 [] animateDirections = new Vector3 [] {new  Vector3{x=0,y=2,z= 5}, new  Vector3{x=0,y=2,z=-5}}; // starts at menu;
	/// <summary>
	/// One leg takes animateJourneyLength / animateMoveSpeed seconds, which is 1 / 0.015, about 67
	/// s, with these values.
	/// </summary>
	public float animateMoveSpeed     = 0.015f;    // increase this to decrease the time it takes to move from start to end
	public float animateJourneyLength = 1f;

	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 playPosition;
	Vector3 playRotation;
	Vector3 lastPlayPosition;
	Vector3 menusPosition;
	Vector3 menusRotation;
	Quaternion startRotation;
	Quaternion endRotation;
	Quaternion lastPlayRotation;

	bool initCameraOffset=true;

	UnityStandardAssets.ImageEffects.PostEffectsBase postEffectsBase;
	UnityStandardAssets.ImageEffects.TiltShift tiltShift;

	private float startTime;

	int lastScreenWidth=0;
	int lastScreenHeight=0;

	enum AnimsteStates {
		 pausedNoMovement,
		 moveUpInit,
		 moveDownInit,
		 moveUp,
		 moveDown
	};	
	
	AnimsteStates animateState;
	float animateStartTime;
	int animateDirectCount=0;

	Vector3 currentPosition;
	Vector3 currentRotation;

	/// <summary>
	/// ss_blurArea and ss_maxBlueSize hold the values last applied. The To fields are the goals
	/// that FixedUpdate steps them toward by ss_step while smoothSetTiltShift is set.
	/// </summary>
	bool smoothSetTiltShift;
	float ss_blurArea;
	float ss_maxBlueSize;
	float ss_blurAreaTo;
	float ss_maxBlueSizeTo;
	float ss_step;

	int noCameraWarning=0;

    void Awake()
    {
	 }

	// Use this for initialization
	public void init () 
	{
		// Must run before the first mode change. It sets the poses that MoveToPositionMode blends
		// to, snaps the camera to the menu pose, and starts in MENUS with the bob paused until
		// StartAnimation or a mode change.
		smoothing = smoothingLow;

		if (target != null)
		{
			targetStartPosition = target.transform.position;

		}
		else
		{
            // With no target the offset is measured from the origin. SetTarget recomputes it
            // later.
            targetStartPosition = Vector3.zero;
        }

		SetCameraDistances(true);

		currentMode = modes.MENUS;
		animateState = AnimsteStates.pausedNoMovement;
	}

    public void SetTarget(Transform transform)
    {
        // The target must not be null, because its position is read at once. The offset uses the
        // play pose from the last pose setup, so call this after init.
        target = transform;
        targetStartPosition = target.transform.position;
        currentPositionOffset = playPosition - targetStartPosition;
    }

	public void SmoothSetTiltShift(float blurArea, float maxBlueSize, float step)
	{
		// Only records the goals; FixedUpdate does the stepping. step must be positive, or a
		// differing goal is never reached and the stepping never stops.
		ss_blurAreaTo = blurArea;
		ss_maxBlueSizeTo = maxBlueSize;
		ss_step = step;
		smoothSetTiltShift = true;
	}

	public void SetTiltShift(float blurArea, float maxBlueSize, int downSample=0)
	{
		// Looks up both effect components once, then writes blurArea, maxBlurSize and downsample
		// into the post-effect component by field name through reflection. When both values are
		// zero the tilt-shift is switched off; any other pair switches it on. The values are also
		// kept as the starting point for SmoothSetTiltShift.
		if (postEffectsBase == null)
		{
			postEffectsBase = GetComponent<UnityStandardAssets.ImageEffects.PostEffectsBase>();
			tiltShift = GetComponent<UnityStandardAssets.ImageEffects.TiltShift>();
		}

		if (blurArea==0.0f && maxBlueSize == 0.0f)
		{
			 tiltShift.enabled = false;
		}
		else
		{
			 tiltShift.enabled = true;
		}

		// Get the field...
		System.Reflection.FieldInfo info = postEffectsBase.GetType().GetField("blurArea"); 
		// Set the value...
		info.SetValue(postEffectsBase, blurArea);

		ss_blurArea = blurArea;

		// Get the field...
	    info = postEffectsBase.GetType().GetField("maxBlurSize"); 
		// Set the value...
		info.SetValue(postEffectsBase, maxBlueSize);

		ss_maxBlueSize = maxBlueSize;

		// Get the field...
	    info = postEffectsBase.GetType().GetField("downsample"); 
		// Set the value...
		info.SetValue(postEffectsBase, downSample);
	}

	public void StartAnimation()
	{
		// The bob then starts from the camera's current position on the next fixed step spent in a
		// menu mode.
		animateState = AnimsteStates.moveUpInit;
	}

	/// <summary>
	/// Works like SetCameraDistances, but on portrait screens it takes the play pose from
	/// direction: Z_INC uses the plain pose, Z_DEC Down, X_INC Left and X_DEC Right. Landscape
	/// ignores direction. It also drops smoothing back to smoothingLow, so the follow eases in
	/// again.
	/// </summary>
	public void SetCameraDistancesWithDirection(bool setInitialPos, Directions direction)
	{
		lastScreenWidth  = Screen.width;
		lastScreenHeight = Screen.height;
		smoothing = smoothingLow;		

			// A screen counts as portrait only when it is strictly taller than wide, so a square
			// screen takes the landscape poses.
			if (lastScreenHeight>lastScreenWidth)
			{
			   if (setInitialPos==true)
			   {
					transform.position = modePosition[1];
					transform.rotation = Quaternion.Euler (modeRotation[1]);
			   }

			   switch (direction)
			   {
					case Directions.Z_INC:
					{
 						playPosition = modePosition[0];
						break;
					}				
					case Directions.Z_DEC:
					{
						playPosition = modePositionDown[0];
						break;
					}
					case Directions.X_INC:
					{
						playPosition = modePositionLeft[0];
						break;
					}
					case Directions.X_DEC:
					{
						playPosition = modePositionRight[0];
						break;
					}
			   }

			   playRotation = modeRotation[0];
			   menusPosition = modePosition[1];
			   menusRotation = modeRotation[1];
               currentPositionOffset = playPosition - targetStartPosition;
			}
			else
			{
			   if (setInitialPos==true)
			   {
					transform.position = modePositionLandscape[1];
					transform.rotation = Quaternion.Euler (modeRotationLandscape[1]);
			   }

 				playPosition = modePositionLandscape[0];
				playRotation = modeRotationLandscape[0];
				menusPosition = modePositionLandscape[1];
				menusRotation = modeRotationLandscape[1];
                currentPositionOffset = playPosition - targetStartPosition;
			}
	}

	/// <summary>
	/// Picks the pose pair for the current screen shape and recomputes the follow offset. With
	/// setInitialPos the camera jumps to the menu pose. Without it, as on a resize, only the stored
	/// poses change, and the camera stays put until the next blend or follow step moves it.
	/// </summary>
	void SetCameraDistances(bool setInitialPos)
	{
		lastScreenWidth  = Screen.width;
		lastScreenHeight = Screen.height;

			if (lastScreenHeight>lastScreenWidth)
			{
			   if (setInitialPos==true)
			   {
					transform.position = modePosition[1];
					transform.rotation = Quaternion.Euler (modeRotation[1]);
			   }

				playPosition =  modePosition[0];
				playRotation = modeRotation[0];
				menusPosition = modePosition[1];
				menusRotation = modeRotation[1];
			    currentPositionOffset = playPosition - targetStartPosition;
			}
			else
			{
			   if (setInitialPos==true)
			   {
					transform.position = modePositionLandscape[1];
					transform.rotation = Quaternion.Euler (modeRotationLandscape[1]);
			   }

 				playPosition = modePositionLandscape[0];
				playRotation = modeRotationLandscape[0];
				menusPosition = modePositionLandscape[1];
				menusRotation = modeRotationLandscape[1];
                currentPositionOffset = playPosition - targetStartPosition;
			}
	}

	void FixedUpdate ()
	{
		// A change of width, as when the screen turns between portrait and landscape, recomputes
		// the poses without moving the camera.
		if (Screen.width!=lastScreenWidth)
		{
			SetCameraDistances(false);
		}

		// Each value moves one step toward its goal and is clamped there, so it never overshoots.
		// For example, blurArea going from 1 to 2 with step 0.25 takes the values 1.25, 1.5, 1.75
		// and 2 over four fixed steps. If the first branch lands exactly on the goal, the opposite
		// branch is skipped.
		if (smoothSetTiltShift == true)
		{
			 if (ss_blurArea<ss_blurAreaTo)
			 {
				  ss_blurArea += ss_step;

				  if (ss_blurArea>=ss_blurAreaTo)
				  {
						ss_blurArea=ss_blurAreaTo;
				  }
			 }

			 if (ss_blurArea>ss_blurAreaTo)
			 {
				  ss_blurArea -= ss_step;

				  if (ss_blurArea<=ss_blurAreaTo)
				  {
						ss_blurArea=ss_blurAreaTo;
				  }
			 }

			 
			 if (ss_maxBlueSize<ss_maxBlueSizeTo)
			 {
				  ss_maxBlueSize += ss_step;

				  if (ss_maxBlueSize>=ss_maxBlueSizeTo)
				  {
						ss_maxBlueSize=ss_maxBlueSizeTo;
				  }
			 }

			 if (ss_maxBlueSize>ss_maxBlueSizeTo)
			 {
				  ss_maxBlueSize -= ss_step;

				  if (ss_maxBlueSize<=ss_maxBlueSizeTo)
				  {
						ss_maxBlueSize=ss_maxBlueSizeTo;
				  }
			 }

			// No downsample is passed here, so the effect's downsample is set to 0 on every step.
			SetTiltShift(ss_blurArea , ss_maxBlueSize);
			
			if (ss_blurAreaTo==ss_blurArea && ss_maxBlueSizeTo==ss_maxBlueSize)
			{	
					smoothSetTiltShift=false;
			}
		}

		if (nextMode!=modes.NONE)
		{
			// Distance moved = time * speed.
			float distCovered = (Time.time - startTime) * moveSpeed;

			// Fraction of journey completed = current distance divided by total distance.
			float fracJourney = distCovered / journeyLength;

			// Set our position as a fraction of the distance between the markers.
			transform.position = Vector3.Lerp(startPosition, endPosition, fracJourney);
			transform.rotation = Quaternion.Lerp(startRotation,endRotation, fracJourney);

			if (fracJourney>=1.0f)
			{
				// RESUME ends back in play, so the follow below runs again.
				currentMode=(nextMode==modes.RESUME) ? modes.PLAY : nextMode;
				nextMode=modes.NONE;

				if (currentMode==modes.PLAY)
				{
					if (initCameraOffset==true)
					{
						initCameraOffset=false;
					} 
				}
			}
		}
		else
		{
			if (currentMode==modes.PLAY)
			{
				if (target==null) 
				{
					// The post-increment means the counter must already be 1 for the message to
					// print, so it appears on the second fixed step without a target rather than
					// the first.
					if (noCameraWarning++==1)
					{
					  Debug.Log("No camera on player.");
					}
				}
				else
				{
					// t is smoothing times Time.deltaTime, which inside FixedUpdate is the fixed
					// step. With a 0.02 s step, smoothing 2 closes 4% of the gap per step, and
					// smoothing 50 gives t = 1, a hard snap.
					Vector3 targetCamPos = target.position + currentPositionOffset;
					transform.position = Vector3.Lerp (transform.position, targetCamPos, smoothing * Time.deltaTime);

					// Smoothing climbs by 10 per second, so from 2 it reaches 50 after 4.8 s of
					// following. A value already above smoothingHigh, set through SetSmoothing, is
					// left alone.
					if (smoothing<smoothingHigh)
					{
						 smoothing+=(smoothingAccel * Time.deltaTime);

						 if (smoothing>smoothingHigh)
						 {
							smoothing=smoothingHigh;
						 }
					}
				}
			}
			else
			if (currentMode==modes.PAUSED_MENU || currentMode==modes.MENUS)
			{
				if (animateInMenus)
				{
					// The bob alternates between init and move states. An init state fixes the
					// leg's start, end and start time from the current position, and the matching
					// move state blends along that leg. One fixed step with no movement falls
					// between legs while the next init state runs.
					switch (animateState)
					{
						case AnimsteStates.pausedNoMovement:
						{
						    break;
						}

						case AnimsteStates.moveUpInit:
						{
							startPosition = transform.position;
							endPosition = startPosition;
							endPosition.x=endPosition.x + animateDirections[animateDirectCount].x;
							endPosition.y=endPosition.y + animateDirections[animateDirectCount].y;
							endPosition.z=endPosition.z + animateDirections[animateDirectCount].z;

							animateState=AnimsteStates.moveUp;
							animateStartTime = Time.time;
							break;
						}

						// The leg back uses the same vector, then the index advances and wraps to
						// 0. With two entries the legs go +[0], -[0], +[1], -[1], then +[0] again.
						case AnimsteStates.moveDownInit:
						{
							startPosition = transform.position;
							endPosition = startPosition;
							endPosition.x=endPosition.x - animateDirections[animateDirectCount].x;
							endPosition.y=endPosition.y - animateDirections[animateDirectCount].y;
							endPosition.z=endPosition.z - animateDirections[animateDirectCount].z;

							animateState=AnimsteStates.moveDown;
							animateStartTime = Time.time;

							animateDirectCount++;

							if (animateDirectCount>=animateDirections.Length)
							{
								animateDirectCount=0;
							} 

							break;
						}

						case AnimsteStates.moveUp:
						{
							// Distance moved = time * speed.
							float distCovered = (Time.time - animateStartTime) * animateMoveSpeed;

							// Fraction of journey completed = current distance divided by total distance.
							float fracJourney = distCovered / animateJourneyLength;

							// Set our position as a fraction of the distance between the markers.
							transform.position = Vector3.Lerp(startPosition, endPosition, fracJourney);

							if (fracJourney>=1.0f)
							{
								animateState=AnimsteStates.moveDownInit;
							}
							break;
						}

						case AnimsteStates.moveDown:
						{
							// Distance moved = time * speed.
							float distCovered = (Time.time - animateStartTime) * animateMoveSpeed;

							// Fraction of journey completed = current distance divided by total distance.
							float fracJourney = distCovered / animateJourneyLength;

							// Set our position as a fraction of the distance between the markers.
							transform.position = Vector3.Lerp(startPosition, endPosition, fracJourney);

							if (fracJourney>=1.0f)
							{
								animateState=AnimsteStates.moveUpInit;
							}
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Static, so it changes the follow rate of every CameraFollow. init and
	/// SetCameraDistancesWithDirection reset it to smoothingLow.
	/// </summary>
	public static void SetSmoothing(float SmoothValue)
	{
		smoothing = SmoothValue;
	}

	public static float GetSmoothing()
	{
		return (smoothing);
	}

	public static void MoveTo(int iMode)
	{
	}
	
	/// <summary>
	/// Does nothing if the camera is already in newMode. During a blend currentMode is NONE, so any
	/// call starts a fresh blend from wherever the camera is at that moment. currentMode stays NONE
	/// until FixedUpdate finishes the blend.
	/// </summary>
	public void MoveToPositionMode(modes newMode, bool initValues=false)
	{
		if (currentMode!=newMode) 
		{
			// move to new position
			if (newMode==modes.MENUS || newMode==modes.PAUSED_MENU)
			{
				// The pose saved here is where RESUME returns to. It is saved only when leaving
				// play, so a menu pose or one part-way through a blend never takes its place.
				if (currentMode==modes.PLAY)
				{
					lastPlayPosition = transform.position;
					lastPlayRotation = transform.rotation;
				}

				startPosition = transform.position;
				endPosition = menusPosition;

				startRotation = transform.rotation;
				endRotation = Quaternion.Euler (menusRotation);
			}
			else
			if (newMode==modes.RESUME)
			{
				startPosition = transform.position;
				endPosition = lastPlayPosition;

				startRotation = transform.rotation;
				endRotation = lastPlayRotation;
			}
			else
			if (newMode==modes.PLAY)
			{
				startPosition = transform.position;
				endPosition = playPosition;

				startRotation = transform.rotation;
				endRotation = Quaternion.Euler (playRotation);
			}
	
			currentMode = modes.NONE;
			startTime = Time.time;
			nextMode=newMode;
			InitCameraAnimation();
		}
	}
	
	/// <summary>
	/// Resetting to moveUpInit with the first direction makes each menu stay begin its bob from the
	/// pose the blend ended on.
	/// </summary>
	private void InitCameraAnimation()
	{
		animateState = AnimsteStates.moveUpInit;
		animateDirectCount=0;
	}
}
