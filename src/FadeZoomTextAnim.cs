/*
 * Fades a UI Text in, then zooms and fades it out, showing either a whole number or a string. Each
 * Go call resets the text to its stored scale and zero alpha and restarts a one-second timer.
 * While that timer runs, Update raises the alpha. After the timer runs out, Update grows the scale
 * and lowers the alpha until it reaches zero, then goes idle.
 */
using UnityEngine;

public class FadeZoomTextAnim : MonoBehaviour
{
	UnityEngine.UI.Text timeText;
	
	float scaleByX = 0.5f;
	float scaleByY = 0.5f;
	
	
	float fadeInSpeed = 1.3f;
	float fadeOutSpeed = 0.5f;
	
	/// <summary>
	/// Seconds left in the fade-in phase; Go sets it to 1, and Update counts it down and switches
	/// to zoom-out once it goes negative.
	/// </summary>
	float timer;
	float timeValue;
	bool bActive=false;
	

	Color textColor;
	/// <summary>
	/// Current alpha, kept between 0 and 1 and copied into textColor every active frame.
	/// </summary>
	float transparentFadeCol=0f;
	// The text's scale when it was handed over, which each Go starts from again.
	Vector3 textScale;
	
	void Awake()
	{
		
	}


	public void Init(float timeDisplayed, UnityEngine.UI.Text textToAnim, float byX=0.5f, float byY=0.5f, float inSpeed=1.3f, float outSpeed=0.9f)
	{
		if (timeText != textToAnim) textScale = textToAnim.transform.localScale;
		timeText = textToAnim;
		// Go runs before the scale and speed values below are stored, but Update reads them only
		// on later frames, so the new values are in place before they are used.
		Go(timeDisplayed);

		scaleByX = byX;
		scaleByY = byY;
		
		fadeInSpeed = inSpeed;
		fadeOutSpeed = outSpeed;
	}
	
	public void Init(string textString, UnityEngine.UI.Text textToAnim, float byX=0.5f, float byY=0.5f, float inSpeed=1.3f, float outSpeed=0.9f)
	{
		if (timeText != textToAnim) textScale = textToAnim.transform.localScale;
		timeText = textToAnim;
		Go(textString);
		
		scaleByX = byX;
		scaleByY = byY;
		
		fadeInSpeed = inSpeed;
		fadeOutSpeed = outSpeed;
	}
	
	
		/// <summary>
		/// Last string written to the Text; Go(string) compares against it to skip rewriting the
		/// same text.
		/// </summary>
		string stringLast = string.Empty;
	void Update ()
	{
		if(bActive)
		{
			timer-=Time.deltaTime;
			
			if(timer>=0)
			{
				// With fadeInSpeed 1.3 the alpha reaches 1 after about 0.77 s, within the
				// one-second timer.
				transparentFadeCol += Time.deltaTime*fadeInSpeed;
				if(transparentFadeCol>1)
				{
					transparentFadeCol=1;
				}
				
				
			}
			else
			{
					timeText.transform.localScale += new Vector3(scaleByX*Time.deltaTime, scaleByY*Time.deltaTime,0f);
				
				// With fadeOutSpeed 0.9 the alpha falls from 1 to 0 in about 1.1 s. The scale
				// keeps growing by scaleBy units per second over that time.
				transparentFadeCol -= Time.deltaTime*fadeOutSpeed;
				if(transparentFadeCol<0)
				{
					transparentFadeCol=0;
					bActive=false;
				}
			}
			
			textColor.a = transparentFadeCol;
			timeText.color = textColor;
			
		}	
	}
	
	public void Go(float number)
	{
		timeValue = number;
		timer = 1;

		
		
		textColor = new Color(1f,1f,1f,0f);
		transparentFadeCol = 0f;
		
		
		textColor.a = transparentFadeCol;
		timeText.color = textColor;
		timeText.transform.localScale = textScale;
		// Only the integer part is shown: 2.7 becomes "2".
		stringLast = string.Empty+(int)timeValue;
		timeText.text = stringLast;

		bActive = true;
	}
	
	public void Go(string text)
	{
		timer = 1;
		
		
		
		textColor = new Color(1f,1f,1f,0f);
		transparentFadeCol = 0f;
		
		
		textColor.a = transparentFadeCol;
		timeText.color = textColor;
		timeText.transform.localScale = textScale;
       

		if(stringLast != text)
		{
			timeText.text = text;
		}
		stringLast = text;

		bActive = true;
	}
	
}
