/*
 * Sets the info panel's labels to localized text. initTexts finds five children by path and gives
 * each one's Text the language manager's value for a key. Labels change only when initTexts is
 * called, and a missing child throws before the later labels are set.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class InfoGUISetup : MonoBehaviour {

	public void initTexts() {
		transform.Find("RateTheApp/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("RateTheApp2");
		transform.Find("Facebook/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Facebook_Like2");
		transform.Find("YouTube/label2").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Info_YouTube2");
		
		transform.Find("ElneliaWebpage/InfoMessageText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Info_1");
		transform.Find("MusicWebpage/InfoMessageText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Info_2");
	}
}
