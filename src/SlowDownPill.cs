using UnityEngine;

public class SlowDownPill : MonoBehaviour
{
	int 				pillCollected;
	public GameObject meshObject;
	public GameObject glowParticle;
	public int				CollectCameraShakeMode;			//the power up camera shake mode 0 = no camera shake	
	public float				CollectCameraShakeDuration 	= 0.5f;	//the power up camera shake duration in seconds
	public float				CollectCameraShakeDistance 	= 0.25f;//the power up camera shake distance
	public float				CollectCameraShakeFrequency = 8; 	//the power up camera shake frequency

	public bool				rotate			= true;			//does the pill rotate
	public float			rotateSpeed		= 20.0f;		//how fast does it rotate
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

	public float regenerateTime;
	float regenTimer;
	
	
	// Use this for initialization
	void Start ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		triggerBoxClip = (AudioClip)Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));
		pillCollected = 0;
		
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;
		
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		
		ResetVariables();
	}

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
		
		if (animInScale != 1f && collectedAnimation == false)
		{
			animInScale += Time.deltaTime * 2f; //want to animate in over half a second for some reason!
			if (animInScale > 1f) animInScale = 1f;
		
			gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
		}
		
		if (gc.pausedGame == true) return;
		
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
					animTime = 4.0f;
				}
				
				gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
			}
		
			//fall...
			Vector3	pos = gameObject.transform.position;
			pos.y -= speed * Time.deltaTime;
			speed += acceleration;
			
			gameObject.transform.position = pos;
			gameObject.transform.Rotate(new Vector3(0, Time.deltaTime * 300f, 0));
			whooshSoundTime += Time.deltaTime;
			if (whooshSoundTime >= 0.1)
			{
				
				whooshSoundTime = -99f;
			}

			//allow for fall then vanish...
			animTime += Time.deltaTime;
			if (animTime > 4)
			{
				if (regenerateTime == 0.0f)
				{
					animTime = -99.0f;
					Destroy(gameObject, 0.1f);
				} else
				{
					//regenerates...
					regenTimer += Time.deltaTime;
					if (regenTimer >= regenerateTime)
					{
						ResetVariables();
						gameObject.transform.localPosition = origPosition;
					}
				}
			}
		}
	}

	void Collect()
	{
		if (pillCollected == 0)
		{
			pillCollected ++;
			
			//do the animation
			gc.scoreManager.extraWonSlowPower ++;
			gc.snakeHead.SlowDownPowerCount(1, false, true);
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
