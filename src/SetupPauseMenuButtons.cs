using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;



public class SetupPauseMenuButtons : MonoBehaviour
{
	ScrollListView		scrollListView;
	GameObject			scrollListViewGO;
	bool				bPortrait;



	// Use this for initialization
	void Awake ()
	{
		// Portrait is only set when the screen is strictly taller than wide; a square screen
		// counts as landscape.
		if (Screen.width < Screen.height) bPortrait = true;

		SetupButtons();
	}

	void SetupButtons()
	{
		GameObject	leaderBoards	= transform.FindChild("Leaderboards").gameObject;
		GameObject	shop			= transform.Find("Shop").gameObject;
		GameObject	settings		= transform.Find("Settings").gameObject;
		GameObject	share			= transform.Find("Share").gameObject;
		GameObject	info			= transform.Find("InfoButton").gameObject;
		
		int			numButtons	= 5;
		float		buttonSpace	= 77f;
		
		float		startPos;
		
		
		// With 5 buttons at 77 apart, (5/2)=2 gives -154, so the row runs from -154 to +154.
		startPos = -((float)(numButtons/2))*buttonSpace;
		// The half-step shift only applies to an even button count, whose middle falls between
		// two buttons; an odd count keeps the whole-step start.
		if ((numButtons & 1) == 0) startPos += buttonSpace/2.0f;
		
		float	y,z;
		// Every button takes the Leaderboards button's y and z, so only x differs across the row.
		y = leaderBoards.transform.localPosition.y;
		z = leaderBoards.transform.localPosition.z;
		leaderBoards.transform.localPosition = new Vector3(startPos, y, z);
		startPos += buttonSpace;
		
		shop.transform.localPosition = new Vector3(startPos, y, z);
		startPos += buttonSpace;
		settings.transform.localPosition = new Vector3(startPos, y, z);
		startPos += buttonSpace;
		share.transform.localPosition = new Vector3(startPos, y, z);
		startPos += buttonSpace;
		info.transform.localPosition = new Vector3(startPos, y, z);
	}
}
