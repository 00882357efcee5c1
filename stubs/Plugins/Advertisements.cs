// Stand-in for the engine's video advert service, UnityEngine.Advertisements (plain stand-in:
// after Initialize an advert is always ready, and Show reports it watched at once).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized;

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
			Debug.Log("Advertisement (stand-in): initialised for game " + gameId + (testMode ? " in test mode" : ""));
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized;
		}

		/// <summary>Logs the advert and calls the options' callback with Finished straight away.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement (stand-in): showing " + (placementId ?? "the default placement") + ", reported watched");
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
