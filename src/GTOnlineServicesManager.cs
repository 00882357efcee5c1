using UnityEngine;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

/// <summary>
/// Sign-in, leaderboards and achievements through the engine's Social API (Google Play Games or
/// Game Center on a device). It sits on the Persistant object and outlives scene reloads, so the
/// scene objects it drives are looked up again after Restart.
/// </summary>
public class GTOnlineServicesManager : MonoBehaviour {

	/// <summary>
	/// Set where the device has no share sheet; the menus then hide their share buttons.
	/// </summary>
	public static bool noSharingOnThisDevice = false;

	public bool connectedAndAuthenticated { get; private set; }
	public bool isUnderage { get; private set; }
	/// <summary>
	/// The player's picture. The platform can deliver it after the sign-in, so it stays null until
	/// Update finds it.
	/// </summary>
	public Texture2D userImageTexture { get; private set; }
	/// <summary>
	/// Appended to the save keys so each player keeps their own scores and achievements; empty
	/// while nobody is signed in.
	/// </summary>
	public string playerID { get; private set; } = string.Empty;

	private const string autoSignInKey = "autoSignIn";
	private const string totalDotsLeaderboard = "TotalDots";

	/// <summary>
	/// Each level has one achievement per value here, unlocked when the level's high score reaches
	/// it. Achievement n of level l is at index l * achievementScores.Length + n.
	/// </summary>
	private int[] achievementScores = {10, 50, 100};
	private bool[] achievementsUnlocked = null;
	private string achievementsName = string.Empty;

	private string userName = string.Empty;
	private bool servicesStarted = false;
	private bool interfaceNeedsUpdate = false;

	private GameController gc = null;
	private ScoreManager scoreManager = null;
	private LeaderbordsAchiementsView leaderboardsView = null;

	/// <summary>
	/// GameController.Awake calls this on every scene load, and the new scene's menus are then shown
	/// the player. Only the first call signs in, and only when the player turned auto sign-in on.
	/// </summary>
	public void InitServices () {
		interfaceNeedsUpdate = true;

		if (servicesStarted) {
			return;
		}
		servicesStarted = true;

		if (GetAutoSignIn()) {
			Connect(false);
		}
	}

	void Update () {
		// The picture often arrives after the sign-in. GameController waits for it before it
		// refreshes the menus.
		if (connectedAndAuthenticated && userImageTexture == null) {
			userImageTexture = Social.localUser.image;
		}

		// The sign-in answer and a scene load can come while the scene is still being set up, so
		// the menus are refreshed here, in the next Update.
		if (interfaceNeedsUpdate) {
			interfaceNeedsUpdate = false;
			SignInInterfaceUpdate();
		}
	}

	/// <summary>
	/// Signs in through the Social API. With showFailure a failed sign-in leaves a message in the
	/// current menu.
	/// </summary>
	public void Connect (bool showFailure = true) {
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				SignedIn();
			} else if (showFailure) {
				GetGC().SetCurrentMenuInfoMessage(LanguageManager.Instance.GetTextValue("Online_PleaseLogin"));
			}
		});
	}

	void SignedIn () {
		ILocalUser user = Social.localUser;

		// Set before the player ID changes, because reloading the player's achievements reports
		// them when signed in.
		connectedAndAuthenticated = true;
		isUnderage = user.underage;
		userName = user.userName;
		userImageTexture = user.image;
		SetPlayerID(user.id);

		interfaceNeedsUpdate = true;
	}

	/// <summary>
	/// The Social API has no sign-out, so the player is only forgotten here, and the scores go
	/// back to the signed-out keys.
	/// </summary>
	public void DisConnect () {
		connectedAndAuthenticated = false;
		isUnderage = false;
		userName = string.Empty;
		userImageTexture = null;
		SetPlayerID(string.Empty);

		interfaceNeedsUpdate = true;
	}

	void SetPlayerID (string id) {
		if (id == playerID) {
			return;
		}
		playerID = id;

		// Scores that are already loaded belong to the last player, so they are read again under
		// the new ID. Before the first load (numLevels is set by it) there is nothing to read again.
		if (GetScoreManager().numLevels > 0) {
			scoreManager.PlayerChanged();
		}
	}

	public bool Available () {
		return connectedAndAuthenticated;
	}

	public void AutoSignIn (bool on) {
		PlayerPrefs.SetInt(autoSignInKey, on ? 1 : 0);
		GetView().UpdateAutoSignInButton(on ? 1 : 0);
	}

	public bool GetAutoSignIn () {
		return PlayerPrefs.GetInt(autoSignInKey, 0) == 1;
	}

	/// <summary>
	/// Brings the leaderboard screen and the menus' player info up to date.
	/// </summary>
	public void UpdateInterface () {
		GetView().UpdateAutoSignInButton(GetAutoSignIn() ? 1 : 0);
		SignInInterfaceUpdate();
	}

	/// <summary>
	/// Shows the signed-in player (name and picture) or the signed-out state in the leaderboard
	/// screen and the menus.
	/// </summary>
	public void SignInInterfaceUpdate () {
		if (connectedAndAuthenticated) {
			GetView().SignedIn(userName, userImageTexture);
		} else {
			GetView().SignedOut();
		}
		GetGC().UpdateUserInfoInMenus(userName, userImageTexture);
	}

	public void SetBottomInfoText (string message) {
		GetView().SetBottomInfoText(message);
	}

	/// <summary>
	/// GameController calls this when it reloads the scene. The scene objects found before are
	/// going, so they are looked up again when next needed.
	/// </summary>
	public void Restart () {
		gc = null;
		leaderboardsView = null;
	}

	/// <summary>
	/// The engine's Social UI has no call for a single board, so every value (-1 for all of them)
	/// opens the list of leaderboards.
	/// </summary>
	public void ShowLeaderboard (int board) {
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements () {
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Posts each level's high score, and the total dots, that beat what was last posted. The
	/// last-posted values are raised when the platform accepts a score, and ScoreManager saves
	/// them. Nothing is posted while signed out; scores won then are saved under the signed-out
	/// player's ID, so they stay with that player and are never sent.
	/// </summary>
	public void PostScoresToLeaderboards () {
		if (!connectedAndAuthenticated) {
			return;
		}
		ScoreManager sm = GetScoreManager();

		for (int level = 0; level < sm.numLevels; level++) {
			int highScore = sm.highScoreValues[level];
			if (highScore > sm.highScoreValuesLastPosted[level]) {
				int levelPosted = level;
				Social.ReportScore(highScore, sm.GetLevelGOName(level), (bool success) => {
					if (success) {
						sm.highScoreValuesLastPosted[levelPosted] = highScore;
					}
				});
			}
		}

		long dots = sm.totalDotsCollected;
		if (dots > sm.totalDotsCollectedSubmitted) {
			Social.ReportScore(dots, totalDotsLeaderboard, (bool success) => {
				if (success) {
					sm.totalDotsCollectedSubmitted = dots;
				}
			});
		}
	}

	/// <summary>
	/// Reads which achievements the current player has unlocked. ScoreManager calls this whenever
	/// it loads a player's scores, after it has set numLevels. When signed in, the player's unlocked
	/// ones are reported again; those unlocked while signed out are saved under the signed-out
	/// player's ID, so they are never sent.
	/// </summary>
	public void LoadAchievementPlayerPrefs () {
		ScoreManager sm = GetScoreManager();
		achievementsUnlocked = new bool[sm.numLevels * achievementScores.Length];

		for (int level = 0; level < sm.numLevels; level++) {
			for (int step = 0; step < achievementScores.Length; step++) {
				int index = level * achievementScores.Length + step;
				achievementsUnlocked[index] = PlayerPrefs.GetInt(AchievementKey(level, step), 0) == 1;
				if (achievementsUnlocked[index]) {
					ReportAchievement(level, step);
				}
			}
		}
	}

	/// <summary>
	/// Unlocks the level's achievements that its high score has reached, keeps them in the player
	/// prefs and reports them. Returns whether any were new. With popUp their names are kept for
	/// GetAchievementsName.
	/// </summary>
	public bool CheckAchievements (int level, bool popUp) {
		ScoreManager sm = GetScoreManager();
		bool unlockedNew = false;
		achievementsName = string.Empty;
		int highScore = sm.highScoreValues[level];

		for (int step = 0; step < achievementScores.Length; step++) {
			int index = level * achievementScores.Length + step;
			if (!achievementsUnlocked[index] && highScore >= achievementScores[step]) {
				achievementsUnlocked[index] = true;
				PlayerPrefs.SetInt(AchievementKey(level, step), 1);
				ReportAchievement(level, step);
				unlockedNew = true;

				if (popUp) {
					if (achievementsName != string.Empty) {
						achievementsName += ", ";
					}
					achievementsName += sm.GetLevelName(level) + ": " + achievementScores[step] + " points";
				}
			}
		}
		return unlockedNew;
	}

	/// <summary>
	/// The names of the achievements that the last CheckAchievements with popUp unlocked.
	/// </summary>
	public string GetAchievementsName () {
		return achievementsName;
	}

	// The platform ID of an achievement, e.g. "01-TheSquare_50".
	string AchievementID (int level, int step) {
		return GetScoreManager().GetLevelGOName(level) + "_" + achievementScores[step];
	}

	string AchievementKey (int level, int step) {
		return "ach_" + AchievementID(level, step) + playerID;
	}

	void ReportAchievement (int level, int step) {
		if (!connectedAndAuthenticated) {
			return;
		}
		string id = AchievementID(level, step);
		Social.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("GTOnlineServicesManager - achievement " + id + " reported: " + success);
		});
	}

	GameController GetGC () {
		if (gc == null) {
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		return gc;
	}

	ScoreManager GetScoreManager () {
		if (scoreManager == null) {
			scoreManager = GetComponent<ScoreManager>();
		}
		return scoreManager;
	}

	LeaderbordsAchiementsView GetView () {
		if (leaderboardsView == null) {
			leaderboardsView = GetGC().leadAchieveGUI.GetComponent<LeaderbordsAchiementsView>();
			leaderboardsView.init();
		}
		return leaderboardsView;
	}
}
