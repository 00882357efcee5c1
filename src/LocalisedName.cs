/*
 * Sets the attached Text to the localised game name. Update calls Start again whenever the
 * GameController's selected language changes, so the name is refreshed.
 */
using UnityEngine.UI;
using UnityEngine;
using SmartLocalization;

public class LocalisedName : MonoBehaviour {
	GameController gc;
	int lastSelectedLanguage = -1;

	void Start() {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		lastSelectedLanguage = gc.languageSelected;


		Text text = transform.GetComponent<Text>();
		
		
		//check string text
		text.text = LanguageManager.Instance.GetTextValue("GamesName_Localised");
	}
	void Update() {
		if (gc.languageSelected != lastSelectedLanguage)
			Start();
	}
}
