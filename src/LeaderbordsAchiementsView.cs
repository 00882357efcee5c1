/*
 * Drives the sign-in panel for leaderboards and achievements. SetHandles finds the GameController
 * and the panel's child buttons and texts by path. init does this once and shows the signed-out
 * view. SignedIn and SignedOut switch between two views, and each first finds the handles if they
 * are still unset. The text setters write only to texts that were found.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LeaderbordsAchiementsView : MonoBehaviour {

	GameController gc;
	GameObject SignInButton;
	GameObject SignOutButton;
	GameObject LeaderboardsButton;
	GameObject AchievementsButton;
	GameObject SignInToggle;
	bool initialised;
	string playerName;

	GameObject UserImageGO;

	bool signedIn;
	Text infoMain;
	Text infoBottom;
	Text userName;
	bool firstLoop = true;
	/// <summary>
	/// Guarded by initialised, which SetHandles sets, so a later call does nothing even if the
	/// handles were first found through SignedIn or SignedOut.
	/// </summary>
	public void init () {
		if(initialised)
			return;
		
		SetHandles();
		
		SignedOut();
	}

	void SetHandles() {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		initialised = true;
		SignInButton = gameObject.transform.Find("Buttons/SignIn").gameObject;
		SignOutButton = gameObject.transform.Find("Buttons/SignOut").gameObject;
		LeaderboardsButton = gameObject.transform.Find("Buttons/Leaderboards").gameObject;
		AchievementsButton = gameObject.transform.Find("Buttons/Achievements").gameObject;
		SignInToggle = gameObject.transform.Find("Buttons/AutoSignIn").gameObject;
		UserImageGO = gameObject.transform.Find("UserImage").gameObject;
		userName = gameObject.transform.Find("UserName").gameObject.GetComponent<Text>();
		infoMain = gameObject.transform.Find("InfoText").gameObject.GetComponent<Text>();
		infoBottom = gameObject.transform.Find("BottomInfoMessageText").gameObject.GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		if(!signedIn && firstLoop) {
			firstLoop = false;
		}
	}

	public void SignedIn(string name, Texture2D userImageTexture) {
		// A null SignInButton marks handles not yet found, so either view can be shown before
		// init.
		if(SignInButton == null) {
			SetHandles();
		}

		// An empty name counts as signed out. A null name is not equal to string.Empty and passes
		// through.
		if(name == string.Empty) {
			SignedOut();
			return;
		}
		
		signedIn = true;
		Debug.Log("LeaderbordsAchiementsView.SignIn - Name:"+name);
		
		playerName = name;
		SetUserNameText(playerName);

		SetInfoText("See yours and your friends high scores in the leaderboards. See what achievements you've earned in achievements.");

		SignInButton.SetActive(false);
		SignOutButton.SetActive(true);

		if(LeaderboardsButton != null) {
			LeaderboardsButton.SetActive(true);
		}

		if(AchievementsButton != null) {
			AchievementsButton.SetActive(true);
		}

		if(userImageTexture != null) {
			// Builds a sprite over the whole texture with a centred pivot and sets it as
			// overrideSprite, which leaves the Image's own sprite in place.
			Sprite spri = Sprite.Create(userImageTexture,new Rect(0,0,userImageTexture.width,userImageTexture.height),new Vector2(0.5f,0.5f));
			UserImageGO.GetComponent<Image>().overrideSprite = spri;
		}
	}

	public void SignedOut() {
		if(SignInButton == null) {
			SetHandles();
		}

		signedIn = false;
		
		SetInfoText(LanguageManager.Instance.GetTextValue("Online_PleaseConnect"));
		SetInfoText(LanguageManager.Instance.GetTextValue("Online_LoginWithGooglePlay"));
		SignInButton.SetActive(true);
		SignOutButton.SetActive(false);

		if(LeaderboardsButton != null) {
			LeaderboardsButton.SetActive(false);
		}

		if(AchievementsButton != null) {
			AchievementsButton.SetActive(false);
		}

		gc.ChangeImage(UserImageGO, "unknown-player");

		SetUserNameText("?");
	}

	public void UpdateAutoSignInButton(int state) {
		// Only 1 shows the checked image; any other value shows unchecked.
		if(state == 1) {
			gc.ChangeButtonsImage(SignInToggle, "Image", "checkbox-checked");
		} else {
			gc.ChangeButtonsImage(SignInToggle, "Image", "checkbox-unchecked");
		}
	}

	public void SetInfoText(string message) {
		// Uses Unity's object truth test, which is false for a missing or destroyed component.
		if(infoMain) {
			infoMain.text = message;
		}
	}

	public void SetBottomInfoText(string message) {
		if(infoBottom != null) {
			infoBottom.text = message;
		}
	}
	public void SetUserNameText(string message) {
		if(userName) {
			userName.text = message;
		}
	}
}
