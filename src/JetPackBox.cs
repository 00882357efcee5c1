/*
 * Implements a spinning pickup that speeds the snake up once when the snake head enters its
 * trigger. Update grows it in from a tiny scale and then, unless the game controller reports a
 * pause, plays the collect animation: it shrinks, sinks faster each frame and spins. Once it has
 * shrunk away it is destroyed if regenerateTime is 0. Otherwise, after regenerateTime more
 * seconds, it is reset to its stored local position and grows in again.
 */
using UnityEngine;


public class JetPackBox : MonoBehaviour {
	public float setSpeed;

	/// <summary>
	/// 0 means collectable. Collect makes it 1 and the next unpaused Update makes it 2, and only 0
	/// lets Collect act, so each life pays out once.
	/// </summary>
	int pillCollected = 0;
	public GameObject meshObject;
	public GameObject glowParticle;

	Vector3 origPosition; 
	Vector3 origScale; 
	float animInScale; 
	bool collectedAnimation; 
	float speed; 
	float acceleration; 
	float animTime; 
	float whooshSoundTime; 

	public int CollectCameraShakeMode;
	GameController gc;

	AudioClip triggerBoxClip;

	public float regenerateTime;
	float regenTimer;

	public float CollectCameraShakeDuration = 0.5f;
	public float CollectCameraShakeDistance = 0.25f;
	public float CollectCameraShakeFrequency = 8f;

	public bool rotate=true;
	public float rotateSpeed = 20;

	void Awake () {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		triggerBoxClip = (AudioClip) Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));
		pillCollected = 0;
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);

		ResetVariables();

	}

	void ResetVariables () {
		collectedAnimation = false; // Just to make sure
		pillCollected = 0;          // Just to make sure
		whooshSoundTime = 0;
		speed = 0.01f;
		acceleration = 0.1f;
		animTime = 0;
		animInScale = 0.01f;
		regenTimer = 0;
	}

	void ControllerSetParameters(float rTime) {
		regenerateTime = rTime;
	}
	void OnTriggerEnter(Collider other) {
		if (other.gameObject == gc.snakeHeadGO) {
			Collect();
		}
	}

	void Update() {
		if(gc==null) {
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		float dt = Time.deltaTime;
		if(rotate) {
			transform.Rotate(new Vector3(0,rotateSpeed*Time.deltaTime,0));
		}

		// Animate pill in
		if(animInScale != 1f && !collectedAnimation) {
			animInScale = animInScale + Time.deltaTime * 2;
			if(animInScale > 1f) {
				animInScale = 1f;
			}
			gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);
		}

		
		if(gc.pausedGame) {
			return;
		}
		
		
		if(pillCollected == 1) {
			pillCollected++;
		}
		
		if(collectedAnimation) {
			
			// Make scale smaller
			if(animInScale > 0f) {
				animInScale = animInScale - (3 * Time.deltaTime);
				if(animInScale < 0f) {
					animInScale = 0f;
					// Forcing 4 lets the end check below pass in this same frame, so the wait
					// starts as soon as the pickup vanishes, about 0.33 s after a full-size
					// collection.
					animTime = 4;
					
				}
				gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);
			}
			
			// sink it
			Vector3 applyRandomUpPower = gameObject.transform.position;
			applyRandomUpPower.y -= speed * Time.deltaTime;
			// Speed grows by 0.1 per frame, not per second: after 10 frames it is 1.01 units per
			// second.
			speed = speed + acceleration;
			gameObject.transform.position = applyRandomUpPower;
			
			// rotate it
			gameObject.transform.Rotate(new Vector3(0, Time.deltaTime*300, 0));
			
			
			whooshSoundTime = whooshSoundTime + Time.deltaTime;
			if(whooshSoundTime >= 0.1) {
				whooshSoundTime = -99f;
			}
			
			animTime = animTime + Time.deltaTime;
			if(animTime > 4) {
				if(regenerateTime == 0) {
					// -99 keeps animTime under 4, so Destroy is not queued again during its 0.1 s
					// delay.
					animTime = -99f;
					Destroy (gameObject,0.1f);
				} else {
					regenTimer = regenTimer + Time.deltaTime;
					if(regenTimer >= regenerateTime) {
						ResetVariables();
						gameObject.transform.localPosition = origPosition;
					}
				}
			}
		}
	}

	void Collect() {
		// Collect the pill
		if(pillCollected == 0) {
			pillCollected++;
			gc.snakeHead.SpeedUp(setSpeed);

			collectedAnimation = true;

		}

	}
	void Regenerate() {
		// put back together
		glowParticle.SetActive(true);
		meshObject.SetActive(true);
		gameObject.transform.position = origPosition;
		BoxCollider platformCollider = GetComponent<BoxCollider>();
		platformCollider.enabled = true;
		pillCollected = 0;
		animInScale = 0.001f;
		gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);

	}
}
