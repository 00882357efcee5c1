using UnityEngine;

public class ShortenTailPill : MonoBehaviour
{
	public GameObject[]	triggerObjects;
	int 				pillCollected;
	public GameObject meshObject;
	public GameObject glowParticle;
	public int			CollectCameraShakeMode;			//the power up camera shake mode 0 = no camera shake	
	public float		CollectCameraShakeDuration 	= 0.5f;	//the power up camera shake duration in seconds
	public float		CollectCameraShakeDistance 	= 0.25f;//the power up camera shake distance
	public float		CollectCameraShakeFrequency = 8; 	//the power up camera shake frequency

	public bool			rotate			= true;			//does the pill rotate
	public float		rotateSpeed		= 20.0f;		//how fast does it rotate
	Vector3				origPosition;
	Vector3				origScale;
	
	float				animInScale;
	bool				collectedAnimation;
	float				speed;
	float				acceleration;
	float				animTime;
	float				whooshSoundTime;
	GameController		gc;
	AudioClip			triggerBoxClip;

	public float		regenerateTime;
	float				regenTimer;

	// Use this for initialization
	void Start ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		// The clip is loaded here but not played anywhere in this class.
		triggerBoxClip = (AudioClip)Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));
		pillCollected = 0;
		
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;
		
		// animInScale is still zero at this point, so the pill starts at zero size before
		// ResetVariables sets it to 0.01.
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		
		ResetVariables();
	}
	
	/// <summary>
	/// Returns the pill to its uncollected state; the scale-in then restarts from 0.01 on the next
	/// frames.
	/// </summary>
	void ResetVariables()
	{
		collectedAnimation = false;
		pillCollected = 0;
		
		whooshSoundTime = 0;
		
		speed = 0.01f;
		acceleration = 0.1f;
		animTime = 0.0f;
		animInScale = 0.01f;
		regenTimer = 0.0f;
	}

	/// <summary>
	/// Zero regenerateTime means the pill is destroyed after falling; any other value makes it
	/// reappear after that many seconds.
	/// </summary>
	void ControllerSetParameters(float rTime)
	{
		regenerateTime = rTime;
	}

	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == gc.snakeHeadGO)
		{
			Collect();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//fix the gc because of pooling.
		if (gc == null) gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		float dt = Time.deltaTime;
		
		if (rotate)	transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
		
		// The scale-in keeps running even while paused, because the pause check comes after it.
		if (animInScale != 1f && collectedAnimation == false)
		{
			// At 2 per second the scale goes from 0.01 to 1 in about half a second.
			animInScale += Time.deltaTime * 2f; //want to animate in over half a second for some reason!
			if (animInScale > 1f) animInScale = 1f;
			
			gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
		}

		if (gc.pausedGame == true) return;

		// pillCollected moves 1 to 2 only on an unpaused frame, so Collect, which needs 0, cannot
		// fire again before ResetVariables.
		if (pillCollected == 1) pillCollected ++; //get at least one frame where the game isn't paused.
		
		//if we've been collected...
		if (collectedAnimation == true)
		{
			//animate out...
			if (animInScale > 0)
			{
				animInScale -= 3.0f * Time.deltaTime;
				if (animInScale < 0)
				{
					animInScale = 0;
					// Once shrunk to nothing the fall timer jumps to 4, so the vanish or
					// regenerate step starts on the next frame.
					animTime = 4.0f;
				}
				
				gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
			}
			
			//fall...
			Vector3	pos = gameObject.transform.position;
			
			pos.y -= speed * Time.deltaTime;
			// Speed rises by 0.1 each frame rather than per second, so the fall speeds up faster
			// at higher frame rates.
			speed += acceleration;
			
			gameObject.transform.position = pos;
			gameObject.transform.Rotate(new Vector3(0, Time.deltaTime * 300f, 0));
			whooshSoundTime += Time.deltaTime;
			if (whooshSoundTime >= 0.1)
			{
				
				// Pushing the timer to -99 stops this branch from firing again during the same
				// fall.
				whooshSoundTime = -99f;
			}
			
			//allow for fall then vanish...
			animTime += Time.deltaTime;
			if (animTime > 4)
			{
				if (regenerateTime == 0.0f)
				{
					// The timer is set far below 4 so Destroy is not queued again in the 0.1 s
					// before the object goes.
					animTime = -99.0f;
					Destroy(gameObject, 0.1f);
				} else
				{
					//regenerates...
					regenTimer += Time.deltaTime;
					if (regenTimer >= regenerateTime)
					{
						ResetVariables();
						// Position is restored after reset, because the fall moved the pill in
						// world space.
						gameObject.transform.localPosition = origPosition;
					}
				}
			}
		}
	}

	/// <summary>
	/// The count of 0 guard stops one pill being counted twice by several trigger hits.
	/// </summary>
	void Collect()
	{
		if (pillCollected == 0)
		{
			pillCollected ++;
			
			//do the animation
			gc.scoreManager.extraWonShortTailPower ++;
			gc.snakeHead.ShortTailPowerCount(1, false, true);
			collectedAnimation = true;
		}
	}

	void Regenerate()
	{
		glowParticle.SetActive(true);
		meshObject.SetActive(true);
		gameObject.transform.position = origPosition;
		BoxCollider box = GetComponent<BoxCollider>();
		box.enabled = true;
		pillCollected = 0;
		animInScale = 0.001f;
		gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
	}


}
