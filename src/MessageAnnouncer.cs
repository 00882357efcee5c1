/*
 * Slides an announcement panel from an off-screen start to a resting point, holds it for three
 * seconds, slides it back and hides it. init must run first with the panel, which needs a child
 * named "string" holding a Text; it hides the panel. ShowAchievement sets the text and end points
 * and enters MOVING_UP, and Update steps through DISPLAYING and MOVING_DOWN to FINISHED.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class MessageAnnouncer : MonoBehaviour 
{
	private enum AnimState { MOVING_UP, DISPLAYING, MOVING_DOWN, FINISHED }

	[ReadOnly]
	public GameObject achievementAnnounceGO;
	[ReadOnly]
	public Text achievementAnnounceString;

	public float appearSpeedTime = 1f;
	private float displayTime = 3.0f;
	private float moveTime = 0.0f;
	private float pauseTime;

	private AnimState animState = AnimState.FINISHED;

	private const float startOffset = -100.0f;

	private Vector3 startPos;
	private Vector3 endPos;

	public bool appearFromTop = true;

	public void init(GameObject parentGO)
	{
		achievementAnnounceGO = parentGO;
		achievementAnnounceString = achievementAnnounceGO.transform.FindChild("string").GetComponent<Text>();
		achievementAnnounceGO.SetActive(false);
		endPos = this.transform.localPosition;
		achievementAnnounceGO.transform.localPosition = startPos;
	}

	public void  ShowAchievement(string name)
	{
		achievementAnnounceString.text = name;
		startPos = endPos;
		if (appearFromTop)
		{	endPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height - 50, 0)); 
			// From the top, the rest height is 50 below the screen's top edge and the start 50
			// above it, e.g. on a 1080 high screen y runs from 1130 to 1030.
			endPos.y = Screen.height + -50f;
			startPos = endPos;
			startPos.y = (Screen.height - -50f);
		}
		else
		{	startPos = endPos;
			startPos.y +=startOffset;
		}

		// A repeat call while moving up keeps moveTime, so progress is not reset.
		if (animState != AnimState.MOVING_UP)
		{
			moveTime = 0.0f;
		}
		
		animState = AnimState.MOVING_UP;
	}



	void Update()
	{
		switch (animState)
		{
		case AnimState.MOVING_UP:
			moveTime += Time.deltaTime;
			// pos is elapsed time over appearSpeedTime, eased by SmoothStep; e.g. 0.5 s into a 1 s
			// appear the panel sits at the midpoint.
			float pos = moveTime / appearSpeedTime;

			achievementAnnounceGO.transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, pos));

			if (pos >= 1.0f)
			{
				moveTime = appearSpeedTime;
				pauseTime = displayTime;
				animState = AnimState.DISPLAYING;
			}
			break;

		case AnimState.DISPLAYING:
			pauseTime -= Time.deltaTime;
			if (pauseTime <= 0)
			{
				pauseTime = 0.0f;
				animState = AnimState.MOVING_DOWN;
			}
			break;

		case AnimState.MOVING_DOWN:
			// Runs moveTime back from appearSpeedTime to 0, retracing the same eased path in
			// reverse.
			moveTime -= Time.deltaTime;
			pos = moveTime / appearSpeedTime;

			achievementAnnounceGO.transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, pos));

			if (pos <= 0)
			{
				moveTime = 0.0f;
				animState = AnimState.FINISHED;
				achievementAnnounceGO.SetActive(false);
			}
			break;
		}
	}
	/// <summary>
	/// When idle, this forces MOVING_DOWN with moveTime 0, so the next Update puts the panel at
	/// startPos and hides it in one frame.
	/// </summary>
	public void UpdateSizes()
	{
		if (animState == AnimState.FINISHED)
		{
			moveTime = 0.0f;
			animState = AnimState.MOVING_DOWN;
		}
	}
}
