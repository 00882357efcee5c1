/*
 * Runs a snake game's scene as one state machine. Awake gathers the services on the object tagged
 * Persistant, plus the GUI canvases, levels, camera and music. SetState switches screens by hiding
 * every menu, enabling the target state's canvas and camera mode, and choosing the
 * SelectedButtonHighlighter used for button navigation. Update counts down timers, reacts to
 * rotation, connectivity and sign-in changes, and reads keys. Taps are raycast through the GUI
 * camera and, like fire-button presses, routed by button name and state through
 * ActOnTouchMouseButtonClick. Purchases and rewards live in ScoreManager flags and counts, which
 * UpdatePowers turns into in-game power buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using SmartLocalization;
using SA.Unity.Plugins;
using UnityEngine.SceneManagement;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using deVoid.UIFramework;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController: MonoBehaviour 
{
	private const int SOOMLA_BILLING = 1;

	[HideInInspector] public AdsManager		adsManager;
	private AndroidNativeSocialShare androidNativeSocialShare;
	public AN_PlusButton 	PlusButton;
		
	/// <summary>
	/// Seconds left before a queued share runs. Update counts it down and, at zero, shares using
	/// postScreenShotMessage and postScreenShotMode: mode 0 shares a screenshot, and any other mode
	/// shares a fixed image loaded from Resources.
	/// </summary>
	private float 	postScreenShotIn = 	0.0f;
	private string	postScreenShotMessage;
	private int		postScreenShotMode;
	
	public GameObject				SnakeHeadPrefab;
	[HideInInspector] public GTOnlineServicesManager	onlineServicesManager;
	/// <summary>
	/// Last sign-in state Update has acted on. It is held false while the online services report
	/// signed in but have no user image yet, so Update keeps seeing a difference and retries each
	/// frame until the image exists.
	/// </summary>
	private bool					playerConnectedOnline = false;
	public QualityController2				qualityController2; 			// reference to material quality tweaker


	private DORBENOInput 				gmtinput;							// reference to input manager
	/// <summary>
	/// Written only inside this class, by Awake, SetState and SetPausedGame. Menu states set it
	/// true, while play and the tutorial set it false.
	/// </summary>
	public bool pausedGame { get; private set; }
    public bool pausedLostFocus { get; private set; }
	/// <summary>
	/// Set by Update when a click or tap is not consumed by a GUI button. This class resets it to
	/// false only in Awake, so whoever reads it must clear it.
	/// </summary>
	public bool screenTouched { get; set; }
	/// <summary>
	/// Screen position of the last click or tap that no GUI button consumed, stored alongside
	/// screenTouched.
	/// </summary>
	public Vector2 screenTouchPos { get; set; }
	/// <summary>
	/// Set by ResumeGame and consumed by the next SetState(inGame), which then tells the snake head
	/// it is resuming from a pause.
	/// </summary>
	private bool 					rusumeFromPause = false;			
	public SnakeHead					snakeHead;
	private GameObject              snakeHeadControllerGO;


	public GameObject				titlesGarmeViaGUI;
	public GameObject				titlesGUI;
	public GameObject				playerInfoMenuGUI;

	public GameObject				debugInfoGUI;				// gui to display FPS and position info
	public GameObject				inGameGUIRoot;			// gui while playing game
	public GameObject				inGameGUI;
	public GameObject				messageAnnouncerGUI;

	[HideInInspector] public GameObject				inGameControls0GUI;
	[HideInInspector] public GameObject				inGameControls1GUI;
	[HideInInspector] public GameObject				inGameControls2GUI;
	public GameObject				pausedGUI;				// gui shown when game pauesed
	public GameObject				pausedGUIP;
	
	/// <summary>
	/// Whichever of mainMenuGUI or mainMenuGUIP matched the orientation when the main menu was last
	/// entered. It stays null until the main menu has been shown once.
	/// </summary>
	private GameObject				mainMenuGUIUsing;
	public GameObject				mainMenuGUI;			// gui for main menu
	public GameObject				mainMenuGUIP;			// gui for main menu
	private ShopView				mainMenuShopSelector;
	[ReadOnly] public GameObject	infoGUI;				// gui for info page
	public GameObject				settingsGUI;			// gui for settings page

	public GameObject				othersGUI;				// gui of buttons not seen on screen - eg back, facebook, etc

	public GameObject				confirmActionGUI;		// confirm yes/no
	public GameObject				confirmOKGUI;			// confirm ok

	public GameObject				finishedLevelGUI;		// get random boosts
	public GameObject				specialOfferGUI;		// buy special offer
	public GameObject				shopGUI;				// buy powers
	public GameObject				leadAchieveGUI;			// leaderboard  achievements
	[ReadOnly] public GameObject	tutorialGUI;
	public GameObject				kidTestGUI;				// parental lock answer some simple questions
	private KidTestController		kidTestController;

	public GameObject				transitionsGUI;


	public Material					buttonEnabledTexture;
	public Material					buttonDisabledTexture;


	private TransitionSquares		transitionSquaresController;

	[ReadOnly] public GameObject	pauseButton;

	private GameObject			messageAnnounceGO;						// Message announce
	private MessageAnnouncer	messageAnnouncer;
	
	private GameObject			aaAchievementIcon;
	private GameObject			aaInfoIcon;


	private GameObject			slowDownItemButton;
	private GameObject			loseTailItemButton;
	private GameObject			dotPullingButton;
    private GameObject			speedBoosterButton;
	
	private GameObject			slowDownItemButtonL;
	private GameObject			loseTailItemButtonL;
	private GameObject			dotPullingButtonL;
    private GameObject			speedBoosterButtonL;
	
	
	
	[ReadOnly] public AudioClip	boughtItemSuccessClip;
	[ReadOnly] public AudioClip boughtItemFailClip;

	MusicManager			musicManager;
 
	public MenusPlayerInfo	menusPlayerInfo;			// UI to show amounts of various items player has
	private bool			toggleStopOnM = false;
	//Level Controller variables
	[ReadOnly] public GameObject  	levelsParentGO;					// levels are childen objects of this - eg level 1, level 2, etc, or tutorial
	[ReadOnly] public GameObject  	levelTutorial;					// levels are childen objects of this - eg level 1, level 2, etc, or tutorial
	/// <summary>
	/// Indexed by level number in SetupLevel. Awake fills entries 0 to 3 from the ScoreManager's
	/// level object names, so only level numbers -1 (the tutorial, which is kept separately) to 3
	/// can be set up.
	/// </summary>
	[ReadOnly] public List<GameObject> 	levels;							// array of levels, some levels may be inactive at any one time.

	FinishedLevelLayout				finishedLevelLayout;
	
	int								tutorialButtonCount = 0;
	TutorialiOS						tutorial;

	[ReadOnly] public CameraFollow			mainCamera;

	/// <summary>
	/// Which of the four audio sources PlayOneShot and PlayOneShotNoVol use next. It cycles 0, 1,
	/// 2, 3 and back to 0, so up to four overlapping one-shot sounds can play on separate sources.
	/// </summary>
	private int						iPlayingSource = 0;
	public AudioSource  			audioSource1;
	public AudioSource  			audioSource2;
	public AudioSource  			audioSource3;
	public AudioSource  			audioSource4;
    /// <summary>
    /// Seconds left before PlayClipAtPointOneChannel may play again. Update counts it down to zero
    /// and clamps it there.
    /// </summary>
    private float                   playingLastTime = 0.0f;
    private DateTime                lastPlayDate;

	/// <summary>
	/// Outcome of ShowARewardAd's readiness check. An ad being ready is tested first, and internet
	/// access is tested only when no ad is ready.
	/// </summary>
	enum AdStates
	{
		UNINITIALISED = 0,
		AD_READY = 1,
		AD_NOT_READY = 2,
		NO_INTERNET = 3,
	};

	/// <summary>
	/// Reward bundles for a watched video. PickARewardType draws them at random by truncating a
	/// float in 0 to 10. Each _SPEEDBOOSTER value shares its checks and grants with the value next
	/// to it, and END means no bundle was chosen.
	/// </summary>
	public enum rewardTypes 
	{
		SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER = 0,
		SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT = 1,
		SLOW_DOWN_AND_SHORT_TAIL_AND_SPEEDBOOSTER = 2,
		SLOW_DOWN_AND_SHORT_TAIL = 3,
		SLOW_DOWN_AND_DOT_COLLECT_AND_SPEED_BOOSTER = 4,
		SLOW_DOWN_AND_DOT_COLLECT = 5,
		SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER = 6,
		SHORT_TAIL_AND_DOT_COLLECT = 7,
		DOT_COLLECT_AND_DOT_COLLECT_AND_SPEEDBOOSTER = 8,
		DOT_COLLECT_AND_DOT_COLLECT = 9,
		END = 10
	}
	
	public bool 			endGameFlag = false;
	public int				inputControlsMode = 0;

	/// <summary>
	/// Accumulates frame time only while the state is inGame.
	/// </summary>
	private float			gameTime = 0.0f;
	/// <summary>
	/// Reset to zero by every SetState call and by a screen width change, and increased by frame
	/// time in Update.
	/// </summary>
	[HideInInspector] public float			timeSinceStateChange = 0.0f;
	
	public float			musicVol;
	public float			soundVol;

	private float			playTestNote = 0.0f;		
	private float			playTestNote2 = 0.0f;		
	[HideInInspector] private AudioClip		soundVolAdjustClip;	
	public AudioSource 		musicAudioSource;	
	private float			saveSettingsInN = 0.0f;		// save prefs in N seconds - save as soon as possible but dont cause stutter in game	
	
	private GameObject		musicVolumeSliderGO;
	private GameObject		soundVolumeSliderGO;
	private SliderController		musicVolumeSlider;
	private SliderController		soundVolumeSlider;

	private float			clickDelay = 0.0f;		// prevent clicks for short period
	private float			powerButtonClickDelay = 0.0f;		// prevent clicks for short period
	
	/// <summary>
	/// Length, in seconds, of the click delay SetState starts on every state change. Power buttons
	/// and the ButtonAnimator press reuse the same 0.4 second length.
	/// </summary>
	public static float	CLICK_DELAY_TIME = 0.4f;
	
	[HideInInspector] public Camera				cameraGUI;

	[HideInInspector] public AudioClip				buttonDownClip;
	
	private static int				inGame = 0;
	private static int				inMenus = 1;
	private static int				inPauseMenus = 2;
	
	private string 					websiteURL;
	/// <summary>
	/// Set by GotoUpdatePage. Update opens the update prompt the first frame the state is mainMenu
	/// and then clears it, so the prompt never interrupts play.
	/// </summary>
	private bool					promptToUpdate = false;
	private string					promptUpdateURL = string.Empty;
	
	private static TextAnimator	inGameHighScoreMessage;
	private static TextAnimator	inGameNewPlatformMessage;

	/// <summary>
	/// While false, ShowInputController and SetState leave the three on-screen control canvases
	/// untouched, so those canvas references may stay unset.
	/// </summary>
	private static bool screenControls = false;
	public Text debugText;
	public Text debugText2;
	public Text debugText3;
	public Text debugText4;
	
	/// <summary>
	/// The highlighter of the current screen. SetState replaces it on entering a screen, and Update
	/// and ActOnTouchMouseButtonClick use it for scroll-item selection and fire-button presses.
	/// </summary>
	private SelectedButtonHighlighter	selectedButtonHighlighter;
	
	/// <summary>
	/// Set when a shop state is entered. Update treats its clickedButton flag as a fire-button
	/// press and clears the flag after reading it.
	/// </summary>
	private ScrollListView					scrollListView;
	
	/// <summary>
	/// Keys for GetManagedObject. Only some keys map to a canvas, and the rest log a warning and
	/// return null.
	/// </summary>
	public enum ManagedObject
	{
		titlesGarmeViaGUI,
		inGameGUI,
		inGameControls0GUI,
		inGameControls1GUI,
		inGameControls2GUI,
		pausedGUI,
		mainMenuGUI,
		mainMenuGUIP,
		infoGUI,
		settingsGUI,
		othersGUI,
		confirmActionGUI,
		confirmOKGUI,
		finishedLevelGUI,
		specialOfferGUI,
		shopGUI,
		leadAchieveGUI,
		tutorialGUI,
		kidTestGUI,
		transitionsGUI	
	};

	public enum GameState
	{
		titlesDORBENO,
		none, 
		init, 
		mainMenu, 
		paused, 
		inGame, 
		info, 
		settings, 
		others,
		kickstarter,
		confirmAction,
		confirmOK,
		finishedLevel,
		specialOffer,
		shop,
		shopInGame,
		leaderboardAchievements,
		social,
		tutorial,
		kidTest,
		messageAnnouncerGUI
	};

	public enum Items
	{
		MainMenuInfoMessage,
		KickStarterState
	};
	
	/// <summary>
	/// Scene that Restart reloads.
	/// </summary>
	private string currentScene = "SS-Main";
	private float systemFPS = 99999f;
	
	/// <summary>
	/// Screen that DoReturnState goes back to. The value none means the main menu, and
	/// DoReturnState resets it to none after each use.
	/// </summary>
	private GameState	returnState = GameState.none;
	private GameState	gameState = GameState.init;		
	/// <summary>
	/// State entered by Update once startMainMenuInTime runs out.
	/// </summary>
	private GameState	startState = GameState.mainMenu;	

	/// <summary>
	/// Zero-based index into levels set by the main menu's level buttons. PlayGame checks the
	/// unlock cost of the next index up; for example, Stepping Stones sets 1 and is checked with
	/// GetNumDotsToUnlockLevel(2).
	/// </summary>
	private int selectedLevelMainMenu = -1;
	/// <summary>
	/// Bundle offered by the finished-level screen and granted by RewardAdvertSuccess. END grants
	/// nothing.
	/// </summary>
	private rewardTypes rewardTypeCounter = rewardTypes.END;
	[HideInInspector] public int languageSelected;
	
	SetupSettingsScreen			setupSettingsScreen;

	public string kickStarterURL="";
	private bool showTutorial = false;
	/// <summary>
	/// Level that SetupTutorial stores for EndTutorialStartGame to set up when the tutorial's last
	/// step is confirmed.
	/// </summary>
	private int levelWhenFinishedTutorial = -1;
	private LevelController			levelController;
	/// <summary>
	/// Level currently set up; -1 is the tutorial. Death skips end-of-game scoring for -1, and
	/// GetCurrentHighScore returns 0 for it.
	/// </summary>
	public int levelNumPlaying = -1;

	// We need to access from other scripts - detect why dead
	public static bool isDead = false;
	
	public bool dotIsOnTail = false;

	
	[HideInInspector] public BillingManager		billingManager;
	[HideInInspector] public UnityIAPManager	unityIAPManager;
	
	/// <summary>
	/// Chooses where the shop's Back button returns: play when true, the main menu when false.
	/// OpenInGameShop sets it and Restart clears it.
	/// </summary>
	private bool inGameShopActive = false;
	
	private SetupShopAndItems setupShopAndItems;
	
	[HideInInspector] public	ScoreManager		scoreManager;	

	private GameObject userImageMainMenuGO;	
	private GameObject userImageMainMenuGOP;	
	[HideInInspector] public		GameObject		itemEditsGO;
	
	private int			debugInfoActiveState = 1;
	
	Persist				persist;
	
	bool				lastInternetCheckState = true;	// as Persist's state before its first check
	static string		settingsMenuText = "";			// the online settings' main-menu message, shown again when the connection is back
	
	[SerializeField] public bool		fishOn = false;

	/// <summary>
	/// Width seen at the last resize check. Update compares it with Screen.width every frame to
	/// detect rotation or window changes.
	/// </summary>
	public float	currentScreenWidth;	
	public bool		bPortrait = false;

	private int		iAdvertShowCount = 0;

	private GameObject		watchAdButton;
	private UnityEngine.UI.Text		watchAdButtonText2;
	private	bool	showingAdvertButton = false;
	private AdStates showingAdvertButtonState;
	private float	showingAdvertButtonUpdateTime;

	// action
	private bool ownPowerButtonItems = false;
	
	[HideInInspector] public GameObject snakeHeadGO = null;
	/// <summary>
	/// Countdown before Update enters startState. Awake sets 4.2 seconds on the first run, while
	/// the titles canvas shows, and 0.01 otherwise. While it runs, the tilt-shift checks are
	/// skipped.
	/// </summary>
	private float startMainMenuInTime = 0.0f;
	public	GTAdMobBanner adMobBanner;
	
	/// BEGIN MULTIPLAYER CONVERSION
	public bool multiplayerMode = false;
	
	/// <summary>
	/// Static, so entries are shared by every instance and outlive a scene reload. Keys are "Player
	/// " followed by the net id.
	/// </summary>
	private static Dictionary<string, SnakeHead> players = new Dictionary<string, SnakeHead>();

	private int playerCount = 0;
	
	private SnakeHead[] snakeHeads;

	[HideInInspector] public GameObject snakeHeadGO_P2 = null;
	[HideInInspector] public GameObject snakeHeadDotCollectorAreaGO = null;
	[HideInInspector] public GameObject snakeHeadDotCollectorAreaGO_P2 = null;
	
	public float portraitBoarder = 0.0f;
	public float landscapeBoarder = 0.0f;

	public GameObject persistant=null;

	/// <summary>
	/// Seconds after load during which SondFXSliderChange ignores slider callbacks, so setting the
	/// slider's starting value plays no test note.
	/// </summary>
	private float initTimeNoSounds = 1.0f;
	
	void Awake() 
	{
		
		snakeHeadGO = null;
		snakeHeadGO_P2 = null;
		
		pausedGame = true;
        pausedLostFocus = false;

        // Every service used here (input, ads, scores, billing, online services, quality settings)
        // is a component on the object tagged Persistant or its children, so that object must
        // exist before this runs.
        persistant = GameObject.FindWithTag("Persistant").gameObject;
		if (persistant == null)
			return;
        persist = persistant.transform.GetComponent<Persist>();

        GameObject go = persistant.transform.FindChild("QualityController").gameObject;
        qualityController2 = go.transform.GetComponent<QualityController2>();
 		
 		titlesGarmeViaGUI = transform.FindChild("Canvas-titlesGarmeVia").gameObject;
 		titlesGUI = transform.FindChild("Canvas-Title").gameObject;

 		// firstRun lives on the persistent quality controller. When set, the titles canvas shows
 		// and the main menu waits 4.2 seconds; the flag is cleared further down once the titles
 		// state is entered.
 		if (qualityController2.firstRun)
 		{
 			startMainMenuInTime = 4.2f;
 			titlesGarmeViaGUI.SetActive(true);
 		}
 		else
 		{
 			startMainMenuInTime = 0.0f;
 			titlesGarmeViaGUI.SetActive(false);
 		}
        buttonDownClip = (AudioClip)Resources.Load("Audio/SnakyMenuButtonClick", typeof(AudioClip));
      
        boughtItemSuccessClip = (AudioClip)Resources.Load("Audio/snake_pickup_item", typeof(AudioClip));
        boughtItemFailClip = (AudioClip)Resources.Load("Audio/item_unavailable", typeof(AudioClip));
        
        

        soundVolAdjustClip = (AudioClip)Resources.Load("Audio/snake_shrink", typeof(AudioClip));
        
        Application.targetFrameRate = 60;
		
		finishedLevelLayout = finishedLevelGUI.transform.GetComponent<FinishedLevelLayout>();
		watchAdButton = finishedLevelGUI.transform.FindChild("Watch-Video-Ad").gameObject;
		
		// Input Manager 	
		gmtinput = persistant.GetComponent<DORBENOInput>();

		// Rewards video Manager
		adsManager = persistant.GetComponent<AdsManager>();

		//admob
		adMobBanner = persistant.GetComponent<GTAdMobBanner>();

		playerConnectedOnline = false;
		
		scoreManager = persistant.transform.GetComponent<ScoreManager>();
		
		onlineServicesManager = persistant.transform.GetComponent<GTOnlineServicesManager>();	// for google and apple achievments and leaderboards

		onlineServicesManager.InitServices();// do this after load of scores - uses details from score manager
		
		setupShopAndItems = shopGUI.transform.GetComponent<SetupShopAndItems>();
		
        // itemEditsGO may be set in the Inspector; otherwise it is looked up by tag, and the game
        // quits when neither finds it. When found, it is hidden before play.
        if (itemEditsGO == null)
		{
        	if (GameObject.FindWithTag("ItemEdits"))
        		itemEditsGO = GameObject.FindWithTag("ItemEdits").gameObject;
        	else
        	{
        		Debug.Log("GameController - Damnit, you forgot to set itemEdits!! :S");
        		ExitGame();
        	}
		}
		itemEditsGO.SetActive(false);
        
		androidNativeSocialShare = GetComponent<AndroidNativeSocialShare>();
		// refer to all level game objects
		levelsParentGO = GameObject.FindWithTag("Levels").gameObject;
		
		// The order of this list fixes the level numbers used by SetupLevel and the main menu:
		// entry n is the object named by GetLevelGOName(n). All four start active and SetupLevel
		// later hides all but one.
		levels = new List<GameObject>();
		levels.Add(levelsParentGO.transform.FindChild(	scoreManager.GetLevelGOName(0)).gameObject);
		levels.Add(levelsParentGO.transform.FindChild(	scoreManager.GetLevelGOName(1)).gameObject);
		levels.Add(levelsParentGO.transform.FindChild(	scoreManager.GetLevelGOName(2)).gameObject);
		levels.Add(levelsParentGO.transform.FindChild(	scoreManager.GetLevelGOName(3)).gameObject);

		// activate all levels
		foreach (GameObject levelGO in levels)
		{
			levelGO.SetActive(true);
		}

		// Both tutorial variants live under one level object. Only the touch variant is enabled,
		// and its TutorialiOS drives the tutorial's steps.
		levelTutorial = levelsParentGO.transform.Find("Level_Tutorial_tvOS_iOS").gameObject;		
		levelTutorial.SetActive(true);
		
		// construct differently for tvOS and iOS
		go = levelTutorial.transform.FindChild("Tutorial_tvOS").gameObject;		// holder for platform independent tutorial
		go.SetActive(false);	
		go = levelTutorial.transform.FindChild("Tutorial_iOS").gameObject;		// our tutorial level art and game values		
		go.SetActive(true);	
		tutorial = go.transform.GetComponent<TutorialiOS>();
		
		// construct differently for tvOS and iOS
		go = transform.FindChild("Canvas-Tutorial-tvOS-Remote").gameObject;		// on screen graphics etc
		go.SetActive(false);
		
		tutorialGUI = transform.FindChild("Canvas-Tutorial-iOS-Touch").gameObject;
		
		go = transform.FindChild("Canvas-Info-tvOS").gameObject;
		go.SetActive(false);
		infoGUI = transform.FindChild("Canvas-Info").gameObject;		// platform independent info
		infoGUI.SetActive(false);
		
		kidTestGUI = transform.FindChild("Canvas-KidTest").gameObject;	
		kidTestController = kidTestGUI.transform.GetComponent<KidTestController>();
		
		transitionsGUI = transform.FindChild("Canvas-Transition").gameObject;	
		transitionSquaresController = transitionsGUI.GetComponent<TransitionSquares>();
		
		musicVolumeSliderGO = settingsGUI.transform.Find("MusicSlider").gameObject;
		musicVolumeSlider = musicVolumeSliderGO.GetComponent<SliderController>();
		soundVolumeSliderGO = settingsGUI.transform.Find("SoundEffectsSlider").gameObject;
		soundVolumeSlider = soundVolumeSliderGO.GetComponent<SliderController>();
		
		if (inGameGUI == null)
			inGameGUI = transform.Find("Canvas-InGame").gameObject;		
		if (pauseButton == null)
			pauseButton = inGameGUI.transform.Find("PauseButton").gameObject;		
		// Message Announcers
		if (messageAnnounceGO == null)
			messageAnnounceGO = messageAnnouncerGUI.transform.Find("MessageAnnouncerButton").gameObject;

		messageAnnouncer = messageAnnounceGO.GetComponent<MessageAnnouncer>();	
		messageAnnouncer.init(messageAnnounceGO);

		aaAchievementIcon = messageAnnounceGO.transform.Find("ImageAch").gameObject;
		aaInfoIcon = messageAnnounceGO.transform.Find("ImageInfo").gameObject;


        // This calls into snakeHead, so the field must already hold a SnakeHead from the
        // Inspector; SetupLevel spawns its own head only later, because snakeHeadGO was just set
        // to null.
        UpdatePowersAndInitButtons();

		menusPlayerInfo = playerInfoMenuGUI.GetComponent<MenusPlayerInfo>();
		
        // Defaults of 0.85 for sound and 0.4 for music are used until SaveSettings has stored
        // values.
        soundVol = PlayerPrefs.GetFloat("soundVol", 0.85f);
		musicVol = PlayerPrefs.GetFloat("musicVol", 0.4f);
        
		// -1 means no language has been chosen yet, and SetLanguage then derives one from the
		// device language.
		languageSelected = PlayerPrefs.GetInt("language", -1);

		setupSettingsScreen = settingsGUI.GetComponent<SetupSettingsScreen>();

		SetLanguage();
		inputControlsMode = PlayerPrefs.GetInt("inputControlsMode", 1);
		
		// The sliders are placed before SetSoundVol and SetMusicVol run. gameState is still init
		// here, so neither setter schedules a settings save.
		SetSliderPositions();
		
		SetSoundVol(soundVol);
		SetMusicVol(musicVol);

		debugInfoActiveState = PlayerPrefs.GetInt("debugInfoActive");
		debugInfoActiveState = 1;
		pausedLostFocus = false;
		lastPlayDate = DateTime.Now;

		if(GameObject.FindGameObjectWithTag("GUICamera"))
		{
			cameraGUI = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();  //get gui camera
		}
		else 
		{
			Debug.Log("GUIInputCamera not found");
		}
		clickDelay = 0.0f;
		screenTouched = false;
	
		GameController gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		GameObject	infoMessageevel = inGameGUIRoot.transform.Find("InfoMessageHighScore").gameObject;
		inGameHighScoreMessage = infoMessageevel.GetComponent<TextAnimator>();

		infoMessageevel = inGameGUIRoot.transform.Find("InfoNewPlatformMessage").gameObject;
		inGameNewPlatformMessage = infoMessageevel.GetComponent<TextAnimator>();
		
		
		unityIAPManager = persistant.transform.GetComponent<UnityIAPManager>();
		billingManager = persistant.transform.GetComponent<BillingManager>();
		billingManager.init();

		GameObject SettingsGO = persistant.transform.Find("Settings").gameObject;
		SettingsOnline modifiers = SettingsGO.GetComponent<SettingsOnline>();
		modifiers.ParseSettings();
		
		// GetState() is still init at this point, so this only records width, orientation and
		// borders and swaps no menus.
		UpdateResizeScales();
		
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").gameObject.transform.GetComponent<CameraFollow>();	// references to camera within scene
		mainCamera.init();
		go = mainCamera.gameObject.transform.FindChild("MusicManager").gameObject;	
		musicManager =  go.GetComponent<MusicManager>();
		
		mainCamera.SetTiltShift(0.0f, 0.0f,0);

		// The titles state is entered now and the flag is cleared, so the titles are shown only
		// while firstRun was set.
		if (qualityController2.firstRun)
		{
			SetState(GameState.titlesDORBENO);
			qualityController2.firstRun = false;
		}
		else
			startMainMenuInTime = 0.01f;	// 0 gives infinite labels so set to 0.01f		

        secondsTick = 0.0f;
        nextSecond = 1f;
        // OnApplicationFocus ignores focus changes until this is set, because its handlers use
        // objects found above.
        initialised = true;
	}

	/// <summary>
	/// Hides every menu canvas except messageAnnouncerGUI, which it switches on. SetState calls it
	/// first and then re-enables only what the new state needs. Canvases checked for null here may
	/// be missing without error.
	/// </summary>
	private void TurnOffAllMenuObjects() 
	{
		titlesGUI.SetActive(false);
		playerInfoMenuGUI.SetActive(false);
		mainMenuGUI.SetActive(false);
		mainMenuGUIP.SetActive(false);

		inGameGUIRoot.SetActive(false);
		inGameGUI.SetActive(false);
		messageAnnouncerGUI.SetActive(true);
	
		pausedGUI.SetActive(false);
		pausedGUIP.SetActive(false);

		infoGUI.SetActive(false);
		if (settingsGUI)
			settingsGUI.SetActive(false);
		
		othersGUI.SetActive(false);

		confirmActionGUI.SetActive(false);
		confirmOKGUI.SetActive(false);
		
		finishedLevelGUI.SetActive(false);
		specialOfferGUI.SetActive(false);
		shopGUI.SetActive(false);
		leadAchieveGUI.SetActive(false);
		if (tutorialGUI)
			tutorialGUI.SetActive(false);
			
		if (kidTestGUI)
			kidTestGUI.SetActive(false);
	}

	// Online Services
	public void OnAutoSignInToggle(bool toggledOnOff)
	{
		onlineServicesManager.AutoSignIn(toggledOnOff);
	}
	
	public GameState GetState()
	{
		return gameState;
	}

	/// <summary>
	/// Shows only the control canvas matching inputControlsMode (0, 1 or 2). Any other mode leaves
	/// all three hidden.
	/// </summary>
	void ShowInputController()
	{
		if (!screenControls)
			return;

		inGameControls0GUI.SetActive(false);
		inGameControls1GUI.SetActive(false);	
		inGameControls2GUI.SetActive(false);			
		
		switch (inputControlsMode)
		{
		case 0:
			inGameControls0GUI.SetActive(true);
			break;
		case 1:
			inGameControls1GUI.SetActive(true);
			break;
		case 2:
			inGameControls2GUI.SetActive(true);
			break;
		}
	}

	void ShowPauseButton()
	{
		othersGUI.SetActive(true);	
	}

	/// <summary>
	/// Every call clears the last clicked name, restarts timeSinceStateChange and the click delay,
	/// hides the pause button and all menus, and puts input in menu mode; the case then re-enables
	/// its state's screen, and gameState is set at the end regardless. Most cases act only on a
	/// real change, so rebuilding the current screen needs bForceUpdate (honoured by mainMenu and
	/// paused), as UpdateResizeScales does after rotation.
	/// </summary>
	public void SetState(GameState state, bool bForceUpdate = false)
	{
		GUIButtonClicked = string.Empty;
		timeSinceStateChange = 0.0f;

		clickDelay = CLICK_DELAY_TIME;

        if (pauseButton != null)
        {
            pauseButton.gameObject.SetActive(false);
        }
		if (screenControls)
		{
			inGameControls0GUI.SetActive(false);
			inGameControls1GUI.SetActive(false);	
			inGameControls2GUI.SetActive(false);
		}
		
		gmtinput.SetInMenus(true);
		
		TurnOffAllMenuObjects();
		
		switch (state)
		{
		case GameState.leaderboardAchievements:
			// This case does not set gameState itself; the assignment at the end of the method
			// does. The same holds for info and settings.
			if  (gameState != state && shopGUI != null)
			{
				adMobBanner.HideBanner();
				pausedGame = true;
				leadAchieveGUI.SetActive(true);
				mainCamera.enabled = true;
				mainCamera.MoveToPositionMode(CameraFollow.modes.MENUS);
				selectedButtonHighlighter = leadAchieveGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
			}
			break;
				
		case GameState.titlesDORBENO:
			if  (gameState != state)
			{
				titlesGarmeViaGUI.SetActive(true);
				mainCamera.enabled = true;
				mainCamera.MoveToPositionMode(CameraFollow.modes.MENUS);
				gameState = state;
			}
		break;
				
		case GameState.kidTest:
			if  (gameState != state && kidTestGUI != null)
			{
				adMobBanner.HideBanner();
				pausedGame = true;
				kidTestGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);
				mainCamera.enabled = true;
				mainCamera.MoveToPositionMode(CameraFollow.modes.MENUS);
				selectedButtonHighlighter = kidTestGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				kidTestController.init();
				gameState = state;
			}
			break;
				
		case GameState.shop:
			if  (gameState != state  && shopGUI != null)
			{
				adMobBanner.HideBanner();
				
				pausedGame = true;
				shopGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);
				mainCamera.enabled = true;
				mainCamera.MoveToPositionMode(CameraFollow.modes.MENUS);
				selectedButtonHighlighter = shopGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				scrollListView = shopGUI.GetComponent<ScrollListView>();	
				scrollListView.Init();
				
				gameState = state;

				UpdatePowersAndInitButtons();

				setupShopAndItems.initTexts();
			}
			break;
		case GameState.shopInGame:
			if  (gameState != state  && shopGUI != null)
			{
				adMobBanner.HideBanner();
				pausedGame = true;
				shopGUI.SetActive(true);
				mainCamera.enabled = true;
				mainCamera.MoveToPositionMode(CameraFollow.modes.PAUSED_MENU);
				selectedButtonHighlighter = shopGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				gameState = state;
				
				// hide power buttons, etc
				UpdatePowers();
				// The in-game shop fills its list as the menu's shop does.
				scrollListView = shopGUI.GetComponent<ScrollListView>();
				scrollListView.Init();
				setupShopAndItems.initTexts();
			}
			break;
		case GameState.finishedLevel:
			if  (gameState != state)
			{
				
					scoreManager.SaveHighScores();
					
				pausedGame = true;
				finishedLevelGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);

				mainCamera.enabled = true;

				// Picks the bundle a watched video would grant. The returned flag tells the layout
				// that no bundle could be picked and rewardTypeCounter is END.
				bool applayed = PickARewardType();
				// hide power buttons, etc
				UpdatePowers();

				finishedLevelLayout.SetupFinishedLevel(rewardTypeCounter, applayed);
				scoreManager.init(false);
				
				scoreManager = persistant.transform.GetComponent<ScoreManager>();
					scoreManager.CheckAchievementPops();
				
				// this is set again with InGame call
				inGameGUI.SetActive(false);
				
				selectedButtonHighlighter = finishedLevelGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				gameState = state;
				
				// hide power buttons, etc
				UpdatePowers();

				// With no rewarded ad ready, the highlight is moved to button index 1.
				if (!adsManager.RewardAdvertIsReady())
				{
					selectedButtonHighlighter.SelectButton(1);
				}
			}
			break;

		case GameState.specialOffer:
			if  (gameState != state)
			{
				pausedGame = true;
				specialOfferGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);
				mainCamera.enabled = true;
				inGameGUI.SetActive(false);
				
				selectedButtonHighlighter = specialOfferGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				specialOfferGUI.transform.GetComponent<SpecialOfferScreenSetup>().initTexts();
				gameState = state;
				
				// hide power buttons, etc
				UpdatePowers();
			}
			break;

		case GameState.tutorial:
			if  (gameState != state)
			{
				adMobBanner.HideBanner();
				tutorialButtonCount = 0;
				tutorial.SetState(tutorialButtonCount);
				tutorial.initTexts();
				
				pauseButton.gameObject.SetActive(false);
				endGameFlag = false;
				tutorialGUI.SetActive(true);
				pausedGame = false;
				mainCamera.enabled = true;
                mainCamera.MoveToPositionMode(CameraFollow.modes.PLAY);

				inGameGUIRoot.SetActive(false);
				inGameGUI.SetActive(false);
				ShowPauseButton();
				pauseButton.gameObject.SetActive(false);
				gmtinput.SetInMenus(false);
				snakeHead.SetTutorialMode(0);
				selectedButtonHighlighter = tutorialGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
			}
			break;
				
		case GameState.mainMenu:
			if  (gameState != state || bForceUpdate)
			{
				titlesGUI.SetActive(false);
                // A forced refresh, such as after rotation, keeps the current music. A real entry
                // restarts track 0, loops it, and stops Update polling for the track's end.
                if (!bForceUpdate)
				{ 
                    musicManager.playTrack(0);
				musicManager.audiosource.loop =true;	// so will loop forever
					pollMusicForEnd = false;
				}
				pausedGame = true;
				
				ShowPauseButton();

				SetupLevel(0);// pick level for background animation
	
				// hide power buttons, etc
				UpdatePowers();
				mainCamera.enabled = true;
                mainCamera.MoveToPositionMode(CameraFollow.modes.MENUS);

				if (bPortrait)
					mainMenuGUIUsing = mainMenuGUIP;
				else
					mainMenuGUIUsing = mainMenuGUI;

				selectedButtonHighlighter = mainMenuGUIUsing.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	

				gameState = state;
				titlesGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);
				onlineServicesManager.UpdateInterface();
				mainMenuGUIUsing.SetActive(true);
                selectedButtonHighlighter.init(false);

				// Restores the scroll position that ActOnTouchMouseButtonClick saves on every
				// main-menu click.
				int selection = PlayerPrefs.GetInt("MMScollSelection", 0);
				selectedButtonHighlighter.SetSelectedScrollItem(selection, false);            
                if (!SettingsOnline.menuTextSetFromSettingsURL) SetMainMenuInfoText("");
				SetMainMenuScores();

				checkTiltShiftFPS = 3.0f;
				// The banner shows only when no-ads is not unlocked, the remote settings leave
				// banners enabled (value 0) and more than one game has been played; otherwise it
				// is hidden.
				if(!scoreManager.unlockedNoAds&&SettingsOnline.disableBannerAds==0 && scoreManager.totalGamesPlayed > 1) 
				{ 
					adMobBanner.ShowBanner();
				} 
				else 
				{
					adMobBanner.HideBanner();
				}
				
				HidePlusButton();
				// InitExtraPowerButtons receives true only when the player owns no items.
				if(scoreManager.HaveAnyItem())
				{
					menusPlayerInfo.InitExtraPowerButtons(false);
				}
				else
				{
					menusPlayerInfo.InitExtraPowerButtons(true);
				}

				snakeHead.CheckZeroPowerItems(true);
			}
			break;

		case GameState.inGame:
			Application.targetFrameRate = 60;

			if  (gameState != state)
			{
	            adMobBanner.HideBanner();

                // Entering play starts track 1 without looping, so Update's once-a-second poll can
                // move on to the next track when this one ends.
                if (!bForceUpdate)
				{
                    musicManager.playTrack(1);
				    musicManager.audiosource.loop =false;	// so can poll for end
					pollMusicForEnd = true;
				}
				SA.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("In Game");
				titlesGUI.SetActive(false);
				endGameFlag = false;
				ShowInputController();
				mainCamera.enabled = true;
                mainCamera.MoveToPositionMode(CameraFollow.modes.PLAY);
					
				pausedGame = false;
				mainCamera.SmoothSetTiltShift(0.0f, 0.0f, 0.1f);
				
				if (bPortrait)
					selectedButtonHighlighter = pausedGUIP.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				else
					selectedButtonHighlighter = pausedGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	

				inGameGUI.SetActive(true);
				
				snakeHead.CheckZeroPowerItems(true);
			}
			
			if (rusumeFromPause)
			{
				rusumeFromPause = false;
				snakeHead.setRusumingFromPause();
			}
			
			// These steps run on every inGame call, even when already in play, so returning from
			// the in-game shop or a pause restores play input, the in-game canvas and the pause
			// button.
			gmtinput.SetInMenus(false);
			inGameGUIRoot.SetActive(true);
			ShowPauseButton();
			pauseButton.gameObject.SetActive(true);
			gameState = state;
			
			// hide power buttons, etc
			UpdatePowers();
			
			inGameGUI.transform.GetComponent<SelectedButtonHighlighter>().init(false);
			break;

		case GameState.info:
			if  (gameState != state)
			{
				adMobBanner.HideBanner();
				infoGUI.SetActive(true);
				infoGUI.GetComponent<InfoGUISetup>().initTexts();
			
				selectedButtonHighlighter = infoGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
			}
			break;

		case GameState.paused:
			if  (gameState != state || bForceUpdate)
			{
		
				// Only a pause from play moves the camera to the paused view. pausedGame ends up
				// true on either path, because it is set again below.
				if (gameState == GameState.inGame)
				{
                    mainCamera.MoveToPositionMode(CameraFollow.modes.PAUSED_MENU);

                    pausedGame = true;
					SA.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Paused");
				}
				else
				{
					pausedGame = false;
				}
				
				if (bPortrait)
					selectedButtonHighlighter = pausedGUIP.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				else
					selectedButtonHighlighter = pausedGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				titlesGUI.SetActive(true);
				playerInfoMenuGUI.SetActive(true);

				pausedGame = true;
				if (bPortrait)
					pausedGUIP.SetActive(true);
				else
					pausedGUI.SetActive(true);
				

				ShowPauseButton();
				checkTiltShiftFPS = 3.0f;
				
				gameState = state;
				
				// hide power buttons, etc
				UpdatePowers();
			}
			break;
			
		case GameState.settings:
			if  (gameState != state)
			{

				if (gameState == GameState.inGame || gameState == GameState.paused)
				{
                    mainCamera.MoveToPositionMode(CameraFollow.modes.PAUSED_MENU);

                    pausedGame = true;
				}
				else
				{
					pausedGame = false;
				}
			
                // Taken before gameState changes, so settings' Back returns to the screen it was
                // opened from.
                returnState = gameState;
                
				titlesGUI.SetActive(false);
				playerInfoMenuGUI.SetActive(false);
				ShowInputController();
				settingsGUI.SetActive(true);
				setupSettingsScreen.initTexts();
				selectedButtonHighlighter = settingsGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
			}
			break;
		
		case GameState.confirmAction:
			if  (gameState != state)
			{
				confirmActionGUI.SetActive(true);
				selectedButtonHighlighter = confirmActionGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				gameState = state;
			}
			break;

		case GameState.confirmOK:
			if  (gameState != state)
			{
				confirmOKGUI.SetActive(true);
				selectedButtonHighlighter = confirmOKGUI.gameObject.transform.GetComponent<SelectedButtonHighlighter>();	
				gameState = state;
			}
			break;
		}

		// Set for every state, including states whose case was skipped and states with no case
		// (none, init, others, kickstarter, social, messageAnnouncerGUI); those show no menu,
		// since all were turned off above.
		gameState = state;
	}
	
	/// <summary>
	/// Flips between 1 and 0: for example, 1 becomes 2, which the mask turns into 0, and 0 becomes
	/// 1. The new value is also written to PlayerPrefs at once.
	/// </summary>
	public void ToggleDebugInfo()
	{
		debugInfoActiveState++;
		debugInfoActiveState &= 1;
		
		if (debugInfoActiveState == 1)
		{	
			debugInfoGUI.SetActive(true);
		}
		else
		{
			debugInfoGUI.SetActive(false);
		}

		PlayerPrefs.SetInt("debugInfoActive", debugInfoActiveState);
	}
	
	public void ShowDebugInfo(bool bShow)
	{
		if (bShow)
			debugInfoActiveState = 1;
		else
			debugInfoActiveState = 0;
		debugInfoGUI.SetActive(bShow);
	}
	
	public bool CheckForInternetConnection()
	{
		if (persist)
			return persist.CheckForInternetConnection();
		else
			return false;
	}
	
	/// <summary>
	/// Stores the checked state, so Update calls this only on frames where connectivity differs
	/// from the last check. When online, it restores the remote settings' menu text if one was set,
	/// or clears the message.
	/// </summary>
	void UpdateInternetStateMessage()
	{
		lastInternetCheckState = CheckForInternetConnection();
		if (lastInternetCheckState)
			SetMainMenuInfoText(SettingsOnline.menuTextSetFromSettingsURL ? settingsMenuText : "");
		else
			SetMainMenuInfoText("No leaderboards/achievements - No internet connection");
	}
	
	public void ExitGame()
	{
		if (adMobBanner != null)
		{
			adMobBanner.RemoveBanner();
		}

		Application.Quit();

	}
	
	private void HidePowerButtons()
	{
	}
		
	/// <summary>
	/// The four power buttons are found once, on first use. They are handed to snakeHead on every
	/// call, because SetupLevel can replace the snake head with a new instance.
	/// </summary>
	private void UpdatePowersAndInitButtons()
	{
		if (slowDownItemButton == null)
		{
			slowDownItemButton = inGameGUI.transform.Find("SlowSnake").gameObject;
			loseTailItemButton = inGameGUI.transform.Find("LoseTail").gameObject;
			dotPullingButton = inGameGUI.transform.Find("DotPulling").gameObject;
			speedBoosterButton = inGameGUI.transform.Find("SpeedBooster").gameObject;
		}
		
		snakeHead.SetSlowDownButton(slowDownItemButton);
		snakeHead.SetLoseTailButton(loseTailItemButton);
		snakeHead.SetSpeedBoosterButton(speedBoosterButton);
		snakeHead.SetDotPullingButton(dotPullingButton);
		snakeHead.SetJetPackButton(inGameGUI.transform.Find("JetPack").gameObject);
		
		UpdatePowers();
	}
	
	/// <summary>
	/// Detects orientation from width against height. On a flip while in mainMenu or paused, it
	/// swaps to the other orientation's canvas and forces SetState to rebuild it. Other states keep
	/// their canvases and only update bPortrait.
	/// </summary>
	private void UpdateResizeScales()
	{
		currentScreenWidth = Screen.width;

		if ((Screen.width < Screen.height) )// Portrait
		{
			if (!bPortrait)
			{
				bPortrait = true;
				switch (GetState())
				{
				case GameState.mainMenu:
					mainMenuGUI.SetActive(false);
					mainMenuGUIP.SetActive(true);
				
					SetState(GameState.mainMenu, true);
					break;


				case GameState.paused:
					pausedGUI.SetActive(false);
					pausedGUIP.SetActive(true);
				
					SetState(GameState.paused, true);
					break;
				}
			}
			bPortrait = true;
		}
		else	// Landscape
		{
			if (bPortrait)
			{
				bPortrait = false;
				switch (GetState())
				{
				case GameState.mainMenu:
					mainMenuGUI.SetActive(true);
					mainMenuGUIP.SetActive(false);
				
					SetState(GameState.mainMenu, true);
					break;

				case GameState.paused:
					pausedGUI.SetActive(true);
					pausedGUIP.SetActive(false);
				
					SetState(GameState.paused, true);
					break;
				}
			}
			bPortrait = false;
		}

		// Borders scale with screen height: a 1920-pixel-tall screen gives 211.2 for portrait and
		// 220.8 for landscape.
		portraitBoarder = (float)Screen.height*0.11f;
		landscapeBoarder = (float)Screen.height*0.115f;
		
		UpdatePowersAndInitButtons();// deals with item counters showing over buttons

		// A size-only call, which resizes the message announcer for the new orientation without
		// changing its text.
		AnnounceMessage("", true, true);
	}
	
	private void ResumeGame()
	{
		// not all gmtinput is for player gameobject, eg setDirection, so keep setting so doesn't get used now we are back at game
		// or you reemerge on a platform already delayed an unwanted movement
		rusumeFromPause = true;
		
		SetState(GameState.inGame);
 	}

	/// <summary>
	/// Records the current key state before pausing, then blocks pause input for 1 second; Update
	/// reads pause keys only while keyDelay is 0.
	/// </summary>
	private void PauseGame()
	{
		// update status of our buttons
		gmtinput.RecordLastKeypress();
		
		SetState(GameState.paused);
		gmtinput.keyDelay = 1.0f;
	}

	/// <summary>
	/// A level is playable once total dots reach the unlock cost of selectedLevelMainMenu + 1.
	/// Otherwise the fail sound plays and nothing else changes. Cloud settings are read and the new
	/// game started before the level is set up and play begins.
	/// </summary>
	private void PlayGame(bool multiplayer = false)
	{
		if (scoreManager.totalDotsCollected < scoreManager.GetNumDotsToUnlockLevel(selectedLevelMainMenu+1))
		{
			PlayOneShot(boughtItemFailClip, 0.6f);
			return;
		}
		scoreManager.ReadCloudSettings();
		scoreManager.StartingNewGame();
		multiplayerMode = multiplayer;
		SetupLevel(selectedLevelMainMenu);
		SetState(GameState.inGame);
	}
	
	/// <summary>
	/// Started by name from Update when the sign-in state changes. It refreshes the online
	/// services' sign-in interface.
	/// </summary>
	private System.Collections.IEnumerator SignedInUpdateInterface()
	{
		onlineServicesManager.SignInInterfaceUpdate();
		return null;
	}

    /// <summary>
    /// Running total of frame time while music polling is on, compared against nextSecond.
    /// </summary>
    float secondsTick;
    float nextSecond;
    bool pollMusicForEnd = false;
    bool initialised = false;
    void Update() 
	{
        // Counts the one-channel clip gate down to zero.
        if (playingLastTime != 0.0f)
        {
            playingLastTime = playingLastTime - Time.deltaTime;
            if (playingLastTime < 0.0f)
                playingLastTime = 0.0f;
        }
		// to check if music has finished, sets up next music track
        if (pollMusicForEnd)
        {
            secondsTick += Time.deltaTime;
            if (secondsTick > nextSecond)
            {
                nextSecond = secondsTick +1.0f;
                musicManager.PollTrackEndPlayNext();
            }
        }

        // A width change restarts timeSinceStateChange and reapplies orientation and sizes.
        if (currentScreenWidth != Screen.width)
			{
				timeSinceStateChange = 0.0f;
				UpdateResizeScales();
		}
		
		// takes time for state change on slower phones and can screw everthing up, eg start boost used, starts level while in main menu, etc
		if (startMainMenuInTime != 0.0f)
		{
			startMainMenuInTime = startMainMenuInTime - Time.deltaTime;
			if (startMainMenuInTime <= 0.0f)
			{
				startMainMenuInTime = 0.0f;
				mainCamera.StartAnimation();
				SetState(startState);
				// Returning here skips this frame's remaining input and timers, so nothing acts on
				// the newly entered state until the next frame.
				if (!SettingsOnline.menuTextSetFromSettingsURL) SetCurrentMenuInfoMessage("");
				return;
			}
		}
		else
		{
			checkTiltShiftFPS = checkTiltShiftFPS - Time.deltaTime;
			if (checkTiltShiftFPS <= 0.0f)
			{
				// Tilt shift switches on above 54 fps and off below 35 fps; between those values
				// it is left as it was. The next check is 1 second later, or 3 seconds after
				// entering a menu state.
				switch (GetState())
				{
					case GameState.mainMenu:
					case GameState.finishedLevel:
						if (qualityController2.fps > 54)
							{mainCamera.SmoothSetTiltShift(5.6f, 5.6f, 0.1f);}
						else if (qualityController2.fps < 35)
							{mainCamera.SmoothSetTiltShift(0.0f, 0.0f, 0.1f);}
						break;
				}
				checkTiltShiftFPS = 1.0f;
			}
		}
		
		if (promptToUpdate && GetState() == GameState.mainMenu)
		{
			promptToUpdate = false;
			PrompteUpdatePage(true);
		}
				
		// Runs a queued share once its countdown reaches zero, then restores the finished-level
		// layout that was changed for the shot.
		if (postScreenShotIn > 0.0f)
		{
			postScreenShotIn = postScreenShotIn - Time.deltaTime;
			if (postScreenShotIn <= 0.0f)
			{
				postScreenShotIn = 0.0f;
				if (postScreenShotMode == 0)
				{
					androidNativeSocialShare.ShareScreenShot("Snaky Squares", postScreenShotMessage);
				}
				else
				{
					Texture2D tex = (Texture2D)Resources.Load("SnakySquaresSocialPost", typeof(Texture2D));
					androidNativeSocialShare.ShareImage("Snaky Squares", postScreenShotMessage, tex);
				}

				finishedLevelLayout.PrepareForShareScreenShot(true);
			}
		}

		// When the online services' sign-in flag differs from the stored one, it is copied, except
		// that signed in without a user image counts as not signed in. The interface is refreshed
		// only once the stored value really matches.
		if (playerConnectedOnline != onlineServicesManager.connectedAndAuthenticated)
		{
			playerConnectedOnline = onlineServicesManager.connectedAndAuthenticated;
			if (playerConnectedOnline && onlineServicesManager.userImageTexture == null)
				playerConnectedOnline = false;
			
			if (playerConnectedOnline == onlineServicesManager.connectedAndAuthenticated)
				StartCoroutine("SignedInUpdateInterface");
		}
		
		timeSinceStateChange = timeSinceStateChange + Time.deltaTime;
		switch (GetState())
		{
		case GameState.inGame:
			
			gameTime = gameTime + Time.deltaTime;

			break;

		// ShowSkippableVideoAd is asked every frame in the main menu, and each true result counts
		// one shown ad.
		case GameState.mainMenu:
			if (CheckForInternetConnection() != lastInternetCheckState)
				UpdateInternetStateMessage();
			
			if (adsManager.ShowSkippableVideoAd())
			{
				iAdvertShowCount++;
			}
		
			break;

		case GameState.finishedLevel:
			if (CheckForInternetConnection() != lastInternetCheckState)
				UpdateInternetStateMessage();
			
			break;

		case GameState.specialOffer:
			checkTiltShiftFPS = 3.0f;

			break;
		
		// Slider values are applied by polling valueChanged here, in addition to the slider
		// callbacks MusicSliderChange and SondFXSliderChange. Sound changes also play the test
		// note.
		case GameState.settings:
			// if sliders changed - update sound volume
			if (musicVolumeSlider.valueChanged)
			{
				musicVolumeSlider.valueChanged = false;
				SetMusicVol(musicVolumeSlider.value);
			}
			if (soundVolumeSlider.valueChanged)
			{
				soundVolumeSlider.valueChanged = false;
				SetSoundVol(soundVolumeSlider.value, true);
			}
			break;

		case GameState.paused:
			if (snakeHead.isDead())
				SetState(GameState.inGame);//	this will resume game
			break;
		}

		// playTestNote limits test notes to one per 0.3 seconds. playTestNote2 plays one more note
		// 0.4 seconds after the last volume change, at the final volume.
		if (playTestNote > 0.0f)
		{
			playTestNote = playTestNote - Time.deltaTime;
		}
		if (playTestNote2 > 0.0f)
		{
			playTestNote2 = playTestNote2 - Time.deltaTime;
			if (playTestNote2 <= 0.0f)
			{
				PlayOneShotNoVol(soundVolAdjustClip, soundVol);
			}
		}
		
		// Settings are written 2 seconds after the last change instead of on every slider step.
		if (saveSettingsInN > 0.0f)
		{
			saveSettingsInN = saveSettingsInN - Time.deltaTime;
			if (saveSettingsInN <= 0.0f)
			{
				SaveSettings();
				saveSettingsInN = 0.0f;
			}
		}
		if (gmtinput.keyDelay == 0.0f)	// stop multiple key presses - can pause then done via state change
		{
			if (gmtinput.GetPause())
			{
				switch (GetState())
				{
				case GameState.paused:
					ResumeGame();
					break;
	
				case GameState.inGame:
					PauseGame();
					gmtinput.keyDelay = 1.0f;
					break;
				}
			}
				
			// Back pauses play and is ignored while paused. It does not lead on to the play/pause
			// or menu checks below, because those are else branches.
			if (gmtinput.GetBackButton())
			{
				switch (GetState())
				{
				case GameState.paused:
					break;
	
				case GameState.inGame:
                    PauseGame();
                    break;
				}
			}
			else if (gmtinput.GetPlayPause())
			{
				switch (GetState())
				{
				case GameState.paused:
					ResumeGame();
					break;
	
				case GameState.inGame:
					PauseGame();
					break;
					
				case GameState.mainMenu:
					PlayGame();
					break;
				}
			}
			else if (gmtinput.GetMenu() || Input.GetKeyDown(KeyCode.Escape))
			{
				switch (GetState())
				{
				case GameState.paused:
					ResumeGame();
					break;
	
				case GameState.inGame:
					PauseGame();
					break;
				
				case GameState.mainMenu:
					ExitGame();
					break;
					
				default:
					DoReturnState();
					break;
				}
			}
			else if (Input.GetKeyDown(KeyCode.Escape))
			{
				switch (GetState())
				{
				default:
						SetState(GameState.mainMenu);
					break;
	
				case GameState.inGame:
					PauseGame();
					break;
					
				case GameState.mainMenu:
					ExitGame();
					break;
				}
			}
			
			switch (GetState())
			{
			case GameState.inGame:
				// The keyboard power keys work only in play, where they use stock items.
				if (Input.GetKeyDown(KeyCode.Alpha1)||Input.GetKeyDown(KeyCode.K)) 
				{
					snakeHead.UseSlowDown();
					UpdatePowers();
					gmtinput.keyDelay = 1.0f;
				}
				else if (Input.GetKeyDown(KeyCode.Alpha2)||Input.GetKeyDown(KeyCode.L)) 
				{
					snakeHead.UseShortTail();
					UpdatePowers();
					gmtinput.keyDelay = 1.0f;
				}
				else if (Input.GetKeyDown(KeyCode.Alpha3)||Input.GetKeyDown(KeyCode.J)) 
				{
					snakeHead.UseSpeedBooster();
					UpdatePowers();
					gmtinput.keyDelay = 1.0f;
				}
				else if (Input.GetKeyDown(KeyCode.Alpha4)||Input.GetKeyDown(KeyCode.Semicolon)) 
				{
					snakeHead.UseDotPulling();
					UpdatePowers();
					gmtinput.keyDelay = 1.0f;
				}
				break;

			}
			
		}
		if (initTimeNoSounds > 0.0f)
		{
			initTimeNoSounds = initTimeNoSounds - Time.deltaTime;
		}
		
		// Counts down the 0.4 second gap between power-button presses set in
		// ActOnTouchMouseButtonClick.
		if (powerButtonClickDelay > 0.0f)
		{
			powerButtonClickDelay = powerButtonClickDelay - Time.deltaTime;
			if (powerButtonClickDelay < 0.0f)
				powerButtonClickDelay = 0.0f;
		}
			
		// While the click delay runs, queued mouse-ups are cleared and the frame ends here, so a
		// tap made during a state change or a pending share is dropped instead of delivered late.
		if (clickDelay > 0.0f)
		{
			clickDelay = clickDelay - Time.deltaTime;
			if (clickDelay < 0.0f)
				clickDelay = 0.0f;
			gmtinput.MouseUpClear();
			return;
		}
		
		if ( Input.GetMouseButtonUp(0) || gmtinput.MouseUp())
		{
			bool acted = false;
			Vector2 mousePos = Input.mousePosition;
			if (cameraGUI)
			{
				Ray guiRay = cameraGUI.ScreenPointToRay(mousePos);
				RaycastHit hitRayGUI;

				// Only colliders within 1000 units of the GUI camera are hit.
				if (Physics.Raycast(guiRay, out hitRayGUI, 1000))
				{
					// Scroll items need two taps: a tap during a scroll is ignored, and a tap on
					// an item other than the selected one only selects it. Only a tap on the
					// already selected item reaches ActOnTouchMouseButtonClick.
					if (hitRayGUI.collider.name == "ActionIcon" || hitRayGUI.collider.name == "ScrollViewBaseItem(Clone)"|| hitRayGUI.collider.name == "ScrollViewBaseItem")
					{
						if( selectedButtonHighlighter.WasScrolling())
						{
							acted = true;
							return;
						}
						
						string currentSelection = selectedButtonHighlighter.GetSelectedScrollItemName();
						
						string current = selectedButtonHighlighter.GetScrollItemNameFromObject(hitRayGUI.collider.gameObject);
						
						if (currentSelection != current)
						{
							selectedButtonHighlighter.SetSelectedScrollItem(hitRayGUI.collider.gameObject);
							acted = true;
							return;
						}	
					}

					acted = ActOnTouchMouseButtonClick(hitRayGUI, mousePos);
					if (acted)
						gmtinput.MouseUpClear();
				}
			}
				
			// A click that no button handled becomes a screen touch at the mouse position.
			if (acted==false)
			{
				screenTouched = true;
				screenTouchPos = mousePos;
			}
		}
		else if (gmtinput.GetFireButton() || (scrollListView != null && scrollListView.clickedButton))// oops armband with button
		{
			if (scrollListView != null)
				scrollListView.clickedButton = false;
				
			if (GetState() != GameState.inGame && selectedButtonHighlighter!=null)
				ActOnTouchMouseButtonClick(selectedButtonHighlighter.GetSelectedButton(), new Vector2(0,0));
		}
	}

	/// <summary>
	/// Expects a child named Image. Disabled buttons keep full colour but drop to 25% opacity.
	/// </summary>
	public void EnableButton(GameObject go, bool enable)
	{
	
		GameObject imageGO = go.transform.Find("Image").gameObject;
		
		Image buttonImage = imageGO.gameObject.GetComponent<Image>();
		
		if (enable)
		{
			buttonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			buttonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		}

	}
	public void EnableBillingButtons()
	{

		SetBillingButtons(true);
	}

	public void DisableBillingButtons()
	{

		SetBillingButtons(false);
	}

	// The buttons that need the store (both menus' Shop and the shop's restore button) show at full
	// colour while billing is available, and dimmed while it is not.
	private void SetBillingButtons(bool enable)
	{
		// Children that are missing on a canvas are skipped.
		foreach (Transform button in new Transform[] {mainMenuGUI.transform.Find("Shop"), mainMenuGUIP.transform.Find("Shop"), shopGUI.transform.Find("RestorePurchasesButton")})
		{
			if (button != null)
				EnableButton(button.gameObject, enable);
		}
	}
	
	public GameObject GetManagedObject(ManagedObject goTag)
	{
		switch (goTag)
		{
		case ManagedObject.inGameGUI:
			return inGameGUIRoot;
			
		case ManagedObject.inGameControls0GUI:
			return inGameControls0GUI;
			
		case ManagedObject.inGameControls1GUI:
			return inGameControls1GUI;

		case ManagedObject.inGameControls2GUI:
			return inGameControls2GUI;

		case ManagedObject.pausedGUI:
			if (bPortrait)
				return pausedGUIP;
			else
				return pausedGUI;

		// Both main-menu keys return the landscape canvas.
		case ManagedObject.mainMenuGUI:
		case ManagedObject.mainMenuGUIP:
			return mainMenuGUI;
		
		case ManagedObject.infoGUI:
			return infoGUI;

		case ManagedObject.settingsGUI:
			return settingsGUI;

		case ManagedObject.othersGUI:
			return othersGUI;

		case ManagedObject.leadAchieveGUI:
			return leadAchieveGUI;
		
		case ManagedObject.tutorialGUI:
			return tutorialGUI;
		}

		Debug.Log("WARNING: GetManagedObject doesn't exist");
		
		return null;
	}
	
	/// <summary>
	/// The yes and no labels are refreshed from the language manager on every call, so they follow
	/// the current language.
	/// </summary>
	public void SetConfirmGUIMessageText(string str)
	{
		GameObject go = confirmActionGUI.transform.Find("InfoMessageText").gameObject;
		Text txt = go.GetComponent<Text>();
		txt.text = str;
		
		go = confirmActionGUI.transform.Find("YES/label").gameObject;
		txt = go.GetComponent<Text>();
		txt.text = LanguageManager.Instance.GetTextValue("Confirm_yes");

		go = confirmActionGUI.transform.Find("NO/label").gameObject;
		txt = go.GetComponent<Text>();
		txt.text = LanguageManager.Instance.GetTextValue("Confirm_no");
	}
	
	public void SetOKGUIMessageText(string str)
	{
		GameObject go = confirmOKGUI.transform.Find("InfoMessageText").gameObject;
		Text txt = go.GetComponent<Text>();
		txt.text = str;
	}

	/// <summary>
	/// Indexes lastScoreValues directly by levelNumPlaying and returns 0 during the tutorial (-1).
	/// </summary>
	public int GetCurrentHighScore()
	{
		if (levelNumPlaying != -1)
			return (int)scoreManager.lastScoreValues[levelNumPlaying];
		return 0;
	}
	
	/// <summary>
	/// Returns null when the object has no Image. Otherwise it sets the Image material's main
	/// texture to the loaded resource and returns it.
	/// </summary>
	public Texture ChangeImageMaterial(GameObject ImageGO, string materialName)
	{
		Image img = ImageGO.gameObject.GetComponent<Image>();
		if (img)
		{
			Texture tex = (Texture)Resources.Load(materialName);
			img.material.mainTexture = tex;
			return tex;
		}
		else
			return null;
	}
	
	public Sprite ChangeImageSprite(GameObject ImageGO, string spriteName)
	{
		Image img = ImageGO.gameObject.GetComponent<Image>();
		if (img)
		{
			Debug.Log(spriteName);
			return img.sprite = (Sprite)Resources.Load(spriteName, typeof(Sprite));
		}
		else
			return null;
	}
	
	/// <summary>
	/// Tries a MeshRenderer first and otherwise falls back to the Image path, which returns null
	/// when the object has neither.
	/// </summary>
	public Texture ChangeMaterial(GameObject ImageGO, string materialName)
	{
		MeshRenderer mr = null;
		mr = ImageGO.gameObject.GetComponent<MeshRenderer>();
		
		if (mr)
		{
			
			Material tempmat = mr.materials[0];
			Material[] otherstuff = mr.sharedMaterials;
			
			Texture tex = (Texture)Resources.Load(materialName);
			
			mr.material.mainTexture = tex;
			return tex;
		}

		return ChangeImageMaterial(ImageGO, materialName);
	}
	
	/// <summary>
	/// An unknown sprite name leaves the image unchanged.
	/// </summary>
	public void ChangeImage(GameObject ImageGO, string spriteName)
	{
		
		Sprite sprite = (Sprite)Resources.Load(spriteName, typeof(Sprite));
			
		if (sprite != null)
		{
			ImageGO.GetComponent<Image>().overrideSprite = sprite;
		}
	}
	
	public void ChangeButtonsImage(GameObject buttonGO, string imageGOName, string spriteName)
	{

		Sprite sprite = (Sprite)Resources.Load(spriteName, typeof(Sprite));
		GameObject ImageGO = buttonGO.transform.Find(imageGOName).gameObject;
		ImageGO.GetComponent<Image>().overrideSprite = sprite;
	}

	/// <summary>
	/// Works only on the main menu or shop screen. Outside them nothing is updated.
	/// </summary>
	public void SetMainMenuScores(bool updateLevelData = true, bool updateDotsAndThings = true)
	{
		if (gameState != GameState.mainMenu && gameState != GameState.shop)
			return;

		menusPlayerInfo.SetDots((long)scoreManager.totalDotsCollected, 0);

		// Update available stuff now
		if (mainMenuGUIUsing != null)
		{
			SetupMainMenuListAndButtons	mainMenuManager =mainMenuGUIUsing.GetComponent<SetupMainMenuListAndButtons>();
			mainMenuManager.SetScrollListLocks();
		}

		if (selectedButtonHighlighter)// MAIN MENU - can stay on when change screen sometimes
		{
			string lastScoreTitle = LanguageManager.Instance.GetTextValue("LastScore.Key");
			string highScoreTitle = LanguageManager.Instance.GetTextValue("HighScore.Key");
			
			// Row 0 is the tutorial and shows only its name. Row i from 1 upward shows the scores
			// at index i - 1; for example, row 2 gets the "LevelSteppingStones.Key" name with
			// lastScoreValues[1] and highScoreValues[1].
			for (int i=0;i<scoreManager.numLevels;i++)
			{
				string levelName;
				switch(i)
				{
					case 0:
					{
					levelName = LanguageManager.Instance.GetTextValue("LevelTutorial.Key");
					} break;
					case 1:
					{
					levelName = LanguageManager.Instance.GetTextValue("LevelSquare.Key");
					} break;
					case 2:
					{
					levelName = LanguageManager.Instance.GetTextValue("LevelSteppingStones.Key");
					} break;
					case 3:
					{
					levelName = LanguageManager.Instance.GetTextValue("LevelHappyChappy.Key");
					} break;
					case 4:
					{
					levelName = LanguageManager.Instance.GetTextValue("LevelArrowJump.Key");
					} break;
				default:
					{
						levelName = LanguageManager.Instance.GetTextValue("LevelTutorial.Key");
					} break;
				}
				if (levelName == null)
					levelName = string.Empty;
				if (i==0)
				{
					selectedButtonHighlighter.SetScrollItemTexts(i , string.Empty, string.Empty,string.Empty,string.Empty, levelName);
				}
				else
				{
					selectedButtonHighlighter.SetScrollItemTexts(i , lastScoreTitle, scoreManager.lastScoreValues[i-1].ToString(),
																	highScoreTitle, scoreManager.highScoreValues[i-1].ToString(), levelName);
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the same text to both the landscape and portrait main menus, so a later rotation
	/// shows it too.
	/// </summary>
	public void SetMainMenuInfoText(string str)
	{
		GameObject go = mainMenuGUI.transform.Find("InfoMessage/InfoMessageText").gameObject;
		Text txt = go.GetComponent<Text>();
		txt.text = str;
		
		go = mainMenuGUIP.transform.Find("InfoMessage/InfoMessageText").gameObject;
		txt = go.GetComponent<Text>();
		txt.text = str;
	}

	public void SetMainMenuPlayerText(string str)
	{
		GameObject go = playerInfoMenuGUI.transform.Find("InfoPlayer/InfoMessageText-Player").gameObject;
		Text txt = go.GetComponent<Text>();
		txt.text = str;
		
		go = playerInfoMenuGUI.transform.Find("InfoPlayer/InfoMessageText-Player").gameObject;
		txt = go.GetComponent<Text>();
		txt.text = str;
	}
	
	/// <summary>
	/// Routes a message to the current screen's info line. In the shop states, and in states with
	/// no case, the message is dropped.
	/// </summary>
	public void SetCurrentMenuInfoMessage(string str)
	{
		switch (GetState())
		{
		case GameState.mainMenu:
			SetMainMenuInfoText(str);
			break;

		case GameState.shop:
		case GameState.shopInGame:
			break;
			
		case GameState.leaderboardAchievements:
			onlineServicesManager.SetBottomInfoText(str);
			break;
		}
	}

	private void EnableKickStarterPanel()
	{
		GameObject go = mainMenuGUI.transform.Find("KickStarterPanel").gameObject;
		go.SetActive(true);

		go = mainMenuGUIP.transform.Find("KickStarterPanel").gameObject;
		go.SetActive(true);
	}
	
	public void SetItem(Items item, string str1="", string str2="", string str3="")
	{
		switch (item)
		{
		case Items.MainMenuInfoMessage:
			SetMainMenuInfoText(str1);
			// Kept so UpdateInternetStateMessage can show it again when the connection returns.
			settingsMenuText = str1;
			break;
		
		case Items.KickStarterState:
			EnableKickStarterPanel();
			kickStarterURL = str1;
			break;
			
		}
	}
	
	public void SetEndGame()
	{
		endGameFlag = true;
	}

	public bool GetEndGame()
	{
		return endGameFlag;
	}
	
	private IEnumerator WaitForTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	
	/// <summary>
	/// Saves preferences and resets the level data before reloading the scene. Setting resetting
	/// around the reload stops the shader changer from acting during it, and the remaining calls
	/// reset services and flags for the fresh scene.
	/// </summary>
	public void Restart()
	{
		PlayerPrefs.Save();
		qualityController2.resetting = true;
		// The shader changer runs to its end within one call on this thread and stops at
		// resetting, so it is never part-way here; a set flag is left from a walk cut short, and
		// is cleared, as nothing could clear it while this waited.
		qualityController2.shaderChengerRunning = false;
		// stop shader changer - cannot have multiple references to level when reloaded

		snakeHead.ResetLevelData();

		// Unity applies a LoadScene call after the current frame, so the calls below still run on
		// this frame's objects.
		SceneManager.LoadScene(currentScene);

		qualityController2.RunShaderChanger();
		onlineServicesManager.Restart();
		fishOn = false;
		inGameShopActive = false;
		qualityController2.resetting = false;
	}

	/// <summary>
	/// Values outside 0 to 1 become 0.5, so 1.3 is stored as 0.5. With bPlayTestNote set, a note
	/// plays at once unless one played in the last 0.3 seconds, and another is armed for 0.4
	/// seconds after the latest call.
	/// </summary>
	public void SetSoundVol(float fVal, bool bPlayTestNote = false)	// normalized
	{

		soundVol = fVal;
    	if (soundVol < 0.0f || soundVol  > 1.0f)
    		soundVol = 0.5f;
    		
        if (bPlayTestNote)
        {
        	// tests sound volume
			if (playTestNote <= 0.0f)
			{
				PlayOneShotNoVol(soundVolAdjustClip, soundVol);
				playTestNote = 0.3f;
			}
			playTestNote2 = 0.4f;
		}
		
		// No save is scheduled while the state is still init, so the values loaded in Awake are
		// not written back.
		if (gameState != GameState.init)
			saveSettingsInN = 2.0f;
	}
	
	/// <summary>
	/// Values outside 0 to 1 become 0.5, and the music source's volume follows at once.
	/// </summary>
	public void SetMusicVol(float fVal)		// normalized
	{
		musicVol = fVal;    		
		if (musicVol < 0.0f || musicVol  > 1.0f)
    		musicVol = 0.5f;

		musicAudioSource.volume = musicVol;
		
		if (gameState != GameState.init)
			saveSettingsInN = 2.0f;
	}
	
	private void SetSliderPositions()
	{
		musicVolumeSlider.value = musicVol;
		soundVolumeSlider.value = soundVol;
	}
	
	
	/// <summary>
	/// Writes to PlayerPrefs only; Restart's PlayerPrefs.Save flushes them to storage.
	/// </summary>
	private void SaveSettings()
	{
		PlayerPrefs.SetFloat("soundVol", soundVol);
		PlayerPrefs.SetFloat("musicVol", musicVol);
		PlayerPrefs.SetInt("debugInfoActive", debugInfoActiveState);
		PlayerPrefs.SetInt("inputControlsMode", inputControlsMode);
	}
	
	public void PauseClicked()
	{
		PauseGame();
	}
	
	public void SettingsClicked()
	{
		SetState(GameState.settings);
	}

	public bool ActOnTouchMouseButtonClick(RaycastHit hit, Vector2 mousePos)
	{
		return ActOnTouchMouseButtonClick(hit.collider.name, hit.collider.gameObject, mousePos);
	}
	
	public bool ActOnTouchMouseButtonClick(GameObject buttonGO, Vector2 mousePos)
	{
		return ActOnTouchMouseButtonClick(buttonGO.name, buttonGO, mousePos);
	}
	
	public int GetLevelStatic()
	{
		return levelNumPlaying;
	}
	
	public int GetLevel()
	{
		return levelNumPlaying;
	}

	private void SetupTutorial(int levelWhenFinished)
	{
		// Counts how often the tutorial has been started.
		int showTutorialCount = PlayerPrefs.GetInt("seenTutorial", 0);
		showTutorialCount++;
		PlayerPrefs.SetInt("seenTutorial", showTutorialCount);

		showTutorial = true;
		snakeHead.SetTutorialMode(1);
		
		SetupLevel(-1);
				
		SetState(GameState.tutorial);
		
		levelWhenFinishedTutorial  = levelWhenFinished;
	}

	public void FinishedTutorialLevel()
	{
		snakeHead.StopMoving(true);
	}
	
	/// <summary>
	/// Sets up the stored level, enters play and restarts the snake, then sets up level 0 again
	/// before restarting the start timer.
	/// </summary>
	public void EndTutorialStartGame()
	{
		showTutorial = false;
		
		SetupLevel(levelWhenFinishedTutorial);
		SetState(GameState.inGame);
		snakeHead.EndTutorialMode();
		snakeHead.RestartGame();
		SetupLevel(0);
		snakeHead.ResetStartTimer();
		// must call after set level 0 so length set to 0
		snakeHead.cheatsCantHitTail = false;
	}
	
	/// <summary>
	/// Shares its pattern with the other page openers: with confirm, the URL waits in websiteURL
	/// while the confirm dialog shows, and YES opens it and returns to the screen recorded in
	/// returnState; without confirm, the page opens at once.
	/// </summary>
	private void GotoFacebookGamePage(bool confirm)
	{
		websiteURL = "https://www.facebook.com/SnakySquares";
		if (confirm)
		{
			SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}
	/// <summary>
	/// Only queues the prompt. Update opens it when the main menu is next shown, and the confirm
	/// argument is not used here.
	/// </summary>
	public void GotoUpdatePage(bool confirm, string url)
	{
		promptToUpdate = true;
		promptUpdateURL = url;
	}

	/// <summary>
	/// Uses the URL stored by GotoUpdatePage and, with confirm, shows a fixed English message
	/// instead of a localized one.
	/// </summary>
	public void PrompteUpdatePage(bool confirm)
	{
		websiteURL = promptUpdateURL;
		if (confirm)
		{
			SetConfirmGUIMessageText("Please update Snaky Squares to the New Version. Click Yes to open store.");
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}
	private void GotoFacebookPage(bool confirm)
	{
		websiteURL = "https://www.facebook.com/GarmeVia";
		if (confirm)
		{
			SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}

	private void GotoTwitterPage(bool confirm)
	{
		websiteURL = "https://twitter.com/GarmeVia";
		if (confirm)
		{
			SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}

	private void GotoYouTubePage(bool confirm)
	{
		websiteURL = "https://www.youtube.com/playlist?list=PLY8Y2Qax9_xrmFFSa7EaairBmQmHKFTh_";
		if (confirm)
		{
			SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}

	/// <summary>
	/// Opens the game's store page on the platform market, either through the confirm dialog or
	/// directly.
	/// </summary>
	private void OpenAppStorePage(bool confirm)
	{
		websiteURL = string.Empty;

		websiteURL = "market://details?id=com.garmevia.snakysquares";
		if (websiteURL == string.Empty)
			return;
		
		if (confirm)
		{
			SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenApp"));
			returnState = GetState();
			SetState(GameState.confirmAction);
		}
		else
			Application.OpenURL(websiteURL);
	}
	
	/// <summary>
	/// Closes the previous level controller, hides every level and the tutorial, then activates and
	/// starts the chosen one. levelNum must be -1 for the tutorial or 0 to 3; no other value is
	/// mapped.
	/// </summary>
	private void SetupLevel(int levelNum)
	{
        if (levelController != null)
        {
            levelController.CloseLevel();    // only when quitting game
        }

		levelNumPlaying = levelNum;

		foreach(GameObject go in levels)
		{
			go.SetActive(false);// hide all levels first
		}
		levelTutorial.SetActive(false);
		
		// select one and possibly hide main menu
		switch (levelNumPlaying)	// must match level array order
		{
		case -1:	// tutorial
			levelController = levelTutorial.GetComponent<LevelController>();
			levelController.init();
			levelTutorial.SetActive(true);
			break;
		default:	// different - we set in inspector
			levelController = levels[levelNumPlaying].GetComponent<LevelController>();
			levelController.init();
			levels[levelNumPlaying].SetActive(true);	// array is 0 based
			break;
		}
			
			qualityController2.fpsTenReset();	// stop pop up graphics change
			levelController.StartLevel();	// gets spawn points etc

			{
				// test run time setup of shaders , using pre generated ones causes errors
				
				isDead = false;// couldny fing anywhere else in time
				
				// The shader changer runs on every level setup.
				qualityController2.RunShaderChanger();
				
				// quick temp hack
				if (SystemInfo.deviceModel.Contains("iPhone5") && levelNumPlaying >= 0)
				{
					qualityController2.ShaderChanger(levels[levelNumPlaying], "CheqFloor", "CheqFloor-iPhone5", "Materials/CheqFloor-iPhone5");
					qualityController2.ShaderChanger(levels[levelNumPlaying], "CheqFloorB", "CheqFloorB-iPhone5", "Materials/CheqFloorB-iPhone5");
				}
							
				// In two-player mode the single-player snake head is destroyed and no head is
				// spawned here.
				if (multiplayerMode)
				{
					// if have multiple players delete one
					if (snakeHeadGO != null)
					{
						Destroy(snakeHeadGO);
						snakeHeadGO = null;
						snakeHead = null;
					}
				}
				else
				{
					GameObject spawnPoint = levelController.GetSpawnPoint(0);	// must update camera positions after this
					if (snakeHeadGO == null)
					{
						// Without a spawn point the head is created at the origin with an all-zero
						// quaternion. Its rotation is overwritten from the prefab a few lines down
						// either way.
						if (spawnPoint == null)
						{
							snakeHeadGO = Instantiate(SnakeHeadPrefab, // our prefab - empty though
															Vector3.zero,
															new Quaternion(0,0,0,0));	
						}
						else
						{
							snakeHeadGO = Instantiate(SnakeHeadPrefab, // our prefab - empty though
															spawnPoint.transform.position,
															spawnPoint.transform.rotation);	
						}
						snakeHeadDotCollectorAreaGO = snakeHeadGO.transform.Find("SnakeHeadDotCollectorArea").gameObject;
					
					}
						
					// controller is an empty object used to hold stuff
					snakeHeadControllerGO = snakeHeadGO;
					// An existing head is reused between levels. Only the first setup after Awake,
					// or after a two-player game destroyed it, instantiates a new one.
					snakeHead = snakeHeadControllerGO.gameObject.GetComponent<SnakeHead>(); 
				
					// copy values from prefab since deleted
					snakeHead.transform.rotation = SnakeHeadPrefab.transform.rotation;
					
					mainCamera.SetTarget(snakeHead.transform);
					
					UpdatePowersAndInitButtons();

					snakeHead.ResetLevelData();	// reset dots eaten, length, etc	
       				scoreManager.init(false);
       				
					// The tutorial does not start the run timer.
					if (levelNumPlaying != -1)
						snakeHead.ResetStartTimer();
				}
			}
			
			// Dots gained in this game are counted from this value.
			scoreManager.totalDotsAtStartOfCurrentGame = scoreManager.totalDotsCollected;
			System.GC.Collect();
			mainInitialisingDone = true;
	}

	private bool mainInitialisingDone = true;
	private float checkTiltShiftFPS = 2.0f;	// total hack, but changes are slow and we need to check in multiple places - good enough for now
	
	/// <summary>
	/// Goes to returnState, or to the main menu when none is stored, and then clears it so a stale
	/// value is not reused.
	/// </summary>
	private void DoReturnState()
	{
		if (returnState == GameState.none)
			SetState(GameState.mainMenu);
		else
			SetState(returnState);
		returnState = GameState.none;
	}
	
	private string	GUIButtonClicked = string.Empty;
	private string[]	supportedLanguages = {"en", "zh-CHS", "ru", "fr", "hu", "pt", "zh-HK"};	
	//CHS - Simplified chinese zh-Hans
	//CHT - Traditioanl chinese	zh-Hant
	
	
	// returns true if is valid button to click, false otherwise
	public bool ActOnTouchMouseButtonClick(string buttonName, GameObject hitGO , Vector2 mousePos)
	{
		// Returns true when the click was handled and false when the current screen has no such
		// button, which Update then treats as a screen touch. Buttons handled on every screen come
		// first; scroll items are first renamed to the selected item's name and then handled with
		// the rest by state.
		int setState = 0;
		// A click during the delay is swallowed and reported as handled, so Update does not turn
		// it into a screen touch.
		if (clickDelay != 0.0f)	// from finished level
		{
			return true;
		}
		Debug.Log("A Click");
		// Stored for ButtonClick, which hands it to other scripts once and clears it.
		GUIButtonClicked = buttonName;

		switch (buttonName)
		{
		// A tap during a scroll is not handled. Otherwise the name of the selected scroll item
		// replaces the raw collider name for the state switch below.
		case "ActionIcon":
			if(selectedButtonHighlighter.WasScrolling())
			{
				return false;
			}
			buttonName = selectedButtonHighlighter.GetSelectedScrollItemName();
			break;
		case "ScrollViewBaseItem(Clone)":
			if(selectedButtonHighlighter.WasScrolling())
			{
				return false;
			}
			buttonName = selectedButtonHighlighter.GetSelectedScrollItemName();
			break;
			
		case "ScrollViewBaseItem":
			if(selectedButtonHighlighter.WasScrolling())
			{
				return false;
			}
			buttonName = selectedButtonHighlighter.GetSelectedScrollItemName();
			break;
		
		// Direction buttons steer through the input manager on any screen and play no click sound.
		case "DownButton":
		{
			gmtinput.setDirectionDown();
			return true;
		}
		
		case "UpButton":
		{
			gmtinput.setDirectionUp();
			return true;
		}
		
		case "LeftButton":
		{
			gmtinput.setDirectionLeft();
			return true;
		}
		
		case "RightButton":
		{
			gmtinput.setDirectionRight();
			return true;
		}

		case "PauseButton":
			SetState(GameState.paused);
			setState = 1;
			PlayButtonClickSound();
			return true;
		
		// Power buttons share one 0.4 second gap: a second press within it still returns true but
		// does nothing. For example, a press at time 0 blocks presses until about 0.4 seconds
		// later.
		case "SlowSnake":
			if (powerButtonClickDelay == 0.0f)
			{
				snakeHead.UseSlowDown();
				powerButtonClickDelay = GameController.CLICK_DELAY_TIME;
				UpdatePowers();
			}
			return true;
		case "LoseTail":
			if (powerButtonClickDelay == 0.0f)
			{
				snakeHead.UseShortTail();
				powerButtonClickDelay = GameController.CLICK_DELAY_TIME;
				UpdatePowers();
			}
			return true;
		case "SpeedBooster":
			if (powerButtonClickDelay == 0.0f)
			{
				snakeHead.UseSpeedBooster();
				powerButtonClickDelay = GameController.CLICK_DELAY_TIME;
				UpdatePowers();
			}
			return true;

		case "JetPack":
			if (powerButtonClickDelay == 0.0f)
			{
				snakeHead.UseJetPack();
				powerButtonClickDelay = GameController.CLICK_DELAY_TIME;
				UpdatePowers();
			}
			return true;
			
		case "DotPulling":
			if (powerButtonClickDelay == 0.0f)
			{
				snakeHead.UseDotPulling();
				powerButtonClickDelay = GameController.CLICK_DELAY_TIME;
				UpdatePowers();
			}
			return true;
			
		// The settings button works on every screen and records the current screen to return to.
		case "SettingsButton":
			returnState = GetState();
			
			SetState(GameState.settings);
			setState = 1;
			PlayButtonClickSound();
			return true;
		}
		
		switch (GetState())
		{
		case GameState.leaderboardAchievements:
			Debug.Log("Leaderboard: buttonName=" + buttonName);
			switch (buttonName)
			{
			case "AutoSignIn":
				onlineServicesManager.AutoSignIn(!onlineServicesManager.GetAutoSignIn());
				break;

			case "SignIn":
				setState = 1;
				// Signing in needs an internet connection; without one, an announcement is shown
				// instead.
				if (!persist.CheckForInternetConnection())
				{
					messageAnnouncer.ShowAchievement("Please Connect to the Internet");
					messageAnnounceGO.SetActive(true);
				}
				else
				{
					onlineServicesManager.Connect();
				}
				break;
			
			case "SignOut":
				setState = 1;
				onlineServicesManager.DisConnect();
                scoreManager.ReadCloudSettings();
                break;
			
			case "Leaderboards":
				setState = 1;
				ShowLeaderBoards();
				break;
			
			case "Achievements":
				setState = 1;
				ShowAchievements();
				break;
			
			case "BackButton":
				setState = 1;
				SetState(GameState.mainMenu);
				break;
			}
			break;
		
		case GameState.kidTest:
			setState = 1;
			// A correct answer opens the shop and keeps it open without another test for 600 units
			// of kidTestPassed. A wrong answer returns to the main menu.
			if (kidTestController.CheckAnsweredCorrectly(buttonName))
			{
				SetState(GameState.shop);
				scoreManager.kidTestPassed =  600.0f;	// will reset when changing level	
			}
			else
			{
				SetState(GameState.mainMenu);
			}
			break;

		// in game and main menu
		case GameState.shop:
		case GameState.shopInGame:
			Debug.Log("Shop: buttonName=" + buttonName);
			switch (buttonName)
			{
			case "PauseButton":
				PauseGame();
				break;
			
			case "NextButton":
				break;
			
			case "PreviousButton":
				break;
			
			case "BackButton":
				setState = 1;
				if (!inGameShopActive)
				{
					// in menus
					SetState(GameState.mainMenu);
				}
				else
				{
					// back to game
					SetState(GameState.inGame);
				}
				AnimateButton(hitGO);
				break;
			
			case "RestorePurchasesButton":
				setState = 1;
				billingManager.RestorePurchases();
				AnimateButton(hitGO);
				break;
			
			// Each purchase starts only while its product is not owned. The speed booster is also
			// not sold once the pro pack is owned.
			case "SLOW DOWN BUTTON":
				if (scoreManager.unlockedSlowPower==false)
				{
					setState = 1;
					billingManager.Buy(BillingManager.SLOW_DOWN);
				}
				break;
			
			case "LOSE THE TAIL":
				if (scoreManager.unlockedShortTailPower==false)
				{
					setState = 1;
					billingManager.Buy(BillingManager.SHORT_TAIL);
				}
				break;
			
			case "DOT PULLING POWER":
				if (scoreManager.unlockedDotPullingPower==false)
				{
					setState = 1;
					billingManager.Buy(BillingManager.DOT_PULLING_POWER);
				}
				break;
			
			case "SPEED BOOSTER":
				if (scoreManager.unlockedSpeedBooster==false && scoreManager.unlockedProPack==false)
				{
					setState = 1;
					billingManager.Buy(BillingManager.SPEED_BOOSTER);
				}
				break;
			
			case "PRO PACK":
				if (scoreManager.unlockedProPack==false)
				{
					setState = 1;
					billingManager.Buy(BillingManager.POWER_PACK);
				}
				break;
			
			default:
				break;
			}
			break;

		case GameState.finishedLevel:

			switch (buttonName)
			{
			case "Watch-Video-Ad":
				setState = 1;
				ShowARewardAd();
				break;
			
			case "BuyPowerItem":
				break;
			
			case "Continue":
				
				setState = 1;
				// Continue shows the special offer when CheckSpecialOfferState allows it;
				// otherwise it reloads the scene to start over.
				if (CheckSpecialOfferState())
				{
					SetState(GameState.specialOffer);
				}
				else
				{
					finishedLevelGUI.SetActive(false);
					Restart();
				}
				break;
			
			case "Share":
		{
				// The shot waits 1.5 seconds, during which the layout is changed for sharing. The
				// click delay is set to the same time, so no taps are acted on until the share
				// runs.
				setState = 1;
					
				postScreenShotMessage = LanguageManager.Instance.GetTextValue("ShareSocial1");
				postScreenShotMode = 0;
				postScreenShotIn = 1.5f;
		
				finishedLevelLayout.PrepareForShareScreenShot(false);
				clickDelay = postScreenShotIn;
		}		
				break;
			
			case "Leaderboards":
				setState = 1;
				ShowLeaderBoards();
				break;
			
			case "Achievements":
				setState = 1;
				ShowAchievements();
				break;
			
			case "Facebook":
				setState = 1;
				GotoFacebookGamePage(true);
				break;
			
			
			case "RateTheApp":
				setState = 1;
				OpenAppStorePage(true);
				break;
			}
			break;

		case GameState.specialOffer:
			switch (buttonName)
			{
			case "SpecialOffer":
				setState = 1;
				billingManager.Buy(BillingManager.SPECIAL_OFFER_PROPACK);
				specialOfferGUI.SetActive(false);
				Restart();
				break;
				
			case "Continue":
				setState = 1;
				specialOfferGUI.SetActive(false);
				Restart();
				break;
			}
			break;

		case GameState.tutorial:
			switch (buttonName)
			{

			case "OKButton":
				tutorialButtonCount++;
				if (tutorial.SetState(tutorialButtonCount) == 0)
				{
					//finished tutorial
					EndTutorialStartGame();						
				}
				setState = 1;
				break;
			}
			break;

		case GameState.mainMenu:
			// Saves the scroll position on every main-menu click; SetState(mainMenu) restores it.
			PlayerPrefs.SetInt("MMScollSelection", selectedButtonHighlighter.GetSelectedScrollItem());
			setState = 1;
			switch (buttonName)
			{

			case "Watch-Video-Ad":
				ShowARewardAd();
				if (watchAdButton != null)
					watchAdButton.SetActive(false);
				break;
			
			case "Share":
				postScreenShotMode = 1;
				postScreenShotIn = 0.2f;
				postScreenShotMessage = LanguageManager.Instance.GetTextValue("ShareSocial2");
				AnimateButton(hitGO);
				break;
				
			case "Leaderboards":
				ShowLeaderBoards();
				break;
			
			case "Achievements":
				AnimateButton(hitGO);
				ShowAchievements();
				break;
			
			case "UserImage":
			case "LeaderboardsAchievements":
				AnimateButton(hitGO);
				SetState(GameState.leaderboardAchievements);
				onlineServicesManager.UpdateInterface();
				break;
			
			case "Shop":
				if (scoreManager.kidTestPassed >0.0f)
				{
					SetState(GameState.shop);
				}
				else
				{
					SetState(GameState.kidTest);
				}
				break;
			
			case "Tutorial":
				SetupTutorial(0);
				break;
			
			// Level buttons map to level indices. Square and the two-player button use 0, Stepping
			// Stones 1 and Happy Chappy 2, while Arrow Jump and Big Loop both use 3.
			case "Square":
				selectedLevelMainMenu = 0;
				PlayGame();
				break;

			case "2 Player Square":
				selectedLevelMainMenu = 0;
				PlayGame(true);
				break;

			case "Stepping Stones":
				selectedLevelMainMenu = 1;
				PlayGame();
				break;

			case "Happy Chappy":
				selectedLevelMainMenu = 2;
				PlayGame();
				break;

			case "Arrow Jump":
				selectedLevelMainMenu = 3;
				PlayGame();
				break;

			case "Big Loop":
				selectedLevelMainMenu = 3;
				PlayGame();
				break;

			case "InfoButton":
				SetState(GameState.info);
				break;
			
			case "KickstarterButton":
				websiteURL = kickStarterURL;
				SetConfirmGUIMessageText("Open the KickStarter website - Leave the game, are you sure?");
				returnState = GetState();
				SetState(GameState.confirmAction);
				break;

			case "Settings":
				AnimateButton(hitGO);
				returnState = GetState();
				SetState(GameState.settings);
				break;
			
			case "Social":
				returnState = GetState();
				SetState(GameState.social);
				break;

			case "Full-version":
			{
				returnState = GetState();
				OpenAppStorePage(false);
				Restart();
			}
			 break;

			// Unknown buttons are not handled, so the tap becomes a screen touch.
			default:
				return false;
			}
			break;

		// No button is handled by name during play apart from the shared ones above, so any other
		// tap returns false and becomes a screen touch.
		case GameState.inGame:
			setState = 1;
			return false;


		case GameState.info:
			setState = 1;
			switch (buttonName)
			{
			case "BackButton":
				SetState(GameState.mainMenu);
				setState = 1;
				break;
			
			case "Facebook":
				GotoFacebookPage(true);
				setState = 1;
				break;
			
			case "Twitter":
				GotoTwitterPage(true);
				setState = 1;
				break;
			
			case "YouTube":
				GotoYouTubePage(true);
				setState = 1;
				break;
			
			case "RateTheApp":
				OpenAppStorePage(true);
				setState = 1;
				break;
			
			case "ElneliaWebpage":			// the info screen's name for the game's website button
			case "SnakySquaresWebpage":
				websiteURL = "https://www.garmevia.com/snaky-squares";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				setState = 1;
				break;
			
			case "GavsWebpage":
				websiteURL = "https://www.garmevia.com/snaky-squares";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				setState = 1;
				break;
			
			case "MusicWebpage":
				websiteURL = "http://www.music-credits.example/";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				setState = 1;
				break;
			
			// Hides the Fish button and shows the Fish object; fishOn stays set until Restart.
			case "Fish":
				fishOn = true;
				GameObject fishGO = infoGUI.gameObject.transform.FindChild("Buttons/Fish").gameObject;
				fishGO.SetActive(false);
				infoGUI.gameObject.transform.FindChild("Fish").gameObject.SetActive(true);
				setState = 1;
				break;

			default:
				return false;
			}
			break;
		
		case GameState.paused:
			setState = 1;
			switch (buttonName)
			{
			case "Settings":
				returnState = GetState();
				SetState(GameState.settings);
				setState = 1;
				break;

			
			case "ResumeButton":
				ResumeGame();
				setState = 1;
				break;
			
			// Quit resumes play first and then sets the end-game flag.
			case "QuitButton"://Quit
				ResumeGame();
				SetEndGame();
				setState = 1;
				break;

			case "Shop":
				setState = 1;
				break;
			
			case "Share":
				break;

			default:
				return false;
			}	
			break;
		
		case GameState.confirmAction:
			setState = 1;
			switch (buttonName)
			{
			
			// YES opens whatever URL the screen that opened the dialog stored in websiteURL.
			case "YES":
				Application.OpenURL(websiteURL);
				DoReturnState();
				break;
			
			case "NO":
				DoReturnState();
				break;

			default:
				return false;
			}
			break;
		
		// Both answers just go back, so this dialog only acknowledges.
		case GameState.confirmOK:
			setState = 1;
			switch (buttonName)
			{
			case "YES":
				DoReturnState();
				break;
			
			case "NO":
				DoReturnState();
				break;

			default:
				return false;
			}
			break;

		case GameState.settings:
			setState = 1;
			switch (buttonName)
			{
			case "BackButton":
				DoReturnState();
				break;
			
			case "Language":
				ChangeLanguage();
				AnimateButton(hitGO);
				break;
			
			case "InfoButton":
				SetState(GameState.info);
				break;
			
			case "SnakySquaresWebpage":
				websiteURL = "https://www.garmevia.com/snaky-squares";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				break;
			
			case "GavsWebpage":
				websiteURL = "https://www.garmevia.com/snaky-squares";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				break;

			case "MusicWebpage":
				websiteURL = "https://www.music-credits.example/";
				SetConfirmGUIMessageText(LanguageManager.Instance.GetTextValue("Online_OpenWebsite"));
				returnState = GetState();
				SetState(GameState.confirmAction);
				break;

			default:
				return false;
			}
			break;

		case GameState.social:
			setState = 1;
			switch (buttonName)
			{
			case "BackButton":
				DoReturnState();
				break;
			
			case "FacebookShare":
				break;
			
			case "TwitterShare":
				break;
			
			case "Facebook":
				GotoFacebookPage(true);
				break;
		
			case "Twitter":
				GotoTwitterPage(true);
				break;

			case "YouTube":
				GotoYouTubePage(true);
				break;

			default:
				return false;
			}
			break;

		default:
			return false;
		}

        // setState 1 marks a click that should give feedback. It starts the click delay unless one
        // is already running (such as the 1.5 second share delay), and plays the click sound.
        switch (setState)
        {
        	case 1:
				if (clickDelay == 0.0f)
					clickDelay = CLICK_DELAY_TIME;

				PlayButtonClickSound();
            	break;
        }
        
        return true;
    }


	/// <summary>
	/// Buttons without a ButtonAnimator are left as they are.
	/// </summary>
	private void AnimateButton(GameObject buttonGO)
	{
		ButtonAnimator animator = buttonGO.transform.GetComponent<ButtonAnimator>();
		if (animator != null)
		{
			animator.SetDownForTime(CLICK_DELAY_TIME);
		}
	}

	/// <summary>
	/// The offer needs an internet connection, no pro pack, at least 200 dots and a known price. It
	/// then shows only when the games-played count is exactly 10, 30, 60, 90, 120, 150 or 190; for
	/// example, 30 games with 250 dots shows it, while 31 games does not.
	/// </summary>
	private bool CheckSpecialOfferState()
	{
		if (!CheckForInternetConnection())
			return false;
		
		if (scoreManager.unlockedProPack)
			return false;

			
		if (scoreManager.totalDotsCollected<200)
		{
			return false;
		}
		
		if (BillingManager.localizedPriceSpecialOfferPowerPack == string.Empty)
			return false;
			
		{
			if (scoreManager.totalGamesPlayed==10)
				return true;
		}

		if (scoreManager.totalGamesPlayed==30)
			return true;
			
		if (scoreManager.totalGamesPlayed==60)
			return true;
			
		if (scoreManager.totalGamesPlayed==90)
			return true;
			
		if (scoreManager.totalGamesPlayed==120)
			return true;
			
		if (scoreManager.totalGamesPlayed==150)
			return true;
			
		if (scoreManager.totalGamesPlayed==190)
			return true;
			
		return false;
	}

	private void ShowARewardAd()
	{
		inGameGUI.SetActive(true);
		showingAdvertButton = adsManager.RewardAdvertIsReady();
		// A ready ad wins; otherwise an internet check chooses between not ready and no internet.
		showingAdvertButtonState = showingAdvertButton ? AdStates.AD_READY : (CheckForInternetConnection() ? AdStates.AD_NOT_READY : AdStates.NO_INTERNET);
		
		switch (showingAdvertButtonState)
		{
		case AdStates.AD_READY:
			adsManager.ShowRewardAdvert();
			if (watchAdButton != null)
				watchAdButton.transform.GetComponent<ButtonAnimator>().Hide();
			break;

		case AdStates.AD_NOT_READY:
			messageAnnouncer.ShowAchievement("No Advert Ready, please try again soon");
			messageAnnounceGO.SetActive(true);
			break;

		case AdStates.UNINITIALISED:
			messageAnnouncer.ShowAchievement("Initialise me dude!");
			messageAnnounceGO.SetActive(true);
			break;

		case AdStates.NO_INTERNET:
			messageAnnouncer.ShowAchievement("No internet, can't get an advert");
			messageAnnounceGO.SetActive(true);
			break;
		}
	}
	

	/// <summary>
	/// The slider value is truncated, so 1.9 becomes mode 1.
	/// </summary>
	private void SetInputControls(float fMode)
	{
		inputControlsMode = (int)fMode;
	}
	
	/// HACK - Passing functions to Sliders from settings window ///
	public void MusicSliderChange(float fVal)
	{
		SetMusicVol(fVal);
	}
	/// <summary>
	/// Ignored for the first second after load, so setting the slider's initial value plays no test
	/// note.
	/// </summary>
	public void SondFXSliderChange(float fVal)
	{
		if ( initTimeNoSounds <= 0.0f)
			SetSoundVol(fVal, true);
	}	
	/// <summary>
	/// Applies the new control layout at once and, outside init, saves it 2 seconds later.
	/// </summary>
	public void InputControlsPosition(float fVal)
	{
		SetInputControls(fVal);
		ShowInputController();
		
		if (gameState != GameState.init)
			saveSettingsInN = 2.0f;
	}


	
	public void SetInGameHighScoreMessage(string message, bool bInit = false)
	{
		// Does nothing until Awake has found the animator.
		if (inGameHighScoreMessage)
		{
			if(bInit)
			{
				inGameHighScoreMessage.SetMessages(new string[]{message});
			}
			else
			{
				inGameHighScoreMessage.SetMessages(new string[]{message});
			}
		}
	}	
	
	public void SetInGameNewPlatformMessage(string message, bool bInit = false)
	{
		if (inGameNewPlatformMessage)
		{
			inGameNewPlatformMessage.SetMessages(new string[]{message});
		}
	}	

	/// <summary>
	/// Closes the active level when this object is destroyed.
	/// </summary>
	protected virtual void OnDestroy() 
	{	// tell the level to deactivate ie turn off show shaders when dotCollector decativates these are attached
        if (levelController!=null)
		    levelController.CloseLevel();
	}

	/// <summary>
	/// Indices 0 to 3 pick one of the four debug text fields. Other indices, and fields left unset,
	/// are ignored.
	/// </summary>
	public void SetDebugText(int stringNo, string str)
	{
		switch (stringNo)
		{
		case 0:
			if (debugText)
				debugText.text = str;	
			break;
		case 1:
			if (debugText2)
				debugText2.text = str;	
			break;
		case 2:
			if (debugText3)
				debugText3.text = str;	
			break;
		case 3:
			if (debugText4)
				debugText4.text = str;	
			break;
		}
	}
	
	public LevelController GetLevelController()
	{
		return levelController;
	}
	
	/// <summary>
	/// Marks the snake dead in all cases; the tutorial stops there. Real levels switch input to
	/// menu mode and hand the level number to the score manager's end-of-game handling.
	/// </summary>
	public void Death()
	{
		isDead = true;
		if (levelNumPlaying < 0)
			return;
		gmtinput.SetInMenus(true);	// turn off input controls	
		// dont restart, wait for orientation to correct or player touch/click
	
		scoreManager.EndOfGame(GetLevel());
	}

   	private void OnScreenshotReady(Texture2D tex) 
	{
	}

	/// <summary>
	/// Reports only whether a read stream to the URL could be opened; any exception counts as
	/// failure. Both the client and the stream are disposed before returning.
	/// </summary>
	public bool ConnectTo(string url)
	{

		System.Net.WebClient web = null;
		System.IO.Stream iStream = null;
		
		try
		{
			web = new System.Net.WebClient();
			iStream = web.OpenRead(url);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
		finally
		{
			if (web!=null)
				web.Dispose();
			
			if (iStream!=null)
				iStream.Dispose();
		}
	}	
	
	private void UpdateButtons()
	{
		snakeHead.UpdateButtons();
	}
	
	/// <summary>
	/// When the services are not available, a connection attempt is started and false is returned
	/// without waiting for it.
	/// </summary>
	public bool CheckConnectedToServices()
	{
		if (!onlineServicesManager.Available())
		{
			onlineServicesManager.Connect();
			return false;
		}
		return true;
	}
	
	public bool ServicesConnected()
	{
		return onlineServicesManager.Available();
	}


	
	/// <summary>
	/// Both image references are looked up lazily. A null texture shows the unknown-player sprite;
	/// otherwise a sprite covering the whole texture with a centred pivot is made. An empty name
	/// clears the player text.
	/// </summary>
	public void UpdateUserInfoInMenus(string name, Texture2D	userImageTexture)
	{
		if (userImageMainMenuGO == null)
				userImageMainMenuGO = playerInfoMenuGUI.transform.Find("InfoPlayer/UserImage").gameObject;
		if (userImageMainMenuGOP == null)
				userImageMainMenuGOP = playerInfoMenuGUI.transform.Find("InfoPlayer/UserImage").gameObject;
				
		if (userImageTexture == null)
		{
			ChangeImage(userImageMainMenuGO, "unknown-player");
			ChangeImage(userImageMainMenuGOP, "unknown-player");
			
		}else{
			Sprite userIconSprite = Sprite.Create(userImageTexture, new Rect(0, 0, userImageTexture.width, userImageTexture.height), new Vector2(0.5f, 0.5f));
			Image imageComponent = userImageMainMenuGO.GetComponent<Image>();
			imageComponent.overrideSprite = userIconSprite;
			Image imageComponent2 = userImageMainMenuGOP.GetComponent<Image>();
			imageComponent2.overrideSprite = userIconSprite;
		}
		
		if (name == string.Empty)
		{
			SetMainMenuPlayerText("");
		}else{	
			SetMainMenuPlayerText(name);
		}
	}
	
	/// <summary>
	/// Records input before leaving play, starts billing if it is not available, and marks the shop
	/// as in-game, so its Back button returns to play.
	/// </summary>
	public void OpenInGameShop()
	{	
		gmtinput.RecordLastKeypress();
		
		if (!billingManager.available())
			billingManager.init();

		snakeHead.setRusumingFromPause();
		inGameShopActive = true;
		SetState(GameState.shopInGame);
	}
	
	/// <summary>
	/// Returns 20 when there is no pause button and 0 when its RectTransform or a parent
	/// CanvasScaler is missing. Otherwise the width is in screen pixels: a scale factor of 1.5 on
	/// an 80-unit button gives 120.
	/// </summary>
	public float GetInGameButtonWidth()
	{
		if (pauseButton == null)
			return 20.0f;

		RectTransform rt = pauseButton.GetComponent<RectTransform>();
		CanvasScaler parentCanvas = othersGUI.GetComponentInParent<CanvasScaler>();
		
		if (parentCanvas!=null &&  rt!=null)
		{
			return parentCanvas.scaleFactor* rt.sizeDelta.x;
		}
		return 0.0f;
	}
	
    /// <summary>
    /// Drops the clip if one played within the last 0.05 seconds, so bursts of the same event do
    /// not stack.
    /// </summary>
    public void PlayClipAtPointOneChannel(AudioClip clip, Vector3 pos, float vol  = 1)
	{
		if (playingLastTime != 0.0f)
			return;
		AudioSource.PlayClipAtPoint(clip, pos, vol * soundVol);
        playingLastTime = 0.05f;
	}
	
    /// <summary>
    /// Plays only while the first source is silent.
    /// </summary>
    public void PlayOneShotOnOneChannel(AudioClip clip, float vol  = 1)
	{
		if (audioSource1.isPlaying)
			return;
		audioSource1.PlayOneShot(clip, vol * soundVol);
	}
	
	/// <summary>
	/// Scales the volume by soundVol, so vol 0.6 with soundVol 0.85 plays at 0.51. Null clips are
	/// ignored without advancing the source index.
	/// </summary>
	public void PlayOneShot(AudioClip clip, float vol = 1)
	{
		if (clip != null)
		{
			switch  (iPlayingSource)
			{
			case 0:
				audioSource1.PlayOneShot(clip, vol * soundVol);
				break;
			case 1:
				audioSource2.PlayOneShot(clip, vol * soundVol);
				break;
			case 2:
				audioSource3.PlayOneShot(clip, vol * soundVol);
				break;
			case 3:
				audioSource4.PlayOneShot(clip, vol * soundVol);
				break;
			}
			iPlayingSource++;
			if (iPlayingSource > 3)
				iPlayingSource = 0;
		}
	}

	/// <summary>
	/// Uses vol unscaled; the settings test note passes soundVol itself so it sounds at the chosen
	/// level.
	/// </summary>
	public void PlayOneShotNoVol(AudioClip clip, float vol = 1)
	{
		if (clip != null)
		{
			switch  (iPlayingSource)
			{
			case 0:
				audioSource1.PlayOneShot(clip, vol);
				break;
			case 1:
				audioSource2.PlayOneShot(clip, vol);
				break;
			case 2:
				audioSource3.PlayOneShot(clip, vol);
				break;
			case 3:
				audioSource4.PlayOneShot(clip, vol);
				break;
			}
			iPlayingSource++;
			if (iPlayingSource > 3)
				iPlayingSource = 0;
		}
	}

	public void SendAnlytics(string category, string action, string label, long value)
	{
		qualityController2.SendAnalytics(category, action, label, value);
	}
	
	/// <summary>
	/// Hands back the last clicked button name once and clears it, so each click is read at most
	/// once. SetState also clears it.
	/// </summary>
	public string ButtonClick()
	{
		string sReturn = GUIButtonClicked;
		GUIButtonClicked = string.Empty;
		return sReturn;
	}
	
	public void PlayButtonClickSound()
	{
		PlayOneShot(buttonDownClip, 1.0f);
	}
	/// <summary>
	/// Scales the announcer for the current orientation. A size-only call shows it and refreshes
	/// its sizes without changing icon or text. Otherwise the achievement or info icon is chosen
	/// and the message shown.
	/// </summary>
	public void AnnounceMessage(string achievementName, bool showAchievementIcon, bool updateSizeOnly = false)
	{// centers text, scales it vertically, have button anchored to shrink vertically, etc

		if (bPortrait)
		{
			messageAnnouncer.transform.localScale = new Vector3(154.75f, 12.5f, 0.3f);
		}
		else
		{
			messageAnnouncer.transform.localScale = new Vector3(336.67f, 24.0f, 0.6f);	// assume init is active
		}
		
		if (updateSizeOnly)
		{
			messageAnnounceGO.SetActive(true);
			messageAnnouncer.UpdateSizes();
			return;
		}
		
		if (showAchievementIcon)
		{
			aaAchievementIcon.SetActive(true);
			aaInfoIcon.SetActive(false);
		}
		else
		{
			aaAchievementIcon.SetActive(false);
			aaInfoIcon.SetActive(true);
		}

		messageAnnouncer.ShowAchievement(achievementName);
		
		messageAnnounceGO.SetActive(true);
		// An empty message leaves the announcer hidden.
		if (achievementName == string.Empty)
			messageAnnounceGO.SetActive(false);
	}
	
	public void MusicPause()
	{
		if (musicManager != null)
		{
			musicManager.stopPlaying();
		}
	}

	public void MusicResume()
	{
		if (musicManager != null)
		{
			// Track -2 is passed to the music manager to resume play.
			musicManager.playTrack(-2);
		}
	}

    /// <summary>
    /// Losing focus pauses music, pauses a game in progress and cancels a passed kid test, so the
    /// shop asks again afterwards. Regaining focus resumes music but leaves the game paused.
    /// </summary>
    protected void OnApplicationFocus(bool focus)
    {
        if (!initialised)
            return;

        if (!focus)
        {
            pausedLostFocus = true;

            MusicPause();
            if (GetState() == GameState.inGame)
                PauseGame();
			scoreManager.kidTestPassed = 0.0f;	
        }
        else
        {
            pausedLostFocus = false;
            MusicResume();
        }
    }
    
    
    /// <summary>
    /// Opens the leaderboard and achievement screen with a sign-in prompt instead of the requested
    /// list.
    /// </summary>
    private void NotLoggedIn()
	{
		SetState(GameState.leaderboardAchievements);
		SetCurrentMenuInfoMessage("Please login to your Google Play account in the Play Games App");
		onlineServicesManager.UpdateInterface();
	}

	private void ShowLeaderBoards()
	{
		if (!onlineServicesManager.connectedAndAuthenticated)
		{
			NotLoggedIn();
			return;
		}
		onlineServicesManager.ShowLeaderboard(-1);
		
	}
	
	private void ShowAchievements()
	{
		if (!onlineServicesManager.connectedAndAuthenticated)
		{
			NotLoggedIn();
			return;
		}
		onlineServicesManager.ShowAchievements();
	}

	// multiplayer conversion functions
	public int GetNumPlayers()
	{
		return playerCount;
	}
	
	/// <summary>
	/// Player 0 is the single-player snake head; player n from 1 upward uses snakeHeads[n - 1].
	/// </summary>
	public GameObject GetPlayerGO(int player)
	{
		if (player == 0)
			return snakeHead.gameObject;	
		
		if (player > snakeHeads.Length)
			return null;

		return snakeHeads[player-1].gameObject;
	}
	
	/// <summary>
	/// Dictionary.Add throws when a player with the same net id is already registered.
	/// </summary>
	public void RegisterPlayer(string netID)
	{
		
		SnakeHead _player = new SnakeHead();
			
		string _playerID = "Player " + netID;
		//add player to the Player Registry Dictionary
		players.Add(_playerID, _player);
	}

	/// <summary>
	/// Each product unlocks its flag and no-ads, and unless dontSave is set it stores its own
	/// obscured preference key. Both pro-pack products share one unlock but use separate keys. The
	/// owned message is shown only for a new purchase when quiet is false; the special offer's
	/// message goes through the billing manager's main-menu announcement.
	/// </summary>
	public void Purchased(string id, bool quiet = false, bool dontSave = false)
	{
		string txt="";
			
		if (id == BillingManager.SLOW_DOWN)
		{
			txt = LanguageManager.Instance.GetTextValue("Shop_SlowDown");
			scoreManager.unlockedSlowPower = true;
			scoreManager.unlockedNoAds = true;
			if(!dontSave)
			{
				ObscuredPrefs.SetBool("smsdnioe30",true);
			}
		}
		if (id == BillingManager.SHORT_TAIL)
		{
			txt = LanguageManager.Instance.GetTextValue("Shop_LoseTail");
			scoreManager.unlockedShortTailPower = true;
			scoreManager.unlockedNoAds = true;
			if(!dontSave)
			{
				ObscuredPrefs.SetBool("smsdnioe31",true);
			}
		}
		if (id == BillingManager.DOT_PULLING_POWER)
		{
			
			txt = LanguageManager.Instance.GetTextValue("Shop_DotPulling");
			scoreManager.unlockedDotPullingPower = true;
			scoreManager.unlockedNoAds = true;
			if(!dontSave)
			{
				ObscuredPrefs.SetBool("smsdnioe34",true);
			}
		}
		if (id == BillingManager.SPEED_BOOSTER)
		{
			txt = LanguageManager.Instance.GetTextValue("Shop_SpeedBooster");
			scoreManager.unlockedSpeedBooster = true;
			scoreManager.unlockedNoAds = true;
			if(!dontSave)
			{
				ObscuredPrefs.SetBool("smsdnioe33",true);
			}
		}
		if (id == BillingManager.POWER_PACK ||id == BillingManager.SPECIAL_OFFER_PROPACK)
		{
			txt = LanguageManager.Instance.GetTextValue("Shop_ValuePack");
			scoreManager.unlockedProPack = true;
			scoreManager.unlockedNoAds = true;
			if(!dontSave)
			{
				if (id == BillingManager.POWER_PACK)
					ObscuredPrefs.SetBool("smsdnioe36",true);
				else
					ObscuredPrefs.SetBool("smsdnioe35",true);
			}
		}
		
		if (BillingManager.justBoughtItem && !quiet)
		{
				txt = txt + " - " + LanguageManager.Instance.GetTextValue("Shop_Owned");
				if (id == BillingManager.SPECIAL_OFFER_PROPACK)
					billingManager.AnnounceMessageInMainMenu(txt, 1.0f);
				else
					AnnounceMessage(txt, false);

		}
		
		// Rebuilds power counts and buttons so the purchase shows at once.
		UpdatePowers();
	}

	/// <summary>
	/// Recomputes stock counts from the unlock flags, on top of the reset counts: each unlocked
	/// slow, short-tail or dot-pulling power adds 2, and the pro pack adds 2 more to each, so
	/// slow-down plus pro pack gives 4 above the reset value. The speed booster is set to 1, not
	/// added.
	/// </summary>
	public void UpdatePowers()
	{
		slowDownItemButton.SetActive(false);
		loseTailItemButton.SetActive(false);
		dotPullingButton.SetActive(false);
		speedBoosterButton.SetActive(false);

		scoreManager.ResetPowerItemCounts();
		if (scoreManager.unlockedSlowPower)
			scoreManager.extraBoughtSlowPower +=2;
		if (scoreManager.unlockedShortTailPower)
			scoreManager.extraBoughtShortTailPower +=2;
		if (scoreManager.unlockedDotPullingPower)
			scoreManager.extraBoughtDotPullingPower +=2;
		if (scoreManager.unlockedSpeedBooster)
			scoreManager.extraBoughtSpeedBooster = 1;
		if (scoreManager.unlockedProPack)
		{
			scoreManager.extraBoughtSlowPower +=2;
			scoreManager.extraBoughtShortTailPower +=2;
			scoreManager.extraBoughtDotPullingPower +=2;
			scoreManager.extraBoughtSpeedBooster = 1;
		}

		
		// No-ads is recomputed from all six unlock flags, so it follows ownership and replaces the
		// value Purchased set.
		if (scoreManager.unlockedSlowPower 
		|| scoreManager.unlockedShortTailPower 
		|| scoreManager.unlockedDotPullingPower 
		|| scoreManager.unlockedJetPackPower 
		|| scoreManager.unlockedProPack 
		|| scoreManager.unlockedSpeedBooster)
			scoreManager.unlockedNoAds = true;
		else
			scoreManager.unlockedNoAds = false;
		
		string owned = LanguageManager.Instance.GetTextValue("Shop_Owned");

		switch (GetState())
		{
		// Power buttons show only in play and only for unlocked powers. The jet pack button is not
		// switched here. The snake head's counts are then refreshed.
		case GameState.inGame:
			slowDownItemButton.SetActive(scoreManager.unlockedSlowPower);
			loseTailItemButton.SetActive(scoreManager.unlockedShortTailPower);
			dotPullingButton.SetActive(scoreManager.unlockedDotPullingPower);
			speedBoosterButton.SetActive(scoreManager.unlockedSpeedBooster);

			snakeHead.SlowDownPowerCount(0);
			snakeHead.ShortTailPowerCount(0);
			snakeHead.JetPackPowerCount(0);
			snakeHead.DotCollectPowerCount(0);
			snakeHead.SpeedBoosterCount(0);
			
			snakeHead.CheckZeroPowerItems(false);
			break;
		
		case GameState.shop:
			setupShopAndItems.UpdateItems();
			break;
		}
	}
	
	/// <summary>
	/// Asks the current main menu for the info of level index selectedLevelMainMenu + 1, so it
	/// needs the main menu to have been shown once.
	/// </summary>
	public string GetLevelsIconName()
	{
		SetupMainMenuListAndButtons mainMenuManager =mainMenuGUIUsing.GetComponent<SetupMainMenuListAndButtons>();
		return mainMenuManager.GetLevelInfo(selectedLevelMainMenu+1);
	}
	
	public bool UsingJoypadRemoteInput()
	{	
		if (gmtinput == null)
			return false;
			
		if (gmtinput.usingJoypad)
			return true;
		return false;
	}

	public bool UsingKeyboardRemoteInput()
	{
		return false;
	}
	
	public void SetPausedGame(bool state)
	{
		pausedGame = state;
	}
	
	/// <summary>
	/// With no argument it steps to the next language and wraps, so index 6 goes back to 0. It then
	/// refreshes the texts of the settings screen or the in-game scores.
	/// </summary>
	private void ChangeLanguage(int language = -1)
	{
		if (language == -1)
		{
			languageSelected++;
			if (languageSelected >= supportedLanguages.Length)
				languageSelected = 0;	
		}
		else
		{
			languageSelected = language;	
		}
		SetLanguage();
		switch (GetState())
		{
		case GameState.settings:
			setupSettingsScreen.initTexts();
			break;
		case GameState.inGame:
			scoreManager.initStrings();
			scoreManager.UpdateScoreTexts();
			break;
		}
	}
	/// <summary>
	/// Positions in supportedLanguages; index 0 is English.
	/// </summary>
	private static int ChineseLanguage = 1;
	private static int RussianLanguage = 2;
	private static int FrenchLanguage = 3;
	private static int HungarianLanguage = 4;
	private static int PortugeseLanguage = 5;
	private static int ChineseTraditionalLanguage = 6;

	
	/// <summary>
	/// Maps an unset choice from the device language, falling back to English for languages without
	/// a match. Any out-of-range index also becomes English, and the result is saved under
	/// "language".
	/// </summary>
	private void SetLanguage()
	{
		if (languageSelected == -1)
		{
			languageSelected = 0;
			SystemLanguage deviceLanguage = Application.systemLanguage;
			switch (deviceLanguage)
			{
			case SystemLanguage.Russian:
				languageSelected = RussianLanguage;
				break;
			case SystemLanguage.French:
				languageSelected = FrenchLanguage;
				break;
			case SystemLanguage.Hungarian:
				languageSelected = HungarianLanguage;
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				languageSelected = ChineseLanguage;
				break;
			case SystemLanguage.ChineseTraditional:
				languageSelected = ChineseTraditionalLanguage;
				break;
			case SystemLanguage.Portuguese:
				languageSelected = PortugeseLanguage;
				break;
			}
			
		}
		if (languageSelected >= supportedLanguages.Length || languageSelected < 0)
			languageSelected = 0;
			
		LanguageManager.Instance.ChangeLanguage(supportedLanguages[languageSelected]);
		PlayerPrefs.SetInt("language", languageSelected);
	}

	/// <summary>
	/// Removes the ad button, refreshes the menu counts and plays a sound, then grants the picked
	/// bundle.
	/// </summary>
	public void RewardAdvertSuccess()
	{
		
		finishedLevelLayout.RemoveAdvertButton();	// remove anywas
	
		SetMainMenuScores();// update dot count and show extra items - just reload all stuff

	
		AudioClip ding = (AudioClip)Resources.Load("Audio/ChingChingDots", typeof(AudioClip));
		PlayOneShot(ding);

		// update game items just bought - awful but works for the moment
		switch (rewardTypeCounter)
		{
		// END grants nothing. Each bundle adds one to the powers it names, the dot-collect pair
		// adds two dot-pulling items, and every granting case sets the speed booster to 1.
		case rewardTypes.END:
			break;

		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT:
		default:
			scoreManager.extraWonSlowPower++;
			scoreManager.extraWonShortTailPower++;
			scoreManager.extraWonDotPullingPower++;
			scoreManager.extraWonSpeedBooster = 1;
			break;

		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_SPEEDBOOSTER:
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL:
			scoreManager.extraWonSlowPower++;
			scoreManager.extraWonShortTailPower++;
			scoreManager.extraWonSpeedBooster = 1;
			break;
		case rewardTypes.SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.SHORT_TAIL_AND_DOT_COLLECT:
			scoreManager.extraWonShortTailPower++;
			scoreManager.extraWonDotPullingPower++;
			scoreManager.extraWonSpeedBooster = 1;
			break;

		case rewardTypes.SLOW_DOWN_AND_DOT_COLLECT_AND_SPEED_BOOSTER:
		case rewardTypes.SLOW_DOWN_AND_DOT_COLLECT:
			scoreManager.extraWonSlowPower++;
			scoreManager.extraWonDotPullingPower++;
			scoreManager.extraWonSpeedBooster = 1;
			break;

		case rewardTypes.DOT_COLLECT_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.DOT_COLLECT_AND_DOT_COLLECT:
			scoreManager.extraWonDotPullingPower+=2;
			scoreManager.extraWonSpeedBooster = 1;
			break;
		}

		menusPlayerInfo.InitExtraPowerButtons(false);	// update sprite boxes with use counts
		
	}
		
	/// <summary>
	/// Draws a bundle and rejects it when any power it would add already has more than 5 won. A
	/// rejected draw is redrawn, for up to 11 checks in all. If every draw is rejected,
	/// rewardTypeCounter becomes END and true is returned; otherwise false.
	/// </summary>
	private bool PickARewardType()
	{

		// A draw such as 7.3 truncates to 7, short tail and dot collect, which is rejected when
		// extraWonShortTailPower is 6.
		rewardTypeCounter = (rewardTypes)(int)UnityEngine.Random.Range(0.0f, 10.0f);
		
		bool restart = false;
		int repeatCounter = 0;
		do
		{
			restart = false;
		// A rejected reward is redrawn at the end of the pass, so the next pass can land on a
		// different reward. Only an accepted draw or the repeat count ends it.
		switch (rewardTypeCounter)
		{
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT:
		default:
			rewardTypeCounter = rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER;
			if (scoreManager.extraWonSlowPower>5||scoreManager.extraWonShortTailPower>5 ||scoreManager.extraWonDotPullingPower>5)
				restart = true;
			break;
			
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_SPEEDBOOSTER:
		case rewardTypes.SLOW_DOWN_AND_SHORT_TAIL:
			if(scoreManager.extraWonSlowPower>5||scoreManager.extraWonShortTailPower>5)
				restart = true;
			break;

		case rewardTypes.SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.SHORT_TAIL_AND_DOT_COLLECT:
			if(scoreManager.extraWonShortTailPower>5 ||scoreManager.extraWonDotPullingPower>5)
				restart = true;
			break;

		case rewardTypes.SLOW_DOWN_AND_DOT_COLLECT_AND_SPEED_BOOSTER:
		case rewardTypes.SLOW_DOWN_AND_DOT_COLLECT:
			if(scoreManager.extraWonSlowPower>5 ||scoreManager.extraWonDotPullingPower>5)
				restart =true;
			break;

		case rewardTypes.DOT_COLLECT_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
		case rewardTypes.DOT_COLLECT_AND_DOT_COLLECT:
			if(scoreManager.extraWonDotPullingPower>5)
				restart = true;
			break;
		}
		// The loop goes on while the draw is rejected and fewer than 11 checks have run.
		repeatCounter++;
		if (restart)
			rewardTypeCounter = (rewardTypes)(int)UnityEngine.Random.Range(0.0f, 10.0f);
		} while (restart && repeatCounter<=10);

		if (restart)
		{
			rewardTypeCounter = rewardTypes.END;
			return true;// applied a boost
		}
		return false;
	}
	
	
	public void DotIsOnTail()
	{
		dotIsOnTail = true;
	}
	
	/// <summary>
	/// Creates the +1 button once and hides the player info when it is already showing; later calls
	/// do nothing while the button exists.
	/// </summary>
	public void ShowPlusButton()
	{
		
		string link = "https://play.google.com/store/apps/details?id=com.garmevia.snakysquares";

		if (PlusButton == null)
		{
			PlusButton = new AN_PlusButton(link, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
			PlusButton.SetGravity (TextAnchor.UpperRight);
			PlusButton.ButtonClicked += PlusButtonClicked;
			if (PlusButton.IsShowed && menusPlayerInfo != null)
			{
				menusPlayerInfo.HidePlayerInfo();
			}
		}
		
	}
	
	private void PlusButtonClicked()
	{
		SendAnlytics("PlusButton", "Clicked", "", 1);
	}
	
	/// <summary>
	/// Does nothing before ShowPlusButton has created the button.
	/// </summary>
	public void HidePlusButton()
	{
		if (PlusButton!=null)
			PlusButton.Hide();
	}
}
