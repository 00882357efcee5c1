using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SetupSettingsScreen : MonoBehaviour
{
	GameController gc;
	Vector3		origPos;			//original position in hierarchy for Close button
	GameObject	closeButton;		//Close button object
	
	// Use this for initialization
	void Awake ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		closeButton = transform.FindChild("BackButton").gameObject;
		// The Close button's editor position is captured once here so initTexts can always return
		// it to that spot after a banner shift.
		origPos = closeButton.transform.localPosition;
	}
	
	
	/// <summary>
	/// Sets the translated labels and places the Close button; it can be called again after the
	/// language or ad banner changes.
	/// </summary>
	public void initTexts()
	{
		//set the options screen texts in the right language.
		transform.Find("Language/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Language.Key");
		transform.Find("Language/labelTitle").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("LanguageTitle.Key");
		transform.Find("MusicSlider/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("MusicVolume.Key");
		transform.Find("SoundEffectsSlider/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("SoundFXVolume.Key");
		
		//reset the start position if the ad banner is present. Move it up 30 px
		if (gc.adMobBanner.showing == true)
		{
			// Offsets from the stored original rather than the current position, so repeated calls
			// never stack the 30 px shift.
			Vector3 newPos = origPos;
			newPos.y+=30f;
			closeButton.transform.localPosition = newPos;
		}
		else closeButton.transform.localPosition = origPos;
	}

}
