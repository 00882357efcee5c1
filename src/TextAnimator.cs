using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// Text animator. "Countdown" function to animate fade in and out of text surrounding a central text element. 
/// </summary>
public class TextAnimator : MonoBehaviour
{
    GameController gc;
    public Font myFont;

    //TimeCountOut
    public float startValue;
    /// <summary>
    /// Template text whose font, size, alignment and transform are copied onto each countdown item
    /// it creates.
    /// </summary>
    public UnityEngine.UI.Text textObject;
	int timeCount;

	float countdownSecond;

	Color textColor;
    UnityEngine.UI.Text textActive;

    AudioSource audioSource;

	public float scaleByX=3f;
	public float scaleByY=0.75f;

	public float fadeInSpeed=1.8f;
	public float fadeOutSpeed=1.8f;

	/// <summary>
	/// Starts as true, so nothing counts down until SetCounterTime or SetMessages calls Init.
	/// </summary>
	bool bFinishedCountdown=true;
	

    //Audioclips
    public AudioClip secondTickClip;
    public AudioClip goClip;

    // Play Tick Sound
    public float pitchGo = 1;
    public float pitchTick;
	public float pitchTickStartValue=1;

	//Used to set to influence initial time value or set specific messages code:(SetMessages)
	public int numberOfMessages=3;
	bool bMessagesSet;
	string[] messageStrings;
	int messageNumber;

	//Whether to show countdown at all
	bool bSet;
	int messageStringsError;

	Material fontMaterial;

	//Callback for synching beeps 
	public delegate void TextAnimatorTick(float fTime);
	/// <summary>
	/// Raised once per step with the number of steps still left, 0 on the final "Go" step, so beeps
	/// can be kept in time.
	/// </summary>
	public event TextAnimatorTick OnTextAnimatorTick;

	public bool destroyWhenFinished;

	/// <summary>
	/// Each step creates its own material; they are kept here so OnDestroy can destroy them.
	/// </summary>
	List<Material> madeMaterials = new List<Material> ();
	void Awake()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		if(myFont==null)
		{
			myFont = (Font)Resources.Load("snakyFont",typeof(Font));
		}

		// With no call to SetCounterTime, the numbers shown count down from numberOfMessages.
		timeCount = numberOfMessages;
		countdownSecond = 0;

		if(!textObject)
		{
			// Find Child
			textObject = transform.Find("TimerText").GetComponent<UnityEngine.UI.Text>();
		}

		if (secondTickClip == null) {
						secondTickClip = (AudioClip)Resources.Load ("Audio/SnakeStartTimerChirp", typeof(AudioClip));
						// The go clip is only loaded when the tick clip is missing, so assigning
						// just the tick clip leaves goClip as set in the Inspector.
						goClip = (AudioClip)Resources.Load ("Audio/snakeGoGoGo", typeof(AudioClip));
						
				}
		
		if(textObject)
		{
		    textColor = textObject.color;
		    textColor.a = 0f;
		    textObject.color = textColor;
		}

		audioSource = GetComponent<AudioSource>();
	}

	void Init()
	{
		
	    if(textObject)
	    {
	        textColor = textObject.color;
	        textColor.a = 0f;
	        textObject.color = textColor;
	    }

	    countdownSecond = 0;
		// bSet turns Update on; Disable clears it again.
		bFinishedCountdown = false;
		
		messageNumber = 0;
		pitchTick = pitchTickStartValue;
		bSet=true;
	}
    public void SetCounterTime(float fCounterTime)
    {
	    // The time is cut to an int, which is the first number shown and the number of steps
	    // before "Go", so a countdown set again after one has finished ends again.
	    numberOfMessages = timeCount = (int)fCounterTime;
	    
	    Init();

    }

	/// <summary>
	/// Unlike SetMessages this doesn't call Init, so the messages only play once SetCounterTime or
	/// SetMessages starts the countdown.
	/// </summary>
	public void InitText(params string[] values)
	{
		bMessagesSet = true;
		messageStrings = values;
		
		numberOfMessages = values.Length;
		timeCount = numberOfMessages;

	}

    public void SetMessages(params string[] values)
    {
	    bMessagesSet = true;
	    messageStrings = values;
  
	    numberOfMessages = values.Length;
	    timeCount = numberOfMessages;
	    
	    Init();
    }

    // Update is called once per frame
    void Update ()
	{
		if(bSet==false)
		return;
		
		
		if(!bFinishedCountdown)
		{
			
			//Count down second delay at start
			
			countdownSecond -= Time.deltaTime;
		
			if(countdownSecond<=0)
			{
			    
				// Adding 1 rather than setting it keeps the time left over from a long frame, so
				// steps stay one second apart on average. The first step fires right away because
				// the delay starts at 0.
				countdownSecond++;

				// Are we on "Go" yet baby?
				if (numberOfMessages == 0)
				{
					// The "Go" step only comes after numberOfMessages earlier steps have counted
					// it down to 0.
					bFinishedCountdown = true;
                    if (destroyWhenFinished)
                    {
                        Destroy(gameObject, 3);
                    }
                    // Do Go audio if exists
                    if (goClip != null)
                    {
                        audioSource.pitch = pitchGo;
                        audioSource.PlayOneShot(goClip, gc.soundVol);
                    }
                }
				else
				{
                    
                    // Do Tick audio if exists
                    if (secondTickClip != null)
                    {
                        audioSource.pitch = pitchTick;
                        // Each tick plays 0.1 higher than the one before, e.g. 1.0, 1.1, 1.2 for
                        // three ticks.
                        pitchTick += 0.1f;
                        audioSource.PlayOneShot(secondTickClip, gc.soundVol);
                    }

                    //Add SCript
                    FadeZoomTextAnim fzText = new GameObject().AddComponent<FadeZoomTextAnim>();

                    //Addobject
                    GameObject fzObject = fzText.gameObject;
                    fzObject.name = "fzText";

                    // Attach fzObject to our main Gameobject (this) as a child.
                    fzObject.transform.parent = gameObject.transform;

                    // add the rect transform for it to work inside a canvas correctly!
                    fzObject.AddComponent<RectTransform>();
                    fzObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 3f);
                    fzObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 3f);


                    // We want our new GO to end up being a child of "this" gameobject instead now. 
                    fzObject.transform.SetParent(transform, false);
                    textActive = fzObject.AddComponent<UnityEngine.UI.Text>();


                    //Position it EXACTLY like our text component in the Inspector.
                    textActive.transform.SetParent(fzObject.transform,false);
                    textActive.transform.localPosition = textObject.transform.localPosition;
                    textActive.transform.localScale = textObject.transform.localScale;
                    textActive.transform.localRotation = textObject.transform.localRotation;

                    // Set font to be correct
                    textActive.font = textObject.font;
                    textActive.fontStyle = textObject.fontStyle;
                    textActive.fontSize = textObject.fontSize;
                    textActive.rectTransform.sizeDelta = textObject.rectTransform.sizeDelta;
                    textActive.alignment = textObject.alignment;

                    // Set materials
                    fontMaterial = new Material(myFont.material);
					
					madeMaterials.Add(fontMaterial);
					
				textActive.material = fontMaterial;
                    textActive.material.color = Color.white;

	
	                if (bMessagesSet)
	                {
						// If there are more steps than messages, the extra steps are only counted
						// and show nothing.
						if (messageNumber < messageStrings.Length)
	                    {
	                       
	                        fzText.Init(messageStrings[messageNumber++], textActive, scaleByX, scaleByY, fadeInSpeed, fadeOutSpeed);                   }
	                    else
	                    {
							messageStringsError++;
					    }
				    }
	                else
	                {
	               
	                    // Shows the current count and then lowers it, e.g. 3, 2, 1.
	                    fzText.Init(timeCount--, textActive, scaleByX, scaleByY, fadeInSpeed, fadeOutSpeed);
                    }

                    fzText.transform.SetParent(fzObject.transform,false);
				}

				// Invoke callbacks
				if (OnTextAnimatorTick != null)
					OnTextAnimatorTick(numberOfMessages);

                // Lowered after the callback, so listeners get the count from before this step.
                numberOfMessages--;
			}
		}
	}

	public void Disable()
	{
		bSet=false;
	}

	protected virtual void OnDestroy ()
	{
		// Frees every material the steps created, which the objects using them don't do
		// themselves.
		foreach(Material mat in madeMaterials)
		{
			Destroy(mat);
		}
	}
}
