// Stand-ins for the Android native plug-in's device pop-up, Google Analytics and Google +1 button
// (plain stand-ins: each call is written to the log; the +1 button only keeps a shown flag).
using System;
using UnityEngine;

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Debug.Log("AndroidMessage (stand-in): " + title + " " + message);
	}
}

public class AndroidGoogleAnalytics : SA.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking()
	{
		Debug.Log("AndroidGoogleAnalytics (stand-in): start tracking");
	}

	public void SetTrackerID(string trackerId)
	{
		Debug.Log("AndroidGoogleAnalytics (stand-in): tracker " + trackerId);
	}

	public void SendView(string screenName)
	{
		Debug.Log("AndroidGoogleAnalytics (stand-in): view " + screenName);
	}

	public void SendEvent(string category, string action, string label, long value)
	{
		Debug.Log("AndroidGoogleAnalytics (stand-in): event " + category + " / " + action + " / " + label + " = " + value);
	}

	public void SendEvent(string category, string action, string label, long value, string key, string keyValue)
	{
		Debug.Log("AndroidGoogleAnalytics (stand-in): event " + category + " / " + action + " / " + label + " = " + value + " (" + key + ": " + keyValue + ")");
	}
}

public enum AN_PlusBtnSize { SIZE_STANDARD }

public enum AN_PlusBtnAnnotation { ANNOTATION_BUBBLE }

/// <summary>The +1 button: shown once made, hidden by Hide; never clicked here.</summary>
public class AN_PlusButton
{
	readonly string url;
	bool shown;

#pragma warning disable 67	// raised by a tap on the device's button, which never happens here
	public event Action ButtonClicked;
#pragma warning restore 67

	public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
	{
		this.url = url;
		shown = true;
		Debug.Log("AN_PlusButton (stand-in): shown for " + url);
	}

	public bool IsShowed { get { return shown; } }

	public void SetGravity(TextAnchor gravity)
	{
		Debug.Log("AN_PlusButton (stand-in): placed at " + gravity);
	}

	public void Hide()
	{
		if (shown)
			Debug.Log("AN_PlusButton (stand-in): hidden for " + url);
		shown = false;
	}
}
