// Stand-in for the device's share sheet: it only logs what it is handed.
using UnityEngine;

public static class ShareSheet
{
	public static void Share(string title, string message, string imagePath)
	{
		Debug.Log("ShareSheet.Share title=\"" + title + "\" message=\"" + message + "\" image=" + imagePath);
	}
}
