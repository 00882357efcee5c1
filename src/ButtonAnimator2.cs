/*
 * Drives a UI element's intro animation each frame, interpolating scale, move and rotate by
 * elapsed time over their own durations, with separate portrait targets and banner-ad end
 * positions. It plays start, timed and end sound clips and a camera shake through the
 * GameController. UpdateResizeScales can hide the mesh by orientation and pin the object to a
 * screen edge or corner seen through the GUI camera, optionally sliding it up from below. Update
 * re-runs it when the width changes or while edge locking is on. Once every channel reaches its
 * end and the timed clip has played, the intro stops, while swing rotation and orientation checks
 * keep running.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimator2 : MonoBehaviour
{
    [Header("Scale")]
    public bool Scale;
    public Vector3 scaleStartVector, scaleEndVector;
    /// <summary>
    /// Inspector scale vectors copied at the end of Awake. StartScaleAnimation multiplies these
    /// rather than the current vectors, so repeated calls don't compound.
    /// </summary>
    private Vector3 scaleStartVectorOrig, scaleEndVectorOrig;
    public bool ScaleValuesForPortrait;
    public Vector3 scaleStartVectorP, scaleEndVectorP;
    private Vector3 scaleStartVectorPOrig, scaleEndVectorPOrig;
    [Header("Rotate")]
    public bool Rotate;
    public Vector3 rotationStart, rotationEnd;
    
    [Header("Simple Move")]
    
    public bool Move;
    public Vector3 moveStartVector, moveEndVector;
    /// <summary>
    /// End position used instead of moveEndVector while the GameController's banner reports
    /// showing; moveEndVectorPBannerAds plays the same role in portrait.
    /// </summary>
    public Vector3 moveEndVectorBannerAds;
    public bool MoveValuesForPortrait;
    public Vector3 moveStartVectorP, moveEndVectorP;
    public Vector3 moveEndVectorPBannerAds;
    
	public AudioClip playClipOnAnimStart, playClipOnAnimEnd, playClipAtTime;
	
	public float scaleTime = 1.0f;
	public float rotateTime = 1.0f;
	public float moveTime = 1.0f;
	/// <summary>
	/// Set once the timed clip has played, or in Awake when there is no timed clip. The finish and
	/// camera-shake checks wait for it.
	/// </summary>
	private bool playedTimedClip;
	
	
	
	[Header("Audio Clips")]
	public float playStartClipCountdown = 0.1f;
	public float clipAnimStartVolume = 1.0f;
	public float clipAnimEndVolume = 1.0f;
	public float clipAtTimePlayTime = 0.5f;
	public float clipAtTimeVolume = 1.0f;
	
	[Header("CameraShake")]
	public bool playCameraOnAnimEnd;
	
    private bool bDidCameraShakeOnAnimEnd;
	/// <summary>
	/// Seconds since the intro began or since StartScaleAnimation reset it. It stops advancing once
	/// bFinishedAnimateIn is set.
	/// </summary>
	float totalTime = 0.0f;
	
	
	bool bFinishedAnimateIn = false;
	
	[Header("Swing Rotate")]
	public bool swingRotate;
	public float angleX = 20.0f;
	public float speedX = 0.5f;
	public float angleY = 30.0f;
	public float speedY = 0.5f;
	public float angleZ = 10.0f;
	public float speedZ = 0.5f;
	
	[Header("Score Text")]
	public TextScore textScore;
	[System.Serializable]
	public class TextScore
	{
		public Text text;
		public Text textShadow;
	}
	
	private bool hideButton;
	private CanvasRenderer canvasRend;
    
    private enum oris
    { landscape = 0, portrait=1};
    private oris currentOrientation;
    private GameController gc;
	
    [Header("Lock To Edge (Both or Portrait)")]
    public bool lockToEdge;
    public bool lockToLeft;
    public bool lockToTop;
    public bool lockToBottom;
    public bool lockToRight;
    public bool relativeToScreen;
    
    public float lockXOffset;
    public float lockYOffset;
    public bool useAdBannersOffset;
    public float lockYOffsetAds;
    
    private Camera cameraGUI;
    private float oldScreenWidth;
    private Vector3 leftEdge, rightEdge, topEdge, bottomEdge;
    
    public bool bPortraitOnly;
    public bool bLandscapeOnly;
    public bool animateInFromBottom;
    private float animateInFromBottomTime;
    /// <summary>
    /// Vertical world offset below the locked point. It moves toward 0 while shown and back to 1.7
    /// while bHide is set, at 0.5 per second, so a full slide in from 1.7 takes 3.4 seconds.
    /// </summary>
    private float animateInFromBottomOffs = 1.7f;
    
    [HideInInspector]
    public bool bHide;
    
	private void Awake()
	{
        // Needs an object tagged GameController that carries that component; otherwise Awake
        // throws here.
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        currentOrientation = oris.landscape;
		
		if(playClipAtTime == null)
		{
			playedTimedClip = true;
		}
		
		// Null when the object has no MeshRenderer, in which case UpdateResizeScales skips its
		// portrait-only and landscape-only visibility checks.
		renderer = GetComponent<MeshRenderer>();
		canvasRend = GetComponent<CanvasRenderer>();
		// Applies edge locking, orientation and a first animation step before the first rendered
		// frame. This also advances totalTime by one deltaTime.
		Update();
        UpdateResizeScales();
		if(playClipOnAnimStart != null)
		{
			// Preloads each assigned clip's audio data ahead of its first play.
			playClipOnAnimStart.LoadAudioData();
		}
		if(playClipOnAnimEnd != null)
		{
			playClipOnAnimEnd.LoadAudioData();
		}
		if(playClipAtTime != null)
		{
			playClipAtTime.LoadAudioData();
		}
        
       scaleStartVectorOrig = scaleStartVector;
       scaleEndVectorOrig = scaleEndVector;
       scaleStartVectorPOrig = scaleStartVectorP;
       scaleEndVectorPOrig = scaleEndVectorP;
	}
	
    MeshRenderer renderer;
    /// <summary>
    /// When the mesh doesn't match the current orientation it is hidden and positioning is skipped.
    /// Otherwise, with edge locking on and Move off, the object goes to the GUI camera's world
    /// point for the chosen edge or corner, plus offsets and the slide-in offset.
    /// </summary>
    void UpdateResizeScales()
    {
        if(bPortraitOnly && renderer!=null)
        {
            if(!gc.bPortrait)
            {
                renderer.enabled = false;
                return;
            }
            else
                 renderer.enabled = true;
        }
        else if(bLandscapeOnly && renderer!=null)
        {
            if(gc.bPortrait)
            {
                renderer.enabled = false;
                return;
            }
            else
                renderer.enabled = true;
        }
        
        // Recording the width lets Update skip this call when the width is unchanged and
        // lockToEdge is off.
        oldScreenWidth = Screen.width;
        if(!lockToEdge || Move)
            return;
            
        cameraGUI = gc.cameraGUI;
        
        if(cameraGUI==null)
        {
            // Leaving the stored width different from Screen.width makes Update retry on every
            // frame until the GUI camera exists.
            oldScreenWidth--;
            return;
        }
        
        //center
        Vector3 pointOnPlane = gc.gameObject.transform.position;
        
        // Cases run in order and a later match overwrites an earlier one; with no match the point
        // stays at the GameController's position. For example, top, left and right all set match
        // top-left, then top-right, and end at top right.
        if(lockToTop && lockToLeft) //top left
        {
            // For ScreenToWorldPoint, z is a distance from the camera, so each point lies 2 units
            // beyond the near clip plane.
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(0, Screen.height, cameraGUI.nearClipPlane + 2));
        }
        if(lockToTop && !lockToLeft && !lockToRight) //top middle
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3((Screen.width/2), Screen.height, cameraGUI.nearClipPlane + 2));
        }
        if(!lockToTop && !lockToBottom && lockToLeft && !lockToRight)   //left middle
        {
             pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(0, (Screen.height/2), cameraGUI.nearClipPlane + 2));
        }
        
        if(lockToTop && lockToRight)    //top right
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, cameraGUI.nearClipPlane + 2));
        }
        if(lockToBottom && lockToLeft)  //bottom left
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(0, 0, cameraGUI.nearClipPlane + 2));
        }
        if(!lockToTop && !lockToBottom && !lockToLeft && lockToRight)  //right middle
        {
             pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(Screen.width, (Screen.height/2), cameraGUI.nearClipPlane + 2));
        }
        if(lockToBottom && !lockToLeft && !lockToRight) //bottom middle
        {
             pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3((Screen.width/2), 0,cameraGUI.nearClipPlane + 2 ));
        }
        if(lockToBottom && lockToRight) //bottom right
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(Screen.width, 0, cameraGUI.nearClipPlane + 2));
        }
         
        pointOnPlane.x += lockXOffset;
        // The ads offset applies only while the score manager reports no-ads not unlocked.
        if(useAdBannersOffset && !gc.scoreManager.unlockedNoAds)
            pointOnPlane.y += lockYOffsetAds;
        else
            pointOnPlane.y += lockYOffset;
        
        if(animateInFromBottom)
        {
            if(bHide)
            {
                animateInFromBottomOffs += Time.deltaTime*0.5f;
                if(animateInFromBottomOffs > 1.7f)
                    animateInFromBottomOffs = 1.7f;
                    
                pointOnPlane.y -= animateInFromBottomOffs;
                
            }
            else
            {
                animateInFromBottomOffs -= Time.deltaTime*0.5f;
                
                if(animateInFromBottomOffs <=0)
                    animateInFromBottomOffs = 0;
                    
                pointOnPlane.y -= animateInFromBottomOffs;
            }
        }
        transform.position = pointOnPlane;
        
    }
    
	void Update()
	{
        // With lockToEdge on, this runs every frame, which the slide-in needs because its offset
        // advances inside UpdateResizeScales.
        if(oldScreenWidth != Screen.width || lockToEdge)
        {
            UpdateResizeScales();
        }
        
		if(swingRotate)
		{
			// Oscillates around rotationEnd with per-axis amplitude and speed, even after the
			// intro finishes. While Rotate is still running, its later eulerAngles assignment in
			// the same frame overrides this.
			transform.localEulerAngles = new Vector3( 
			rotationEnd.x + angleX * Mathf.Cos(speedX*(Time.time + 0.5f)), 
			rotationEnd.y + angleY * Mathf.Sin(speedY*(Time.time + 0.5f)), 
			rotationEnd.z + angleZ * Mathf.Cos(speedZ*(Time.time + 0.5f)));
		}
	
		// Scale is re-applied only on a flip between orientations, at the current progress, so a
		// finished intro takes the right end size after the device rotates. Flipping to portrait
		// re-applies only when ScaleValuesForPortrait is set.
		if(currentOrientation == oris.landscape)
        {
            if(Screen.height > Screen.width)
            {
                currentOrientation = oris.portrait;
                if(Scale && ScaleValuesForPortrait)
                    transform.localScale = Vector3.Lerp(scaleStartVectorP, scaleEndVectorP, Mathf.SmoothStep(0.0f,1.0f, totalTime/(scaleTime)));
            }
        }
        else //Currently is in portrait
        {
            if(Screen.height < Screen.width)
            {
                currentOrientation = oris.landscape;
                if(Scale)
                    transform.localScale = Vector3.Lerp(scaleStartVector, scaleEndVector, Mathf.SmoothStep(0.0f,1.0f, totalTime/(scaleTime)));
            }
        }
		
		// Everything below is the one-time intro.
		if(bFinishedAnimateIn)
			return;
		
		if(playStartClipCountdown != 0)
		{
			playStartClipCountdown -= Time.deltaTime;
			if(playStartClipCountdown <= 0 && playClipOnAnimStart != null)
			{
				playStartClipCountdown = 0;
				gc.PlayOneShot(playClipOnAnimStart, clipAnimStartVolume);
				
			}
		}
		
		
		totalTime += Time.deltaTime;
		
		// Disabled channels count as finished (1), so they never block the completion checks.
		float scaleFrac = 1.0f;
		float moveFrac = 1.0f;
		float rotateFrac = 1.0f;
		
        if(Scale)
        {
            // With scaleTime 0.5, at 0.25 s scaleFrac is 0.5 and SmoothStep gives 0.5. At 0.125 s
            // it is 0.25 and SmoothStep gives 0.15625. SmoothStep clamps, so the scale holds at
            // the end vector afterwards.
            scaleFrac = totalTime/scaleTime;
            if(ScaleValuesForPortrait && currentOrientation == oris.portrait )
            {
                transform.localScale = Vector3.Lerp(scaleStartVectorP, scaleEndVectorP, Mathf.SmoothStep(0.0f,1.0f, scaleFrac));
            }
            else
            {
               transform.localScale = Vector3.Lerp(scaleStartVector, scaleEndVector, Mathf.SmoothStep(0.0f,1.0f, scaleFrac));
            }
        }
        if(Move)
        {
            moveFrac = totalTime/moveTime;
            if(MoveValuesForPortrait && currentOrientation == oris.portrait)
            {
                if(gc.adMobBanner.showing)
                    transform.localPosition = Vector3.Lerp(moveStartVectorP, moveEndVectorPBannerAds, Mathf.SmoothStep(0.0f,1.0f, moveFrac));
                else    
                    transform.localPosition = Vector3.Lerp(moveStartVectorP, moveEndVectorP, Mathf.SmoothStep(0.0f,1.0f, moveFrac));
            }
            else
            {
                if(gc.adMobBanner.showing)
                    transform.localPosition = Vector3.Lerp(moveStartVector, moveEndVectorBannerAds, Mathf.SmoothStep(0.0f,1.0f, moveFrac));
                else
                    transform.localPosition = Vector3.Lerp(moveStartVector, moveEndVector, Mathf.SmoothStep(0.0f,1.0f, moveFrac));
            }
            // Clearing Move stops later frames from overriding localPosition, keeps moveFrac at 1,
            // and lets UpdateResizeScales apply edge locking.
            if(moveFrac >= 1.0f)
            {
                Move = false;
            }
        }
        if(Rotate)
        {
            rotateFrac = totalTime/rotateTime;
            // Linear and clamped at rotationEnd. It sets world angles, unlike the local angles set
            // by the swing.
            transform.eulerAngles = Vector3.Lerp(rotationStart, rotationEnd, rotateFrac);
        }
		
		if(playClipAtTime != null && !playedTimedClip)
		{
			if(totalTime > clipAtTimePlayTime)
			{
				gc.PlayOneShot(playClipAtTime, clipAtTimeVolume);
				playedTimedClip = true;
			}
		}
		
		if(playCameraOnAnimEnd)
		{
			// Fires at most once, after every channel is done and the timed clip has played.
			if(scaleFrac >= 1.0f && moveFrac >= 1.0f && rotateFrac >= 1.0f)
			{
                if(!bDidCameraShakeOnAnimEnd && playedTimedClip)
                {
                    bDidCameraShakeOnAnimEnd = true;
                    GUICameraShake.Instance.ShakeFixed(0, 0.8f, 0.3f, 10f);		// the GUI camera stays put; the death shake's duration, size and frequency
                }
			}
		}
		
		// The end clip plays once, when all three fractions reach 1 and the timed clip has played,
		// as the animation is marked finished.
		if(playClipOnAnimEnd != null)
		{
			if(scaleFrac >= 1.0f && moveFrac >= 1.0f && rotateFrac >= 1.0f)
			{
				if(playedTimedClip)
				{
					gc.PlayOneShot(playClipOnAnimEnd, clipAnimEndVolume);
					bFinishedAnimateIn= true;
				}
			}
		}
		else if(scaleFrac >= 1.0f && moveFrac >= 1.0f && rotateFrac >= 1.0f)
		{
		if(playedTimedClip)
				bFinishedAnimateIn = true;
		}

	}
	
	/// <summary>
	/// Writes the number to the label and its shadow, while 0 clears both and fades the button.
	/// textShadow is used without a null check, so it must be assigned whenever text is.
	/// </summary>
	public void SetAmount(int value)
	{
		if(textScore.text != null)
		{
			if(value == 0)
			{
				textScore.text.text = string.Empty;
				textScore.textShadow.text = string.Empty;
                
                Hide();
			}
			else
			{
				// Undoes a fade left by an earlier 0 before showing the new value.
				if(hideButton)
				{
					Show();	
				}
				
				textScore.text.text = string.Empty+value;
				textScore.textShadow.text = string.Empty+value;
			}
		}
	}
	
	/// <summary>
	/// Alpha 0.1 leaves the button faintly visible, and the object stays active.
	/// </summary>
	public void Hide()
	{
		hideButton = true;
		if(canvasRend != null)
		{
			Color col = canvasRend.GetColor();
			col.a = 0.1f;
			canvasRend.SetColor(col);
		}
	}
	
	public void Show()
	{
		hideButton = false;
		if(canvasRend != null)
		{
			Color col = canvasRend.GetColor();
			col.a = 1.0f;
			canvasRend.SetColor(col);
            // The object is activated only when a CanvasRenderer exists.
            this.gameObject.SetActive(true);
		}
	}
    
    /// <summary>
    /// Plays the scale animation again from its start. Its vectors are set only when scaleTime is 0;
    /// otherwise just the duration changes. Example: startScale 0.5 on an original (2,2,2) gives (1,1,1).
    /// </summary>
    public void StartScaleAnimation(float animTime, float startScale, float endScale = 1)
    {
        // Resetting these restarts every still-enabled channel and lets the end clip play again on
        // finishing. The timed clip, start clip and camera shake don't replay, since their own
        // flags or countdown stay spent.
        totalTime = 0.0f;
        bFinishedAnimateIn = false;
        if(scaleTime == 0)
        {
            scaleTime = animTime;
            scaleStartVector = scaleStartVectorOrig * startScale;
            scaleStartVectorP = scaleStartVectorPOrig * startScale;
            scaleEndVector = (scaleEndVectorOrig * endScale);
            scaleEndVectorP = scaleEndVectorPOrig * endScale;
            Scale = true;
        }
        else
        {
            scaleTime = animTime;
           return;
        }
    }
	
}
