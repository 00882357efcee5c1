using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
    private Text text;
	
	void Start()
	{
		// Without a Text component the script disables itself, so Update never runs with a null
		// text.
		if( !GetComponent<Text>() )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUI->Text component! (Unity 4.6 and above)");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
        text = GetComponent<Text>();
	}
	
	void Update()
	{
		// A paused frame (timeScale 0 gives a deltaTime of 0) is ignored.
		if (Time.deltaTime == 0) return;
		timeleft -= Time.deltaTime;
		// Adds instantaneous FPS scaled by timeScale, so slow motion lowers the reading.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			var fps = accum/frames;
			// Averages per-frame rates rather than frames over time; e.g. 30 frames summing 1800
			// show "60.00 FPS".
			string format = System.String.Format("{0:F2} FPS",fps);
            text.text = format;
			
			// Below 10 shows red, 10 up to 30 yellow, 30 and above green.
			if(fps < 10)
				text.color = Color.red;
			else 
				if(fps < 30)
					text.color = Color.yellow;
				else
					text.color = Color.green;
			// Each interval restarts from zero so readings never mix intervals.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
