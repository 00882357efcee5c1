/*
 * Adjusts the Unity quality level at runtime from measured frame rate and reports device and
 * performance data to analytics. Update counts rendered frames; every 60 FixedUpdate steps
 * FixedUpdate turns that count into an fps sample and keeps a ten-sample rolling average. A small
 * state machine in Update checks that average during play, lowers or raises the quality level, and
 * saves it to PlayerPrefs for the next launch. At the lowest level it instead swaps configured
 * materials across the level hierarchy. The material-swap methods share the materialName,
 * materialNameAlt and toMaterial fields, so these must be set before each recursive walk. Setting
 * resetting to true cancels a walk in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using SA.Pattern;
using UnityEngine.Analytics;


public class ReadOnlyAttribute : PropertyAttribute
{
    public ReadOnlyAttribute()
    {
    }
}

public class QualityController2 : MonoBehaviour 
{
	const string QualityTimesRunCountStr = "QualityTimesRunCount4";
	private bool initialised = false;

	private const int frameBase = 1;
	const string AnalyticSendStr = "snetAnalytics_QC2_4";
	const string NumFPSChecksRemaining = "numFPSChecksRemaining4";
	const string QualityControllerModeStr = "QualityController-Mode4";
	const string analyticsString = "MyPerformanceInfo_QC2_Release4";


	GameController gc;

	public MaterialChanger[] materialChanges;

	bool startRecordingFPS = false;
	float recordFor = 0f;
	/// <summary>
	/// Reset by FPSTestNow but never accumulated or read here.
	/// </summary>
	float accum = 0;          // FPS accumulated over the interval
	float frames = 0;         // Frames drawn over the interval

	/// <summary>
	/// Counts samples stored since the last reset, from 0 up to 9; it stays at 9 once the rolling
	/// average is live.
	/// </summary>
	int fpsTenCount;
	public bool fpsTenReady;
	int fpsFrameTick;

	/// <summary>
	/// Band edges for the ten-sample average: below 35 lowers quality and above 56 raises it.
	/// Values in between leave the level unchanged.
	/// </summary>
	float fpsTooLowChangeAt = 35f;
	float fpsHighChengeAt = 56f;

	[ReadOnly]
	public float fps = 60;

	[ReadOnly]
	public float fpsTen = 60;
	/// <summary>
	/// Ring of the last ten fps samples, shifted down one slot per new sample rather than indexed
	/// circularly.
	/// </summary>
	float[] fpsHistory = new float[10];

	/// <summary>
	/// Index passed to QualitySettings.SetQualityLevel and saved to PlayerPrefs. Update keeps it
	/// between 0 and 6.
	/// </summary>
	[ReadOnly]
	public int qualityLevel = 2;

	[SerializeField]
	private bool _firstRun = true;
	public bool firstRun {
		get {
			return _firstRun;
		}
		set {
			_firstRun = value;
		}
	}


	[System.Serializable]
	public class MaterialChanger
	{
		public Material materialToFind;
		public Material materialToChangeTo;

		public float frameRateLowerThan ;
		public bool active = true;

		public Platforms[] platformsExcluded;


	}


	public enum Platforms
	{
		AppleTV_tvOS,
		iPad,
		iPhone,
		iOS,
		MacOSX,
		Windows,
		Android,
		WebPlayer
	};


	string materialName;
	string materialNameAlt;
	Material toMaterial;


	void Awake () 
	{
		// The launch count is saved before anything else, so it counts this launch too;
		// DoShaderChanger compares it with 5.
		totalTimesRun = PlayerPrefs.GetInt (QualityTimesRunCountStr,0);
		totalTimesRun++;
		PlayerPrefs.SetInt (QualityTimesRunCountStr, totalTimesRun);

		sentAnalyticsOne = PlayerPrefs.GetInt (AnalyticSendStr, 0);

		fps = PlayerPrefs.GetFloat ("fps_QC2",60f);

		// Seeding with 60 keeps the history neutral until real samples replace it.
		for(int i=0; i<10; i++) fpsHistory[i] = 60;


		numFPSChecksRemaining = PlayerPrefs.GetInt(NumFPSChecksRemaining,5);
		numFPSChecksRemaining = 5;
  

		qualityLevel = -1;

		qualityLevel = PlayerPrefs.GetInt(QualityControllerModeStr, 2);
		QualitySettings.SetQualityLevel(qualityLevel);
		if (qualityLevel == -1)
		{
			qualityLevel = PlayerPrefs.GetInt(QualityControllerModeStr, 2);
			QualitySettings.SetQualityLevel(qualityLevel);
		}
  


		{

			// Device and screen facts are sent once per install, guarded by a PlayerPrefs flag
			// that is set before the events go out.
			AndroidGoogleAnalytics.Instance.StartTracking();
			int hasSentGA = PlayerPrefs.GetInt("haveSentInitGAnalyticsInfo", 0);
			//production appTracker on google play
			AndroidGoogleAnalytics.Instance.SetTrackerID("UA-XXXXXXXX-X");


			if(hasSentGA == 0)
			{
				PlayerPrefs.SetInt("haveSentInitGAnalyticsInfo", 1);

				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "ScreenPixels", (long)(Screen.width * Screen.height));
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "ScreenWidth", (long)(Screen.width));
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "ScreenHeight", (long)Screen.height);
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "GPUMemory",  (long)SystemInfo.graphicsMemorySize);
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "GPUShadows",  (long)(SystemInfo.supportsShadows?1:0));
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "GPU3Dtextures",  (long)(SystemInfo.supports3DTextures? 1:0));
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "CPUCount",  (long)SystemInfo.processorCount);
				AndroidGoogleAnalytics.Instance.SendEvent("GamePerformance", SystemInfo.deviceModel, "DeciceID",  (long)SystemInfo.graphicsDeviceID);
			}

		}
		initAll ();

		initialised = true;
	}

	/// <summary>
	/// Restarts sampling so ten fresh samples are needed before fpsTenReady is true again. After a
	/// quality change, this stops readings from the old level from causing another change.
	/// </summary>
	public void fpsTenReset()
	{
		fpsFrameTick = 0;
		frames = 0;
		fpsTenCount = 0;
		fpsTenReady = false;
	}

	void FixedUpdate()
	{
		if (!initialised)  return;

		fpsFrameTick++;
		// One sample covers the frames rendered during the last 60 fixed steps.
		if (fpsFrameTick == 60)
		{
			fps = frames / 1f;  

			fpsFrameTick = 0;
			frames = 0;

			// First nine samples only fill the history (slots 1..9, which the shift below moves down);
			// the average and fpsTenReady come from the tenth sample on.
			if (fpsTenCount < 9)
			{
				fpsHistory[fpsTenCount + 1] = fps;
				fpsTenCount++;
			}else{
				// Example: nine stored samples of 30 and a new one of 40 give (270 + 40) / 10 =
				// 31. The seeded slot 0 is dropped by the first shift.
				float sum = 0;
				for (int i=0; i<9; i++)
				{
					fpsHistory[i] = fpsHistory[i+1];
					sum += fpsHistory[i];
				}
				fpsHistory[9] = fps;
				fpsTen = (sum + fps) / 10f;

				fpsTenReady = true;
			}
		}
	}


	void initAll()
	{
		// Found by tag; Update keeps calling this until it succeeds and does nothing else
		// meanwhile.
		if( gc == null)  gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		frames = 0;  
	}
	[ReadOnly]
	public int totalTimesRun = 0;
	[ReadOnly]
	public int materialsChanged = 0;

	[ReadOnly]
	public int shaderChangerDone = 0;

	int sentAnalyticsOne;
	float timeInGame = 0;

	int fpsCheckState = 0;
	float fpsCheckTimer = 0;
	bool qualityChecksDone = false;
	float analyticsSendInTime = 0;
	bool doneAnalytics = false;
	public bool resetting = false;
	public bool shaderChengerRunning = false;

	void Update()
	{
		if (!initialised) 
			return;

		if (gc == null)
		{
			initAll ();
			return;
		}

		timeInGame += Time.deltaTime;

		// This per-frame count is what FixedUpdate turns into an fps sample.
		frames++;

		// A nonzero value means an analytics send is pending; the countdown runs even after
		// doneAnalytics stops the checks below.
		if (analyticsSendInTime != 0)
		{
			analyticsSendInTime -= Time.deltaTime;
			if (analyticsSendInTime < 0)
			{
				analyticsSendInTime = 0;
				DoAnalyticsSend();
			}
		}

		if (doneAnalytics)
			return;


		switch (fpsCheckState)
		{
		// A check starts only while checks remain, play is in game or tutorial, and the rolling
		// average is ready.
		case 0:
			if (numFPSChecksRemaining != 0)
			if (gc.GetState() == GameController.GameState.inGame || gc.GetState() == GameController.GameState.tutorial )
			{
				if( fpsTenReady)
				{
					fpsCheckState = 1;
					fpsCheckTimer = 2f;
				}
			}

			if (numFPSChecksRemaining == 0 && !doneAnalytics)
			{
				doneAnalytics = true;
				analyticsSendInTime = 2;
			}

			break;
		// The check waits 2 seconds before reading the average.
		case 1:
			fpsCheckTimer -= Time.deltaTime;
			if (fpsCheckTimer <= 0)
			{
				// Only the inGame state uses up a check; in the tutorial the machine drops back to
				// state 0 without one.
				if(gc.GetState() == GameController.GameState.inGame)
				{
				numFPSChecksRemaining--;
				PlayerPrefs.SetInt (NumFPSChecksRemaining, numFPSChecksRemaining);

				if (fpsTen < fpsTooLowChangeAt)
				{

                        // At level 0 there is no lower quality, so matching materials are swapped
                        // instead, judged by the latest single sample rather than the average.
                        if (qualityLevel == 0)
						{
							PlayerPrefs.SetInt ("needsShaderChange", 1);
							DoShaderChanger (fps);
						}
						if (qualityLevel > 0)
						{
							qualityLevel--;
							QualitySettings.SetQualityLevel(qualityLevel);
							PlayerPrefs.SetInt(QualityControllerModeStr, qualityLevel);
						}
						// Resetting forces ten fresh samples before the next check.
						fpsTenReset();
					fpsCheckState = 0;

				}else if (fpsTen > fpsHighChengeAt)
				{
                        fpsCheckState = 2;

				}else{
					// In the middle band nothing resets, so fpsTenReady stays true and another
					// check can begin on the next frame.
					fpsCheckState = 0;										
				}
				} else
					fpsCheckState = 0;
			}
			break;

		// This state waits until play is inGame, then raises quality one step. At level 6 it
		// returns to state 0 without a reset.
		case 2:
				if(gc.GetState() == GameController.GameState.inGame)
				{

					if (qualityLevel < 6)
					{
						qualityLevel++;
						QualitySettings.SetQualityLevel(qualityLevel);
						PlayerPrefs.SetInt(QualityControllerModeStr, qualityLevel);
						fpsTenReset();
					}
					fpsCheckState = 0;
				}
			break;
		}
	}

	void DoAnalyticsSend()
	{
		// sentAnalyticsOne is saved, so this report goes out only once per install. The average is
		// truncated to an int.
		if (sentAnalyticsOne < 1)
		{
			sentAnalyticsOne++;
			PlayerPrefs.SetInt(AnalyticSendStr,sentAnalyticsOne);

			string catArea = "GamePerformance";

			AndroidGoogleAnalytics.Instance.SendEvent(catArea, SystemInfo.deviceModel, "_fps",  (long)(int)(fpsTen), "screen", "main");
			AndroidGoogleAnalytics.Instance.SendEvent(catArea, SystemInfo.deviceModel, "_shaderChangerDone",   (long)(shaderChangerDone));
			AndroidGoogleAnalytics.Instance.SendEvent(catArea, SystemInfo.deviceModel, "_QualityLevel",   (long)(qualityLevel));
		}
	}


	int numFPSChecksRemaining  = 0;


		/// <summary>
		/// Sends one Unity Analytics custom event under a fixed event name, with the value passed
		/// as a string.
		/// </summary>
		public void SendAnalytics(string category, string action, string label, long value)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Cat", category);
			eventData.Add("action", action);
			eventData.Add("label", label);
			eventData.Add("value", (value.ToString()));

			Analytics.CustomEvent(analyticsString, eventData);
		}




	/// <summary>
	/// Zeroing frames also cuts short the sample FixedUpdate is building.
	/// </summary>
	public void FPSTestNow()
	{
		accum = 0;
		frames = 0;  

		recordFor = 3f;
		startRecordingFPS = true;
	}
	public void RunShaderChanger()
	{
		DoShaderChanger (fps);
	}


		/// <summary>
		/// Loads the replacement from Resources by toMatResource and returns early if nothing
		/// loads. It then walks go and all its descendants.
		/// </summary>
		public void ShaderChanger
		(
			GameObject go,
			string fromMat,
			string toMat,
			string toMatResource
		)
	{


		materialName = fromMat;
		materialNameAlt = fromMat + " (Instance)";
		toMaterial = (Material)Resources.Load(toMatResource);;
		if (toMaterial == null)
		{
			return;
		}


		DoShaderChanger (go, toMaterial);
	}


	public void DoShaderChanger(GameObject go, Material toMaterial)
	{
		if (gc == null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			if (gc == null) return;
		}
		
			MeshRenderer mr = go.GetComponent<MeshRenderer>(); 
			if (mr != null)
			{

				for (int i=0; i<mr.materials.Length; i++)
				{
					Material m = mr.materials[i];
					
					if (resetting) return;
					// Reading renderer.materials makes per-renderer copies named with an "
					// (Instance)" suffix, so both names must match.
					if(m.name == materialName || m.name == materialNameAlt)
					{

						// sharedMaterials returns a copy of the array, so the edited array must be
						// assigned back for the swap to take effect.
						Material[] CurrMats=mr.sharedMaterials ;
						//set the shared materials first, they are a child, and then insert this material
						CurrMats[i] = new Material(toMaterial);

						mr.sharedMaterials = CurrMats;
						shaderChangerDone = 1;
						materialsChanged++;
					}
				}

			}

		foreach (Transform child in go.transform)
			{
				DoShaderChanger(child.gameObject, toMaterial);
			}
		}

		/// <summary>
		/// Applies each active rule whose threshold is above systemFPS. For example,
		/// frameRateLowerThan 30 with systemFPS 24 swaps that rule's material. It then clears
		/// resetting, so a cancel affects only the run in progress.
		/// </summary>
		public void DoShaderChanger(float systemFPS)
	{
		if (resetting) 
			return;

		if (gc == null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		GameObject go = gc.GetLevelController().gameObject;

		materialsChanged = 0;

		shaderChengerRunning = true;

		foreach(MaterialChanger mc in materialChanges)
		{
			bool skip = false;

			if (!skip)
			{
				materialName = mc.materialToFind.name;
				materialNameAlt = mc.materialToFind.name + " (Instance)";

				toMaterial = mc.materialToChangeTo;

				if (mc.active && systemFPS < mc.frameRateLowerThan)
				{
					// Only children of the level controller's object are walked; the root's own
					// renderer is not checked.
					foreach (Transform child in go.transform)
					{
						DoShaderChanger(child);
						
						if (resetting) 
							break;
					}
				}
			}
			
			if (resetting)  break;
			
		}
		
		shaderChengerRunning = false;
		
		resetting = false;
		
		// If a swap happened during the first five launches, two more checks are allowed. Update's
		// case 0 then restarts checking even after the count had reached zero.
		if (materialsChanged > 0 && totalTimesRun < 5)
		{
			numFPSChecksRemaining = 2;
		}
	}

	/// <summary>
	/// Same match and swap as the GameObject overload, but uses the shared toMaterial field set by
	/// the caller.
	/// </summary>
	public void DoShaderChanger(Transform child)
	{
		MeshRenderer mr = null;
		if (child.gameObject != null)
		{
			mr = child.gameObject.GetComponent<MeshRenderer>(); 
		}
		// The implicit bool test also treats a destroyed renderer as absent.
		if (mr)
		{
			for (int i=0; i<mr.materials.Length; i++)
			{
				Material m  = mr.materials[i];
				
				if (resetting) 
					return;
				
				if(m.name == materialName || m.name == materialNameAlt)
				{
					//replace!
				      Material[] CurrMats=mr.sharedMaterials;
					//set the shared materials first , they are a child, and then insert this material
					CurrMats[i] = new Material( toMaterial);
					mr.sharedMaterials = CurrMats;
					shaderChangerDone = 1;
					materialsChanged++;
					
				}
			}
			
		}
		
		foreach (Transform child2 in child.transform)
		{
			DoShaderChanger(child2);
		}
		
	}
}
