/*
 * Carries the same scale, move, rotate and audio settings as ButtonAnimator2, but each frame its
 * Update only pins the object to a fixed viewport point of the GameController's GUI camera. Awake
 * caches the GameController, the CanvasRenderer and the inspector scale vectors that
 * StartScaleAnimation scales from. SetAmount, Hide and Show fade a score label's button the same
 * way as in ButtonAnimator2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimator3 : MonoBehaviour
{
	[Header("Scale")]
	public bool Scale;
	public Vector3 scaleStartVector, scaleEndVector;
    /// <summary>
    /// Copies taken in Awake, so each StartScaleAnimation call scales from the inspector values
    /// rather than from earlier results.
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
    public bool MoveValuesForPortrait;
    public Vector3 moveStartVectorP, moveEndVectorP;
    
	
	public AudioClip playClipOnAnimStart, playClipOnAnimEnd, playClipAtTime;

	public float scaleTime = 1.0f;
	public float rotateTime = 1.0f;
	public float moveTime = 1.0f;
	private bool playedTimedClip;
	

	
	
	[Header("Audio Clips")]
	public float playStartClipCountdown = 0.1f;
	public float clipAnimStartVolume = 1.0f;
	public float clipAnimEndVolume = 1.0f;
	public float clipAtTimePlayTime = 0.5f;
	public float clipAtTimeVolume = 1.0f;
    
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
    
	[Header("Lock To Edge")]
    private GameController gc;
    private Camera cameraGUI;
    public bool lockToEdge;
    public bool lockToLeft;
    public bool lockToTop;
    public bool lockToBottom;
    public bool lockToRight;
    public bool relativeToScreen;
    private float xOffsetLeft,xOffsetRight,yOffsetTop,yOffsetBottom;
    
    private float oldScreenWidth;
    private Vector3 leftEdge, rightEdge, topEdge, bottomEdge;
    
	private void Awake()
	{
        // Awake throws if no object tagged GameController with that component exists.
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        currentOrientation = oris.landscape;
        canvasRend = GetComponent<CanvasRenderer>();
        scaleStartVectorOrig = scaleStartVector;
        scaleEndVectorOrig = scaleEndVector;
        scaleStartVectorPOrig = scaleStartVectorP;
        scaleEndVectorPOrig = scaleEndVectorP;
	}
	
    /// <summary>
    /// Moves to the screen's right and top edges through the GUI camera; a corner lock then
    /// overwrites the result with the camera's corner point.
    /// </summary>
    void UpdateResizeScales()
    {
        oldScreenWidth = Screen.width;
        // Looks up the GameController again if Awake has not set it yet.
        if(gc == null)
            gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        if(!lockToEdge)
            return;
            
        cameraGUI = gc.cameraGUI;
        
        if(cameraGUI==null)
        {
            // Leaves the stored width one below Screen.width when the GUI camera is missing.
            oldScreenWidth--;
            return;
        }
        
        //center
        Vector3 pointOnPlane = gc.gameObject.transform.position;
            
        float width = Screen.width;
        float height = Screen.height;
        
        // An edge lock sets one coordinate only and keeps the others from the GameController's
        // position. For example, lockToRight alone keeps its y and z and takes the screen's
        // right-edge x.
        if(lockToRight)
        {
            pointOnPlane.x = cameraGUI.ScreenToWorldPoint(new Vector3(width, height, cameraGUI.nearClipPlane + 2)).x;
        }
        
        if(lockToTop)
        {
            pointOnPlane.y = cameraGUI.ScreenToWorldPoint(new Vector3(width, height, cameraGUI.nearClipPlane + 2)).y;
        }
        
        // Corner cases replace the whole point, z included. lockToLeft or lockToBottom alone
        // matches no case, leaving that axis at the GameController's position.
        if(lockToTop && lockToLeft) //top left
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(0, Screen.height, cameraGUI.nearClipPlane + 2));
        }
        
        if(lockToTop && lockToRight)    //top right
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, cameraGUI.nearClipPlane + 2));
        }
        if(lockToBottom && lockToLeft)  //bottom left
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(0, 0, cameraGUI.nearClipPlane + 2));
        }
       
        if(lockToBottom && lockToRight) //bottom right
        {
            pointOnPlane = cameraGUI.ScreenToWorldPoint(new Vector3(Screen.width, 0, cameraGUI.nearClipPlane + 2));
        }
      
        
        transform.position = pointOnPlane;
        

    }
    
	/// <summary>
	/// Places the object at viewport (0.1, 0.9) while keeping its depth, through the GameController's
	/// GUI camera.
	/// </summary>
	void Update()
	{
        // The camera is taken from the GameController on first use. The current world z is passed
        // as the viewport point's distance from the camera.
        if (cameraGUI == null) cameraGUI = gc.cameraGUI;
        Vector3 point = transform.position;
        point.x = 0.1f;
        point.y = 0.9f;
        transform.position = cameraGUI.ViewportToWorldPoint(point);
	}
	
	/// <summary>
	/// Same behaviour as ButtonAnimator2.SetAmount. Zero clears both labels and fades the button,
	/// and textShadow must be assigned whenever text is.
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
				if(hideButton)
				{
					Show();	
				}
				
				textScore.text.text = string.Empty+value;
				textScore.textShadow.text = string.Empty+value;
			}
		}
	}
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
            this.gameObject.SetActive(true);
		}
	}
    
    /// <summary>
    /// Unlike ButtonAnimator2 this always restarts from the original vectors, the inspector values
    /// copied in Awake.
    /// </summary>
    public void StartScaleAnimation(float animTime, float startScale, float endScale = 1)
    {
        // For example, endScale 2 on an original end of (1,1,1) gives (2,2,2). Portrait vectors
        // are scaled by the same factors.
        scaleTime = animTime;
        scaleStartVector = scaleStartVectorOrig * startScale;
        scaleStartVectorP = scaleStartVectorPOrig * startScale;
        scaleEndVector = (scaleEndVectorOrig * endScale);
        scaleEndVectorP = scaleEndVectorPOrig * endScale;
        Scale = true;
    }
    

	
}
