/*
 * Moves one player's snake on a whole-unit grid. FixedUpdate advances the head by snakeSpeed each
 * physics step and applies a requested turn only where the head crosses a whole-number coordinate.
 * Update handles input, tail growth and shortening, falling death and the end-of-level flow. Each
 * step the head's position before it moves is appended to snakesPath, and each body part is placed
 * a multiple of NUM_PARTS samples back along that list, so the tail retraces the head's route.
 * Public hit methods apply damage and start a restart countdown, and a shared start countdown
 * stops all movement until it ticks to zero.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class SnakeHead : MonoBehaviour
{
	/// <summary>
	/// Size of snakeParts; GrowSnake adds no part once iSnakePartAt reaches it, so the tail holds
	/// at most 200 parts.
	/// </summary>
	const int MAX_SNAKE_LENGTH = 200;
	/// <summary>
	/// Cap on +1 markers alive at once: PlusOneSymbol counts spawns in iPlusOneAt and PlusOneGone
	/// counts them back down. Awake creates the pool with this size.
	/// </summary>
	static int MAX_PLUSONES = 40;
	/// <summary>
	/// Same spawn and release counting as MAX_PLUSONES, for touch markers tracked in iTouchMarkAt.
	/// </summary>
	static int MAX_TOUCHMARKS = 40;
	// how many samples to wait before addding to tail
	static int NUM_PARTS = 8;
	static float BUTTON_TIME = 0.5f;
	static float timeBetween = 1.5f;

	// Debugging Cheats
	[HeaderAttribute("Debugging Cheats")]
	ObscuredFloat cantHitTail = 0.0f;
	/// <summary>
	/// When set, HeadHitTail returns before any damage. cheatsCantHitWalls makes StopMotionBonk,
	/// HeadHitWall and HeadHitDoor do nothing.
	/// </summary>
	public ObscuredBool cheatsCantHitTail = false;
	public ObscuredBool cheatsCantHitWalls = false;

	GameController gc;
	DORBENOInput gmtinput;
	/// <summary>
	/// Ceiling for snakeSpeed in world units per physics step; SpeedUp and SpeedUpBoost clamp to
	/// it. Obscured values from the anti-cheat library are cast to float before they are compared.
	/// </summary>
	ObscuredFloat MAX_SNAKE_SPEED = 0.4f;
	GameObject rootHeadsGO;
	Transform rootTransform;
	GameObject headsGO;
	/// <summary>
	/// Live parts occupy indices 0 to iSnakePartAt-1. MoveTail places a higher index nearer the
	/// head, so snakeParts[iSnakePartAt-1] is the part right behind it.
	/// </summary>
	GameObject[] snakeParts = new GameObject[MAX_SNAKE_LENGTH];
	ObscuredInt iSnakePartAt = 0;
	public bool player2;
	public bool playOnM;
	private bool toggleM;

	[HeaderAttribute ("Prefabs")]
	public GameObject snakeHead;
	int iPlusOneAt;
	GameObject plusOnes;
	int iTouchMarkAt;
	GameObject touchMark;
	public GameObject snakeBody;
	SnakeBody snakeBodyComponent;
	ObscuredInt collectedDots = 0;
	/// <summary>
	/// While true, FixedUpdate returns before any movement. It is set when the countdown is armed
	/// and cleared when the countdown tick reports 0 or when tutorial mode starts.
	/// </summary>
	bool bWaitForStartSignal;
	/// <summary>
	/// Counts fixed steps spent waiting for the start signal. Once it passes 360, the countdown is
	/// armed again.
	/// </summary>
	float waitForStartSignalTimerBackup;

	/// <summary>
	/// Height added to the head per step during a jump. MoveHead lowers it by 0.1 each step and
	/// turns gravity back on when it reaches zero.
	/// </summary>
	ObscuredFloat fSnakeJumpAmount = 0f;
	/// <summary>
	/// Queue of parts still to add. Update adds one whenever delayUntilNextNewTail has run down to
	/// 0, so growth is spaced at least 0.1 s apart.
	/// </summary>
	int growSnakePieces;
	float delayUntilNextNewTail;
	GameObject timerGO;
	static TextAnimator startTimer;
	Vector3 targetPos;
	Vector3 startPosition;

	static TextAnimator infoMessageHighScore;
	
	static TextAnimator infoMessageNewPlatform;
	
	static TextAnimator infoMessageSpeedUp;
	
	public float CollectCameraShakeDuration = 0.5f;
	public float CollectCameraShakeDistance = 0.25f;
	public float CollectCameraShakeFrequency = 8f;
	public int CollectCameraShakeMode = 0;

	/// <summary>
	/// snakeDirection is the current heading and snakeDirectionNext is the requested turn, which
	/// FixedUpdate applies at the next grid line. snakeDirectionOld is the heading just left;
	/// MoveHead uses it to snap the old axis to a whole number.
	/// </summary>
	CameraFollow.Directions snakeStartDirection = CameraFollow.Directions.Z_INC;
	CameraFollow.Directions snakeDirection = CameraFollow.Directions.Z_INC; // start direction from prefab
	CameraFollow.Directions[] snakeDirectionNextBuffered = new CameraFollow.Directions[2];
	CameraFollow.Directions snakeDirectionNext;
	CameraFollow.Directions snakeDirectionOld;
	static float JETPACK_READY_TIME = 10f;
	/// <summary>
	/// Head positions, oldest first. MoveHead appends one per step and trims the list to
	/// (iSnakePartAt+1)*NUM_PARTS entries. MoveTail reads back into it to place the parts.
	/// </summary>
	List<SnakePath> snakesPath;
	ObscuredFloat restartTime;
	ObscuredFloat snakeSpeed;
	float snakeSpeedBoost;
	float afterSpeedBoostSpeed;
	/// <summary>
	/// Progress from 0 to 1 of the shrink animation after falling off the map; 0 also means the
	/// start scales have not been captured yet.
	/// </summary>
	float shrinkHeadFactor;
	Vector3 headScale;
	Vector3 tailPartScale;
	int frameCounter;
	static float SHRINK_SNAKE_ANIM_TIME = 0.2f;
	/// <summary>
	/// Holds pairs of screen points, each a touch followed by the head's screen position at that
	/// moment. Entries are always added and removed two at a time.
	/// </summary>
	List<Vector2> screenTouchBuffer;
	float trailWidth = 0.5f;

   	[HeaderAttribute ("Audio")]
	SnakeHealth snakeHealth;
	AudioSource audioSource;
	public AudioClip collectPillClip;
	public AudioClip slowSnakeClip;
	public AudioClip loseTheTailClip;
	public AudioClip speedUpClip;
	public AudioClip errorClip;
	
	public AudioClip collectedPowerClip;
	public AudioClip dotCollectSoundClip;
	public AudioClip speedBoosterSoundClip;
	/// <summary>
	/// Parts still to remove in the animated tail shortening. shortTailTimer spaces the removals
	/// and shortTailScore counts how many were removed.
	/// </summary>
	ObscuredInt loseTheTailNowCounter;
	ObscuredFloat shortTailTimer;
	ObscuredInt shortTailScore;
	/// <summary>
	/// Distance left before another turn may start. SetNewDirection sets it to 0.1 and MoveHead
	/// subtracts each step's travel, so a second turn cannot fire at the same grid line.
	/// </summary>
	float fNoDirChangeForM;

	/// <summary>
	/// The heading rotation runs from 1 to 0 in changingDirectionAnimated at 18 per second, which
	/// takes about 0.056 s. During it the head lerps from lastDirection to newDirection.
	/// </summary>
	static float changingDirectionSpeed = 18f;
	float changingDirectionAnimated;
	Vector3 lastDirection;
	Vector3 newDirection;
	bool finishedLevel;
	float finishingInTime;
	public AudioClip turnClip, hitWallDeathClip, hitDoorDeathClip, hitTailDeathClip, jumpClip;
	/// <summary>
	/// After a jump or teleport, the first floor hit of the head plays the landing sound. Up to
	/// PlaySampleOnBodyLandingCount distinct body parts then each play a quieter one.
	/// </summary>
	private bool bPlaySampleOnLanding;
	private int PlaySampleOnBodyLandingCount;


	public AudioClip landClip, teleportClip, fellOffMapDeathClip;
	private TrailRenderer trail;
	List<GameObject> bodyFloorHits;
	/// <summary>
	/// Set by StopMotionBonk. While true, MoveHead uses zero speed, so the head stays put until
	/// ResetLevelData clears it.
	/// </summary>
	private bool stopMotionBonk;

	// Buttons
	[HeaderAttribute ("Buttons")]
	ObscuredInt slowDownTheSnakeCount = 0;
	float useSlowDownButtonDelay;
	public GameObject slowDownButton;
	ButtonAnimator slowButtonAnimator;
	
	ObscuredInt shortTailPowerCount = 0;
	float useShortTailPowerButtonDelay;
	public GameObject loseTailButton;
	ButtonAnimator loseTheTailButtonAnimator;
	
	ObscuredInt dotCollectPowerCount = 0;
	float useDotCollectPowerButtonDelay;
	public GameObject dotCollectButton;
	ButtonAnimator dotCollectButtonAnimator;
	ObscuredInt jetPackPowerCount = 0;
	float useJetPackPowerDelay;
	public GameObject jetPackButton;
	ButtonAnimator jetPackButtonAnimator;
	
	ObscuredInt speedBoosterPowerCount = 0;
	float useSpeedBoosterButtonDelay;
	public GameObject speedBoosterButton;
	ButtonAnimator speedBoosterButtonAnimator;
	[HideInInspector]
	public ObscuredFloat speedBoosterTime = 0f;
	[HideInInspector]
	public ObscuredFloat dotPullPowerTime = 0;
	bool alreadySetTimer;
	bool showingPowerButtons;

	// Tutorial
	public GameObject fingerGO;
	bool showTutorial;
	bool playTutorialLevel;
	float tutorialTime;
	CameraFollow.Directions tutorialFingerDirection = CameraFollow.Directions.Z_INC; // start direction from prefab
	int tutorialFrame;
	
	ScoreManager scoreManager;
	
	private bool resumingFromPause;
	/// <summary>
	/// Screen x below which a touch cannot request a left turn; FixedUpdate reads it from the
	/// in-game button width.
	/// </summary>
	private float edgeAreaNoTouch;
	private bool stopMoving;
	private Vector2 lastScreenTouchPoint;
	private bool networkPlayer;

	private string localLayerName = "Local Layer";
    private string remoteLayerName = "Remote Layer";

	/// <summary>
	/// Moves this object to the layer named by remoteLayerName.
	/// </summary>
	void AssignRemoteLayer()
    {
        gameObject.layer = LayerMask.NameToLayer(remoteLayerName);
    }
	/// <summary>
	/// Caches scene objects and components, loads every sound from Resources, and builds the +1 and
	/// touch-marker pools. It also grows the first two body parts, one now and one 0.1 s later
	/// through Invoke.
	/// </summary>
	void Awake ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		headsGO = transform.Find("Heads").gameObject;
		rootHeadsGO = transform.gameObject;
		rootTransform = transform;

		collectPillClip = Resources.Load("Audio/Snake_Collect_Pill", typeof(AudioClip)) as AudioClip;
		slowSnakeClip = Resources.Load("Audio/snake_slow_down", typeof(AudioClip)) as AudioClip;
		loseTheTailClip = Resources.Load("Audio/snake_shrink", typeof(AudioClip)) as AudioClip;
		collectedPowerClip = Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip)) as AudioClip;
		errorClip = Resources.Load("Audio/error-subtle", typeof(AudioClip)) as AudioClip;
		turnClip = Resources.Load("Audio/snake_turn", typeof(AudioClip)) as AudioClip;
		hitWallDeathClip = Resources.Load("Audio/SnakeHitWall", typeof(AudioClip)) as AudioClip;
		hitDoorDeathClip = Resources.Load("Audio/snakeHitDoor", typeof(AudioClip)) as AudioClip;
		hitTailDeathClip = Resources.Load("Audio/SnakeHitTail", typeof(AudioClip)) as AudioClip;
		jumpClip = Resources.Load("Audio/SnakeJump_8BITRETROJumpGlideUpMuffled", typeof(AudioClip)) as AudioClip;
		landClip = Resources.Load("Audio/SnakeLand_Metalic_Thud_Elnelia", typeof(AudioClip)) as AudioClip;
		teleportClip = Resources.Load("Audio/snakeTeleport", typeof(AudioClip)) as AudioClip;
		fellOffMapDeathClip = Resources.Load("Audio/snake_Fell_Off_Death_VOICEFEMALE_Wee", typeof(AudioClip)) as AudioClip;
		speedUpClip = Resources.Load("Audio/snakeGoGoGo", typeof(AudioClip)) as AudioClip;
		dotCollectSoundClip = Resources.Load("Audio/DotCollectSound", typeof(AudioClip)) as AudioClip;
		speedBoosterSoundClip = Resources.Load("Audio/SpeedBoosterSoundClip", typeof(AudioClip)) as AudioClip;
		snakeHealth = GetComponent<SnakeHealth>();
		// Gravity stays off until the start countdown ends, so the head does not drop while
		// waiting.
		transform.GetComponent<Rigidbody>().useGravity = false;
		
		GameObject persistant = GameObject.FindWithTag("Persistant").gameObject;
		scoreManager = persistant.transform.GetComponent<ScoreManager>();
		scoreManager.init(false);
	   
		gmtinput = persistant.transform.GetComponent<DORBENOInput>();
		
		startPosition = new Vector3(0, 0.45f, 4.0f);
		
		bPlaySampleOnLanding = false;
		audioSource = GetComponent<AudioSource>();
		
		trail = GetComponent<TrailRenderer> (); 
		snakesPath = new List<SnakePath>();
		
		screenTouchBuffer = new List <Vector2>(); 
		bodyFloorHits = new List<GameObject> ();
		// At this point every count is zero and showingPowerButtons is false, so
		// CheckZeroPowerItems changes no button and the unassigned button fields are not read.
		UpdateButtons();
		
		snakeBody = gc.itemEditsGO.transform.Find ("SnakeBodyOrb").gameObject;
		plusOnes = gc.itemEditsGO.transform.Find ("PlusOne").gameObject;
		plusOnes.CreatePool(MAX_PLUSONES);
		touchMark = gc.itemEditsGO.transform.Find ("TouchMark").gameObject;
		touchMark.CreatePool(MAX_TOUCHMARKS);
		GrowSnakeSilently();
		Invoke("GrowSnakeSilently", 0.1f);
		frameCounter = 0;
	}

	void Start() {
		Init();
	}

	/// <summary>
	/// Sets the starting speed from the level controller. It also runs from Start, after Awake has
	/// found gc.
	/// </summary>
	public void Init() {
		if(gc == null)
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		snakeSpeed = gc.GetLevelController().startSpeed;
		
	}

	/// <summary>
	/// Returns headings, jump, landing, bonk, pause and health state to a fresh level. It then
	/// loads each power count as the won stock plus the bought stock. Init mode sets the counts
	/// without sounds or button refresh. The jet pack count is only zeroed here.
	/// </summary>
	public void ResetLevelData() {
		if(gc == null)
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		snakeDirection = snakeStartDirection;
		snakeDirectionNext = snakeDirection;
		snakeDirectionOld = snakeDirection;
		snakeDirectionNextBuffered[0] = CameraFollow.Directions.STOP;
		snakeDirectionNextBuffered[1] = CameraFollow.Directions.STOP;
		bWaitForStartSignal = true;
		fNoDirChangeForM = 0f;
		finishedLevel = false;
		fSnakeJumpAmount = 0f;
		bPlaySampleOnLanding = false;
		PlaySampleOnBodyLandingCount = 0;
		stopMotionBonk = false;
		frameCounter = 0;
		resumingFromPause = false;
		snakeHealth = transform.GetComponent<SnakeHealth>();
		snakeHealth.Restart();

		stopMoving = false;

		snakeSpeed = gc.GetLevelController().startSpeed;


		slowDownTheSnakeCount = 0;
		shortTailPowerCount = 0;
		speedBoosterPowerCount = 0;
		jetPackPowerCount = 0;
		dotCollectPowerCount = 0;
		SlowDownPowerCount((int)gc.scoreManager.extraWonSlowPower+(int)gc.scoreManager.extraBoughtSlowPower, true);
		ShortTailPowerCount((int)gc.scoreManager.extraWonShortTailPower+(int)gc.scoreManager.extraBoughtShortTailPower, true);
		SpeedBoosterCount((int)gc.scoreManager.extraWonSpeedBooster+(int)gc.scoreManager.extraBoughtSpeedBooster, true);
		DotCollectPowerCount((int)gc.scoreManager.extraWonDotPullingPower+(int)gc.scoreManager.extraBoughtDotPullingPower, true);
		
	}
	/// <summary>
	/// Only the first player arms the countdown. It subscribes the tick handler to the shared
	/// static timer, sets its messages, and blocks movement until the tick reports 0.
	/// </summary>
	public void ResetStartTimer() {
		if (player2)
		   return;
		if (startTimer) {
			startTimer.OnTextAnimatorTick += OnStartTimerTextAnimatorTick;
			startTimer.SetMessages(new string[] {"3", "2", "1"});
			bWaitForStartSignal = true;
			waitForStartSignalTimerBackup = 0;
		}
	}
	
	/// <summary>
	/// Order matters: level data and the level controller are reset first, then the head moves to
	/// the start, every part is removed and two fresh parts are grown. The countdown is armed last.
	/// </summary>
	public void RestartGame() {
		ResetLevelData();
		if (gc.GetLevelController() != null) {
			gc.GetLevelController().StartLevel();
		}
		SetSnakePosition(startPosition);
		ShrinkSnake(iSnakePartAt);
		collectedDots = 0;
		GrowSnakeSilently();
		Invoke("GrowSnakeSilently", 0.1f);
		frameCounter = 0;
		stopMoving = false;
		ResetStartTimer();
		
	}
	
	/// <summary>
	/// One physics step: it handles the startup fix at step 5, runs the power timers, stops during
	/// waiting or pause, then applies a pending turn and moves the head.
	/// </summary>
	void FixedUpdate() {

		// to ensure any fixes are done when game just started
		if (frameCounter < 50000)	// use a large number for enough time for 10 players start games
			frameCounter++;
		// Five steps after a reset the heading is forced to Z_INC. If the start timer was not
		// found yet, the GUI is looked up again and the counter restarts, so this block runs again
		// five steps later.
		if (frameCounter == 5) {
			snakeDirectionNext = CameraFollow.Directions.Z_INC;
			snakeDirection = snakeDirectionNext;
			edgeAreaNoTouch = gc.GetInGameButtonWidth();
			
			if(startTimer == null) { // this is here to stop bug with start of game not shwing the start countdown
			    PrepStartPlay();
			    frameCounter = 0;
			}
		}
		// The power timers run before the stopMoving check, so they keep counting even while the
		// snake is stopped.
		if (dotPullPowerTime != 0) 
			UpdateDotPullPower();
		
		if (speedBoosterTime != 0) 
			UpdateSpeedBoost();
		
		if (stopMoving)
			return;

		// Outside the inGame and tutorial states the wait does nothing. In single player it
		// re-arms the countdown after more than 360 steps and retries the GUI lookup while the
		// timer is missing.
		if (bWaitForStartSignal) {
			
			if (gc.GetState() != GameController.GameState.inGame && gc.GetState() != GameController.GameState.tutorial) {
				return;
			}
			if (!gc.multiplayerMode) {
				waitForStartSignalTimerBackup ++;
				if (waitForStartSignalTimerBackup > 360) {
					ResetStartTimer();
				}
				
				if(startTimer == null) { // to stop bug with start of game not shwing the start countdown
				    PrepStartPlay();
				}
			}
			return;
		}
		// On the first paused step the countdown is armed once. While the pause lasts in game, the
		// flag is cleared again after more than 180 counted steps, which lets the next step arm it
		// again.
		if (gc.pausedGame) {
			
			if (!alreadySetTimer && !player2) {
				alreadySetTimer = true;
				ResetStartTimer();
			}
			// to stop bug where game countinues with timer tick
			if (gc.pausedGame && alreadySetTimer && gc.GetState() == GameController.GameState.inGame && frameCounter > 180) { 
				alreadySetTimer = false;
				frameCounter = 0; // so to not go back into here the below frame an cause problems
			}
			return;
		}
		
		alreadySetTimer = false;
		bool bChangedDir = false;
		float positionAdjustedAmount = 0f;
		// is tutorial 0
		if (showTutorial) {
			snakeDirectionNext = tutorialFingerDirection;
		}
		
		// horizontal direction
		if (fNoDirChangeForM == 0f &&
		    snakeDirectionNext != snakeDirection &&
		    !snakeHealth.isDead) {
				int iInteger;
				float comparePos = 0f;
				float checkPos;
				bool bMinus = false;
				// A turn fires when the grid line ahead is within one step. For Z_DEC at z=3.2
				// with speed 0.4, the fraction is 0.2, which is at most 0.4, so
				// positionAdjustedAmount becomes 0.2-0.4 = -0.2. For z=-3.8, the cast truncates
				// toward zero, so the fraction is -0.8. The distance to -4 is 1-0.8 = 0.2, giving
				// -0.2.
				switch (snakeDirection) {
				case CameraFollow.Directions.Z_DEC:
					comparePos = transform.position.z;
					checkPos = comparePos;
					iInteger = (int) checkPos;
					checkPos -= iInteger;
					if (checkPos < 0) {
						checkPos = -checkPos; 
						bMinus = true;
						if (1f-checkPos <= snakeSpeed) {
							snakeDirectionOld = snakeDirection;
							snakeDirection = snakeDirectionNext;
							bChangedDir = true;
							positionAdjustedAmount = - (1f-checkPos);
						}
					}
					else if (checkPos <= snakeSpeed) {
						checkPos -= snakeSpeed;
						snakeDirectionOld = snakeDirection;
						snakeDirection = snakeDirectionNext;
						bChangedDir = true;
						positionAdjustedAmount = checkPos;
					}
					break;
				// Same rule as Z_DEC, on the x axis.
				case CameraFollow.Directions.X_DEC:
					comparePos = transform.position.x;
					checkPos = comparePos;
					iInteger = (int) checkPos;
					checkPos -= iInteger;
					if (checkPos < 0) {
						checkPos = -checkPos; 
						bMinus = true;
						if (1f-checkPos <= snakeSpeed) {
							snakeDirectionOld = snakeDirection;
							snakeDirection = snakeDirectionNext;
							bChangedDir = true;
							positionAdjustedAmount = - (1f-checkPos);
						}
					}
					else if (checkPos <= snakeSpeed) {
						checkPos -= snakeSpeed;
						snakeDirectionOld = snakeDirection;
						snakeDirection = snakeDirectionNext;
						bChangedDir = true;
						positionAdjustedAmount = checkPos;
					}
					break;
				// Moving upward, the distance ahead is 1 minus the fraction. At z=2.7 with speed
				// 0.4, 0.7 >= 0.6, so positionAdjustedAmount is 0.3, signed by the sign of z.
				case CameraFollow.Directions.Z_INC:
					comparePos = transform.position.z;
					checkPos = comparePos;
					if (checkPos < 0) {
						checkPos = -checkPos; 
						bMinus = true;
					}
					iInteger = (int) checkPos;
					checkPos -= iInteger;
					
					if (checkPos >=1f-snakeSpeed) {
						
						if (bMinus)
							positionAdjustedAmount = -(1f-checkPos);
						else
							positionAdjustedAmount = (1f-checkPos);
						
						checkPos += snakeSpeed;
						snakeDirectionOld = snakeDirection;
						snakeDirection = snakeDirectionNext;
						bChangedDir = true;
					}
					break;
				// Same rule as Z_INC, on the x axis.
				case CameraFollow.Directions.X_INC:
					comparePos = transform.position.x;
					checkPos = comparePos;
					if (checkPos < 0) {
						checkPos = -checkPos; 
						bMinus = true;
					}
					iInteger = (int) checkPos;
					checkPos -= iInteger;
					
					if (checkPos >=1f-snakeSpeed) {
						if (bMinus)
							positionAdjustedAmount = -(1f-checkPos);
						else
							positionAdjustedAmount = (1f-checkPos);
						
						checkPos += snakeSpeed;
						snakeDirectionOld = snakeDirection;
						snakeDirection = snakeDirectionNext;
						bChangedDir = true;
					}
					break;
				}
		}

		// The turn sound's pitch is chosen by SetNewDirection, which is why it runs first. The
		// pitch is reset to 1.0 after the sound is queued.
		if (bChangedDir) {
			SetNewDirection();
			
			audioSource.PlayOneShot(turnClip, (float)0.15 * gc.soundVol);
			audioSource.pitch = 1.0f;
			
			gc.mainCamera.SetCameraDistancesWithDirection(false, snakeDirection);
		}
		
		// sets new direction when game starts so direction
		if (changingDirectionAnimated != 0f) {
			UpdateDirection();
		}
		
		// With playOnM and toggleM both set, the step ends after turning and before the head
		// moves.
		if (playOnM ){
			if (toggleM) {
				return;
			}
		}
		MoveHead(0.0f, bChangedDir, positionAdjustedAmount);
	}
	
	/// <summary>
	/// Starts the heading animation toward the yaw for snakeDirection. It blocks further turns for
	/// 0.1 units of travel and sets the turn sound's pitch.
	/// </summary>
	void SetNewDirection() {
		 fNoDirChangeForM = 0.1f;
		changingDirectionAnimated = 1f;
		// to stop funket spinning start
		lastDirection = headsGO.transform.localEulerAngles;
		switch (snakeDirection) {
			case CameraFollow.Directions.X_DEC:
				audioSource.pitch = 0.8f;
				// X_DEC uses -90 when the current yaw is below 90 and 270 otherwise, so the lerp
				// turns by 90 degrees rather than sweeping the long way round.
				if (lastDirection.y < 90) {
					newDirection = new Vector3(0, -90, 0);
				} else {
					newDirection = new Vector3(0, 270, 0);
				}
				break;
			case CameraFollow.Directions.X_INC:
				audioSource.pitch = 1f;
				newDirection = new Vector3(0, 90, 0);
				break;
			case CameraFollow.Directions.Z_DEC:
				audioSource.pitch = 1.1f;
				newDirection = new Vector3(0, 180, 0);
				break;
			case CameraFollow.Directions.Z_INC:
				audioSource.pitch = 0.9f;
				// Turning from 270 to Z_INC lerps from -90 to 0, again a 90-degree turn.
				if ((int)lastDirection.y ==270)
					lastDirection.y = -90;
				newDirection = new Vector3(0, 0, 0);
				break;
		}
	}
	
	/// <summary>
	/// Eases the heads' yaw from lastDirection to newDirection as changingDirectionAnimated falls
	/// to 0. At 0 a -90 target is replaced by the equal 270, so later checks of yaw &lt; 90 pick
	/// the short way.
	/// </summary>
	void UpdateDirection() {
		changingDirectionAnimated -= Time.deltaTime * changingDirectionSpeed;
		if (changingDirectionAnimated < 0) {
			changingDirectionAnimated = 0;
		}
		
		// for bug not going from 0 to -90 degrees
		headsGO.transform.localEulerAngles = Vector3.Lerp(lastDirection, newDirection, 1 - changingDirectionAnimated);
		if (changingDirectionAnimated == 0 && newDirection.y == -90) {
			newDirection = new Vector3(0, 270, 0);
			headsGO.transform.localEulerAngles = newDirection;
		}
	}
	
	/// <summary>
	/// Records the head position, trims the path, snaps the turning axis after a turn, then
	/// advances the head and applies any jump height.
	/// </summary>
	void MoveHead(float delta, bool bChangedDir, float positionAdjustedAmount) {
		targetPos = rootTransform.position;
		// A snake killed by a hit freezes here without recording, which also freezes the tail. A
		// snake dying by falling still records, so the tail follows the head down.
		if (snakeHealth.isDead && !snakeHealth.isDeadByFalling) {
			return;
		}
		
		if (snakesPath == null) {
			snakesPath = new List<SnakePath>();
		}
		snakesPath.Add(new SnakePath(targetPos));
		
		if (snakesPath.Count > 0) {
			// Keeps exactly enough samples for every part. With 3 parts the list holds 32 entries,
			// and parts sit at indices 8, 16 and 24.
			while (snakesPath.Count > (iSnakePartAt+1) * NUM_PARTS) {
			  snakesPath.RemoveAt(0);
			}
		} 
		
		if (snakeHealth.isDead) {
			return;
		}
       
      	float posPrev = 0f;
		// Snaps the old axis onto the grid line just reached. For Z_DEC from z=3.2 with adjustment
		// -0.2, z becomes 3.0 and is rounded to 3, and posPrev becomes 0.2. For Z_INC from 2.7
		// with 0.3, z becomes 3.0, is truncated to 3, and posPrev is 0.3.
		if (bChangedDir) { // adjust after direction change
			switch (snakeDirectionOld) {
			case CameraFollow.Directions.Z_DEC: posPrev = positionAdjustedAmount;
				if (posPrev < 0) {
					targetPos.z += positionAdjustedAmount;
					posPrev = -posPrev;
				}
				float checkPos;
				int iInteger = (int)targetPos.z;
				checkPos = targetPos.z-iInteger;
				if (checkPos >= 0.5)
					iInteger ++;
				targetPos.z = iInteger;
				break;
			case CameraFollow.Directions.Z_INC: targetPos.z += positionAdjustedAmount;
				posPrev = positionAdjustedAmount;
				if (posPrev < 0) {
					posPrev = -posPrev;
				}
				iInteger = (int)targetPos.z;
				targetPos.z = iInteger;
				break;
			case CameraFollow.Directions.X_DEC: 
				posPrev = positionAdjustedAmount;
				if (posPrev < 0) {
					targetPos.x += positionAdjustedAmount;
					posPrev = -posPrev;
				}
				iInteger = (int)targetPos.x;
				checkPos = targetPos.x-iInteger;
				if (checkPos >= 0.5)
					iInteger ++;
				targetPos.x = iInteger;
				break;
			case CameraFollow.Directions.X_INC: targetPos.x += positionAdjustedAmount;
				posPrev = positionAdjustedAmount;
				if (posPrev < 0) {
					posPrev = -posPrev;
				}
				iInteger = (int)targetPos.x;
				targetPos.x = iInteger;
				break;
			}
		}
		// delta is 0 from FixedUpdate, so speed is snakeSpeed per step. A nonzero delta scales it
		// by delta*60.
		float speed = (float) snakeSpeed;
		if (delta != 0) {
			speed = (float) snakeSpeed * delta * 60;
		}
		if (stopMotionBonk) {
			speed = 0; // needs to be stopped this frame so fixes callling wall after doors or being stopped in doorway and killed
		}
		// Travel this step uses up the turn lock. With speed 0.4 the lock of 0.1 is gone after one
		// step, and it is clamped at 0.
		fNoDirChangeForM -= speed;
		if (fNoDirChangeForM<0)
			fNoDirChangeForM = 0;
			
		// The distance already spent reaching the grid line is taken off this step's travel in the
		// new heading. From the Z_DEC example, 0.4-0.2 = 0.2 remains, so each step still covers
		// snakeSpeed in total.
		switch (snakeDirection) {
			case CameraFollow.Directions.X_DEC: 
				targetPos.x -= speed - posPrev;
				break;
			case CameraFollow.Directions.X_INC: 
				targetPos.x += speed - posPrev;
				break;
			case CameraFollow.Directions.Z_DEC: 
				targetPos.z -= speed - posPrev;
				break;
			case CameraFollow.Directions.Z_INC: 
				targetPos.z += speed - posPrev;
				break;
		}

		// A jump of 0.45 adds 0.45, 0.35, 0.25, 0.15 and about 0.05 over five steps, roughly 1.25
		// units up. After that gravity takes over.
		targetPos.y += (float) fSnakeJumpAmount;
		if (fSnakeJumpAmount != 0f) {
			fSnakeJumpAmount -= 0.1f;
			if (fSnakeJumpAmount <= 0f) {
				GetComponent<Rigidbody>().useGravity = true;
				fSnakeJumpAmount = 0f;
			}
		}
		
		rootTransform.position = targetPos;
	}
	
	/// <summary>
	/// Queues the last touch again, paired with the head's current screen position, so it is read
	/// as a fresh touch.
	/// </summary>
	public void RepeatLastPress() {
		screenTouchBuffer.Add(lastScreenTouchPoint);
		Vector2 middleScreenPosition = Camera.main.WorldToScreenPoint( gameObject.transform.position);
		
		screenTouchBuffer.Add(middleScreenPosition);
	}

	/// <summary>
	/// Turns touches and arrow keys into snakeDirectionNext and fires queued power uses. Touches in
	/// the top or bottom border band are ignored.
	/// </summary>
	void ChangeDirectionOnUserInput() {
		if (networkPlayer)
			return;
		
		CameraFollow.Directions xDir = CameraFollow.Directions.STOP;
		CameraFollow.Directions zDir = CameraFollow.Directions.STOP;
		bool moveSnake = false;
		
		if (Input.GetMouseButtonDown(0)) {
			
			// check door mouse is not in button bar
			bool inButtonBar = false;
			lastScreenTouchPoint = Input.mousePosition;
			
			if(gc.bPortrait) {
				if(lastScreenTouchPoint.y > Screen.height - gc.portraitBoarder || lastScreenTouchPoint.y < gc.portraitBoarder)
					inButtonBar = true;
			}
			else {
				if(lastScreenTouchPoint.y > Screen.height - gc.landscapeBoarder || lastScreenTouchPoint.y < gc.landscapeBoarder)
					inButtonBar = true;
			}
			if (!inButtonBar) {
				Vector2 middleScreenPosition = Camera.main.WorldToScreenPoint( gameObject.transform.position);
				
				screenTouchBuffer.Add(Input.mousePosition);
				screenTouchBuffer.Add(middleScreenPosition);
			}
		}
		bool  bProcessTouches = false;
		// Buffered touches are consumed only when no turn is pending. Quick taps therefore wait in
		// the queue and become one turn per grid line.
		if (snakeDirection == snakeDirectionNext)
			bProcessTouches = true;
		if (screenTouchBuffer.Count != 0 && bProcessTouches) {
			Vector2 screenPoint = screenTouchBuffer[0];
			screenTouchBuffer.RemoveAt(0);
			Vector2 middleScreenPosition = screenTouchBuffer[0];
			screenTouchBuffer.RemoveAt(0);
			gc.screenTouched = false;
			Ray ray = Camera.main.ScreenPointToRay(screenPoint);
			RaycastHit hit;
			Vector3 touchPostion = Vector3.zero;

			bool bRayHit = false;
			if (Physics.Raycast(ray, out hit, 1000)) // identify point where finger is on the ground
			{
				bRayHit = true;
				touchPostion = hit.point;
				touchPostion.y += 0.1f;
			}
			
			CameraFollow.Directions showTouch = CameraFollow.Directions.STOP;
			switch (snakeDirection)
			{
			case CameraFollow.Directions.Z_INC:
			case CameraFollow.Directions.Z_DEC:
				// Moving along z, a touch right of the head asks for X_INC. A touch left of the
				// head asks for X_DEC only if it lies beyond the button strip at the left edge.
				if (screenPoint.x > middleScreenPosition.x) {
					gmtinput.setDirectionRight();
					xDir = CameraFollow.Directions.X_INC;
					showTouch = xDir; 
					moveSnake = true;
				} else
					if (screenPoint.x < middleScreenPosition.x &&
					    screenPoint.x > edgeAreaNoTouch) {
						gmtinput.setDirectionLeft();
						xDir = CameraFollow.Directions.X_DEC;
						showTouch = xDir;  
						moveSnake = true;
					}
				break;
			case CameraFollow.Directions.X_DEC:
			case CameraFollow.Directions.X_INC:
				// Moving along x, a touch above the head's screen point asks for Z_INC and any
				// other touch asks for Z_DEC.
				if (screenPoint.y > middleScreenPosition.y) {
					gmtinput.setDirectionUp();
					zDir = CameraFollow.Directions.Z_INC;
					showTouch = zDir; 
					moveSnake = true;
				} else
				{
					gmtinput.setDirectionDown(); 
					zDir = CameraFollow.Directions.Z_DEC;
					showTouch = zDir;  
					moveSnake = true;
				}
				break;
			}
			
			// A marker is shown only when a turn was requested and the ray from the touch hit
			// something within 1000 units; it sits 0.1 above the hit point.
			if (moveSnake && bRayHit) {
				TouchMarkSymbol(touchPostion, showTouch);
			}
		} else

			if (gmtinput.GetKeyDownLast(KeyCode.LeftArrow))
			{
				// Arrow keys are read only when no buffered touch was handled this frame, and only
				// the first key in the order left, right, up, down counts.
				xDir = CameraFollow.Directions.X_DEC;
				moveSnake = true;
			} else
				if (gmtinput.GetKeyDownLast(KeyCode.RightArrow))
				{
					xDir = CameraFollow.Directions.X_INC;
					moveSnake = true;
				} else
					if (gmtinput.GetKeyDownLast(KeyCode.UpArrow))
					{
						zDir = CameraFollow.Directions.Z_INC;
						moveSnake = true;
					} else
						if (gmtinput.GetKeyDownLast(KeyCode.DownArrow))
						{
							zDir = CameraFollow.Directions.Z_DEC;
							moveSnake = true;
						}
		// Each use flag is cleared before the power is tried, so one request fires at most once
		// even if the power is refused.
		if (gmtinput.useItem1) {
			gmtinput.useItem1 = false;
			UseSlowDown();
			gc.UpdatePowers();
		}
		if (gmtinput.useItem2) {
			gmtinput.useItem2 = false;
			UseShortTail();
			gc.UpdatePowers();
		}
		if (gmtinput.useItem3) {
			gmtinput.useItem3 = false;
			UseDotPulling();
			gc.UpdatePowers();
		}
		if (gmtinput.useItem4) {
			gmtinput.useItem4 = false;
			UseSpeedBooster();
			gc.UpdatePowers();
		}

		// Only a direction on the other axis is kept. Reversing or repeating the current heading
		// is ignored because that axis holds STOP here.
		if (moveSnake) {
			switch (snakeDirection)
			{
			case CameraFollow.Directions.Z_INC:
			case CameraFollow.Directions.Z_DEC:
				if (xDir != CameraFollow.Directions.STOP)
					snakeDirectionNext = xDir;
				break;	
			case CameraFollow.Directions.X_DEC:
			case CameraFollow.Directions.X_INC:
				if (zDir != CameraFollow.Directions.STOP)
					snakeDirectionNext = zDir;
				break;			
			}
		}
	}
	
	/// <summary>
	/// Only the first call takes effect; later hits cannot extend or shorten the countdown until it
	/// reaches 0.
	/// </summary>
	void SetRestartTime(float rTime) {
		if (restartTime == 0)
			restartTime = rTime;
	}
	
	/// <summary>
	/// Places each part on the path sample (i+1)*NUM_PARTS, clamped to the newest sample. While the
	/// path is shorter than needed, such as just after SetSnakePosition clears it, the rear parts
	/// share the newest position.
	/// </summary>
	void MoveTail() {
		if (snakesPath == null) 
			return;
		for (int i = 0; i<iSnakePartAt;i ++) {
			if (snakesPath.Count > 0) {
				int dataAt = ((i+1) * NUM_PARTS);
				if (dataAt >= snakesPath.Count)
					dataAt = snakesPath.Count - 1;
				SnakePath snakePath = snakesPath[dataAt];
				if (snakeParts[i].gameObject != null) {
					snakeParts[i].transform.position = snakePath.pos;
				}
			}
		}
	}
	
	/// <summary>
	/// Network players only move their tail here. Otherwise it runs the timers, growth, shortening,
	/// falling death, input, the restart countdown, the end-of-game handling and the tail
	/// placement.
	/// </summary>
	void Update ()
	{
		if(networkPlayer) {
			MoveTail();
			return;
		}
		if (delayUntilNextNewTail != 0) {
			delayUntilNextNewTail -= Time.deltaTime;
			if (delayUntilNextNewTail < 0) {
				delayUntilNextNewTail = 0;
			}
		}
		if (growSnakePieces > 0) {
			if (delayUntilNextNewTail == 0) {
				growSnakePieces --;
				GrowSnake();
			}
		}
		// Removes one part and scores one dot each time the timer expires, then waits
		// SHRINK_SNAKE_ANIM_TIME. Shortening by 5 parts takes about 0.8 s because the first
		// removal is immediate. The shrink sound is played at the camera, moved on x to the
		// rearmost remaining part.
		if (loseTheTailNowCounter != 0) {
			shortTailTimer -= Time.deltaTime;
			float newSndVol = gc.soundVol * 0.6f;
			if (shortTailTimer <= 0) {
				if (iSnakePartAt > 0) {
					Vector3 camPos = Camera.main.transform.position;
					camPos.x = snakeParts[iSnakePartAt-1].transform.position.x;
					AudioSource.PlayClipAtPoint(loseTheTailClip, camPos, newSndVol);
				}
				ShrinkSnake(1);
				loseTheTailNowCounter --;
				shortTailTimer = SHRINK_SNAKE_ANIM_TIME;
				shortTailScore ++;
				scoreManager.score ++;
				scoreManager.totalDotsCollected ++;
				if (loseTheTailNowCounter == 0) {
					Vector3 camPos = Camera.main.transform.position;
					if (iSnakePartAt > 0) {
						camPos.x = snakeParts[iSnakePartAt-1].transform.position.x;
					}
					AudioSource.PlayClipAtPoint(loseTheTailClip, camPos, newSndVol);
				}
			}
		}
		// Below y = -6 the snake dies by falling. The check waits for frameCounter to pass 100, so
		// early settling after a reset does not count.
		if (!snakeHealth.isDead) {
			if (transform.position.y < -6 && frameCounter > 100) {
				snakeHealth.isDeadByFalling = true;
				snakeHealth.Death();
				if (restartTime == 0) {
					gc.PlayOneShot(fellOffMapDeathClip, 1);
					SetRestartTime(2.5f);
				}
			}
		} else {
			if (transform.position.y < -6 && frameCounter > 100) {
				snakeHealth.isDeadByFalling = true;
			} 
		}
		if (stopMoving) {
			return;
		}
		
		// CHECK INPUT
		if (useSlowDownButtonDelay != 0) {
			useSlowDownButtonDelay -= Time.deltaTime;
			if (useSlowDownButtonDelay < 0) {
				useSlowDownButtonDelay = 0;
			}
		}
		if (useShortTailPowerButtonDelay != 0) {
			useShortTailPowerButtonDelay -= Time.deltaTime;
			if (useShortTailPowerButtonDelay < 0) {
				useShortTailPowerButtonDelay = 0;
			}
		}
		
		if (useDotCollectPowerButtonDelay != 0) {
			useDotCollectPowerButtonDelay -= Time.deltaTime;
			if (useDotCollectPowerButtonDelay < 0) {
				useDotCollectPowerButtonDelay = 0;
			}
		}
		
		if (useSpeedBoosterButtonDelay != 0) {
			useSpeedBoosterButtonDelay -= Time.deltaTime;
			if (useSpeedBoosterButtonDelay < 0) {
				useSpeedBoosterButtonDelay = 0;
			}
		}
		if (useJetPackPowerDelay != 0) {
			useJetPackPowerDelay -= Time.deltaTime;
			if (useJetPackPowerDelay < 0) {
				useJetPackPowerDelay = 0;
			}
		}
		
		if (!gc.pausedGame) {
			ChangeDirectionOnUserInput();
	
		}
		// handle animations etc as it was game over, but isn't yet
		if (restartTime > 0) {
			restartTime -= Time.deltaTime;
			if (restartTime < 0) {
				restartTime = 0;
				gc.SetEndGame();
			}
			
			// A falling snake shrinks its heads and body parts to nothing over 2 s and narrows its
			// trail to 0 over 1 s. The start scales are captured when the factor is still 0.
			if (snakeHealth.isDeadByFalling) {
				if (shrinkHeadFactor == 0) {
					headScale = transform.localScale;
					if (snakesPath != null &&
					    snakesPath.Count > 0) {
						tailPartScale = snakeParts[0].transform.localScale;
					}
				}
				shrinkHeadFactor += Time.deltaTime / 2;
				if (shrinkHeadFactor > 1)
					shrinkHeadFactor = 1;
				headsGO.transform.localScale = Vector3.Lerp(headScale, Vector3.zero, shrinkHeadFactor);
				trailWidth -= Time.deltaTime / 2;
				if (trailWidth < 0)
					trailWidth = 0;
				trail.startWidth = trailWidth;
				trail.endWidth = trailWidth;		
				if (snakesPath != null &&
				    snakesPath.Count > 0) {
					for (int i = 0; i < iSnakePartAt; i ++) {
						int iDataAt = ((i+1) * NUM_PARTS);
						if (iDataAt >= snakesPath.Count)
							iDataAt = snakesPath.Count - 1;
						SnakePath snakePath = snakesPath[iDataAt];
						if (snakeParts[i].gameObject != null) {
							snakeParts[i].transform.localScale = Vector3.Lerp(tailPartScale, Vector3.zero, shrinkHeadFactor);
						}
					}
				}
			}
		}
		
		// Once gc reports the game has ended, the snake stops. In game on a real level the score
		// is recorded and the state moves to finishedLevel. In the tutorial the game restarts.
		if (gc.GetEndGame()) {
			stopMoving = true;
			restartTime = 0;
			gc.SetEndGame();
			
			// see if start/reject current game
			int level = gc.GetLevel();
			if (level != -1 && gc.GetState() == GameController.GameState.inGame) {
				scoreManager.EndOfGame(level);		// every way a level ends (death, quit, the finish gate) records its score
				gc.SetState(GameController.GameState.finishedLevel, false);
			}
			
			if (gc.GetState() == GameController.GameState.tutorial) {
				gc.Restart();
			}
		}
		
		// While finishedLevel is set, the level restarts once finishingInTime runs out.
		if (finishedLevel) {
			finishingInTime -= Time.deltaTime;
			if (finishingInTime <= 0) {
				RestartGame();
			}
		}
		
		// do every frame to ensure body moves correct
		MoveTail();
	}
	
	/// <summary>
	/// Any such hit pins the head in place through stopMotionBonk and applies 100 damage even if
	/// the snake is already dead. The sound plays only for a living snake.
	/// </summary>
	public void StopMotionBonk(GameObject wallGO) {
		if (!cheatsCantHitWalls) {
			stopMotionBonk = true;
			if (!snakeHealth.isDead) {
				audioSource.PlayOneShot(hitWallDeathClip, gc.soundVol);
			}
			snakeHealth.TakeDamage(100);
			SetRestartTime(2.5f);
		}
	}
	public void HeadHitWall(GameObject wallGO) {
		if (!cheatsCantHitWalls && !snakeHealth.isDead) {
			snakeHealth.TakeDamage(100);
			audioSource.PlayOneShot(hitWallDeathClip, gc.soundVol);
			SetRestartTime(2.5f);
		}
	}
	
	/// <summary>
	/// Damage and sound apply only to a living snake, but the door is stopped either way. The
	/// door's DoorsControl is taken from its parent transform.
	/// </summary>
	public void HeadHitDoor(GameObject doorGO) {
		if (!cheatsCantHitWalls) {
			if (!snakeHealth.isDead) {
				snakeHealth.TakeDamage(100);
				audioSource.PlayOneShot(hitDoorDeathClip, 1 * gc.soundVol);
				SetRestartTime(2.5f);
			}
			// tell door man that door hit so to stop door moving
			if (doorGO) {
				DoorsControl doorManager = doorGO.transform.parent.transform.GetComponent<DoorsControl>();
				doorManager.StopMoving();
			}
		}
	}
	/// <summary>
	/// Plays the landing sound only after a jump or teleport. It also arms one quieter landing
	/// sound for each current body part.
	/// </summary>
	public void HeadHitFloor() {
		if (bPlaySampleOnLanding) {
			audioSource.PlayOneShot(landClip, gc.soundVol * 0.7f);
			bPlaySampleOnLanding = false;
			PlaySampleOnBodyLandingCount = iSnakePartAt;
			bodyFloorHits.Clear ();
		}
	}
	
	/// <summary>
	/// Each body part plays its landing sound at most once per landing; parts already in
	/// bodyFloorHits are skipped.
	/// </summary>
	public void BodyHitFloor(GameObject bodyGO) {
		if (PlaySampleOnBodyLandingCount != 0) {
			foreach (GameObject objCheck in bodyFloorHits) {
				if (objCheck == bodyGO) {
					return;
				}
			}
			bodyFloorHits.Add(bodyGO);
			PlaySampleOnBodyLandingCount--;
			audioSource.PlayOneShot(landClip, gc.soundVol * 0.4f);
		}
	}
	
	/// <summary>
	/// Hits from the parts just behind the head are ignored, since they touch the head in normal
	/// play. Below speed 0.6 the last four parts are skipped, below 0.8 the last three, and
	/// otherwise the last two.
	/// </summary>
	public void HeadHitTail(GameObject tailGO) {
		if (cantHitTail != 0)
			return;
    	// stop being able to hit the 2 last snake parts because
		//  it would seem wrong as hitting it was a thing different to playing the game
		if (snakeSpeed < 0.6f) {
			if ((iSnakePartAt > 0 &&
				tailGO == snakeParts[iSnakePartAt-1]) ||
				(iSnakePartAt > 1 &&
				 tailGO == snakeParts[iSnakePartAt-2]) ||
				(iSnakePartAt > 2 &&
				 tailGO == snakeParts[iSnakePartAt-3]) ||
				(iSnakePartAt > 3 &&
				 tailGO == snakeParts[iSnakePartAt-4]) ||
				cheatsCantHitTail)  {
				return;
			}
		} else if (snakeSpeed < 0.8f)	{
			if ((iSnakePartAt > 0 &&
				tailGO == snakeParts[iSnakePartAt-1]) ||
				(iSnakePartAt > 1 &&
				 tailGO == snakeParts[iSnakePartAt-2]) ||
				(iSnakePartAt > 2 &&
				 tailGO == snakeParts[iSnakePartAt-3]) ||
				cheatsCantHitTail)  {
				return;
			}
		} else	{
			if ((iSnakePartAt > 0 &&
				tailGO == snakeParts[iSnakePartAt-1]) ||
				(iSnakePartAt > 1 &&
				 tailGO == snakeParts[iSnakePartAt-2]) ||
				cheatsCantHitTail)  {
				return;
			}
		}
		// A part lying within 0.1 of the part nearest the head is also ignored, such as parts
		// stacked together after a reset.
		Vector3 snakeHeadPos = snakeParts[iSnakePartAt-1].gameObject.transform.position;
		if (Vector3.Distance(tailGO.transform.position, snakeHeadPos) < 0.1f)
			return;
		if (!snakeHealth.isDead) {
			snakeHealth.TakeDamage(100);
			audioSource.PlayOneShot(hitTailDeathClip, 1 * gc.soundVol);
			SetRestartTime(2.5f);
		}
	}

	public void FinishDoorHit(GameObject doorGO) {
		// Reaching the finish gate ends the level: Update sees the end flag and moves to the
		// finished-level screen. A dead snake ends through its own restart countdown.
		if (!snakeHealth.isDead) {
			gc.SetEndGame();
		}
	}
	
	public void GrowSnakeSilently() {
		GrowSnake(true);
	}

	/// <summary>
	/// A nonzero speedSetting sets the speed directly. Zero adds speedUpAmount while below the cap
	/// and also raises afterSpeedBoostSpeed, so a speed-up gained during a boost survives its end.
	/// The result is clamped to MAX_SNAKE_SPEED.
	/// </summary>
	public void SpeedUp (float speedSetting = 0)
	{
		if (speedSetting != 0) {
			snakeSpeed = speedSetting;
			if (infoMessageSpeedUp) {
				infoMessageSpeedUp.SetMessages (new string[]{SmartLocalization.LanguageManager.Instance.GetTextValue ("inGame_SpeedUp")});
			}
			gc.PlayOneShot(speedUpClip, 1f);
		} else if ((float)snakeSpeed < (float)MAX_SNAKE_SPEED) {
				snakeSpeed = (float) snakeSpeed + gc.GetLevelController().speedUpAmount;
				
				afterSpeedBoostSpeed += gc.GetLevelController().speedUpAmount;
				if (infoMessageSpeedUp) {
					infoMessageSpeedUp.SetMessages (new string[]{SmartLocalization.LanguageManager.Instance.GetTextValue ("inGame_SpeedUp")});
				}
				gc.PlayOneShot (speedUpClip, 1f);
		}
		if ((float)snakeSpeed > (float)MAX_SNAKE_SPEED) {
			snakeSpeed = MAX_SNAKE_SPEED;
		}
	}
	
	/// <summary>
	/// Adds three speed-up steps, clamped to the cap. The speed to return to is recorded only when
	/// no boost is running. Returns false when already at the cap.
	/// </summary>
	public bool SpeedUpBoost() {
		if ((float)snakeSpeed < (float)MAX_SNAKE_SPEED) {
			if (speedBoosterTime == 0) {
				afterSpeedBoostSpeed = (float) snakeSpeed;
			}
			snakeSpeed =(float) snakeSpeed + gc.GetLevelController().speedUpAmount * 3;
			if ((float)snakeSpeed > (float)MAX_SNAKE_SPEED) {
				snakeSpeed = MAX_SNAKE_SPEED;
			}
			return true;
		}
		return false;
	}
	public void SlowDownBoost() {

		snakeSpeed = afterSpeedBoostSpeed;
	}
	
	/// <summary>
	/// Returns false without changes when the snake is already at or below the slow speed.
	/// </summary>
	public bool SlowDown() {
		float slowSpeed = gc.GetLevelController().slowDownSpeed;
		if ((float)snakeSpeed > slowSpeed) {
			snakeSpeed = slowSpeed;
			audioSource.PlayOneShot(slowSnakeClip, gc.soundVol);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Spawns a part at the head from the pool and links it back to this head. Adding a part also
	/// lengthens the trail and starts a 0.1 s gap before queued growth continues. The silent flag
	/// only skips the sound.
	/// </summary>
	public void GrowSnake(bool bSilent = false)
	{
		if (iSnakePartAt < MAX_SNAKE_LENGTH) {
			snakeParts[iSnakePartAt] = snakeBody.Spawn(transform.position, transform.rotation);		
			SnakeBody createdBody = snakeParts[iSnakePartAt].GetComponent<SnakeBody>();
			createdBody.SetHead(this.gameObject);
			iSnakePartAt ++;
			// The trail lasts 0.155 s per part, so 10 parts give 1.55 s.
			trail.time = iSnakePartAt * 0.155f;
			delayUntilNextNewTail = 0.1f;
			if (delayUntilNextNewTail < 0)
				delayUntilNextNewTail = 0;
		}
		if (!bSilent) {
			audioSource.PlayOneShot(collectPillClip, (float)0.15 * gc.soundVol);
		}
	}
	
	/// <summary>
	/// The marker spawns one unit above the given transform, and nothing spawns once 40 are alive.
	/// </summary>
	public void PlusOneSymbol(Transform pos) {
		if (iPlusOneAt < MAX_PLUSONES) {
			Vector3 plusOnePos = pos.position;
			plusOnePos.y ++;
			GameObject plusOneObj = plusOnes.Spawn(plusOnePos, pos.rotation);
			PlusOne plusOneBhvr = plusOneObj.GetComponent<PlusOne>();
			plusOneBhvr.SetHead(this.gameObject);
			plusOneBhvr.init();
			plusOneObj.SetActive(true);
			iPlusOneAt++;
		}
	}
	
	public void PlusOneGone(GameObject pl) {
		if (iPlusOneAt > 0)
			iPlusOneAt--;
	}
	
	/// <summary>
	/// Touch markers appear only on level 0 while the score is at most 15. The marker is laid flat
	/// (x = 90) and its yaw points along the requested turn.
	/// </summary>
	public void TouchMarkSymbol(Vector3 pos, CameraFollow.Directions direction) {
		if (gc.GetLevel() != 0 || (int) scoreManager.score > 15)
			return;
		if (iTouchMarkAt < MAX_TOUCHMARKS) {
			
			GameObject touchMarkObj = touchMark.Spawn(pos, touchMark.transform.rotation);
			TouchMark touchMarkBhvr = touchMarkObj.GetComponent<TouchMark>();
			touchMarkBhvr.SetHead(this.gameObject);
			touchMarkBhvr.init();
			touchMarkObj.SetActive(true);
			iTouchMarkAt++;
			float rot = 0f;
			switch (direction)
			{
				case CameraFollow.Directions.X_INC: rot = 90f;
					break;
				case CameraFollow.Directions.X_DEC: rot = -90f;
					break;
				case CameraFollow.Directions.Z_INC: rot = 0f;
					break;
				case CameraFollow.Directions.Z_DEC: rot = 180f;
					break;
			}
			touchMarkObj.transform.rotation = Quaternion.Euler(90f, rot, 0f);
		
		}
	}
	
	public void TouchMarkGone(GameObject pl) {
		if (iTouchMarkAt > 0)
			iTouchMarkAt--;
	}
	
	/// <summary>
	/// Update performs the actual shortening; the timer starts at 0 so the first part goes on the
	/// next frame.
	/// </summary>
	void ShortenTailAnimated(int iNumParts) {
		loseTheTailNowCounter = iNumParts;
		shortTailTimer = 0f;
		shortTailScore = 0;
	}

	/// <summary>
	/// Destroys parts from the newest end down, stopping early when none remain, and shortens the
	/// trail to match.
	/// </summary>
	void ShrinkSnake (int iNumParts)
	{
		while (iNumParts > 0 && iSnakePartAt> 0) {
			Destroy(snakeParts [iSnakePartAt-1]);
			iSnakePartAt--;
			iNumParts--;
			trail.time = iSnakePartAt * 0.155f;
		}
	}

	/// <summary>
	/// Gravity is switched off and velocity zeroed so the scripted rise in MoveHead is not fought
	/// by physics. The landing sound is armed.
	/// </summary>
	public void SnakeJump() {
		fSnakeJumpAmount = 0.45f;
		GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		audioSource.PlayOneShot(jumpClip, 0.6f * gc.soundVol);
		bPlaySampleOnLanding = true;
	}

	public CameraFollow.Directions getDirection() {
		return snakeDirection;
	}
	
	/// <summary>
	/// Ignored once dead; otherwise the head is placed directly and the path keeps recording from
	/// there.
	/// </summary>
	public void MoveHeadToPosition(Vector3 pos) {
		if (snakeHealth.isDead) {
			return;
		}
		
		transform.position = pos;
	}
	
	public void TeleportToPosition(Vector3 pos) {
		if (snakeHealth.isDead) {
			return;
		}
		MoveHeadToPosition(pos);
		bPlaySampleOnLanding = true;
		audioSource.PlayOneShot(teleportClip, gc.soundVol * 0.7f);
	}
	
	/// <summary>
	/// Tick 1 clears queued touches and either reinitialises input or, after a pause, restores the
	/// last recorded direction. Tick 0 releases the snake: it unpauses, enables gravity, resets the
	/// heading unless resuming, and unsubscribes.
	/// </summary>
	void OnStartTimerTextAnimatorTick(float fTime) {
		// for Network player
		if(networkPlayer)
			return;
		
		if (fTime == 1f) {
			// so can start again
			screenTouchBuffer.Clear();
			if (!resumingFromPause) {
				gmtinput.ReInit();
			} else {
				gmtinput.SetLastRecordedDirection();
			}
			
		}
		if (fTime == 0f) {
			bWaitForStartSignal = false;
			screenTouchBuffer.Clear();
			gc.SetPausedGame(false);
			GetComponent<Rigidbody>().useGravity = true;
			
			if(!resumingFromPause)
				snakeDirection = snakeStartDirection;
			snakeDirectionNext = snakeDirection;
			snakeDirectionOld = snakeDirection;
			if (startTimer) {
				startTimer.OnTextAnimatorTick -= OnStartTimerTextAnimatorTick;
			}
		}
	}
	
	/// <summary>
	/// Each setter stores the button, caches its ButtonAnimator and assigns the button's sprite.
	/// </summary>
	public void SetSlowDownButton(GameObject go) {
		slowDownButton = go;
		slowButtonAnimator = go.transform.GetComponent<ButtonAnimator>();
		slowButtonAnimator.SetSpriteName("GUI/Items/SlowDownPowerButton");
	}
	
	public void SetLoseTailButton(GameObject go) {
		loseTailButton = go;
		loseTheTailButtonAnimator = go.transform.GetComponent<ButtonAnimator>();
		loseTheTailButtonAnimator.SetSpriteName("GUI/Items/LoseTailPowerButton");
	}

	public void SetJetPackButton(GameObject go) {
		jetPackButton = go;
		jetPackButtonAnimator = go.transform.GetComponent<ButtonAnimator>();
		jetPackButtonAnimator.SetSpriteName("GUI/Items/JetPackPowerButton");
	}

	public void SetSpeedBoosterButton(GameObject go) {
		speedBoosterButton = go;
		speedBoosterButtonAnimator = go.transform.GetComponent<ButtonAnimator>();
		speedBoosterButtonAnimator.SetSpriteName("GUI/Items/SpeedBoosterButton");
	}

	public void SetDotPullingButton(GameObject go) {
		dotCollectButton = go;
		dotCollectButtonAnimator = go.transform.GetComponent<ButtonAnimator>();
		dotCollectButtonAnimator.SetSpriteName("GUI/Items/DotPullingPowerButton");
	}

	/// <summary>
	/// Init mode sets the count absolutely, silently and without refreshing the buttons. Otherwise
	/// the value is added, the optional sound follows its sign, and the buttons and hide state are
	/// refreshed. The same pattern repeats for each power.
	/// </summary>
	public void SlowDownPowerCount(int valueAdd, bool bInit = false, bool playSound = false) {
		if (bInit) {
			slowDownTheSnakeCount = valueAdd;
		} else {
			if (playSound) {
				// play big one if add/loose
				if (valueAdd < 0) {
					audioSource.PlayOneShot(loseTheTailClip, 1 * gc.soundVol);
				} else {
					audioSource.PlayOneShot(collectedPowerClip, 1 * gc.soundVol);
				}
			}
			slowDownTheSnakeCount += valueAdd;
			UpdateButtons();
		}
		if (slowButtonAnimator != null) {
			slowButtonAnimator.SetAmount(slowDownTheSnakeCount);
		}
	}
	
	public void ShortTailPowerCount(int valueAdd, bool bInit = false, bool playSound = false) {
		
		if (bInit) {
			shortTailPowerCount = valueAdd;
		} else {
			if (playSound) {
				// play big one if add/loose
				if (valueAdd < 0) {
					audioSource.PlayOneShot(loseTheTailClip, 1 * gc.soundVol);
				} else {
					audioSource.PlayOneShot(collectedPowerClip, 1 * gc.soundVol);
				}
			}
			shortTailPowerCount += valueAdd;
			UpdateButtons();
		}
		if (loseTheTailButtonAnimator != null) {
			loseTheTailButtonAnimator.SetAmount(shortTailPowerCount);
		}
	}
	
	public void JetPackPowerCount(int valueAdd, bool bInit = false, bool playSound = false) {
		
		if (bInit) {
			jetPackPowerCount = valueAdd;
		} else {
			if (playSound) {
				// play big one if add/loose
				if (valueAdd < 0) {
					audioSource.PlayOneShot(loseTheTailClip, 1 * gc.soundVol);
				} else {
					audioSource.PlayOneShot(collectedPowerClip, 1 * gc.soundVol);
				}
			}
			jetPackPowerCount += valueAdd;
			UpdateButtons();
		}
		if (jetPackButtonAnimator != null) {
			jetPackButtonAnimator.SetAmount(jetPackPowerCount);
		}
	}
	
	public void SpeedBoosterCount(int valueAdd, bool bInit = false, bool playSound = false) {
		
		if (bInit) {
			speedBoosterPowerCount = valueAdd;
		} else {
			if (playSound) {
				// play big one if add/loose
				if (valueAdd < 0) {
					audioSource.PlayOneShot(loseTheTailClip, 1 * gc.soundVol);
				} else {
					audioSource.PlayOneShot(collectedPowerClip, 1 * gc.soundVol);
				}
			}
			speedBoosterPowerCount += valueAdd;
			UpdateButtons();
		}
		if (speedBoosterButtonAnimator != null) {
			speedBoosterButtonAnimator.SetAmount(1);
		}
	}
	
	public void DotCollectPowerCount(int valueAdd, bool bInit = false, bool playSound = false) {
		
		if (bInit) {
			dotCollectPowerCount = valueAdd;
		} else {
			if (playSound) {
				// play big one if add/loose
				if (valueAdd < 0) {
					audioSource.PlayOneShot(loseTheTailClip, 1 * gc.soundVol);
				} else {
					audioSource.PlayOneShot(collectedPowerClip, 1 * gc.soundVol);
				}
			}
			dotCollectPowerCount += valueAdd;
			UpdateButtons();
		}
		
		
		if (dotCollectButtonAnimator != null) {
			dotCollectButtonAnimator.SetAmount(dotCollectPowerCount);
		}
	}
	
	/// <summary>
	/// The 2 s cooldown starts even when SlowDown refuses because the snake is already slow, and an
	/// error sound plays instead. The won stock in the score manager is reduced by one only while
	/// any remains.
	/// </summary>
	public bool UseSlowDown() {
		if (slowDownTheSnakeCount == 0 || useSlowDownButtonDelay != 0 || snakeHealth.isDead) {
			return false;
		}
		useSlowDownButtonDelay = 2f;
		if (SlowDown()) {
			SlowDownPowerCount(-1);
			UpdateButtons();
			slowButtonAnimator.SetDownForTime(1.5f);
			if (gc.scoreManager.extraWonSlowPower > 0) {
				gc.scoreManager.extraWonSlowPower--;
			}
			return true;
		}
		else {
			audioSource.PlayOneShot(errorClip, 1 * gc.soundVol);
			return false;
		}
	}
	
	/// <summary>
	/// Shortens the tail to two parts, so with 10 parts 8 are removed and scored. With two or fewer
	/// parts it plays an error sound and no use is counted.
	/// </summary>
	public void UseShortTail() {
		if (shortTailPowerCount == 0
		    || useShortTailPowerButtonDelay != 0
		    || snakeHealth.isDead) {
			return;
		}
		
		useShortTailPowerButtonDelay = 2f;
		if (iSnakePartAt > 2) { // so game cant go bad cus of no snake to kill
			useShortTailPowerButtonDelay = 2f;
			ShortenTailAnimated(iSnakePartAt - 2);
			ShortTailPowerCount(-1);
			UpdateButtons();
			loseTheTailButtonAnimator.SetDownForTime(1.5f);
			if (gc.scoreManager.extraWonShortTailPower > 0) {
				gc.scoreManager.extraWonShortTailPower--;
			}
		} else {
			audioSource.PlayOneShot(errorClip, 1 * gc.soundVol);
		}
	}
	
	/// <summary>
	/// Spends one jet pack charge on a jump. The check covers count, cooldown and death.
	/// </summary>
	public bool UseJetPack() {
		if (jetPackPowerCount == 0
		    || useJetPackPowerDelay != 0
		    || snakeHealth.isDead) {
			return false;
		}
		
		useJetPackPowerDelay = 2f;
		SnakeJump();
		JetPackPowerCount(-1);
		if (gc.scoreManager.extraWonJetPackPower > 0) {
			gc.scoreManager.extraWonJetPackPower--;
		}
		return true;
	}
	
	/// <summary>
	/// SpeedUpBoost is tried even while a boost runs, so uses stack speed. A use at the cap while
	/// boosted still resets the 3 s timer and plays a quieter sound.
	/// </summary>
	public void UseSpeedBooster() {
		if (speedBoosterPowerCount == 0
		    || useSpeedBoosterButtonDelay != 0
		    || snakeHealth.isDead) {
			return;
		}
		
		// At the top speed with no boost running there is nothing to boost, and nothing is used.
		if (!SpeedUpBoost() && speedBoosterTime == 0) {
			return;
		}
		if (speedBoosterTime == 0) {
			gc.PlayOneShot(speedUpClip, 1);
		} else {
			gc.PlayOneShot(speedUpClip, 0.5f);
		}
		
		UpdateButtons();
		speedBoosterButtonAnimator.SetDownForTime(GameController.CLICK_DELAY_TIME);
		speedBoosterTime = 3f;
		if (gc.scoreManager.extraWonSpeedBooster > 0) {
			gc.scoreManager.extraWonSpeedBooster--;
		}
	}
	
	/// <summary>
	/// Each use adds 5 s to any remaining pulling time, and the button stays down for the total.
	/// Unlike the other powers, death does not block it.
	/// </summary>
	public void UseDotPulling() {
		if (dotCollectPowerCount == 0
		    || useDotCollectPowerButtonDelay != 0
		    ) {
			return;
		}
		
		useDotCollectPowerButtonDelay = 2f;
		DotCollectPowerCount(-1);
		dotPullPowerTime += 5f;
		
		UpdateButtons();
		dotCollectButtonAnimator.SetDownForTime(dotPullPowerTime);
		
		gc.PlayOneShot(dotCollectSoundClip, 1);
		if (gc.scoreManager.extraWonDotPullingPower > 0) {
			gc.scoreManager.extraWonDotPullingPower--;
		}
	}
	
	public void UpdateDotPullPower() {
		dotPullPowerTime -= Time.deltaTime;
		if (dotPullPowerTime <= 0) {
			dotPullPowerTime = 0;
		}
	}
	
	/// <summary>
	/// When the boost runs out, the speed returns to afterSpeedBoostSpeed. For example, with a 0.2
	/// start, a 0.02 step and one dot speed-up during the boost, the speed ends at 0.22.
	/// </summary>
	public void UpdateSpeedBoost() {
		speedBoosterTime -= Time.deltaTime;
		if (speedBoosterTime <= 0) {
			speedBoosterTime = 0;
			SlowDownBoost();
		}
	}
	
	/// <summary>
	/// Type 0 is the guided tutorial: the finger direction steers the snake, speed is 0.07, and the
	/// countdown is disabled. Other types keep manual control at the same speed. Their
	/// ResetStartTimer call sets the wait flag again when the timer exists.
	/// </summary>
	public void SetTutorialMode(int type) {
		if (type == 0) {
			showTutorial = true;
			snakeSpeed = 0.07f;
			tutorialTime = 1.1f; // to start it first time
			bWaitForStartSignal = false;
			if (startTimer != null) {
				startTimer.Disable();
			}
		} else {
		    playTutorialLevel = true;
			snakeSpeed = 0.07f;
			tutorialTime = 1.1f; // to start it first time
			bWaitForStartSignal = false;
			ResetStartTimer();
		}
	}
	
	public void EndTutorialMode() {
		showTutorial = false;
		playTutorialLevel = false;
		PrepStartPlay();
		
	}
	
	/// <summary>
	/// Finds the message and countdown animators in the in-game GUI and stores them in static
	/// fields, which every instance shares. Gravity is turned off until the countdown ends.
	/// </summary>
	void PrepStartPlay() {
		GameObject inGameGUI = gc.GetManagedObject(GameController.ManagedObject.inGameGUI);
		
		GameObject infoMessageGO = inGameGUI.transform.Find("InfoMessageSpeedUp").gameObject;
		if (infoMessageGO) {
			infoMessageSpeedUp = infoMessageGO.GetComponent<TextAnimator>();
		}
		
		infoMessageGO = inGameGUI.transform.Find("InfoNewPlatformMessage").gameObject;
		if (infoMessageGO) {
			infoMessageNewPlatform = infoMessageGO.GetComponent<TextAnimator>();
		}
		
		infoMessageGO = inGameGUI.transform.Find("InfoMessageHighScore").gameObject;
		if (infoMessageGO) {
			infoMessageHighScore = infoMessageGO.GetComponent<TextAnimator>();
		}
		
		timerGO = inGameGUI.transform.Find("StartTimer").gameObject;
		if (timerGO != null) {
			bWaitForStartSignal = true;
			waitForStartSignalTimerBackup = 0;
			startTimer = timerGO.GetComponent<TextAnimator>();
		} else {
			Debug.Log("*** Start Timer object missing - see SnakeHead awake ***");
			if(Application.isEditor)
				Application.Quit();
		}
		GetComponent<Rigidbody>().useGravity = false;
	}
	
	public void SetTutorialSnakeDirection(CameraFollow.Directions dir) {
		tutorialFingerDirection = dir;
	}
	
	/// <summary>
	/// Places the head, applies the current heading's yaw at once, and clears the path. It also
	/// stacks every part at startPosition and empties the trail. SetNewDirection's animation is
	/// cancelled first, so UpdateDirection lerps fully to the target.
	/// </summary>
	public void SetSnakePosition(Vector3 pos) {
		transform.position = pos;
		SetNewDirection();
		changingDirectionAnimated = 0f;
		
		UpdateDirection();
		// reset position
		snakesPath.Clear();
		for (int i = 0; i < iSnakePartAt; i ++) {
			if (snakeParts[i].gameObject != null) {
				snakeParts[i].transform.position = startPosition;
			}
		}
		trail.time = 0;
	}
	
	/// <summary>
	/// Pushes the counts to the button animators that exist, then updates the hide state of the
	/// power buttons.
	/// </summary>
	public void UpdateButtons() {
		if (slowButtonAnimator != null) {
			slowButtonAnimator.SetAmount(slowDownTheSnakeCount);
		}
		
		if (loseTheTailButtonAnimator != null) {
			loseTheTailButtonAnimator.SetAmount(shortTailPowerCount);
		}
		
		if (dotCollectButtonAnimator != null) {
			dotCollectButtonAnimator.SetAmount(dotCollectPowerCount);
		}
		if (speedBoosterButtonAnimator != null) {
			speedBoosterButtonAnimator.SetAmount(1);
		}
		
		CheckZeroPowerItems ();
	}
	
	public void setRusumingFromPause() {
		resumingFromPause = true;
	}
	public void StopMoving(bool set) {
		stopMoving = set;
	}
	
	/// <summary>
	/// Queues one part of growth, scores the dot, and shows a +1 marker. Every speedUpOnCount dots,
	/// at 5, 10 and 15 when that value is 5, the speed steps up.
	/// </summary>
	public void CollectedADot(Transform location) {
		growSnakePieces++;
		scoreManager.score++;
		PlusOneSymbol(location);
		
		collectedDots ++;
		if (collectedDots % gc.GetLevelController().speedUpOnCount == 0) {
			SpeedUp(0);
		}
		
		
	}
	
	/// <summary>
	/// Removes the tick handler from the shared static timer so the timer does not keep calling
	/// into this destroyed object.
	/// </summary>
	protected virtual void OnDestroy() {
		if (growSnakePieces !=0) {
			growSnakePieces = 0;
			
		}
		if (startTimer) {
			startTimer.OnTextAnimatorTick -= OnStartTimerTextAnimatorTick;
		}
	}
	
	public bool isDead() {
		return snakeHealth.isDead;
	}
	
	/// <summary>
	/// Hides the four power buttons when they are shown and every count, jet pack included, is
	/// zero. Shows them when hidden and any count is nonzero. Returns true only when it changed
	/// visibility. init forces the hidden state first, so buttons with stock reappear in the same
	/// call.
	/// </summary>
	public bool
		 CheckZeroPowerItems(bool init = false) {
		
		if (init) {
			showingPowerButtons = false;
			
			slowDownButton.GetComponent<ButtonAnimator2>().bHide= true;
			loseTailButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
			speedBoosterButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
			dotCollectButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
		}
		if (showingPowerButtons &&
			slowDownTheSnakeCount == 0 &&
			shortTailPowerCount == 0 &&
			speedBoosterPowerCount == 0 &&
			jetPackPowerCount == 0 &&
			dotCollectPowerCount == 0)  {
			showingPowerButtons = false;
			slowDownButton.GetComponent<ButtonAnimator2>().bHide= true;
			loseTailButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
			speedBoosterButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
			dotCollectButton.transform.GetComponent<ButtonAnimator2>().bHide= true;
			return true;
		} else if (!showingPowerButtons) {
			
			if (slowDownTheSnakeCount != 0 ||
				shortTailPowerCount != 0 ||
				speedBoosterPowerCount != 0 ||
				jetPackPowerCount != 0 ||
				dotCollectPowerCount != 0) {
				
				showingPowerButtons = true;
				slowDownButton.GetComponent<ButtonAnimator2>().bHide= false;
				loseTailButton.transform.GetComponent<ButtonAnimator2>().bHide= false;
				speedBoosterButton.transform.GetComponent<ButtonAnimator2>().bHide= false;
				dotCollectButton.transform.GetComponent<ButtonAnimator2>().bHide= false;
				return true;
			}
		} 
		return false;
	}
}
