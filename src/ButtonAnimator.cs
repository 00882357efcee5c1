/*
 * Animates a button, either a UI element or a mesh, through an entrance effect chosen by
 * animTypeIn. The entrance can zoom, pop, fade, fall, spin or slide, or combine several of these.
 * Afterwards the button can rotate or swing, shrink briefly when pressed, hide and show, rescale
 * for portrait or landscape, and stick to screen edges. Awake caches components, applies the up
 * colours and calls init, which sets one flag per effect and the starting scale, alpha and angle.
 * Update advances zoom, pop, slide and spin and applies opacity, while FixedUpdate steps fade
 * opacity and fall size. All scale writes share fSizeAnimIn multiplied by originalScale and
 * scaler, so entrance, hide/show and orientation changes agree.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;



public class ButtonAnimator : MonoBehaviour
{
    /// <summary>
    /// Read only by init, which this class calls from Awake, so changing it later does not replay
    /// an entrance.
    /// </summary>
    public ButtonAnims animTypeIn = ButtonAnims.FadeZoom;
 
    /// <summary>
    /// Per-FixedUpdate increments derived in init from 60 steps per second; fadeDuration 0.5 gives
    /// 1/30 per step, so opacity reaches 1 after 30 steps.
    /// </summary>
    private float fadeSpeed;
    private float fallSpeed;
    public float fadeDuration = 0.5f;
    public float popZoomSpeed = 1.5f;
    public float fallDuration = 1.5f;
    /// <summary>
    /// Multiplier of the original scale at which Fall effects begin; FixedUpdate shrinks it toward
    /// 1.
    /// </summary>
    public float fallStartSize = 2f;


    public AudioClip hoverClip;
    public AudioClip clickedClip;

    public ButtonHoverAnims animTypeHover = ButtonHoverAnims.Glow;
    public ButtonClickedAnims animTypeClicked = ButtonClickedAnims.Depress;

    /// <summary>
    /// While nonzero, FixedUpdate does nothing and Update counts it down from the second frame on,
    /// so the entrance waits. The first frame still applies the starting pose.
    /// </summary>
    public float delayStartSeconds;

    public Color buttonUpColor = new Color(0, 0, 0);
    public Color buttonUpEmissionColor = new Color(1, 1, 1);
    Color buttonCurrentColor; //Set to either buttonUpColor,buttonDownColor,buttonHighlightColor
    /// <summary>
    /// Emission colour of the current state, reused by the per-frame fade in Update.
    /// </summary>
    Color emisionCurrentColor;
    public Color buttonHighlightColor = new Color(1, 1, 1);
    public Color buttonHighlightEmissionColor = new Color32(255, 255, 255, 255);
    public Color buttonDownColor = new Color(0, 0, 0);
    public Color buttonDownEmissionColor = new Color32(100, 210, 255, 255);


    /// <summary>
    /// Shared scale multiplier: entrance, hide/show and orientation code all write localScale as
    /// fSizeAnimIn times originalScale times scaler.
    /// </summary>
    float fSizeAnimIn = 1.0f;
    /// <summary>
    /// Alpha from 0 to 1, applied during fades through FadeCol and SetButtonColour; the state
    /// setters force it back to 1.
    /// </summary>
    float fFadeInOpacity = 1.0f;
    /// <summary>
    /// X-axis angle that counts down from 90 to 0 during a spin entrance.
    /// </summary>
    float fSpinDegrees;

    Color buttonFadeInColor; //Set to buttonUpColor in awake

    /// <summary>
    /// True only during the first Update; the growth and spin steps skip that frame so the starting
    /// pose is shown once.
    /// </summary>
    bool firstUpdate = true;

    Button button;
    Image image;
    Text text;
    Renderer rend;

    // Orientation


    
    public bool enableResizingAndPosition;
    /// <summary>
    /// Gates both SetOrientation methods; while false, currentOrientation stays none and scaler
    /// keeps its value.
    /// </summary>
    public bool enablePortratLandscapeScaling;
    public bool enablePortratLandscapePositions;
    public float scalePortrait = 1.0f;
    public float scaleLandscape = 1.3f;
    public Vector3 positionPortrait = new Vector3(1f, 1f, 1f);
    public Vector3 positionLandscape = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Base scale for the entrance and hide/show code; captured in Awake and replaced by Hide when
    /// the button is at full size.
    /// </summary>
    private Vector3 originalScale;
    /// <summary>
    /// none is used until the first successful SetOrientation call.
    /// </summary>
    enum oris
    {
        none,
        landscape,
        portrait,
    }
 


    //Resize and stick functions

    public bool resizeWithDPI;
    /// <summary>
    /// Setting any stick flag makes Awake also set enableResizingAndPosition.
    /// </summary>
    public bool stickToLeft;
    public bool stickToRight;
    public bool stickToTop;
    public bool stickToBottom;
    public float minimumScale = 1f;
    public float minimumRes = 1f;
    public float maximumScale = 2f;
    public float maximumRes = 1f;
    public float DPIRatio = 1.1f;
    /// <summary>
    /// Paddings are in world units, measured inward from the camera's viewport edges in
    /// UpdatePosition.
    /// </summary>
    public int paddingLeft = 10;
    public int paddingRight = 10;
    public int paddingTop = 10;
    public int paddingBottom = 10;
    /// <summary>
    /// Orientation multiplier, set to scaleLandscape or scalePortrait by the SetOrientation
    /// methods.
    /// </summary>
    public float scaler = 1.0f;
    /// <summary>
    /// One-shot offsets: UpdatePosition adds them and then clears them.
    /// </summary>
    private float OffsetX;
    private float OffsetY;
    /// <summary>
    /// Found by tag in Awake; UpdatePosition maps viewport corners to world space through it.
    /// </summary>
    private Camera cameraGUI;

    /// <summary>
    /// Slide path: the button starts 36 world units left of its placed position and moves back to
    /// it.
    /// </summary>
    Vector3 origPosition;
    Vector3 offScreenPosition;
    Vector3 currentPosition;
    float localTime;

    /// <summary>
    /// Acts only after the entrance has finished and while no press timer runs. It scales
    /// origLocalScale rather than originalScale, so 0.8 gives 80 percent of the scale captured at
    /// press time.
    /// </summary>
    public void SetScaleRatio(float val)
    {
        if (bFinishedAnimateIn == true && downTimer == 0)
        {
            scaleRatio = val;
            transform.localScale = new Vector3((origLocalScale.x * scaleRatio), (origLocalScale.y * scaleRatio), (origLocalScale.z * scaleRatio));
        }
    }

    /// <summary>
    /// Label pair for SetAmount; when text is null, SetAmount shows the number as a sprite instead.
    /// </summary>
    [System.Serializable]
    public class TextScore
    {
        public Text text;       //Text to hold the amount: can be null
        public Text textShadow; //Dropshadow for it
    }

    /// <summary>
    /// Seconds left in the pressed state; 0 means not pressed.
    /// </summary>
    float downTimer = 0;

    public TextScore textScore;

    /// <summary>
    /// hideButtonAction stays true while a hide or show scale animation runs; hideButton picks
    /// shrinking (true) or growing (false).
    /// </summary>
    bool hideButtonAction = false;
    bool hideButton = false;
    [HideInInspector]
    public float scaleRatio = 1.0f;
    /// <summary>
    /// Used by Show to restore full alpha.
    /// </summary>
    CanvasRenderer canvasRend;

    oris currentOrientation = oris.none;

    /// <summary>
    /// Order matters: both base scales are captured before init shrinks or enlarges the transform
    /// for zoom or fall.
    /// </summary>
    void Awake()
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();
        text = GetComponent<Text>();

        rend = GetComponent<Renderer>();

        origLocalScale = transform.localScale;

        //Set button colours
        buttonFadeInColor = buttonUpColor;
        emisionCurrentColor = buttonUpEmissionColor;

        SetButtonColour(buttonFadeInColor, emisionCurrentColor);
        // The alpha is zeroed only after the opaque colour is applied, so the renderer stays
        // opaque until init's fade branch sets alpha to 0.
        buttonFadeInColor.a = 0;
        SetButtonStateUp();//Set buttonCurrentColor to buttonUpColor

        // Needs an object tagged GUICamera that carries a Camera component.
        cameraGUI = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
        originalScale = transform.localScale;

        // init runs before SetOrientationLandscape, which then multiplies the already shrunken or
        // enlarged fSizeAnimIn by the landscape scaler.
        init();

        localTime = 0;

        if (button)
        {

            button.onClick.AddListener(() => { Clicked(); });
        }

        if (resizeWithDPI || stickToLeft || stickToRight || stickToTop || stickToBottom)
        {
            enableResizingAndPosition = true;
        }

        canvasRend = GetComponent<CanvasRenderer>();

        // Starts as landscape when scaling is enabled; Update switches to portrait on the first
        // frame if the screen is taller than it is wide.
        SetOrientationLandscape();

        meshRenderer = transform.GetComponent<MeshRenderer>();

    }


    //Animate in types
    bool bFinishedAnimateIn = false;
    bool bZoomIn = false;
    bool bFadeIn = false;
    bool bFallIn = false;
    bool bSpinIn = false;
    bool bPopIn = false;
    bool bSlideIn = false;

    /// <summary>
    /// Pop stages: 0 grows to 1.2, 1 shrinks back to 1.0, 2 ends zoom and pop.
    /// </summary>
    int popState = 0;

    [Header("Post Animate In ---")]

    [Header("Rotate")]
    public bool Rotate;
    /// <summary>
    /// Endpoints of the Rotate lerp; rotationEnd is also the centre of the swing.
    /// </summary>
    public Vector3 rotationStart;
    public Vector3 rotationEnd;

    [Header("Swing Rotate")]
    public bool swingRotate;
    /// <summary>
    /// Seconds for the Rotate lerp; Vector3.Lerp clamps its factor at 1, so the rotation then holds
    /// rotationEnd.
    /// </summary>
    public float rotateTime = 1;
    /// <summary>
    /// Amplitudes in degrees; speeds are the angular rates fed into the sine and cosine terms.
    /// </summary>
    public float angleX = 20;
    public float speedX = 0.5f;
    public float angleY = 30;
    public float speedY = 0.5f;
    public float angleZ = 10;
    public float speedZ = 0.5f;

    /// <summary>
    /// Extra swing offsets set through SetButtonRotate.
    /// </summary>
    private float rangleX;
    private float rangleY;
    private float rangleZ;


    [Header("Button Scale Animation")]
    private Vector3 origLocalScale; 


    [Header("Number Display (Child Sprite)")]
    public bool showZero;
    public bool showOne;
    /// <summary>
    /// Upper cap on the number used as the sprite suffix.
    /// </summary>
    public int maxRenderNumberImage = 6;
    private int numberCurrentValue = 0;
    private string buttonSpriteName;
    MeshRenderer meshRenderer;
    GameController gc;

    /// <summary>
    /// Sets the prefix that SetNumberValue joins to the number; a null prefix concatenates as
    /// empty, leaving only the digit.
    /// </summary>
    public void SetSpriteName(string name)
    {
        buttonSpriteName = name;

    }
    private List<Material> madeMaterials = new List<Material>();

    /// <summary>
    /// Clamps the value and joins it to the prefix, so with a cap of 6 the value 9 gives prefix
    /// plus "6". It reactivates the object and asks a GameController, found by tag once and cached,
    /// to swap the sprite.
    /// </summary>
    void SetNumberValue(int val)
    {
        if(meshRenderer==null)
            meshRenderer = transform.GetComponent<MeshRenderer>();


        if (val > maxRenderNumberImage)
            val = maxRenderNumberImage;

        transform.gameObject.SetActive(true);

        var imageset = buttonSpriteName + val;

        if (gc == null)
            gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        gc.ChangeImageSprite(gameObject, imageset);


    }

    /// <summary>
    /// Returns a copy of the colour with its alpha replaced by the current fade opacity.
    /// </summary>
    Color FadeCol(Color vcol)
    {
        Color col = vcol;
        col.a = fFadeInOpacity;
        return col;
    }

    /// <summary>
    /// Resets progress, turns animTypeIn into effect flags (combined types set several), then sets
    /// the starting pose for each active effect. None marks the entrance finished at once.
    /// </summary>
    void init()
    {
        popState = 0;
        fSizeAnimIn = 1.0f;
        fFadeInOpacity = 1.0f;
        fSpinDegrees = 0.0f;

        switch (animTypeIn)
        {

            case ButtonAnims.None:
           
                bFinishedAnimateIn = true;
             
                break;

            case ButtonAnims.SlideIn:
                origPosition = transform.position;
                offScreenPosition = origPosition;
                // Update moves x by Time.deltaTime, so the 36-unit slide takes about 36 seconds.
                offScreenPosition.x -= 36;
                currentPosition = offScreenPosition;
                bSlideIn = true;
                break;
            case ButtonAnims.Zoom:

                bZoomIn = true;
            
                break;

            case ButtonAnims.ZoomPop:
                bZoomIn = true;
                bPopIn = true;

                break;

            case ButtonAnims.Fade:
              
                bFadeIn = true;

                break;

            case ButtonAnims.FadeZoom:

                bFadeIn = true;
                bZoomIn = true;

                break;


            case ButtonAnims.FadeZoomPop:

                bFadeIn = true;
                bZoomIn = true;
                bPopIn = true;

                break;


            case ButtonAnims.Spin:

                bSpinIn = true;

                break;

            case ButtonAnims.SpinZoom:

                bZoomIn = true;
                bSpinIn = true;
                break;

            case ButtonAnims.SpinZoomPop:

                bZoomIn = true;
                bPopIn = true;
                bSpinIn = true;

                break;

            case ButtonAnims.SpinZoomFadePop:

                bZoomIn = true;
                bPopIn = true;
                bSpinIn = true;
                bFadeIn = true;

                break;


            case ButtonAnims.Fall:

                bFallIn = true;

                break;


            case ButtonAnims.FallFade:

                bFallIn = true;
                bFadeIn = true;

                break;


            case ButtonAnims.SpinFallFade:

                bSpinIn = true;
                bFallIn = true;
                bFadeIn = true;

                break;

            case ButtonAnims.SpinFall:

                bSpinIn = true;
                bFallIn = true;


                break;
        }

        //Animation initialisation

        //Zoom: start at zero size
        if (bZoomIn)
        {
            fSizeAnimIn = 0.001f;
            // Uses scaler only when orientation scaling is enabled.
            if (enablePortratLandscapeScaling)
            {
                transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
            }
            else
            {
                transform.localScale = new Vector3(fSizeAnimIn * originalScale.x, fSizeAnimIn * originalScale.y, fSizeAnimIn * originalScale.z);
            }
        }

        //Fade: start at minimum. Fade in with delay
        if (bFadeIn)
        {
            // Zeroes alpha on the renderer and on the materials of every UI component present.
            fFadeInOpacity = 0.0f;
            SetButtonColour(buttonFadeInColor, fFadeInOpacity,buttonUpEmissionColor);

            if (button)
            {
                Color col2 = button.image.material.color;

                col2.a = 0.0f;

                button.image.material.color = col2;

            }

            if (image)
            {
                Color col = image.material.color;

                col.a = 0.0f;

                image.material.color = col;

            }

            if (text)
            {
                Color col = text.material.color;

                col.a = 0.0f;

                text.material.color = col;

            }

        }

        if (bFallIn)
        {
            //Fall: start large
            fSizeAnimIn = fallStartSize;
            transform.localScale = new Vector3(fSizeAnimIn * originalScale.x, fSizeAnimIn * originalScale.y, fSizeAnimIn * originalScale.y);//1 = originalScale.y, don't scale depth
        }

        if (bSpinIn)
        {
            // Starts edge-on at 90 degrees about X; Update turns it at 90 degrees per second, so
            // the spin lasts about one second.
            fSpinDegrees = 90.0f;
            transform.localEulerAngles = new Vector3(fSpinDegrees, 0f, 0.0f);
        }

        // With the defaults, fadeDuration 0.5 gives 1/30 and fallDuration 1.5 gives 1/90.
        fadeSpeed = 1.0f / (60.0f * fadeDuration);
        fallSpeed = 1.0f / (60.0f * fallDuration);

    }
    
    void OnDisable()
    {
    }

    //Fall: Size reduces until at normal size

    void FixedUpdate()
    {

        if (delayStartSeconds != 0)
        {

            return;

        }

        if (firstUpdate == false)
        {

            // Exact comparison with 1 works because the value is clamped to exactly 1.
            if (this.bFadeIn == true && fFadeInOpacity != 1.0f)
            {
                fFadeInOpacity += fadeSpeed;

                if (fFadeInOpacity >= 1)
                {
                    fFadeInOpacity = 1;
                }
            }
            //Fall: Size reduces until at normal size
            if (this.bFallIn == true && fSizeAnimIn != 1.0f)
            {
                fSizeAnimIn -= fallSpeed;

                if (fSizeAnimIn < 1)
                {
                    fSizeAnimIn = 1;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies the current fSizeAnimIn, so a switch during an animation keeps its progress.
    /// </summary>
    void SetOrientationLandscape()
    {


        if (!enablePortratLandscapeScaling)
            return;

        currentOrientation = oris.landscape;
        scaler = 1;


        if (enablePortratLandscapeScaling)
            scaler = scaleLandscape;


        transform.localScale = new Vector3(fSizeAnimIn * originalScale.x*scaler, fSizeAnimIn * originalScale.y*scaler, fSizeAnimIn * originalScale.z*scaler);

        if (enablePortratLandscapePositions)
        {
            // Replaces localPosition outright with the configured vector.
            transform.localPosition = positionLandscape;
        }
    }
    void SetOrientationPortrait()
    {

        if (!enablePortratLandscapeScaling)
            return;
        
        currentOrientation = oris.portrait;
        scaler = 1;

        if (enablePortratLandscapeScaling)
            scaler = scalePortrait;


        transform.localScale = new Vector3(fSizeAnimIn * originalScale.x*scaler, fSizeAnimIn * originalScale.y*scaler, fSizeAnimIn * originalScale.z*scaler);

        if (enablePortratLandscapePositions)
        {
            transform.localPosition = positionPortrait;
        }


    }

    /// <summary>
    /// Accumulates only after the entrance finishes, so the Rotate lerp starts from rotationStart
    /// at that moment.
    /// </summary>
    private float totalTime = 0;


    /// <summary>
    /// Per frame: idle rotation, press timer, orientation check, hide/show (which returns early),
    /// start delay, then the entrance effects.
    /// </summary>
    void Update()
    {
        if (bFinishedAnimateIn == true)
        {

            if (swingRotate==true)
            {
                // Example: with angleX 20 and speedX 0.5, x swings 20 degrees either side of
                // rotationEnd.x plus rangleX, one cycle about every 12.6 seconds.
                transform.localEulerAngles = new Vector3(
                    rotationEnd.x + (rangleX + (angleX * Mathf.Cos(speedX * (Time.time + 0.5f)))),
                    rotationEnd.y + (rangleY + (angleY * Mathf.Sin(speedY * (Time.time + 0.5f)))),
                    rotationEnd.z + (rangleZ + (angleZ * Mathf.Cos(speedZ * (Time.time + 0.5f)))));
            }

            totalTime += Time.deltaTime;
            if (Rotate)
            {
                // Setting eulerAngles after the swing replaces its rotation for this frame.
                float temp = totalTime / rotateTime;
                transform.eulerAngles = Vector3.Lerp(rotationStart, rotationEnd, temp);
            }

        }

        if (downTimer != 0)
        {
            downTimer -= Time.deltaTime;
            // downTimer is zeroed before SetScaleRatio runs, because SetScaleRatio does nothing
            // while a timer is running.
            if (downTimer <= 0)//Press down timer is up, restore
            {
                downTimer = 0;
                // Returns to the highlight colours, not the up colours.
                SetButtonStateHighlighted();
                SetScaleRatio(1.0f);
            }
        }


        // A square screen matches neither test, so the current orientation is kept.
        if (currentOrientation == oris.landscape)
        {
            if (Screen.height > Screen.width)
                SetOrientationPortrait();
        }
        else
        {
            if (Screen.height < Screen.width)
                SetOrientationLandscape();
        }

        // While a hide or show runs, the rest of Update is skipped so the entrance code cannot
        // fight over the scale.
        if (hideButtonAction == true)
        {
            if (hideButton == false)
            {
                if (fSizeAnimIn < 1.0f)
                {
                    fSizeAnimIn += (Time.deltaTime * popZoomSpeed);

                    if (fSizeAnimIn > 1)
                    {
                        fSizeAnimIn = 1;
                        popState = 0;
                        hideButtonAction = false;
                    }
                    transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
                }
            }
            else
            {
                // Shrinks to the 0.01 threshold, snaps to 0 and deactivates the object, which
                // stops Update until Show reactivates it.
                if (fSizeAnimIn > 0.01f)
                {

                    fSizeAnimIn -= (Time.deltaTime * popZoomSpeed);

                    if (fSizeAnimIn <= 0.01f)
                    {
                        fSizeAnimIn = 0;
                        popState = 0;

                        this.gameObject.SetActive(false);

                        hideButtonAction = false;

                    }
                    transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
                }
            }
            return;
        }

        if (bFinishedAnimateIn == true)
            return;

        // Skipped on the first frame so the starting pose is applied once before waiting.
        if (delayStartSeconds != 0.0f && firstUpdate == false)
        {


            delayStartSeconds -= Time.deltaTime;

            if (delayStartSeconds < 0)
            {
                delayStartSeconds = 0.0f;
            }
            return;
        }

        localTime += Time.deltaTime;

        if (bSlideIn)
        {

            currentPosition.x += Time.deltaTime;

            if (currentPosition.x > origPosition.x)
                currentPosition.x = origPosition.x;

            transform.position = currentPosition;
        }

        //Zoom in
        if (bPopIn)
        {
            // Example at popZoomSpeed 1.5: growing from 0.001 to 1.2 takes about 0.8 seconds, and
            // settling back to 1.0 about 0.13 seconds.
            if (popState == 0)
            {
                if (fSizeAnimIn != 1.2f)
                {
                    if (firstUpdate == false)
                        fSizeAnimIn += (Time.deltaTime * popZoomSpeed);

                    if (fSizeAnimIn >= 1.2f)
                    {
                        fSizeAnimIn = 1.2f;
                        popState = 1;
                    }
                    transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
                }
            }
            else if (popState == 1)
            {

                if (fSizeAnimIn != 1.0f)
                {
                    fSizeAnimIn -= (Time.deltaTime * popZoomSpeed);

                    if (fSizeAnimIn <= 1.0f)
                    {
                        fSizeAnimIn = 1.0f;
                        popState = 2;
                    }
                    transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
                }

            }
            else if (popState == 2)
            {

                // Pop clears zoom as well, because pop already handled the growth.
                bZoomIn = false;
                bPopIn = false;
            }

        }
        else
        {
            if (bZoomIn == true)
            {
                if (fSizeAnimIn != 1.0f)
                {
                    // Plain zoom from 0.001 to 1 takes about 0.67 seconds at popZoomSpeed 1.5.
                    if (firstUpdate == false)
                        fSizeAnimIn += (Time.deltaTime * popZoomSpeed);

                    if (fSizeAnimIn >= 1.0f)
                    {
                        fSizeAnimIn = 1.0f;
                        bZoomIn = false;
                    }
                    transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, fSizeAnimIn * originalScale.z * scaler);
                }
            }

        }
        if (bSlideIn == true)
        {
            // The slide ends once the button is back at its placed position.
            if (currentPosition.x == origPosition.x)
                bSlideIn = false;
        }


        // The fall size comes from FixedUpdate; here it is applied, and the effect ends once the
        // clamp reaches 1.
        if (bFallIn == true)
        {
            //Fall: Size reduces until at normal size
            if (fSizeAnimIn == 1.0f)
                bFallIn = false;

            transform.localScale = new Vector3(fSizeAnimIn * originalScale.x * scaler, fSizeAnimIn * originalScale.y * scaler, 1 * originalScale.z * scaler);//don't scale depth
        }


        //Fade: start at minimum. Fade in with delay

        if (bFadeIn == true)
        {
            // Reapplies the current opacity to the renderer and UI materials each frame until the
            // fade completes.
            SetButtonColour(buttonFadeInColor, fFadeInOpacity,emisionCurrentColor);

            if (button)
            {
                Color col2 = button.image.material.color;

                col2 = FadeCol(col2);

                button.image.material.color = col2;

            }

            if (image)
            {


                Color col = image.material.color;

                col = FadeCol(col);

                image.material.color = col;

            }

            if (text)
            {


                Color col = text.material.color;

                col = FadeCol(col);

                text.material.color = col;

            }


            // Ends only after FixedUpdate has clamped opacity to exactly 1.
            if (fFadeInOpacity == 1)
                bFadeIn = false;


        }

        // Counts down at 90 degrees per second and clamps at 0.
        if (fSpinDegrees != 0.0f)
        {
            if (firstUpdate == false)
                fSpinDegrees -= Time.deltaTime * 90.0f;
            if (fSpinDegrees <= 0)
            {
                fSpinDegrees = 0.0f;
                bSpinIn = false;
            }

            transform.localEulerAngles = new Vector3(fSpinDegrees, 0f, 0.0f);
        }

        // The entrance is finished only when every effect flag has cleared.
        if (bZoomIn == false && bSlideIn == false && bFadeIn == false && bFallIn == false && bSpinIn == false && bPopIn == false)
        {
            bFinishedAnimateIn = true;
        }

        firstUpdate = false;
    }

    void onClick()
    {
    }

    void LateUpdate()
    {
    }
    /// <summary>
    /// Viewport points (0,0,0) and (1,1,1) give the bottom-left and top-right world corners, and
    /// paddings move the button inward from them. Right overrides left and top overrides bottom
    /// when both are set.
    /// </summary>
    void UpdatePosition()
    {

        float xPosLeft = cameraGUI.ViewportToWorldPoint(Vector3.zero).x;
        float xPosRight = cameraGUI.ViewportToWorldPoint(Vector3.one).x;

        float yPosBottom = cameraGUI.ViewportToWorldPoint(Vector3.zero).y;
        float yPosTop = cameraGUI.ViewportToWorldPoint(Vector3.one).y;


        Vector3 temp = gameObject.transform.position;
        if (stickToLeft)
        {
            temp.x = xPosLeft + paddingLeft;
        }
        if (stickToRight)
        {
            temp.x = xPosRight - paddingRight;
        }
        if (stickToBottom)
        {
            temp.y = yPosBottom + paddingBottom;
        }
        if (stickToTop)
        {

            temp.y = yPosTop - paddingTop;

        }
        temp.x += OffsetX;
        temp.y += OffsetY;
        OffsetX = 0;
        OffsetY = 0;
        gameObject.transform.position = temp;
    }


    void Clicked()
    {
    }

	/// <summary>
	/// The offsets are used by a single UpdatePosition call and then cleared.
	/// </summary>
	public void SetOffsets(float x,float y)
	{
		OffsetX = x;
		OffsetY = y;
		UpdatePosition ();
	}
    void OnGUI()
    {
    }

    /// <summary>
    /// Zero clears both labels and hides the button; any other value shows it if hidden. With a
    /// text label, textShadow must also be set. Without one, the value is converted to int and
    /// shown as a sprite.
    /// </summary>
    public void SetAmount(ObscuredInt value)
    {
        if (textScore.text != null)
        {
            if (value == 0)
            {
                textScore.text.text = "";
                textScore.textShadow.text = "";
                Hide();
            }
            else
            {

                if (hideButton == true)
                    Show();

                textScore.text.text = "" + value;
                textScore.textShadow.text = "" + value;
            }
        }
        else
        {
            SetNumberValue(value);
        }
    }

    /// <summary>
    /// Starts the shrink, which Update runs until the object is deactivated.
    /// </summary>
    public void Hide()
    {
        hideButton = true;
        hideButtonAction = true;
        // The scale at hide time becomes the base for the shrink and for a later Show, so Show
        // grows back to this scale, not the scale from Awake; only a button at its full size sets it.
        if (fSizeAnimIn == 1.0f)
            originalScale = transform.localScale;
    }

    /// <summary>
    /// Reactivates first so Update can run, then grows from the current fSizeAnimIn (0 after a full
    /// hide) back to 1.
    /// </summary>
    public void Show()
    {
        hideButton = false;
        hideButtonAction = true;

        gameObject.SetActive(true);

        // Restores full canvas alpha.
        if(canvasRend!=null)
        {
            Color v = canvasRend.GetColor();
            v.a = 1;
            canvasRend.SetColor(v);
        }
    }


    //Set buttonOrbTextureCurrent and then call this before animating in
    public void SetButtonColour(Color buttonColor, float opacity,Color emisionColor)
    {
        // Affects only a Renderer, not UI components; LinearToGammaSpace(1) is 1, so the emission
        // colour is passed through unchanged.
        if (rend)
        {

            buttonColor.a = opacity;
            rend.material.color = buttonColor;

            Color col = emisionColor * Mathf.LinearToGammaSpace(1);
            rend.material.SetColor("_EmissionColor", col);
        }
    }

    /// <summary>
    /// Unlike the three-argument overload, this keeps the alpha of the colour passed in.
    /// </summary>
    public void SetButtonColour(Color buttonColor,  Color emisionColor)
    {
        if (rend)
        {

            
            rend.material.color = buttonColor;

            Color col = emisionColor * Mathf.LinearToGammaSpace(1);
            rend.material.SetColor("_EmissionColor", col);
        }
    }
    public void SetButtonStateUp()
    {
        // Resetting opacity to 1 keeps a stale fade alpha from reaching later FadeCol calls.
        fFadeInOpacity = 1.0f;
        buttonCurrentColor=buttonUpColor;
        emisionCurrentColor=buttonUpEmissionColor;
        SetButtonColour(buttonCurrentColor, 1, emisionCurrentColor);
    }
    public void SetButtonStateHighlighted()
    {
        fFadeInOpacity = 1.0f;
        buttonCurrentColor=buttonHighlightColor;
        emisionCurrentColor=buttonHighlightEmissionColor;
        SetButtonColour(buttonCurrentColor, 1, emisionCurrentColor);
    }
    public void SetButtonStateDown()
    {
        fFadeInOpacity = 1.0f;
        buttonCurrentColor=buttonDownColor;
        emisionCurrentColor=buttonDownEmissionColor;
        // The pressed state is drawn at 0.6 alpha.
        SetButtonColour(buttonCurrentColor, 0.6f, emisionCurrentColor);
    }

    /// <summary>
    /// Only stores the colours; they appear after the next SetButtonState call.
    /// </summary>
    public void SetButtonColourSet(Color buttonUpColorp,
        Color buttonUpEmissionColorp,
        Color buttonHighlightColorp,
        Color buttonHighlightEmissionColorp,
        Color buttonDownColorp,
        Color buttonDownEmissionColorp)
    {
        buttonUpColor = buttonUpColorp;
        buttonUpEmissionColor = buttonUpEmissionColorp;
        buttonHighlightColor = buttonHighlightColorp;
        buttonHighlightEmissionColor = buttonHighlightEmissionColorp;
        buttonDownColor = buttonDownColorp;
        buttonDownEmissionColor = buttonDownEmissionColorp;
    }

    public void SetButtonSwingRotate(bool active,
        float angleXv,
        float speedXv,
        float angleYv,
        float speedYv,
        float angleZv,
        float speedZv)
    {
        angleX = angleXv;
        speedX = speedXv;
        angleY = angleYv;
        speedY = speedYv;
        angleZ = angleZv;
        speedZ = speedZv;
        swingRotate = active;
        if (active == false)
        {
            // Turning the swing off snaps the rotation to rotationEnd.
            transform.localEulerAngles = rotationEnd;
        }
    }
    public void SetButtonRotate(float rangleXv,
    float rangleYv,
    float rangleZv)
    {
        // These offsets affect only the swing formula in Update.
        rangleX = rangleXv;
        rangleY = rangleYv;
        rangleZ = rangleZv;
    }

    /// <summary>
    /// The first press captures the current scale and shrinks to 80 percent, which happens only
    /// once the entrance has finished. Repeat presses just restart the timer and the down colour
    /// without rescaling.
    /// </summary>
    public void SetDownForTime(float downTime)
    {
        if (downTimer == 0)
        {
            origLocalScale = transform.localScale;
            SetScaleRatio(0.8f); //Reduce scale on press
        }


        downTimer = downTime;
        SetButtonStateDown();

    }
    /// <summary>
    /// Destroys each material recorded in madeMaterials, then asks Resources to unload unused
    /// assets.
    /// </summary>
    protected virtual void OnDestroy()
    {
        foreach (Material mat in madeMaterials)
        {
            Destroy(mat);
        }
        Resources.UnloadUnusedAssets();
    }
}
