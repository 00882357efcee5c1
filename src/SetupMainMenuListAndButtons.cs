/*
 * Builds the main-menu level list and lays out the row of menu buttons. Awake fills a
 * ScrollListView from the flat levelInfo table, one entry per level. The first two entries are
 * always playable; the other three are playable only once the ScoreManager's total dot count
 * reaches that level's threshold. It then selects item 1, takes the leaderboards button's height
 * as the row's y, and positions the buttons. Update repeats the layout whenever the screen width
 * changes, deciding portrait or landscape again. SetScrollListLocks refreshes the lock states
 * later, but only after the list has been built.
 */
using UnityEngine;

public class SetupMainMenuListAndButtons : MonoBehaviour {

	GameController gc = null;
	
	private ScrollListView scrollListView;
	private GameObject scrollListViewGO;
	
	private bool bPortrait = false;
	private float oldScreenWidth = 0;
	
	private float ypos;
	private float z = 0;
	private bool initialised = false;
	
	/// <summary>
	/// Each level takes ten consecutive strings: map image, name, four empty slots, play icon, lock
	/// icon, a default unlock label and a dots icon. A row index times ten finds its first string.
	/// </summary>
	private int levelInfoItemSize = 10;
	private string[] levelInfo = {
		"Maps/Tutorial", "Tutorial", string.Empty, string.Empty, string.Empty, string.Empty, "Play-icon", "GUI/Lock", "10,000", "GUI/Lots_of_Dots_Icon",
		"Maps/Map1-TheSquare-300-trans", "Square", string.Empty, string.Empty, string.Empty, string.Empty, "Play-icon", "GUI/Lock", "10,000", "GUI/Lots_of_Dots_Icon",
		"Maps/Map3-Stepping-Stones-300-trans", "Stepping Stones", string.Empty, string.Empty, string.Empty, string.Empty, "Play-icon", "GUI/Lock", "10,000", "GUI/Lots_of_Dots_Icon",
		"Maps/Map4-HappyChappy", "Happy Chappy", string.Empty, string.Empty, string.Empty, string.Empty, "Play-icon", "GUI/Lock", "10,000", "GUI/Lots_of_Dots_Icon",
		"Maps/Arrow Jump 300", "Arrow Jump", string.Empty, string.Empty, string.Empty, string.Empty, "Play-icon", "GUI/Lock", "2100", "GUI/Lots_of_Dots_Icon"
	};
	
	// Use this for initialization
	void Awake () {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		SetupScrollListItems ();
		// This must come after SetupScrollListItems, since the list is empty before it; item 1 is
		// the second entry.
		scrollListView.SelectItem (1, true);
		
		GameObject leaderboards = base.transform.FindChild ("Leaderboards").gameObject;
		// The whole button row shares this y; without NoAds unlocked it grows by 60 and the banner
		// is shown.
		ypos = leaderboards.transform.localPosition.y;
		
		if (gc.scoreManager.unlockedNoAds == false) {
			ypos += 60.0f;
			gc.adMobBanner.ShowBanner();		// Show the Ad banner
		}
		
		UpdateScreenSizes();
	}
	
	private void UpdateScreenSizes () {
	
		// The width is stored so that Update relayouts only when the width changes; a change in
		// height alone never triggers a relayout.
		oldScreenWidth = Screen.width;
		
		if (Screen.width < Screen.height) {
			bPortrait = true;
		} else {
			bPortrait = false;
		}
		
		SetupButtons ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Screen.width != oldScreenWidth) {
			UpdateScreenSizes ();
		}
	}
	
	private void SetupScrollListItems () {

		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		// Init the ScrollLevelSelect script
		scrollListView = GetComponent<ScrollListView>();
		scrollListView.Init();
		
		if (scrollListViewGO == null) {
			scrollListViewGO = base.transform.FindChild ("ScrollViewItems").gameObject;
		}	

		int count = 0;
		// The first two entries are added playable and unlocked, with the table's own label.
		scrollListView.AddItem (levelInfo[count], levelInfo[count+1], levelInfo[count+1], string.Empty, string.Empty, string.Empty, string.Empty, true, levelInfo[count+6], false, levelInfo[count + 7], levelInfo[count + 8], levelInfo[count + 9]);
		count += levelInfoItemSize;
		scrollListView.AddItem (levelInfo[count], levelInfo[count+1], levelInfo[count+1], string.Empty, string.Empty, string.Empty, string.Empty, true, levelInfo[count+6], false, levelInfo[count + 7], levelInfo[count + 8], levelInfo[count + 9]);
		count += levelInfoItemSize;
		
		bool playable;
		// Example: with 1000 dots, entry 2 needs 500 and is playable, while entry 3 needs 1500 and
		// is added locked with the label "1500".
		long unlock2, dotCount = gc.scoreManager.totalDotsCollected;

		unlock2 = (long)gc.scoreManager.GetNumDotsToUnlockLevel(2);
		if (dotCount >= unlock2) {
			playable = true;
		} else {
			playable = false;
		}
		// The label passed is the threshold itself rather than the table's "10,000", and the
		// locked flag is the negation of playable.
		scrollListView.AddItem (levelInfo[count], levelInfo[count+1], levelInfo[count+1], string.Empty, string.Empty, string.Empty, string.Empty, playable, levelInfo[count+6], !playable, levelInfo[count + 7], unlock2.ToString(), levelInfo[count + 9]);
		count += levelInfoItemSize;
		
		long unlock3;
		unlock3 = (long)gc.scoreManager.GetNumDotsToUnlockLevel(3);
		if (dotCount >= unlock3) {
			playable = true;
		} else {
			playable = false;
		}
		scrollListView.AddItem (levelInfo[count], levelInfo[count+1], levelInfo[count+1], string.Empty, string.Empty, string.Empty, string.Empty, playable, levelInfo[count+6], !playable, levelInfo[count + 7], unlock3.ToString(), levelInfo[count + 9]);
		count += levelInfoItemSize;

		long unlock4;
		unlock4 = (long)gc.scoreManager.GetNumDotsToUnlockLevel(4);
		if (dotCount >= unlock4) {
			playable = true;
		} else {
			playable = false;
		}
		scrollListView.AddItem (levelInfo[count], levelInfo[count+1], levelInfo[count+1], string.Empty, string.Empty, string.Empty, string.Empty, playable, levelInfo[count+6], !playable, levelInfo[count + 7], unlock4.ToString (), levelInfo[count + 9]);
		count += levelInfoItemSize;

		// This is set last so that SetScrollListLocks, which uses scrollListView, returns early
		// until every item exists.
		initialised = true;		// prevents null referrence exceptions in SetScrollListLocks()
	}
	
	private void SetupButtons () {
		
		GameObject leaderboards = base.transform.FindChild ("Leaderboards").gameObject;
		GameObject achievements = base.transform.FindChild ("Achievements").gameObject;
		GameObject shop = base.transform.FindChild ("Shop").gameObject;
		GameObject settings = base.transform.FindChild ("Settings").gameObject;
		GameObject share = base.transform.FindChild ("Share").gameObject;
		GameObject getHelp = base.transform.FindChild ("InfoButton").gameObject;
		GameObject watchVideoAdd = base.transform.FindChild ("Watch-Video-Ad").gameObject;
		
		// The flag is forced true here, so the share button is hidden and the share branches below
		// are skipped; the video-ad button is always hidden.
		GTOnlineServicesManager.noSharingOnThisDevice = true;
		watchVideoAdd.SetActive (false);
		
		if (GTOnlineServicesManager.noSharingOnThisDevice == true) {
			share.SetActive (false);
		}
		
		
		float xpos;

		// Buttons are placed one fixed step apart from a start left of zero. Five buttons start at
		// -2 steps, so in portrait, with a step of 55.75, they run from -111.5 to 111.5. A sixth
		// button would start the row at -2.5 steps instead.
		if (bPortrait) {
			float division = 55.75f;
			
			if (GTOnlineServicesManager.noSharingOnThisDevice == true) {
				xpos = -2.0f * division;
			} else {
				xpos = -2.5f * division;
			}
			
			leaderboards.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			achievements.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			shop.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			
			if (GTOnlineServicesManager.noSharingOnThisDevice == false) {
				share.transform.localPosition = new Vector3 (xpos, ypos, z);
				
				xpos += division;
			}
			
			settings.transform.localPosition = new Vector3 (xpos, ypos, z);

			xpos += division;
			getHelp.transform.localPosition = new Vector3 (xpos, ypos, z);
		} else {
		
			// Landscape uses a wider step, so five buttons run from -170 to 170.
			float division = 85f;

			if (GTOnlineServicesManager.noSharingOnThisDevice == true) {
				xpos = -2.0f * division;
			} else {
				xpos = -2.5f * division;
			}
			
			leaderboards.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			achievements.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			shop.transform.localPosition = new Vector3 (xpos, ypos, z);
			
			xpos += division;
			
			if (GTOnlineServicesManager.noSharingOnThisDevice == false) {
				share.transform.localPosition = new Vector3 (xpos, ypos, z);
			
				xpos += division;
			}
			
			settings.transform.localPosition = new Vector3 (xpos, ypos, z);

			xpos += division;
			getHelp.transform.localPosition = new Vector3 (xpos, ypos, z);
		}
	}
	
	/// <summary>
	/// Refreshes lock state for list items 1-4 against the ScoreManager thresholds (0, 500, 1500,
	/// 3000).
	/// </summary>
	public void SetScrollListLocks () {		// levels to unlock are configured in ScoreManager to save duplicating code
		
		// Called before Awake finishes building the list, this would reach items that do not exist
		// yet.
		if (initialised == false) {
			return;
		}
		
		bool bLocked;
		long unlocked, dotCount = gc.scoreManager.totalDotsCollected;
		// The list item index doubles as the level index for the threshold lookup, so item 0 is
		// never touched here. The last updateLock argument is the unlocked state.
		int count = 1;
		
		unlocked = (long)gc.scoreManager.GetNumDotsToUnlockLevel(count);
		if (dotCount >= unlocked) {
			bLocked = false;
		} else {
			bLocked = true;
		}
		
		scrollListView.updateLock(count, bLocked, unlocked.ToString(), bLocked == false);
		
		count++;
		unlocked = (long)gc.scoreManager.GetNumDotsToUnlockLevel(count);
		if (dotCount >= unlocked) {
			bLocked = false;
		} else {
			bLocked = true;
		}
		
		scrollListView.updateLock(count, bLocked, unlocked.ToString(), bLocked == false);
		
		count++;
		unlocked = (long)gc.scoreManager.GetNumDotsToUnlockLevel(count);
		if (dotCount >= unlocked) {
			bLocked = false;
		} else {
			bLocked = true;
		}
		
		scrollListView.updateLock(count, bLocked, unlocked.ToString(), bLocked == false);

		count++;
		unlocked = (long)gc.scoreManager.GetNumDotsToUnlockLevel(count);
		// This is the same test as above in one line: the item is locked only while the dot count
		// is below the threshold, so reaching it exactly unlocks.
		bLocked = dotCount < unlocked;
		scrollListView.updateLock(count, bLocked, unlocked.ToString(), bLocked == false);
	}
	
	public string GetLevelInfo (int item) {
		// Returns a row's first string, its map image path; an item above 4 is past the end of the
		// table.
		return levelInfo[item * levelInfoItemSize];
	}	
}
