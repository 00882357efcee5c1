using UnityEngine;

public class WatchAdvertAnimation : MonoBehaviour {

	private GameController gc;
	private GameObject watchMeSign;
	private Vector3 startPos, endPos;
	private float moveTime, totalTime=1.0f;
	int state;
	float mtime, delayStart = 30.0f;
	public float angleX = 5.0f; // The degrees of skewing
	public float angleY = 10f;
	public float angleZ = 10f;
	public float speedX = 0.1f; // How fast skewing effect is
	public float speedY = 0.1f;
	public float speedZ = 0.1f;
	public bool swingRotate =true; // Toggle skewing effect
	public Vector3 rotationEnd;
	float rangleX,rangleY,rangleZ;
	bool playedClip=false;
	AudioClip whistleAppearClip, whistleDisappearClip;
	Vector3 scale;

	int shownCount;

	void Awake () {

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController> ();

		watchMeSign = transform.FindChild ("WatchMeSign").gameObject;
		endPos = watchMeSign.transform.localPosition;
		startPos = endPos;
		startPos.y -= 20.0f;
		watchMeSign.transform.localPosition = startPos;

		scale = watchMeSign.transform.localScale;

		whistleAppearClip= (AudioClip)Resources.Load("Audio/slow-sword-shwing", typeof(AudioClip));
		whistleDisappearClip= (AudioClip)Resources.Load("Audio/snake_blurp", typeof(AudioClip));

		// only show the dots sometimes, if player has it a lot show it more as encouragement
		shownCount = PlayerPrefs.GetInt("watchAnAdFreeDotsCount", 0);
		// The stored count rises on every Awake, so the value read here is the number of earlier
		// showings.
		PlayerPrefs.SetInt("watchAnAdFreeDotsCount", shownCount + 1);
		delayStart = 60.0f;

 		// Later tests overwrite earlier ones. Counts 0-1 give 4 s, 2-9 give 8 s, 10-19 give 15 s,
 		// and 20 or more give 60 s. For example, count 5 gives 15 then 8, ending at 8 s.
 		if (shownCount < 20) 	delayStart = 15.0f;
		if (shownCount < 10) 	delayStart = 8.0f;
		if (shownCount < 2) 	delayStart = 4.0f;
	}

	void Update () {

		if (delayStart>0) {
			delayStart -= Time.deltaTime;
			return;
		}

		switch (state) {

		case 0:   moveTime += Time.deltaTime;
			mtime = moveTime / totalTime;
			watchMeSign.transform.localPosition = Vector3.Lerp (startPos, endPos, Mathf.SmoothStep (0.0f, 1.0f, mtime));
			if (!playedClip) {
				gc.PlayOneShot(whistleAppearClip, 1.0f);
				playedClip = true;
				}
			if (mtime >= 1.0f) {
				state++;
				moveTime = 0;
			}
			break;

		case 1:
			// totalTime starts at 1 and serves as the hold timer, so the sign stays up about 7.5
			// s; it goes back to 1 on leaving, so the exit slide takes as long as the entry.
			totalTime += Time.deltaTime;
			if (totalTime > 8.5f) {
				state++;
				moveTime=0;
				totalTime = 1.0f;
			}
			break;

		case 2:   
			// moveTime was zeroed on leaving state 1, so the clip plays only on the first frame of
			// this state.
			if (moveTime == 0) {
				gc.PlayOneShot (whistleDisappearClip, 1.0f);
			}
			moveTime += Time.deltaTime;
			mtime = moveTime / totalTime;
			watchMeSign.transform.localPosition = Vector3.Lerp (endPos, startPos, Mathf.SmoothStep (0.0f, 1.0f, mtime));
			// The sign shrinks to nothing after 0.5 s, whatever the slide's length.
			watchMeSign.transform.localScale = Vector3.Lerp (scale, Vector3.zero, Mathf.SmoothStep (0.0f, 1.0f, moveTime/0.5f));
			if (mtime >= 1.0f) {
				state ++;
				moveTime=0;
				watchMeSign.SetActive (false);
			}
			break;

		case 3:
			// Returning here skips the swing, which otherwise runs in states 0 to 2 once the delay
			// is over.
			return; 
		}

		if (swingRotate) {
			watchMeSign.transform.localEulerAngles = new Vector3(rotationEnd.x + rangleX+ (angleX * Mathf.Cos(speedX * (Time.time + 0.5f))), rotationEnd.y + rangleY+(angleY*Mathf.Sin(speedY * (Time.time + 0.5f))), rotationEnd.z + rangleZ+(angleZ*Mathf.Cos(speedZ * (Time.time + 0.5f))));
		} 

	}
}
