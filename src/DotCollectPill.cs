/*
 * A pickup that behaves like DotCollectBox, spinning, scaling in, and shrinking and falling after
 * the snake head touches it. A collection adds one to scoreManager.extraWonDotPullingPower and
 * calls DotCollectPowerCount on the snake head instead of changing its speed. Setup runs in Start
 * rather than Awake. After the animation, the pickup is destroyed, or it is reset once
 * regenerateTime more seconds have passed.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DotCollectPill : MonoBehaviour {
	
	public GameObject[] triggerObjects;

	/// <summary>
	/// Collect acts only at 0. It sets 1, the next unpaused Update moves it to 2, and
	/// ResetVariables returns it to 0.
	/// </summary>
	private int pillCollected;
	
	public GameObject meshObject;
	public GameObject glowParticle;
	
	public int CollectCameraShakeMode;
	public float CollectCameraShakeDuration = 0.5f;
	public float CollectCameraShakeDistance = 0.25f;
	public float CollectCameraShakeFrequency = 8.0f;
	
	private Vector3 origPosition;
	private Vector3 origScale;
	
	private float animInScale;
	private bool collectedAnimation;
	private float speed;
	private float acceleration;
	private float animTime;
	private float whooshSoundTime;
	

	private GameController gc;
	private AudioClip triggerBoxClip;
	
	public bool rotate = true;
	public float rotateSpeed = 20.0f;

	public float regenerateTime = 0;
	float regenTimer;

	// Use this for initialization
	void Start () 
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		triggerBoxClip = (AudioClip)Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));
		
		pillCollected = 0;
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;
		
		// animInScale has not been set yet and is 0, so the pill starts invisible until Update
		// scales it in from 0.01.
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		ResetVariables();
		
	}

	void ResetVariables()
	{
		collectedAnimation = false;
		pillCollected = 0;
		whooshSoundTime = 0f;
		speed = 0.01f;
		acceleration = 0.1f;
		animTime = 0f;
		animInScale = 0.01f;
		regenTimer = 0f;
	}

	void ControllerSetParameters(float rTime)
	{
		regenerateTime = rTime;
	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.gameObject == gc.snakeHeadGO)
		{
			Collect();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (gc == null)
		{
			//she is null when game reloaded and in instance previews...
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		float dt = Time.deltaTime;

		if (rotate)
		{
			transform.Rotate(new Vector3(0, rotateSpeed*Time.deltaTime, 0)); 
		}
		
		if (animInScale != 1.0f && !collectedAnimation)
		{

			// Grows at 2 per second, so a full scale-in takes about 0.5 s.
			animInScale += Time.deltaTime * 2.0f;
			if (animInScale > 1) 
			{
				animInScale = 1;
			}
			gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
		}

		// Spin and scale-in still run when paused. Collection and falling wait.
		if (gc.pausedGame)
		{
			return;
		}

		if (pillCollected == 1) 
		{
			pillCollected++;
		}

		if (collectedAnimation)
		{
			if (animInScale > 0f) 
			{
				animInScale -= 3.0f * Time.deltaTime;
				if (animInScale < 0f)
				{
					animInScale = 0f;
					// Forcing animTime to 4 means disposal or the regeneration wait starts as soon
					// as the pill has shrunk to nothing.
					animTime = 4f;
				}
				gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
			}


			Vector3 temp = gameObject.transform.position;
			temp.y -= speed * Time.deltaTime;
			// Fall speed grows by 0.1 on each frame.
			speed += acceleration;
			gameObject.transform.position = temp;
			gameObject.transform.Rotate(new Vector3(0f, Time.deltaTime * 300f, 0)); 
			
			whooshSoundTime += Time.deltaTime;
			if (whooshSoundTime >= 0.1) 
			{
				whooshSoundTime = -99f;
			}
			
			animTime += Time.deltaTime;

			if (animTime > 4)
			{
				if (regenerateTime == 0)
				{
					// Setting -99 prevents repeated Destroy calls during the 0.1 s delay.
					animTime = -99f;
					Destroy(gameObject,0.1f);
				}
				else
				{
					regenTimer += Time.deltaTime;

					if (regenTimer >= regenerateTime)
					{
						// Clears the collected state and restores the local position. The next
						// frames scale the pill in again, ready to be collected.
						ResetVariables();
						gameObject.transform.localPosition = origPosition; 
					}
				}
			}
		}
	}
	
	void Collect ()
	{
		if (pillCollected == 0)
		{
			// The power increment and snake call happen only once per collection, because of the 0
			// check.
			pillCollected++;
			gc.scoreManager.extraWonDotPullingPower ++;
			gc.snakeHead.DotCollectPowerCount(1, false, true);
			collectedAnimation = true;
		}
	}

	void Regenerate()
	{
		glowParticle.SetActive(true);
		meshObject.SetActive(true);

		gameObject.transform.position = origPosition;
		BoxCollider col = GetComponent<BoxCollider>();
		col.enabled = true;

		pillCollected = 0;
		animInScale = 0.001f;
		gameObject.transform.localScale = new Vector3(animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);

	}
}
