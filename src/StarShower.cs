/*
 * Animates a star that falls in local space with growing speed while its Rigidbody2D carries a
 * random velocity. It bounces off side bounds at ±650 and a floor at -300, playing a bounce sound
 * on each floor hit. It can swing its rotation and ease its scale. A click whose ray hits a direct
 * child collider kicks it upward, at most once per second.
 */
using UnityEngine;

public class StarShower : MonoBehaviour {
	
	public float fallSpeed;
	public float fallAcceleration;
	float fallSpeedStart;
	float fallAccelerationStart;
	public Vector3 rotationEnd;
	public float scaleTime = 1f;
	
	public bool Scale;
	
	public Vector3 scaleStartVector;
	public Vector3 scaleEndVector;
	float currScaleTime;
	float scaleStartTime;
	
	public float angleX = 20.0f;
	public float speedX = 0.5f;

	public float angleY = 30.0f;
	public float speedY = 0.5f;

	public float angleZ = 10.0f;
	public float speedZ = 0.5f;

	public bool swingRotate;
	Rigidbody2D rbody;
	float noTouchForTime;
	Camera cameraGUI;
	float totalTime;
	AudioClip clipBounce;
	GameController gc;

	void Awake () {
		fallSpeedStart = fallSpeed;
		fallAccelerationStart = fallAcceleration;
		
		rbody = GetComponent<Rigidbody2D>();
		
		// Random start velocity: x in -8..8, y in -6..6.
		rbody.velocity = new Vector2(Random.Range(-8f,8f),Random.Range(-6f,6f));
		
		// Each swing amplitude becomes a random value between minus and plus its Inspector value.
		angleX = Random.Range(-angleX,angleX);
		angleY = Random.Range(-angleY,angleY);
		angleZ = Random.Range(-angleZ,angleZ);

		// Requires an object tagged GUICamera.
		cameraGUI = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
		

		// GET GC and load audio
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		clipBounce = (AudioClip)Resources.Load("Audio/star-bounce",typeof(AudioClip));
		
		
		// Set Starting Scale
		if(Scale)
			transform.localScale = scaleStartVector;
	}
	
	
	void Update()
	{
		if(noTouchForTime>0)
			noTouchForTime-=Time.deltaTime;
		
		
		
		// Do clever rotation
		if(swingRotate)
			transform.localEulerAngles = new Vector3(rotationEnd.x+ angleX * Mathf.Cos(speedX*Time.time), rotationEnd.y+ angleY * Mathf.Sin(speedY*Time.time), rotationEnd.z+ angleZ * Mathf.Cos(speedZ*Time.time));
		
		
		
		totalTime += Time.deltaTime;
		
		// Do clever scale animation
		float f=1f;
		if(Scale)
		{
			f= totalTime/scaleTime;
			// SmoothStep clamps f, so scale stays at scaleEndVector after scaleTime. With
			// scaleTime 1, at 0.5 s it is halfway.
			transform.localScale = Vector3.Lerp(scaleStartVector, scaleEndVector, Mathf.SmoothStep(0f, 1f, f));
		}
		
		
		
		Vector3 v = transform.localPosition;
		
		// Animate Falling Down From Top
		v.y -= Time.deltaTime*fallSpeed;
		transform.localPosition = v;
		
		// Acceleration is added once per frame, not scaled by deltaTime.
		fallSpeed+=fallAcceleration;
		
		
		// BOUNCINESSCONTROL
		if(v.x<-650)
		{
			// Flips only when moving outward, so a star already heading back inside is not flipped
			// again.
			if(rbody.velocity.x<=0)
				rbody.velocity = new Vector2(-rbody.velocity.x,rbody.velocity.y);
		}
		if(v.x>650)
		{
			if(rbody.velocity.x>=0)
				rbody.velocity = new Vector2(-rbody.velocity.x,rbody.velocity.y);
		}
		if(v.y<-300)
		{
			if(rbody.velocity.y<0)
			{
				float bouncer = rbody.velocity.y;
				// Slow falls (above -70) are raised to between 65 and 70 upward: -20 becomes about
				// -68 and then +68. Faster falls keep their speed. x gets a new random value in
				// -5..5.
				if(bouncer>-70)
				{
					bouncer = -70 + Random.Range(0f,5f);
				}
				
				rbody.velocity = new Vector2(Random.Range(-5f,5f),-bouncer);
				gc.PlayOneShotOnOneChannel(clipBounce,0.2f);
				
			}
		}
		
		
		// Could comment this if statement out for less functionality of the star but more speed?
		if(Input.GetMouseButtonDown(0) && cameraGUI) 
		{
			Ray ray = cameraGUI.ScreenPointToRay(Input.mousePosition);
			RaycastHit rayHit;
			if (Physics.Raycast(ray, out rayHit))
			{
				// Only a collider whose direct parent is this star counts as a touch.
				if(rayHit.collider.gameObject.transform.parent==this.gameObject.transform)
				{
					Touched();	
				}
			}
		}
	}
	
	
	public void Touched()
	{
		if(noTouchForTime>0)
			return;
		
		// One-second cooldown, then a kick with x in -80..80 and y in 50..100.
		noTouchForTime = 1.0f;
		rbody.velocity = new Vector2(Random.Range(-80f,80f),Random.Range(50f,100f));
		
	}
	
}
