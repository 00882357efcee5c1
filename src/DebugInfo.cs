/*
 * Every updateInterval seconds, shows the frame rate read from the persistent QualityController2,
 * colored red under 10, yellow under 30 and green otherwise. It periodically refreshes a line with
 * the resolution, quality level and shader-change flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfo : MonoBehaviour {
	
    public float updateInterval = 0.5f;
    float accum=0;
    int frames = 0;
    float timeleft;
    /// <summary>
    /// Counts intervals down to the resolution refresh: the first refresh is on the third interval,
    /// then one on every second interval.
    /// </summary>
    int updateScreenRes=3;
    public Text FPS,resolution;
    public Canvas canvas;
    QualityController2 qc;
    GameController gc;
    
    

	void Awake() 
    {
        timeleft = updateInterval;
        FPS.text = string.Empty;
        resolution.text = "W:" + Screen.width + " H:" + Screen.height;
        // Needs an object tagged Persistant with a child named QualityController carrying
        // QualityController2; otherwise Awake throws.
        GameObject persistant = GameObject.FindWithTag("Persistant").gameObject;
        qc = persistant.transform.FindChild("QualityController").gameObject.GetComponent<QualityController2>();
	}
    void Update()
    {
        timeleft -= Time.deltaTime;

        
        if (timeleft <= 0.0)
        {
            float fps = qc.fps;
            string format = System.String.Format("{0:F2} FPS",fps);
            FPS.text = format;
            if(fps < 10)
                FPS.color = Color.red;
            else if(fps < 30)
                FPS.color = Color.yellow;
            else
                FPS.color = Color.green;
                
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
            
            updateScreenRes--;
            if(updateScreenRes <= 0)
            {
                updateScreenRes = 2;
                resolution.text = "W:" + Screen.width + " H:" + Screen.height + " Quality:" + qc.qualityLevel + " Shader:" + qc.shaderChangerDone;
            }
           
        }
    }
}
