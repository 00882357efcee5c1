/*
 * Runs a five-step tutorial as a state machine that animates an on-screen finger and steers the
 * snake to match. SetState(n) looks up the snake head, input, controller and tutorial GUI
 * children, shows that step's message label and, unless called after a resize, grows the snake by
 * two segments. Each frame, Update runs the animation for the current state and, on a debounced
 * confirm press, moves to the next state; a press in state 4 ends the tutorial. The three
 * animation methods share pointFrom, pointTo, pointAt, udlrState and moveTime, and SetState resets
 * only udlrState. Since state starts at -1 and snakeHead and gmtinput are null until SetState
 * runs, Update does no tutorial work before the first SetState call.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using SmartLocalization;

public class TutorialiOS : MonoBehaviour
{
    /// <summary>
    /// Assigned in both initTexts and SetState, so either call can come first.
    /// </summary>
    GameController gc;
    SnakeHead snakeHead;
    /// <summary>
    /// Taken from the object tagged "Persistant" in SetState and polled for the fire and play/pause
    /// buttons.
    /// </summary>
    DORBENOInput gmtinput;
    QualityController2 qualityController;
    
    /// <summary>
    /// Fetched through GetManagedObject; every finger and arrow lookup in SetState searches its
    /// children.
    /// </summary>
    private GameObject tutorialGUIGO;
    private GameObject fingerGO;
    /// <summary>
    /// The six arrow objects serve as waypoints: only their local positions are read, with an
    /// offset added, to build finger paths.
    /// </summary>
    private GameObject arrowDownGOPoint;
    private GameObject arrowUpGOPoint;
    private GameObject arrowLeftGOPoint;
    private GameObject arrowRightGOPoint;
    private GameObject arrowTopLeftGOPoint;
    private GameObject arrowBottomRightGOPoint;
    /// <summary>
    /// Start and end of the current finger leg, computed in udlrState phase 0 and then interpolated
    /// in phase 1.
    /// </summary>
    private Vector3 pointFrom;
    private Vector3 pointTo;
    /// <summary>
    /// Index of the next leg; it is advanced during setup, before the move runs, and wraps modulo 4
    /// in the 90-degree and zigzag animations and modulo 2 in the 180-degree one.
    /// </summary>
    private int pointAt;
    /// <summary>
    /// Phase within one leg: 0 sets up points, 1 moves or taps, 2 pauses; phase 2 sets it back to
    /// 0.
    /// </summary>
    private int udlrState;
    /// <summary>
    /// Seconds elapsed in the current phase; each phase change sets it back to 0.
    /// </summary>
    private float moveTime; 
    
    /// <summary>
    /// Tutorial step 0 to 4; -1 means no step yet, and Update has no branch for it.
    /// </summary>
    int state = -1;
    /// <summary>
    /// Seconds of cooldown remaining after an accepted press.
    /// </summary>
    float delayInput;
    
    /// <summary>
    /// While true, a press does not count until a frame with no press has been seen.
    /// </summary>
    bool waitForButtonRelease = true;
    
    /// <summary>
    /// Screen width at the last check; Update compares it each frame to detect a resize.
    /// </summary>
    float oldScreenWith;
    
    /// <summary>
    /// Gates the one-time caching of finger scales and materials in SetState.
    /// </summary>
    bool firstRun = true;
    
    /// <summary>
    /// True when the screen is taller than it is wide.
    /// </summary>
    bool bPortrait = false;
    
    //finger resize
    private Vector3 fingerScaleSmall;
    /// <summary>
    /// fingerScaleSmall plus 80 on x and y, with z unchanged.
    /// </summary>
    private Vector3 fingerScaleBig;
    /// <summary>
    /// Kept within 0 to 1 by ThumbDown and ThumbUp.
    /// </summary>
    private float fingrScaleTime;
    
    private Image imgFinger;
    /// <summary>
    /// Loaded once from Resources on the first SetState call.
    /// </summary>
    private Material thumbUpMaterial;
    private Material thumbDownMaterial;
    MeshRenderer meshRender;
    Material currentMat;

    /// <summary>
    /// Seconds left before state 2 moves on without a press.
    /// </summary>
    float zigcount = 8.0f;

    /// <summary>
    /// Fills the four message labels and the OK button label with localized strings. Labels are
    /// only shown or hidden later, by SetState.
    /// </summary>
    public void initTexts() 
    {
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        GameObject goTutGUI = gc.tutorialGUI;
        goTutGUI.transform.Find("label-Message1").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Tutorial_LM1");
        goTutGUI.transform.Find("label-Message2").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Tutorial_LM2");
        goTutGUI.transform.Find("label-Message3").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Tutorial_LM3");
        goTutGUI.transform.Find("label-Message4").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Tutorial_LM4");
        goTutGUI.transform.Find("OKButton/label").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Confirm_OK");
        // zigcount is only decremented in state 2 and set nowhere else, so this line is what gives
        // a new run its full 8 seconds.
        zigcount = 8.0f;
    }

    void Awake()
    {
        // Records width and orientation; state is still -1 here, so no SetState call follows.
        UpdateResizeScales();
    }

    /// <summary>
    /// Runs on start and whenever Screen.width changes. If a state is already set, it re-runs
    /// SetState for it so the lookups happen again; the run is not counted again and the snake
    /// does not grow.
    /// </summary>
    void UpdateResizeScales()
    {
        oldScreenWith = Screen.width;
        //Screen is portrait
        if (Screen.width < Screen.height)
        {
            bPortrait = true;
        }
        else
        {
            bPortrait = false;
        }

        //do the setting up again if a state was already set
        if (state != -1)
        {
            SetState(state, true);
        } 
    }

    // Update is called once per frame
    void Update()
    {
        //reset scales
        if (oldScreenWith != Screen.width)
        {
            UpdateResizeScales();
        }
        
        // Each branch runs its animation first and then checks for a confirm press.
        if (state == 0)
        {
            DoUpDownLeftRight();
            
            if (GetButtonPress())
            {
                gc.PlayButtonClickSound();
                SetState(1);
            }
        }
        else if (state == 1)
        {
            DoUpDownLeftRight();
            
            if (GetButtonPress())
            {
                gc.PlayButtonClickSound();
                SetState(2);
            }
        }
        else if (state == 2)
        {
            // Counts down by frame time: if no press comes within about 8 seconds, zigcount drops
            // below 0 and state 3 follows with no input.
            zigcount -= Time.deltaTime;
            
            DoUpDownLeftRight();
            
            if (GetButtonPress()||(zigcount<0))
            {
                gc.PlayButtonClickSound();
                SetState(3);
            }
        }
        else if (state == 3)
        {
            DoUpDownLeftRight();
            
            if (GetButtonPress())
            {
                gc.PlayButtonClickSound();
                SetState(4);
            }
        }
        else if (state == 4)
        {
            DoUpDownLeftRight();
            
            if (GetButtonPress())
            {
                gc.PlayButtonClickSound();
                // Turns tail collision back on, since DoUpDownLeftRight turned it off every frame.
                snakeHead.cheatsCantHitTail = false;
                gc.EndTutorialStartGame();
            }
        }
    }

    /// <summary>
    /// Debounced press detector: it returns true only for a new press. Example: a press is accepted
    /// on one frame, which sets waitForButtonRelease and 0.1 s of delay; the next ~0.1 s of calls
    /// return false; while the button is still held, calls keep returning false; the first frame
    /// with no press clears the flag; the next press then returns true. SetState also sets the
    /// flag, so a press held across a state change is not counted twice.
    /// </summary>
    bool GetButtonPress()
    {
        // The cooldown is clamped at 0 so the test above becomes false; the frame on which it
        // reaches 0 still returns false.
        if (delayInput != 0)
        {
            delayInput -= Time.deltaTime;
            if (delayInput < 0)
            {
                delayInput = 0;
            }
            return false;
        }

        // Input is only released once a frame arrives where none of the three sources reports a
        // press.
        if (waitForButtonRelease)
        {
            if (gmtinput.GetFireButton() 
                || gmtinput.GetPlayPause() 
                || gc.ButtonClick() == "OKButton")
            {	
                return false;
            }

            waitForButtonRelease = false;
        }

        if (gmtinput.GetFireButton() 
            || gmtinput.GetPlayPause() 
            || gc.ButtonClick() == "OKButton")
        {					
            // Sets the flag again, which requires a release before the next press can count.
            waitForButtonRelease = true;
            delayInput = 0.1f;
            return true;
        }

        return false;
    }

    void DoUpDownLeftRight()
    {
        // Set on every frame of every state, so the snake cannot die on its own tail while the
        // tutorial steers it.
        snakeHead.cheatsCantHitTail = true;
        
        // States 0, 3 and 4 all use the 90-degree loop.
        switch (state)
        {
        case 0:
            DoTurning90Animations();
            break;			
        case 1:
            DoTurning180Animations();
            break;
        case 2:
            DoTurningZigZagAnimations();
            break;
        case 3:
            DoTurning90Animations();
            break;
        case 4:
            DoTurning90Animations();
            break;
        default:
            Debug.Log("Tutorial remote: error UDLR");
            break;
        }
    }

    /// <summary>
    /// Moves the finger in 0.6 s between the top-left and bottom-right arrows, alternating
    /// direction, then taps twice. The taps run from 0.2 to 0.4 s and from 0.55 to 0.68 s, each
    /// setting a direction, and the cycle ends at 1.2 s.
    /// </summary>
    void DoTurning180Animations()
    {
        float moveTotalTime = 0.6f;
        
        if (udlrState == 0)
        {
            Debug.Log("Tutorial remote: DoTurn anim 180 - " + pointAt);
            
            switch (pointAt)
            {
            case 0:
                pointFrom = arrowTopLeftGOPoint.transform.localPosition;
                pointTo = arrowBottomRightGOPoint.transform.localPosition;
                break;
            case 1:
                pointFrom = arrowBottomRightGOPoint.transform.localPosition;
                pointTo = arrowTopLeftGOPoint.transform.localPosition;
                break;
            }
            
            
            // Moves the finger 40 units right and 10 down from the arrow's centre, and one unit
            // toward negative z.
            float xOffset = 40;
            float yOffset = -10;
            
            pointFrom.x += xOffset;
            pointTo.x += xOffset;
            pointFrom.y += yOffset;
            pointTo.y += yOffset;
            
            pointFrom.z -= 1;
            pointTo.z -= 1;
            
            // After this step, pointAt 1 means the leg now running goes from top-left to
            // bottom-right.
            pointAt += 1;
            pointAt = pointAt % 2;
            
            moveTime = 0.0f;
            udlrState += 1;
        }
        
        if (udlrState == 1)
        {
            moveTime += Time.deltaTime;
            
            // Example: at 0.3 s, progress is 0.5, SmoothStep gives 0.5, and the finger is halfway
            // along. SmoothStep clamps values above 1 on the last frame.
            float moveProgress = moveTime / moveTotalTime;
            fingerGO.transform.localPosition = Vector3.Lerp(pointFrom, pointTo, Mathf.SmoothStep(0, 1, moveProgress));
            
            bool inArrowClose1 = false;
            bool inArrowClose2 = false;
            
            if (moveProgress < 0.1f)
                inArrowClose1 = true;
            
            if (moveProgress > 0.9f)
                inArrowClose2 = true;
            
            // With mtime 1, ThumbUp sets the small scale, so during this move the finger stays
            // small and shows the thumb-up material.
            ThumbUp(1.0f);
            
            if (moveProgress >= 1.0f)
            {
                udlrState += 1;
                moveProgress = 0.0f;
                moveTime = 0.0f;
            }
        }
        
        if (udlrState == 2)
        {
            moveTime += Time.deltaTime;
            float progress = moveTime / moveTotalTime;
            
            if (moveTime < 0.2f)
            {
                ThumbUp(1.0f);
            }
            else if (moveTime < 0.4f)
            {
                ThumbDown(1.0f);
                // pointAt has already been advanced, so a value of 0 means the leg just done went
                // from bottom-right to top-left, and the snake gets X_DEC and then Z_INC.
                if (pointAt == 0)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_DEC);
                }
                else
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
                }
            }
            else if (moveTime < 0.55f)
            {
                ThumbUp(1.0f);
            }
            else if (moveTime < 0.68f)
            {
                ThumbDown(1.0f);
                if (pointAt == 0)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
                }
                else
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_DEC);
                }
            }
            else if (moveTime < 1.2f)
            {
                ThumbUp(1.0f);
            }
            else
            //finished
            {
                udlrState += 1;
                moveTime = 0;
                // Back to phase 0, so the next call sets up the opposite leg.
                udlrState = 0;
            }
        }
    }

    /// <summary>
    /// Swaps material slot 0 by copying sharedMaterials, changing the copy and assigning it back,
    /// because the renderer only takes a new array. Scale goes from big at mtime 0 to small at
    /// mtime 1.
    /// </summary>
    void ThumbDown(float mtime)
    {
        Material[] newMats = meshRender.sharedMaterials;
        newMats[0] = thumbDownMaterial;
        meshRender.sharedMaterials = newMats;
        
        fingerGO.transform.localScale = Vector3.Lerp(fingerScaleBig, fingerScaleSmall, Mathf.SmoothStep(0, 1, mtime));
        fingrScaleTime += Time.deltaTime;
        if (fingrScaleTime > 1)
        {
            fingrScaleTime = 1;
        }
    }
    
    /// <summary>
    /// Uses 1 - mtime, so as in ThumbDown, mtime 0 gives the big scale and 1 the small one; the two
    /// methods differ in material and in how fingrScaleTime changes.
    /// </summary>
    void ThumbUp(float mtime)
    {
        Material[] newMats = meshRender.sharedMaterials;
        newMats[0] = thumbUpMaterial;
        meshRender.sharedMaterials = newMats;
        
        fingerGO.transform.localScale = Vector3.Lerp(fingerScaleSmall, fingerScaleBig, Mathf.SmoothStep(0, 1, 1 - mtime));
        fingrScaleTime -= Time.deltaTime * 10; 
        if (fingrScaleTime < 0)
        {
            fingrScaleTime = 0;
        }
    }

    /// <summary>
    /// Moves the finger around the up, right, down and left arrows in 1 s legs with a 0.2 s pause
    /// between. During the first and last 10% of each leg the thumb-down material shows and the
    /// snake is given a direction.
    /// </summary>
    void DoTurning90Animations()
    {
        float moveTotalTime = 1.0f;
        
        //first loop basically initialise the start and end points
        if (udlrState == 0)
        {
            switch (pointAt)
            {
            case 0:
                pointFrom = arrowUpGOPoint.transform.localPosition;
                pointTo = arrowRightGOPoint.transform.localPosition;
                break;
            case 1:
                pointFrom = arrowRightGOPoint.transform.localPosition;
                pointTo = arrowDownGOPoint.transform.localPosition;
                break;
            case 2:
                pointFrom = arrowDownGOPoint.transform.localPosition;
                pointTo = arrowLeftGOPoint.transform.localPosition;
                break;
            case 3:
                pointFrom = arrowLeftGOPoint.transform.localPosition;
                pointTo = arrowUpGOPoint.transform.localPosition;
                break;
            }
            
            float xOffset = 40;
            float yOffset = -10;
            
            pointFrom.x += xOffset;
            pointTo.x += xOffset;
            pointFrom.y += yOffset;
            pointTo.y += yOffset;
            
            pointFrom.z -= 1;
            pointTo.z -= 1;

            pointAt += 1;
            // Wraps 3 to 0, so the four legs repeat for as long as the state lasts.
            pointAt = pointAt % 4;
            
            moveTime = 0.0f;
            udlrState += 1;
        }

        //move finger and turn direction near the start and the end
        if (udlrState == 1)
        {
            moveTime += Time.deltaTime;
            
            float moveProgress = moveTime / moveTotalTime;
            // Example: at 0.05 s, progress is 0.05, which is under 0.1, so the start turn fires;
            // 0.1 s at each end of the 1 s leg issues turns.
            fingerGO.transform.localPosition = Vector3.Lerp(pointFrom, pointTo, Mathf.SmoothStep(0, 1, moveProgress));
            
            bool inArrowClose1 = false;
            bool inArrowClose2 = false;
            
            if (moveProgress < 0.1f)
                inArrowClose1 = true;
            
            if (moveProgress > 0.9f)
                inArrowClose2 = true;
            
            // Passing progress as mtime makes the finger shrink from big to small over the leg; at
            // 0.5 progress it sits halfway between the two sizes.
            if ((inArrowClose1)||(inArrowClose2))
                ThumbDown(moveProgress);
            else
                ThumbUp(moveProgress);
            
            // pointAt was advanced during setup, so case 0 runs during the leg from the left arrow
            // to the up arrow, case 1 during up to right, and so on.
            switch (pointAt)
            {
            //from up to right
            case 0:
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_DEC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
                }
                break;
            //from right to down
            case 1:
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
                }
                break;
            //from down to left
            case 2:
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_DEC);
                }
                break;
            //from left to up
            case 3:
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_DEC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_DEC);
                }
                break;
            }
            
            // The final frame may overshoot 1; it is handled by SmoothStep clamping, then phase 2
            // begins.
            if (moveProgress >= 1.0f)
            {
                udlrState += 1;
                moveProgress = 0.0f;
                moveTime = 0.0f;
                
                Debug.Log("Tutorial remote: move 90 move done");
            }
        }

        //wait 0.2s for next step
        if (udlrState == 2)
        {
            moveTime += Time.deltaTime;
            
            // After 0.2 s, udlrState returns to 0 so the next call sets up the next leg.
            if (moveTime >= 0.2f)
            {
                udlrState += 1;
                moveTime = 0;
                udlrState = 0;
            }
        }
    }
    
    /// <summary>
    /// Keeps the finger still above the right arrow (offset 40, 120), since both endpoints are the
    /// same point; it taps while the snake gets two turns per second-long cycle.
    /// </summary>
    void DoTurningZigZagAnimations()
    {
        float moveTotalTime = 1.0f;
        
        //initialise points
        if (udlrState == 0)
        {
            switch (pointAt)
            {
            //from up to down zigzag
            case 0:
            default:
            {
                pointFrom = arrowRightGOPoint.transform.localPosition;
                pointTo = arrowRightGOPoint.transform.localPosition;
            }
            break;
            //from down to up zigzag
            case 1:
            case 3:
            {
                pointFrom = arrowRightGOPoint.transform.localPosition;
                pointTo = arrowRightGOPoint.transform.localPosition;
            }
            break;
            
            }
            
            float xOffset = 40;
            // The larger y offset places the finger higher than in the other animations.
            float yOffset = 120;
            
            pointFrom.x += xOffset;
            pointTo.x += xOffset;
            pointFrom.y += yOffset;
            pointTo.y += yOffset;
            
            pointFrom.z -= 1;
            pointTo.z -= 1;


            pointAt += 1;
            // pointAt alternates between odd and even values on each cycle, which switches which
            // turn comes first below.
            pointAt = pointAt % 4;
            
            moveTime = 0.0f;
            udlrState += 1;
        }

        //move finger and turn direction near the start and the end
        if (udlrState == 1)
        {
            moveTime += Time.deltaTime;
            
            float moveProgress = moveTime / moveTotalTime;
            fingerGO.transform.localPosition = Vector3.Lerp(pointFrom, pointTo, Mathf.SmoothStep(0, 1, moveProgress));
            
            bool inArrowClose1 = false;
            bool inArrowClose2 = false;
            
            if (moveProgress < 0.1f)
                inArrowClose1 = true;
            
            if (moveProgress > 0.9f)
                inArrowClose2 = true;
            
            if ((inArrowClose1)||(inArrowClose2))
                ThumbDown(moveProgress);
            else
                ThumbUp(moveProgress);
            
            
            // Worked order: after setup from 0, pointAt is 1, so Z_INC comes first and then X_INC;
            // on the next cycle pointAt is 2, so X_INC comes first and then Z_INC, which produces
            // the zigzag.
            switch (pointAt)
            {
                //from up to down zigzag
            case 0:
            default:
            {
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
                }
            }
                break;
                //from down to up zigzag
            case 1:
            case 3:
            {
                if (inArrowClose1)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
                }
                if (inArrowClose2)
                {
                    snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
                }
            }
                break;
            }
            
            // The move phase is followed by the same 0.2 s pause as the 90-degree loop.
            if (moveProgress >= 1.0f)
            {
                udlrState += 1;
                moveProgress = 0.0f;
                moveTime = 0.0f;
            }
        }

        //wait 0.2s for next step
        if (udlrState == 2)
        {
            moveTime += Time.deltaTime;
            
            if (moveTime >= 0.2f)
            {
                udlrState += 1;
                moveTime = 0;
                udlrState = 0;
            }
        }
    }

    
    /// <summary>
    /// Enters a tutorial step and returns 1 for states 0 to 3 and 0 for any other value, including
    /// 4. Every reference is looked up again on each call, so a resize re-run gets fresh positions.
    /// </summary>
    public int SetState(int stateSet, bool resized = false)
    {
        Debug.Log("Tutorial touchscreen: state " + stateSet);
        
        // Resetting the phase makes the new state's animation begin from setup, while pointAt
        // keeps its value.
        udlrState = 0;
        waitForButtonRelease = true;
        state = stateSet;
        
        snakeHead = GameObject.FindGameObjectWithTag("Player").GetComponent<SnakeHead>();
        // Each call, including one from a resize, points the snake along Z_INC; each new state
        // adds two segments.
        snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
        if (!resized)
        {
            snakeHead.GrowSnakeSilently();
            snakeHead.GrowSnakeSilently();
        }
        
        GameObject goP = GameObject.FindWithTag("Persistant").gameObject;
        gmtinput = goP.transform.GetComponent<DORBENOInput>();
        
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        tutorialGUIGO = gc.GetManagedObject(GameController.ManagedObject.tutorialGUI);
        
        Transform tutTrans = tutorialGUIGO.gameObject.transform;
        
        // Counts runs only on a fresh state 0: the first run sends 1 from the default and stores
        // 2.
        if (stateSet == 0 && !resized)
        {
            int plays = PlayerPrefs.GetInt("tutorialPlays", 1);
            gc.SendAnlytics("Run Info", "Tutorial Runs", "iOS", plays);
            plays++;
            PlayerPrefs.SetInt("tutorialPlays", plays);
        }
        
        fingerGO = tutTrans.Find("pb-Finger").gameObject;

        // The finger is hidden here and shown again only for states 0 to 2.
        fingerGO.SetActive(false);
        // The scales are captured only once, because ThumbUp and ThumbDown change the finger's
        // scale later, and a second capture would record an altered size.
        if (firstRun)
        {
            firstRun = false;
            
            fingerScaleSmall = fingerGO.transform.localScale;
            float resizeBig = 80.0f;
            fingerScaleBig = new Vector3(fingerScaleSmall.x + resizeBig, fingerScaleSmall.y + resizeBig, fingerScaleSmall.z);
            
            thumbUpMaterial = (Material)Resources.Load("GUI/Tutorial/ThumbUp", typeof(Material));
            thumbDownMaterial = (Material)Resources.Load("GUI/Tutorial/ThumbDown", typeof(Material));
            
            meshRender = fingerGO.GetComponent<MeshRenderer>();
            currentMat = meshRender.materials[0];
        }
        
        // These are looked up on every call, including after a resize, so the arrow positions read
        // by the animations stay current.
        arrowDownGOPoint = tutTrans.Find("Arrow-down").gameObject;
        arrowUpGOPoint = tutTrans.Find("Arrow-up").gameObject;
        arrowLeftGOPoint = tutTrans.Find("Arrow-left").gameObject;
        arrowRightGOPoint = tutTrans.Find("Arrow-right").gameObject;
        arrowTopLeftGOPoint = tutTrans.Find("Arrow-topLeft").gameObject;
        arrowBottomRightGOPoint = tutTrans.Find("Arrow-bottomRight").gameObject;
        moveTime = 0;
        
        
        // All four labels are hidden first so that exactly one is shown for states 0 to 3.
        tutTrans.Find("label-Message1").gameObject.SetActive(false);
        tutTrans.Find("label-Message2").gameObject.SetActive(false);
        tutTrans.Find("label-Message3").gameObject.SetActive(false);
        tutTrans.Find("label-Message4").gameObject.SetActive(false);
        
        tutTrans.Find("Controller").gameObject.SetActive(false);
        
        
        switch (stateSet)
        {
        case 0:
        {
            tutTrans.Find("label-Message1").gameObject.SetActive(true);

            fingerGO.SetActive(true);
            ArrowsOff();
            break;
        }
        case 1:
        {
            tutTrans.Find("label-Message2").gameObject.SetActive(true);
            
            fingerGO.SetActive(true);
            ArrowsOff();
            break;
        }
        case 2:
        {
            tutTrans.Find("label-Message3").gameObject.SetActive(true);
            
            fingerGO.SetActive(true);
            ArrowsOff();
            break;
        }
        case 3:
        {
            tutTrans.Find("label-Message4").gameObject.SetActive(true);
            
            ArrowsOff();
            break;
        }
        // State 4 and unknown values show no message label and leave the finger hidden.
        default:
            ArrowsOff();
            return 0;
        }
        Debug.Log("Tutorial remote: state done OK ");
        return 1;
    }
    
    void ArrowsOff()
    {
        // The arrows only mark where the finger moves; their positions are still read while they
        // are hidden.
        arrowDownGOPoint.SetActive(false);
        arrowUpGOPoint.SetActive(false);
        arrowLeftGOPoint.SetActive(false);
        arrowRightGOPoint.SetActive(false);
        arrowTopLeftGOPoint.SetActive(false);
        arrowBottomRightGOPoint.SetActive(false);
    }
    
    /// <summary>
    /// An empty virtual hook that subclasses can override for cleanup.
    /// </summary>
    protected virtual void OnDestroy()
    {
    }
}
