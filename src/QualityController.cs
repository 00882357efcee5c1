/*
 * Tunes rendering quality at runtime from the measured frame rate. Update averages the fps of each
 * frame over timed intervals. Two low samples in a row lower the quality level or apply cheaper
 * fallbacks in a fixed order, and three high samples raise it or switch objects back on. A later
 * sample checks each change and may lower the level once more. The level and fallback flags are
 * saved in PlayerPrefs on destroy and applied again in Start, which also sends stored fps and
 * quality figures as an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names a material whose normal map is cleared on the direct children of ParentObject; with
/// mobileOnly the entry is switched off for good on non-handheld devices.
/// </summary>
[System.Serializable]
public class DisableNormals {
	public GameObject ParentObject;
	public Material materialToFind;
	public bool active = true;
	public bool mobileOnly = true;
}

[System.Serializable]
public class ShaderChanger {
	public GameObject ParentObject;
	public Material shaderToChage;
	public Material changeToShader;
	public bool iOSPlatfromOnly;
	public bool active = true;
	public bool mobileOnly = true;
}

/// <summary>
/// One object and the priority level at which TurnOffManager switches it.
/// </summary>
[System.Serializable]
public class TurnOffController {
	public GameObject go;
	public int priority;
}

[System.Serializable]
public class ResolutionChanger {
	/// <summary>
	/// ResDividerMax holds the same divisors as strings and is compared with maxDivisor; ResChanger
	/// steps through them one per call.
	/// </summary>
	public static float[] ResDividers = { 1f, 2f, 4f, 6f, 8f };
	public static string[] ResDividerMax = { "1", "2", "4", "6", "8" };

	public bool useDPIRes;
	public int MinDPIResolution;
	public bool usePixelRes;
	public int MinPixelWidthResolution;
	public string maxDivisor = "2";
}

public class QualityController : MonoBehaviour {
	[Header("Start App Changes")]
	public ShaderChanger[] changeShadersAtStart;
	public DisableNormals[] disableNormalsInMaterials;
	public ShaderChanger[] shaderChanger;
	public bool disableNormalsDone = false;
	public bool shaderChangerDone = false;

	[Header("Turn Off Objects (low fps)")]
	public TurnOffController[] turnOffObject;
	/// <summary>
	/// Static, so the turn-off position and the done flag carry over to later instances in the same
	/// session.
	/// </summary>
	static int iTurnItemAt = 0;
	static bool turnOffsDone;

	[Header("Resolution Changer")]
	public static bool bResChangerActive = false;
	public ResolutionChanger resolutionChanger;
	int currentDivisorSel = 0;
	string currentDivisor = ResolutionChanger.ResDividerMax [0];
	/// <summary>
	/// accum sums the fps of each frame in the current interval and frames counts those frames;
	/// both are reset after each evaluation.
	/// </summary>
	float accum, updateIntervalSeconds = 1.5f;
	int frames; 
	float timeleft = 0f;
	public float fps;
	[ReadOnly] public int origScreenWidth;
	[ReadOnly] public int origScreenHeight;
	[ReadOnly] public int newScreenWidth;
	[ReadOnly] public int newScreenHeight;
	[ReadOnly] public int triedScreenWidth;
	[ReadOnly] public int triedScreenHeight;

	[Header("Runtime Quality Controller Settings")]
	public float startDelaySeconds = 0.5f;
	int numberOfLoops = 20;
	float startin = 0.2f;
	int iQualityStep =  1;
	public int minimumQuality;
	public bool AutoQualitySettings = true;
	[ReadOnly]public int iQualityMode = 2;
	/// <summary>
	/// 3 after a level change and 2 after a fallback, decremented at each evaluation: a level
	/// change gets one settling interval and is checked at the next one, while a fallback is
	/// checked at once.
	/// </summary>
	int checkQualityChange = 0;
	static bool noMoreQualityChanges = false;
	int timesHigh = 0;
	int timesLow = 0;
	int noChangeCount;
	GameController.GameState lastState;
	GameController gc;

	[Header("Shader Changer Runtime (low fps)")]
	int iUseSet = 1;
	/// <summary>
	/// In frames per second: below 45 counts as low, above 55 as high, and below 22 at level 1
	/// allows the material swap.
	/// </summary>
	static int LOWEST_FRAMERATE = 22;
	static int LOW_FRAMERATE = 45;
	static int HIGH_FRAMERATE = 55;
	int timesLoaded = 0;
	float saveFPSTime = 0;
	int saveFPSDivisorCount = 0;
	float fpsSampleTime = 8.0f;

	int fpsInfoAt = 0;
	public float[] fpsInGame = new float[5];
	public float[] qualitySetting = new float[5];

	public static int lastQuality = 0;
	public static bool lastDisableNormalsDone = false;
	public static bool lastShaderChangerDone = false;
	bool recordSettingsAtNextGameStateChange = false;

	// Use this for initialization
	void Start () {
		gc = GameObject.FindWithTag ("GameController").GetComponent<GameController>();
		// The first evaluation comes after startDelaySeconds rather than after a full interval.
		timeleft = startDelaySeconds;
		origScreenWidth = Screen.width;
		origScreenHeight = Screen.height;
		newScreenWidth = Screen.width;
		newScreenHeight = Screen.height;

		fpsInfoAt = PlayerPrefs.GetInt("fpsInfoAt", 0);
		fpsSampleTime += fpsInfoAt;
		if (fpsInfoAt < 6) {
			fpsInGame [0] = PlayerPrefs.GetInt("FPS0");
			fpsInGame [1] = PlayerPrefs.GetInt("FPS1");
			fpsInGame [2] = PlayerPrefs.GetInt("FPS2");
			fpsInGame [3] = PlayerPrefs.GetInt("FPS3");
			fpsInGame [4] = PlayerPrefs.GetInt("FPS4");
			qualitySetting [0] = PlayerPrefs.GetInt("Quality0");
			qualitySetting [1] = PlayerPrefs.GetInt("Quality1");
			qualitySetting [2] = PlayerPrefs.GetInt("Quality2");
			qualitySetting [3] = PlayerPrefs.GetInt("Quality3");
			qualitySetting [4] = PlayerPrefs.GetInt("Quality4");
		}
		fpsInfoAt = 5;
		// Sends device, screen size, the five stored fps figures, the sum of the stored quality
		// levels and the fallback flags as one custom analytics event.
		if (fpsInfoAt == 5) {
			string appEvent = "MyPerformanceInfo";
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("deviceModel", SystemInfo.deviceModel);
			parameters.Add("operatingSystem", SystemInfo.operatingSystem);
			parameters.Add("ScreenW", Screen.width);
			parameters.Add("ScreenH", Screen.height);
			parameters.Add("FPS0", fpsInGame[0]);
			parameters.Add("FPS1", fpsInGame[1]);
			parameters.Add("FPS2", fpsInGame[2]);
			parameters.Add("FPS3", fpsInGame[3]);
			parameters.Add("FPS4", fpsInGame[4]);
			parameters.Add("Quality", qualitySetting[0] + qualitySetting[1] + qualitySetting[2] + qualitySetting[3] + qualitySetting[4]);
			parameters.Add("normalsDiabled", disableNormalsDone);
			parameters.Add("shaderChanged", shaderChangerDone);
			UnityEngine.Analytics.Analytics.CustomEvent(appEvent, parameters);
			PlayerPrefs.SetInt("fpsInfoAt", fpsInfoAt);
		}

		// The saved level defaults to 1 and is raised to minimumQuality; level 1 is not applied,
		// so the current project level stays.
		iQualityMode = PlayerPrefs.GetInt ("QualityController-Mode",1);
		lastDisableNormalsDone = PlayerPrefs.GetInt ("QualityController-Norm") > 0;
		lastShaderChangerDone = PlayerPrefs.GetInt ("QualityController-ShaderChanger") > 0;
		if (iQualityMode < minimumQuality) iQualityMode = minimumQuality;
		if (iQualityMode != 1) QualitySettings.SetQualityLevel(iQualityMode);
		disableNormalsDone |= lastDisableNormalsDone; shaderChangerDone |= lastShaderChangerDone;	// the saved choices are applied again
		if (disableNormalsDone) DisableNormals ();
		if (shaderChangerDone) ShaderChanger ();
		lastState = gc.GetState ();
	}

	void Update() {
		// Nothing is sampled for the first 0.2 s.
		if(startin != 0.0f) {
			startin -= Time.deltaTime;
			if (startin < 0.0f) {
				startin = 0.0f;
			}
			return;
		}
		if (Time.deltaTime == 0) return;	// a paused frame (timeScale 0) is ignored
		timeleft -= Time.deltaTime;
		// Each frame adds its own fps scaled by timeScale, so frames of 0.02 s at normal speed add
		// 50 each and average to 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if (timeleft <= 0.0) {
			if (lastState != gc.GetState ()) {
				lastState = gc.GetState ();
				// On a switch into the game, evaluation waits one more interval while accum and
				// frames keep collecting.
				if (lastState == GameController.GameState.inGame) {
					timeleft = updateIntervalSeconds;
					return;
				}
				if (recordSettingsAtNextGameStateChange) {
					recordSettingsAtNextGameStateChange = false;
					// Stores the measured fps and level in the slot at fpsInfoAt, then saves all
					// five slots and the advanced index.
					fpsInGame [fpsInfoAt] = fps;
					qualitySetting [fpsInfoAt] = iQualityMode;
					PlayerPrefs.SetInt ("FPS0", (int)fpsInGame [0]);
					PlayerPrefs.SetInt ("FPS1", (int)fpsInGame [1]);
					PlayerPrefs.SetInt ("FPS2", (int)fpsInGame [2]);
					PlayerPrefs.SetInt ("FPS3", (int)fpsInGame [3]);
					PlayerPrefs.SetInt ("FPS4", (int)fpsInGame [4]);
					PlayerPrefs.SetInt ("Quality0", (int)qualitySetting [0]);
					PlayerPrefs.SetInt ("Quality1", (int)qualitySetting [1]);
					PlayerPrefs.SetInt ("Quality2", (int)qualitySetting [2]);
					PlayerPrefs.SetInt ("Quality3", (int)qualitySetting [3]);
					PlayerPrefs.SetInt ("Quality4", (int)qualitySetting [4]);
					fpsInfoAt++;
					PlayerPrefs.SetInt ("fpsInfoAt", fpsInfoAt);
				}
			}

			bool noChange = false;
			fps = accum/frames;
			if (checkQualityChange > 0) checkQualityChange--;
			if (checkQualityChange == 2) {

			} else if (checkQualityChange == 1) {  // has changed quality so lets check it
				timesLow = timesHigh = 0;
				// If the level still measures below 45 it is lowered once more, and these
				// follow-up corrections stop for the session; otherwise the check ends, and a high
				// reading may raise the level again at once.
				if (!noMoreQualityChanges) {
					if (fps < LOW_FRAMERATE && iQualityMode > 1) {
						iQualityMode--;
						QualitySettings.SetQualityLevel (iQualityMode);
						noMoreQualityChanges = true;
					} else {
						checkQualityChange = 0; // no issues with change
						if (fps > HIGH_FRAMERATE && AutoQualitySettings) {
							if (iQualityMode < 5) {
								iQualityMode++;
								QualitySettings.SetQualityLevel (iQualityMode);
								checkQualityChange = 3;
							}
						}
					}
				}
			} else if (fps < LOW_FRAMERATE) {
				timesLow++;
				// Each pair of low samples tries one measure, in this order: lower a level above
				// 2, remove normal maps at 2, turn objects off, lower toward minimumQuality (below
				// 2 only in game), remove normal maps, then swap materials below 22 fps at level
				// 1.
				if (timesLow == 2) {
					timesLow = 0;
						if (iQualityMode > 2) {
							iQualityMode--;
							QualitySettings.SetQualityLevel (iQualityMode);
							checkQualityChange = 3;
						} else if (iQualityMode == 2 && !disableNormalsDone) {
							// Outside the game this pair does nothing, and the next sample still
							// comes one interval later.
							if (gc.GetState () == GameController.GameState.inGame) {
								disableNormalsDone = true;
								DisableNormals ();
								checkQualityChange = 2;
							}
						} else if (iQualityMode <= 2 && !turnOffsDone && gc.GetState () == GameController.GameState.inGame) {
							if (gc.GetState () == GameController.GameState.inGame) {
								TurnOffManager (false);
								checkQualityChange = 2;
							}
						} else if (iQualityMode > minimumQuality) {
							if (iQualityMode > 2) {
								iQualityMode--;
								QualitySettings.SetQualityLevel (iQualityMode);
								checkQualityChange = 3;
							} else if (gc.GetState () == GameController.GameState.inGame) {
								iQualityMode--;
								QualitySettings.SetQualityLevel (iQualityMode);
								checkQualityChange = 3;
							}
						} else if (gc.GetState () == GameController.GameState.inGame && !disableNormalsDone) {
							disableNormalsDone = true;
							DisableNormals ();
							checkQualityChange = 2;
						} else if (gc.GetState () == GameController.GameState.inGame && iQualityMode == 1 && fps < LOWEST_FRAMERATE && !shaderChangerDone) {
							// above low and below lowest needed
							shaderChangerDone = true;
							ShaderChanger ();
						} else {
							noChange = true;
						}
				}
				timesHigh = 0;
			} else if (fps > HIGH_FRAMERATE) {
				if (AutoQualitySettings) {
					timesHigh++;
					// Raising needs three high samples in a row with AutoQualitySettings on; at
					// level 6 objects are switched back on instead.
					if (timesHigh == 3) {
						if (iQualityMode < 6) {
							iQualityMode++;
							QualitySettings.SetQualityLevel (iQualityMode);
							checkQualityChange = 3;
						} else {
							TurnOffManager (true);
						}
						timesHigh = 0;
					}
				}
				timesLow = 0;
			} else {
				noChange = true;
				timesLow = timesHigh = 0;
			}
			if (noChange) {
				if (gc.GetState () == GameController.GameState.inGame) {
					noChangeCount++;
				}
				// Quiet samples slow the sampling: 1.5 s becomes 7.5 s, and after more than 30
				// quiet in-game samples 90 s; any action brings back 1.5 s.
				if (noChangeCount > 30) {
					timeleft = updateIntervalSeconds * 60f;
				} else {
					timeleft = updateIntervalSeconds * 5f;
				}
			} else {
				noChangeCount = 0;
				timeleft = updateIntervalSeconds;
			}
			accum = 0;
			frames = 0;
			numberOfLoops--;
		}
		// Counts down play time spent alive in a level; once it passes zero, the next state change
		// records a sample.
		if (fpsInfoAt < 5 && fpsSampleTime > 0 && 
			gc.GetState () == GameController.GameState.inGame && gc.GetLevel () >= 0 && !GameController.isDead) {
			if (fpsSampleTime > 0)
				fpsSampleTime -= Time.deltaTime;
			if (fpsSampleTime < 0)
				recordSettingsAtNextGameStateChange = true;
		}
	}

	void DisableNormals() {
		foreach (DisableNormals ch in disableNormalsInMaterials) {
			// Reading rend.materials makes per-renderer copies whose names end in " (Instance)",
			// so both names are matched.
			string instMatName = ch.materialToFind.name + " (Instance)";
			if (ch.mobileOnly && SystemInfo.deviceType != DeviceType.Handheld) {
				ch.active = false;
			}
			if (ch.active) {
				// Only direct children of ParentObject are searched.
				foreach (Transform child in ch.ParentObject.transform) {
					Renderer rend = child.gameObject.GetComponent<Renderer> ();
					if(rend) {
						for (int i = 0; i < rend.materials.Length; i++) {
							Material mat = rend.materials [i];
							if (mat.name == ch.materialToFind.name || mat.name == instMatName) {
								rend.materials [i].SetTexture ("_BumpMap", null);
							}
						}
					}
				}
			}
		}
	}

	void ShaderChanger() {
		foreach (ShaderChanger ch in shaderChanger) {
			string instMatName = ch.shaderToChage.name + " (Instance)";
			if (ch.mobileOnly && SystemInfo.deviceType != DeviceType.Handheld) {
				ch.active = false;
			}
			if (ch.active) {
				foreach (Transform child in ch.ParentObject.transform) {
					MeshRenderer rend = null;
					if (child.gameObject != null) {
						rend = child.gameObject.GetComponent<MeshRenderer> ();
					}
					if (rend) {
						for (int i = 0; i < rend.sharedMaterials.Length; i++) {
							Material mat = rend.sharedMaterials [i];
							if (mat.name == ch.shaderToChage.name || mat.name == instMatName) {
								// sharedMaterials returns a copy of the array, so the edited array
								// is assigned back for the change to take effect; each match gets
								// its own new Material built from changeToShader.
								Material[] newMater = rend.sharedMaterials;
								newMater [i] = new Material (ch.changeToShader);
								rend.sharedMaterials = newMater;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// With priorities 0, 1 and 2 and position 0, turning off disables the active objects at 0 and
	/// moves to 1, and goes on to 1 in the same call if none at 0 were active; turning on steps
	/// back first, then enables objects at that level.
	/// </summary>
	void TurnOffManager(bool turnOn = false) {
		bool tookAction = false;
		int maxPriorityCount = 0;
		// Turning off walks priority levels upward from the saved position, turning on walks back
		// down, until one level changes at least one object; when no turn-off does, the turn-offs
		// are marked done, and any turn-on opens them again.
		do {
			if (turnOn && iTurnItemAt > 0) iTurnItemAt--;
			foreach (TurnOffController ch in turnOffObject) {
				if (ch.priority > maxPriorityCount) maxPriorityCount = ch.priority;
				if (ch.go != null) {
					if (!turnOn) {
						if (ch.priority == iTurnItemAt) {
							if (ch.go.activeSelf) {
								ch.go.SetActive (false);
								tookAction = true;
							}
						}
					} else {	
						if (ch.priority == iTurnItemAt) {
							if (!ch.go.activeSelf) {
								ch.go.SetActive (true);
								tookAction = true;
							}
						}
					}
				}
			}
			if (!turnOn) iTurnItemAt++;
		} while(!tookAction && (turnOn ? iTurnItemAt > 0 : iTurnItemAt <= maxPriorityCount));
		// reached maxpriority so turn of main
		turnOffsDone = !tookAction && !turnOn;
	}

	void ResChanger() {
		// Each call lowers the resolution by one divisor step until currentDivisor equals
		// maxDivisor: with divisor 2, 1920×1080 becomes 960×540 full screen at 60 Hz, and then the
		// size actually set is read back.
		if (resolutionChanger.usePixelRes && currentDivisor != resolutionChanger.maxDivisor) {
			currentDivisorSel++;
			currentDivisor = ResolutionChanger.ResDividerMax [currentDivisorSel];
			float divisor = float.Parse (currentDivisor);
			triedScreenWidth = (int)((float)origScreenWidth / divisor);
			triedScreenHeight = (int)((float)origScreenHeight  / divisor);
			Screen.SetResolution (triedScreenWidth, triedScreenHeight, true, 60);
			newScreenWidth = Screen.width;
			newScreenHeight = Screen.height;
		}
	}

	protected virtual void OnDestroy(){
		// Saves the level and fallback flags that Start loads and applies again on the next
		// launch.
		PlayerPrefs.SetInt ("QualityController-Mode", iQualityMode);
		PlayerPrefs.SetInt ("QualityController-Norm", disableNormalsDone ? 1 : 0);
		PlayerPrefs.SetInt ("QualityController-ShaderChanger", shaderChangerDone ? 1 : 0);
		Resources.UnloadUnusedAssets ();
	}

}
