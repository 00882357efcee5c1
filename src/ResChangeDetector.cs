/*
 * Rescales a UI canvas when the screen size changes. The CanvasScaler factor is set to the new
 * width divided by the width at start, so going from 1280 to 1920 pixels gives 1.5. Needs a Canvas
 * and a CanvasScaler on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResChangeDetector : MonoBehaviour
{
	int originalWidth;
	int originalHeight;
	
	int lastWidth;
	int lastHeight;

	Canvas canvas;
	CanvasScaler cscaler;
	
	void Start ()
	{
		lastWidth = originalWidth = Screen.width;
		lastHeight = originalHeight = Screen.height;

		canvas = GetComponent<Canvas>();
		cscaler = canvas.GetComponent<CanvasScaler>();
	}

	void Update()
	{
		if (Screen.width != lastWidth || Screen.height != lastHeight)
		{
			lastWidth = Screen.width;
			lastHeight = Screen.height;
			Vector3 scale;
			scale.x = (float)Screen.width / originalWidth;
			scale.y = (float)Screen.height / originalHeight;
			scale.z = 1;
			cscaler.scaleFactor = scale.x;
		}
	}
}
