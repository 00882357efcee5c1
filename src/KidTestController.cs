/*
 * Runs a simple arithmetic check on a shop panel. init first checks for a connection, sign-in and
 * age. If any check fails, it hides the number buttons, shows a localized message and starts a
 * 3-second timer. When the timer ends, Update returns to the main menu, first asking the online
 * services to connect if the failure was connection or sign-in. If all checks pass, init shows the
 * next stored question and keeps its answer for CheckAnsweredCorrectly.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class KidTestController : MonoBehaviour {

	/// <summary>
	/// Holds pairs of question text and answer text: the even index is shown and the odd index
	/// after it is parsed into answer.
	/// </summary>
	private string[] questions = new string[] {
		"3 x 4 = ?","12",
		"3 x 3 = ?","9",
		"8 - 3 = ?","5",
		"4 x 3 = ?","12",
		"2 x 3 = ?","6"};

	GameController gc;
	private float closeTimer;
	private bool tryConnectToGameServices;
	private int answer;
	private int questionAt;

	public void init() {
		transform.Find("TitleText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Shop_KidCheck");

		GameObject go;
		go = transform.Find("QuestionText").gameObject;
		Text qText = go.GetComponent<Text>();
		go = transform.Find("InfoMessageText").gameObject;
		Text im = go.GetComponent<Text>();
		go = transform.Find("TitleText").gameObject;
		Text title = go.GetComponent<Text>();
		title.text = LanguageManager.Instance.GetTextValue("Shop_KidCheck");
		
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		if(!gc.CheckForInternetConnection()) {
			transform.Find("NumberButtons").gameObject.SetActive(false);
			title.text = string.Empty;
			im.text = LanguageManager.Instance.GetTextValue("Online_PleaseConnect");
			qText.text = string.Empty;
			closeTimer = 3f;
			tryConnectToGameServices = true;
		} else if(!gc.onlineServicesManager.connectedAndAuthenticated) {
			transform.Find("NumberButtons").gameObject.SetActive(false);
			title.text = string.Empty;
			im.text = LanguageManager.Instance.GetTextValue("Online_PleaseLogin");
			qText.text = string.Empty;
			closeTimer = 3f;
			tryConnectToGameServices = true;
		} else if(gc.onlineServicesManager.isUnderage) {
			transform.Find("NumberButtons").gameObject.SetActive(false);
			im.text = LanguageManager.Instance.GetTextValue("Shop_ageRestricted");
			qText.text = string.Empty;
			closeTimer = 3f;
		} else {
			transform.Find("NumberButtons").gameObject.SetActive(true);

			// The saved index chooses the pair and is then advanced with wrap-around. With 5
			// pairs, saved 4 shows "2 x 3 = ?" with answer 6 and saves 0, so each init asks the
			// next question.
			questionAt = PlayerPrefs.GetInt("KidCheckQNum",0);
			

			im.text = LanguageManager.Instance.GetTextValue("Shop_KidCheckQuestion");
			qText.text = questions[questionAt*2];
			int.TryParse(questions[questionAt*2+1],out answer);
			
			questionAt++;
			if(questionAt >= (questions.Length/2) ) {
				questionAt = 0;
			} 
			PlayerPrefs.SetInt("KidCheckQNum",questionAt);
		}
	}

	public bool CheckAnsweredCorrectly(string answerText) {
		int answ;
		// Text that is not a whole number parses to 0.
		int.TryParse(answerText,out answ);
		if(answ == answer) {
			return true;
		} else {
			return false;
		}
	}

	void Update() {
		// 0 means no countdown is running. Only the failure branches of init set it.
		if(closeTimer != 0) {
			closeTimer = closeTimer - Time.deltaTime;
			if(closeTimer <= 0f) {
				closeTimer = 0f;
				if(tryConnectToGameServices) {
					gc.onlineServicesManager.Connect(false);
				}
				gc.SetState(GameController.GameState.mainMenu, false);
			}
		}
	}
}
