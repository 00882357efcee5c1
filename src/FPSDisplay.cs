using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Averages the instantaneous frame rate over updateInterval and colours it red below 10, yellow
/// below 30.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    
    private Text text;
    	
    void Start()
    {
        if( !GetComponent<Text>() )
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
        text = GetComponent<Text>();
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Dividing by timeScale's inverse keeps readings scaled, so a paused game (timeScale 0)
        // reads 0.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            string format = System.String.Format("{0:F2} FPS",fps);
            
            text.text = format;
            
            if(fps < 10)
                text.color = Color.red;
            else if(fps < 30)
                text.color = Color.yellow;
            else
                text.color = Color.green;
                
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
