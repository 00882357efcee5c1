/*
 * Downloads a line-based settings text from url and applies it: ad flags go into static fields,
 * while menu messages, update prompts and version kills go through the GameController. Start
 * fetches only while the shared static line list is missing or has at most one line, so later
 * instances neither fetch nor parse again. settingsReady is set true once Start finishes, whether
 * or not a download took place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsOnline : MonoBehaviour {

	private GameController gc;
	/// <summary>
	/// Compared with the version in each version entry to decide whether its message, kill or
	/// update prompt applies to this build.
	/// </summary>
	private float currentVersion = 1.0f;
	public string url = "https://www.settings-host.example/snakysquares/online-settings-android.txt";
	[HideInInspector]
	public static bool menuTextSetFromSettingsURL = false;

	[HideInInspector]
	public static int adOrder;
	public static int disableBannerAds;
	[HideInInspector]
	public static bool settingsReady;
	/// <summary>
	/// Lines of the last download, shared by all instances.
	/// </summary>
	static string[] stringlist;

	IEnumerator Start () {
		if ( stringlist == null || stringlist.Length <= 1 ) {
			WWW www = new WWW(url);
			yield return www;
			stringlist = www.text.Split ('\n');
			ParseSettings ();
		}
		settingsReady = true;
	}

	public void ParseSettings() {

		float version = 0f;

		gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();

		if (stringlist != null) {

			int i = 0;
			int n = 0;
			string s;

			while (i < stringlist.Length) {

				s = stringlist [i++];

				switch (s) {
					case "BanBanners":
						// Values outside 0..1 are read but ignored, leaving the previous flag.
						n = int.Parse(stringlist[i++]);
						if (n >= 0 && n <= 1) {
							disableBannerAds = n;
						}
						break;
					
					case "Adorder":
						n = int.Parse(stringlist[i++]);
						if (n >= 0 && n <= 1) {
							adOrder = n;
						}
						break;

					case "MainMenuText":
						if (i < stringlist.Length) {
							gc.SetItem(GameController.Items.MainMenuInfoMessage, stringlist[i++], string.Empty, string.Empty);
							menuTextSetFromSettingsURL = true;
						}
						break;

					case "Kicks":
						if (i < stringlist.Length) {
							gc.SetItem(GameController.Items.KickStarterState, stringlist[i++], string.Empty, string.Empty);
						}
						break;

					// Takes a version and a message; the message is shown only when the listed
					// version is newer than currentVersion, and the i++ after steps over the
					// message either way.
					case "Version Update":
						if (i < stringlist.Length) {
							version = float.Parse(stringlist[i++], System.Globalization.CultureInfo.InvariantCulture);
						}

						if (i < stringlist.Length) {
							if (version > currentVersion ) {
								gc.SetItem(GameController.Items.MainMenuInfoMessage, stringlist[i], string.Empty, string.Empty);
								menuTextSetFromSettingsURL = true;
							}
						}
						i++;
						break;

					// An exact version match stores the message, records KilledVersion in
					// PlayerPrefs and asks the GameController to exit.
					case "Kill A Version":
						if (i < stringlist.Length) {
							version = float.Parse(stringlist[i++], System.Globalization.CultureInfo.InvariantCulture);

							if (i < stringlist.Length) {
								if (version == currentVersion ) {
								
									gc.SetItem(GameController.Items.MainMenuInfoMessage, stringlist[i], string.Empty, string.Empty);
									PlayerPrefs.SetInt("KilledVersion", 1);
									gc.ExitGame();

								}
							}
						}
						i++;
						break;


					// Opens the update page when the version equals currentVersion; the Lower
					// variant below does so when the version is greater.
					case "Version Update Prompt":
						if (i < stringlist.Length) {
							version = float.Parse(stringlist[i++], System.Globalization.CultureInfo.InvariantCulture);
						}

						if (i < stringlist.Length) {
							if (version == currentVersion ) {

								gc.GotoUpdatePage (true, stringlist [i]);

							}
						}
						i++;
						break;

					case "Version Update Prompt Lower":
						if (i < stringlist.Length) {
							version = float.Parse(stringlist[i++], System.Globalization.CultureInfo.InvariantCulture);
						}

						if (i < stringlist.Length) {
							if (version > currentVersion ) {

								gc.GotoUpdatePage (true, stringlist [i]);

							}
						}
						i++;
						break;

					default:
						i++;
						break;

				}
			}
		}
	}

}
