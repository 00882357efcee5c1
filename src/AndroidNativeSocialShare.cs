using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Shares a picture and texts through the device's share sheet: a capture of the screen, or an
/// image of the game's own. It sits on the GameController object.
/// </summary>
public class AndroidNativeSocialShare : MonoBehaviour {

	private const string shareFileName = "ShareImage.png";

	public void ShareScreenShot (string title, string message) {
		StartCoroutine(ShareScreenShotCR(title, message));
	}

	public void ShareImage (string title, string message, Texture2D image) {
		ShareSheet.Share(title, message, SavePNG(image));
	}

	IEnumerator ShareScreenShotCR (string title, string message) {
		// The screen can only be read once the frame has been drawn.
		yield return new WaitForEndOfFrame();

		Texture2D screenShot = ScreenCapture.CaptureScreenshotAsTexture();
		string imagePath = SavePNG(screenShot);
		Destroy(screenShot);

		ShareSheet.Share(title, message, imagePath);
	}

	/// <summary>
	/// Writes the image as a PNG file where the share sheet can read it, and returns its path. Each
	/// share overwrites the last one's file.
	/// </summary>
	string SavePNG (Texture2D image) {
		string imagePath = Path.Combine(Application.persistentDataPath, shareFileName);
		File.WriteAllBytes(imagePath, image.EncodeToPNG());
		return imagePath;
	}
}
