using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per-player score state. Most save keys append the online player ID, so init(true) on a player
/// change reloads another player's values.
/// </summary>
public class ScoreManager : MonoBehaviour {	
	/// <summary>
	/// These key strings are already stored on devices, and changing them orphans saved progress.
	/// </summary>
	private const string totalSecondsInAppStr = "c3JollsERmK9p"; //Time played - do not rename
	private const string totalScoredAllGamesStr = "c0SeenS32nSAo"; //Score for all levels - do not rename
	private const string totalDotsCollectedStr = "Ssnsu34tY5psk"; //Total dot count - do not rename
	private const string totalGamesPlayedStr = "cfjeidfgg492"; //Total played games played - do not rename
	
	[HideInInspector]
	public ObscuredInt score = 0;
	[HideInInspector]
	public ObscuredInt scoreLastUpdate = 0;				// Score when game-over page was last brought up. Used so that new levels don't automatically update the lastScoreValues.
	public bool animateHighScore = true;
	
	private GameController gc = null;
	
	private static GTOnlineServicesManager onlineServicesManager = null;
	
	// string cached to minimize GC usage
	private string scoreStr;
	private string highScoreStr;
	
	// lastScoreValues is always updated on game-over screen.
	// When starting a new level for the first time we load in the data from the device
	[HideInInspector]
	public ObscuredInt[] lastScoreValues = null;

	// highScoreValues is updated when the game-over screen is brought up and the score is better than the current high score.
	// highScoreValues is loaded when we init either at startup or from ResetScores() - in order to retrieve data from the last game played.
	[HideInInspector]
	public ObscuredInt[] highScoreValues = null;

	public ObscuredInt[] highScoreValuesLastPosted = null;
	
	[ReadOnly]
	public int scoreUpdate = -1;
	
	// SCOREs
	private int totalSecondsInGameMode = 0;
	[HideInInspector]
	public int totalGamesPlayed = 0;
	private float seconds = 0;
	[HideInInspector]
	public ObscuredLong totalDotsCollected = 0;	
	public ObscuredLong totalDotsCollectedSubmitted = 0;	
	[HideInInspector]
	public ObscuredLong totalDotsAtStartOfCurrentGame = 0;			// We don't submit score to syndicate until player makes a new highscore, so we need to keep track of this for recording what they have actually collected

	public ObscuredBool unlockedSlowPower = false;
	public ObscuredBool unlockedShortTailPower = false;
	public ObscuredBool unlockedJetPackPower = false;
	public ObscuredBool unlockedSpeedBooster = false;
	public ObscuredBool unlockedDotPullingPower = false;
	public ObscuredBool unlockedProPack = false;
	public ObscuredBool unlockedNoAds = false;
	public AudioClip highScoreClip = null;
	private bool announceHighScore = false;		// Whether or not to play the high score sound effect etc when the player gets a new high score.
	private bool animatingHighScore = false;
	private float animVal;
	private float animDir;
	private bool newHighScoreFlag = false;
	private bool initialised = false;
	private bool scoreManagerInit = false;
	private float reReadCloudVals;
	
	private static int levelNameInfoSize = 2;
	/// <summary>
	/// Pairs of (GameObject name, display name). numLevels is Length / levelNameInfoSize, so 10
	/// entries give 5 levels, and level n uses indices 2n and 2n+1.
	/// </summary>
	private ObscuredString[] levelNames2 = {"01-TheSquare", "The Square", "02-Stepping Stones", "Stepping Stones", "03-Happy Chappy", "Happy Chappy", "04-Arrow Jump", "Arrow Jump", "05-BigLoop", "Big Loop"};		// GO name to Display Text
	/// <summary>
	/// Indexed by level. It has one more entry than levelNames2 has levels (6 against 5).
	/// </summary>
	private ObscuredInt[] numDotsToUnlockLevel = {0, 0, 500, 1500, 3000, 4000};

	// Power item counts
	[HideInInspector]
	public ObscuredInt loseTailCounter = 0;
	[HideInInspector]
	public ObscuredInt slowDownCounter = 0;
	[HideInInspector]
	public ObscuredInt jetPackCounter = 0;
	[HideInInspector]
	public ObscuredInt speedBoosterCounter = 0;
	[HideInInspector]
	public ObscuredInt dotPullingCounter = 0;
	[HideInInspector]
	public const string unlockedSlowPowerSaveName = "smsdnioe30"; // not using the save names for anything yet except debugging. Do not change
	[HideInInspector]
	public const string unlockedShortTailPowerSaveName = "smsdnioe31";
	[HideInInspector]
	public const string unlockedJetPackPowerSaveName = "smsdnioe32";
	[HideInInspector]
	public const string unlockedSpeedBoosterSaveName = "smsdnioe33";
	[HideInInspector]
	public const string unlockedDotPullingPowerSaveName = "smsdnioe34";
	[HideInInspector]
	public const string unlockedSpecialProPackSaveName = "smsdnioe35"; // not in used any more
	public const string unlockedProPackSaveName = "smsdnioe36";
	[HideInInspector]
	public const string unlockedNoAdsSaveName = "smsdnioe37"; // not using the save names for anything yet except debugging
	[HideInInspector]
	public ObscuredInt extraWonSlowPower = 0;
	[HideInInspector]
	public ObscuredInt extraWonShortTailPower = 0;
	[HideInInspector]
	public ObscuredInt extraWonJetPackPower = 0;
	[HideInInspector]
	public ObscuredInt extraWonDotPullingPower = 0;
	[HideInInspector]
	public ObscuredInt extraWonSpeedBooster = 0;
	[HideInInspector]
	public ObscuredInt extraBoughtSlowPower = 0;
	[HideInInspector]
	public ObscuredInt extraBoughtShortTailPower = 0;
	[HideInInspector]
	public ObscuredInt extraBoughtJetPackPower = 0;
	[HideInInspector]
	public ObscuredInt extraBoughtSpeedBooster = 0;
	[HideInInspector]
	public ObscuredInt extraBoughtDotPullingPower = 0;
    int checkAchievementsActiveSemaphore = 0;
	
	NumberDisplay numberDisplay = null;
	
	public float kidTestPassed = 0.0f;		// Need hold on to the displaying of the high score with a timer because the level will have ended and the score update variable will have reset etc
    
    public int numLevels { get; set; }
    
    static bool firstRun = true;

	void Start () {
	}
	
	/// <summary>
	/// The arrays are sized only on the first call. The lookups and the time and game-count reads
	/// run on every call, before the early return, so calling again refreshes the references
	/// without reloading the scores.
	/// </summary>
	public void init (bool bForceReload = false) {
		
		if (initialised == false) {
			
			// Must come before the arrays are created, because every per-level array and loop uses
			// numLevels.
			numLevels = levelNames2.Length / levelNameInfoSize;
			
			lastScoreValues = new ObscuredInt[numLevels];
			highScoreValues = new ObscuredInt[numLevels];
			highScoreValuesLastPosted = new ObscuredInt[numLevels];
		}
		
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		highScoreClip = (AudioClip)Resources.Load("Audio/SnakyHighScore", typeof(AudioClip));
		
		GameObject persistant = GameObject.FindWithTag("Persistant").gameObject;
		onlineServicesManager = persistant.transform.GetComponent<GTOnlineServicesManager>();
		
		totalSecondsInGameMode = ObscuredPrefs.GetInt(totalSecondsInAppStr);
		totalGamesPlayed = ObscuredPrefs.GetInt(totalGamesPlayedStr);
		numberDisplay = gc.inGameGUI.transform.Find("ScoreNumber").GetComponent<NumberDisplay>();		
		// After the first full init, init(false) only resets the per-game values; only a forced
		// reload gets past this point.
		if (bForceReload == false && scoreManagerInit == true) {
			announceHighScore = true;
			StartingNewLevel();
			return;
		}
		
		if (bForceReload) {
			// Makes LoadHighScores read the saved last scores again instead of keeping the ones
			// held in memory.
			firstRun = true;
		}
		
		scoreManagerInit = true;

		initStrings();
				
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		if (onlineServicesManager == null) {
			onlineServicesManager = gc.onlineServicesManager;				// onlineServicesManager was already initialised if we were running on CC, so update.
		}
		
		announceHighScore = true;

		if (initialised == false || bForceReload == true) {
			// Must run before StartingNewLevel, which compares lastScoreValues with
			// highScoreValues for the current level.
			LoadHighScores(); 		// do this first so that totals are set
		}
		
		if (onlineServicesManager != null) {
			onlineServicesManager.LoadAchievementPlayerPrefs();
		}
	
		StartingNewLevel();
				
		initialised = true;
	}
	
	public void ResetPowerItemCounts () {
		extraBoughtSlowPower = 0;
		extraBoughtShortTailPower = 0;
		extraBoughtDotPullingPower = 0;
		extraBoughtSpeedBooster = 0;
	}
	
    public void PlayerChanged () {
        init(true);
    }
    
	public void StartingNewGame () {
		totalGamesPlayed++;
		ObscuredPrefs.SetInt(totalGamesPlayedStr, totalGamesPlayed);
	}
	
	private void StartingNewLevel () {                
        scoreUpdate = -1;
        // Score is set to 0 here. Update then sees scoreUpdate (-1) differ from score and
        // refreshes the display on the first frame.
        score = 0;					// Need to reset this so that the scoreUpdate trigger works on the new level
        
		UpdateOtherScores();
				
		animatingHighScore = false;
		newHighScoreFlag = false;
	}

	void Update () {
		
		if (initialised == false) {
			init(false);
		}
		
		if (gc.GetState() == GameController.GameState.inGame) {
			seconds += Time.deltaTime;
			// Takes away one second instead of setting the count to zero, so the leftover fraction
			// carries into the next second.
			if (seconds > 1) {
				seconds--;
				// 172800000 seconds is 2000 days. Past that, play time stops counting.
				if (totalSecondsInGameMode < 172800000) {		// cap the seconds - otherwise we could break the leaderboard!
					totalSecondsInGameMode++;
				}
			}
		} else if (kidTestPassed > 0.0f) {
			kidTestPassed -= Time.deltaTime;
		}

		if (animatingHighScore) {
			animVal += animDir * Time.deltaTime;
			// Swings animVal between 1.0 and 1.2. The rate is 0.1 per second, so one sweep takes
			// about 2 s.
			if (animVal > 1.2f) {
				animVal = 1.2f;
				animDir = -0.1f;
			}
			if (animVal < 1.0f) {
				animVal = 1.0f;
				animDir = 0.1f;
			}
		}

		if (scoreUpdate != score) {		// Test for any new variable updates
			scoreUpdate = score;
			UpdateScoreTexts();
		}
	}
	
	/// <summary>
	/// levelPlayed must be a valid index into the per-level arrays. Nothing is written to storage
	/// here; SaveHighScores does that.
	/// </summary>
	public void EndOfGame (int levelPlayed) {
		scoreLastUpdate = score;				// stops a new level saving its starting score as the lastScoreValue
		
		lastScoreValues[levelPlayed] = score;
		if (score > highScoreValues[levelPlayed]) {
			highScoreValues[levelPlayed] = score;
		}
	}
	
	/// <summary>
	/// Keys are "hs_"/"ls_" + level GameObject name + playerID. LoadHighScores rebuilds the same
	/// keys, so both must stay in step.
	/// </summary>
	public void SaveLevelScore (int count) {
		string keyHS = "hs_" + GetLevelGOName(count);
		keyHS += onlineServicesManager.playerID;
		ObscuredPrefs.SetInt(keyHS, highScoreValues[count]);
				
		string keyLS = "ls_" + GetLevelGOName(count);
		keyLS += onlineServicesManager.playerID;
		ObscuredPrefs.SetInt(keyLS, lastScoreValues[count]);
	}
	
	public void SaveTotalDots () {
		string keyDots = totalDotsCollectedStr + onlineServicesManager.playerID;
		ObscuredPrefs.SetLong(keyDots, totalDotsCollected);
	}
	
	/// <summary>
	/// Does nothing before init or without the online services manager, because every key needs the
	/// playerID.
	/// </summary>
	public void SaveHighScores () {
		if (initialised == false) {
			return;
		}

		if (onlineServicesManager == null) {
			return;						// can't save anything if we don't have a playerID, setup Cloud first etc
		}
		
		for (int count = 0; count < numLevels; count++) {		
			SaveLevelScore(count);
		}
		
		ObscuredPrefs.SetInt(totalSecondsInAppStr, totalSecondsInGameMode);
				
		SaveTotalDots();
		// Posting comes before the last-posted values and submitted dots are written, so whatever
		// posting changes gets stored too.
		onlineServicesManager.PostScoresToLeaderboards();
		
		for (int count = 0; count < numLevels; count++) {
			string keyLP = "hs_" + GetLevelGOName(count);
			keyLP += onlineServicesManager.playerID;
			keyLP += "_lp";
			ObscuredPrefs.SetInt(keyLP, highScoreValuesLastPosted[count]);
		}		
		
		string keyDotsSubmitted = totalDotsCollectedStr + onlineServicesManager.playerID;
		keyDotsSubmitted += "_sub";
		ObscuredPrefs.SetLong(keyDotsSubmitted, totalDotsCollectedSubmitted);
		
	}
	
	public void ReadCloudSettings () {
	}
	
	public void SetupCloud () {
	}
	
	private void LoadHighScores () {
		
		for (int count = 0; count < numLevels; count++) {

			string keyHS = "hs_" + GetLevelGOName(count);
			keyHS += onlineServicesManager != null ? onlineServicesManager.playerID : string.Empty;	// no manager: the signed-out keys
			
			highScoreValues[count] = (ObscuredInt)ObscuredPrefs.GetInt(keyHS);
						
			// The assignment also changes keyHS. This is harmless only because keyHS is not used
			// again in this pass.
			string keyLP = keyHS += "_lp";
			highScoreValuesLastPosted[count] = (ObscuredInt)ObscuredPrefs.GetInt(keyLP);
		}
        
        // firstRun is static, so it is shared by every instance and survives scene reloads. Saved
        // last scores are read once per app run or forced reload.
        if (firstRun) {
            firstRun = false;
            
            // We only load this once. When loading the scene needs to be reset, scoreLastUpdate can just be set to an invalid value and lastScoreValue will be 
            // the value from the last finished game.
            
            for (int count = 0; count < numLevels; count++) {
                string keyLS = "ls_" + GetLevelGOName(count);
                keyLS += onlineServicesManager != null ? onlineServicesManager.playerID : string.Empty;
                lastScoreValues[count] = (ObscuredInt)ObscuredPrefs.GetInt(keyLS);
            }
        } else {
            if (gc.GetLevel() >= 0) {					// Need to have the latest value available for the player when going to a new level
                // Every other level keeps the in-memory last score it already had.
                lastScoreValues[gc.GetLevel()] = scoreLastUpdate;
            }
        }

		// We can load both of these in as maximum high scores, preferring server if it exists, or local if not.
		// There can still be a discrepency between the two, bon't worry too much...
		
		for (int count = 0; count < numLevels; count++) {
			// A last score can be higher than the stored high score, so the high score is raised
			// to at least the last score.
			if (lastScoreValues[count] > highScoreValues[count]) {
				highScoreValues[count] = lastScoreValues[count];
			}
		}
		
		if (onlineServicesManager != null) {
			string keyDots = totalDotsCollectedStr + onlineServicesManager.playerID;
			totalDotsCollected = (ObscuredLong)ObscuredPrefs.GetLong(keyDots);
			
			string keyDotsSubmitted = totalDotsCollectedStr + onlineServicesManager.playerID;
			keyDotsSubmitted += "_sub";
			totalDotsCollectedSubmitted = (ObscuredLong)ObscuredPrefs.GetLong(keyDotsSubmitted);
		}
	}

    /// <summary>
    /// Has no yield and returns null, so the whole body runs synchronously inside StartCoroutine.
    /// The semaphore is therefore back to 0 when this returns.
    /// </summary>
    IEnumerator CheckAchievementsCR () {
        checkAchievementsActiveSemaphore++;
		if (gc.GetLevel () >= 0) {
			// This check comes after gc.GetLevel() has already been called above.
			if (gc == null) {
				gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			}
	
			if (gc != null) {									// Everything was setup in gameObject awake
				if (onlineServicesManager == null) {
					onlineServicesManager = gc.onlineServicesManager;				// onlineServicesManager was already initialised if we were running on CC, so update.
				}
			}
	
			if (gc != null && onlineServicesManager != null && onlineServicesManager.CheckAchievements (gc.GetLevel(), true)) {			// Pop up if new achievements are unlocked
				gc.AnnounceMessage(onlineServicesManager.GetAchievementsName(), true, false);
			}
		}

        checkAchievementsActiveSemaphore--;
        
        return null;
    }

	public void CheckAchievementPops () {
		if (gc.GetLevel () >= 0 && onlineServicesManager != null) {
			onlineServicesManager.CheckAchievements (gc.GetLevel (), false);
		}
	}

	private void UpdateOtherScores () {
	
		int level = gc.GetLevel();
		
		// A negative level means no level is active, so nothing is compared.
		if (level < 0) {
			return;
		}

		if (lastScoreValues[level] < 0) {
			return;
		}

		if (lastScoreValues[level] > highScoreValues[level]) {
			highScoreValues[level] = lastScoreValues[level];
            
            // The check is skipped while the semaphore is above zero.
            if (checkAchievementsActiveSemaphore == 0) {
                StartCoroutine("CheckAchievementsCR");          // Can be a long process - so only if something else isn't already doing it on the level. If something missed, it will be picked up eventually.
            }

			// Announces only once per init. announceHighScore is turned back on only in init.
			if (announceHighScore) {
				announceHighScore = false;
                
                // The sound is skipped for a high score of 0 or 1, but the message still shows.
                if (highScoreValues[level] > 1) {		// kids may be having a tough time getting dots reliably at the moment!
                    gc.PlayOneShot(highScoreClip, 0.6f);
                }
                
                gc.SetInGameHighScoreMessage (SmartLocalization.LanguageManager.Instance.GetTextValue ("HighScore.Key"), false);
			}
		} else {
            if (checkAchievementsActiveSemaphore == 0) {
                StartCoroutine("CheckAchievementsCR");          // Can be a long process - so only if something else isn't already doing it on the level. If something missed, it will be picked up eventually.
            }
        }
	}
	
	public bool NewHighScore () {
		return newHighScoreFlag;
	}

	/// <summary>
	/// level must be in 0..numLevels-1, or the index goes past the pairs array.
	/// </summary>
	public string GetLevelGOName (int level) {
		return levelNames2[level * levelNameInfoSize];
	}
	
	public string GetLevelName (int level) {
		return levelNames2[(level * levelNameInfoSize)+1];
	}
	
	public void ClearExtraPowerItems () {
		extraWonSlowPower = 0;
		extraWonShortTailPower = 0;
		extraWonDotPullingPower = 0;
		extraWonSpeedBooster = 0;
	}
	
	public float GetTotalSecondsInGame () {
		return totalSecondsInGameMode;
	}

	public int GetNumDotsToUnlockLevel (int level) {
		return numDotsToUnlockLevel[level];
	}	
	
	public bool HaveAnyItem () {
		if (extraWonSlowPower == 0 && extraWonShortTailPower == 0 && extraWonJetPackPower == 0 && extraWonDotPullingPower == 0 && extraWonSpeedBooster == 0 &&
			extraBoughtSlowPower == 0 && extraBoughtShortTailPower == 0 && extraBoughtJetPackPower == 0 && extraBoughtSpeedBooster == 0 && extraBoughtDotPullingPower == 0)
			return false;
		return true;
	}

	public void initStrings () {					// cached so to save a small GC allocation every time it is called
		scoreStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("ScoreInGame.Key");
		highScoreStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("HighScore.Key");
	}
	
	public void UpdateScoreTexts () {
		
		if (gc == null) {
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		int level = gc.GetLevel();
	
		// Show different number displays when a new high score gets reached.
	
		if (level >= 0) {
		
			// Both branches show the same number. Only the flag differs, and it stays set until
			// the next level starts.
			if (score > highScoreValues[level]) {
				newHighScoreFlag = true;
				numberDisplay.SetNumber(score);
			} else {
				numberDisplay.SetNumber(score);
			}	
			
			// lastScoreValues follows the live score upward during play, which makes
			// UpdateOtherScores raise the high score in real time.
			if (score > lastScoreValues[level]) {
				lastScoreValues[level] = score;
				UpdateOtherScores();		// Everything is set up and running, update high scores and start count
			}
			
		}
	}
}
