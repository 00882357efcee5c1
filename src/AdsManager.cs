using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Video adverts through the advert service: the rewarded advert offered on the finished-level
/// screen, and a skippable advert now and then in the main menu. It sits on the Persistant object.
/// </summary>
public class AdsManager : MonoBehaviour {

	public string gameId = "0000000";					// the game's id with the advert service
	public bool testMode = true;
	public string rewardedPlacement = "rewardedVideo";
	public string skippablePlacement = "video";
	public int gamesBetweenSkippableAds = 3;

	private ScoreManager scoreManager;
	/// <summary>
	/// Games played when the last skippable advert was shown; -1 until the main menu first asks.
	/// </summary>
	private int gamesAtLastSkippableAd = -1;

	void Awake () {
		scoreManager = GetComponent<ScoreManager>();
	}

	void Start () {
		// Start does not run on a copy of the Persistant object that destroys itself, and the
		// check keeps a second start from initialising the service again.
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize(gameId, testMode);
		}
	}

	public bool RewardAdvertIsReady () {
		return Advertisement.IsReady(rewardedPlacement);
	}

	public void ShowRewardAdvert () {
		ShowOptions options = new ShowOptions();
		options.resultCallback = RewardAdvertResult;
		Advertisement.Show(rewardedPlacement, options);
	}

	void RewardAdvertResult (ShowResult result) {
		// Only an advert watched to the end earns the reward; a skipped or failed one gives nothing.
		if (result == ShowResult.Finished) {
			GameObject.FindWithTag("GameController").GetComponent<GameController>().RewardAdvertSuccess();
		}
	}

	/// <summary>
	/// Polled every main-menu frame. Shows a skippable advert once gamesBetweenSkippableAds more
	/// games have been played since the last one, never to a player who owns anything (no ads),
	/// and returns true only when it shows one.
	/// </summary>
	public bool ShowSkippableVideoAd () {
		if (scoreManager.unlockedNoAds) {
			return false;
		}

		int games = scoreManager.totalGamesPlayed;
		// Counting starts at the first main menu, so no advert greets the player on opening the game.
		if (gamesAtLastSkippableAd < 0) {
			gamesAtLastSkippableAd = games;
			return false;
		}

		if (games - gamesAtLastSkippableAd < gamesBetweenSkippableAds || !Advertisement.IsReady(skippablePlacement)) {
			return false;
		}

		gamesAtLastSkippableAd = games;
		Advertisement.Show(skippablePlacement, new ShowOptions());
		return true;
	}
}
