/*
 * Arranges the high-score screen's buttons on Start: it finds five named children, switches three
 * of them on and puts four of them in one row at fixed local positions. The fifth child is found
 * but not changed.
 */
using UnityEngine;

public class HighScoreLayot : MonoBehaviour {

	GameObject shareButton;
	GameObject leaderboardsButton;
	GameObject achievmentsButton;
	GameObject continueButton;
	GameObject faceBookLikeButton;

	// Use this for initialization
	void Start () {
		shareButton = transform.Find("Share").gameObject;
		leaderboardsButton = transform.Find("Leaderboards").gameObject;
		achievmentsButton = transform.Find("Achievements").gameObject;
		continueButton = transform.Find("Continue").gameObject;
		faceBookLikeButton = transform.Find("FacebookLikeButton").gameObject;

		leaderboardsButton.SetActive(true);
		achievmentsButton.SetActive(true);
		shareButton.SetActive(true);

		// All four share y -176.3 and z -17.75, while x steps by about 64 from -96.5 to 95.7, so
		// the row is centred near x 0.
		leaderboardsButton.transform.localPosition = new Vector3(-96.5f,-176.3f,-17.75f);
		achievmentsButton.transform.localPosition = new Vector3(-32.4f,-176.3f,-17.75f);
		continueButton.transform.localPosition = new Vector3(31.7f,-176.3f,-17.75f);
		shareButton.transform.localPosition = new Vector3(95.7f,-176.3f,-17.75f);
	}
}
