/*
 * Implements a spinning pickup that, when the snake head enters its trigger, calls the snake
 * head's JetPackPowerCount once with 1, false and true. Start stores the authored scale and local
 * position and resets the animation values. Each Update rotates the pickup and grows it in. While
 * the game is not paused, a collected pickup shrinks, sinks and spins, and is then destroyed or,
 * with a nonzero regenerateTime, reset to grow in again.
 */
using UnityEngine;


public class JetPackPill : MonoBehaviour {

	public GameObject[] triggerObjects;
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

	void Start () {
		
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		triggerBoxClip = (AudioClip) Resources.Load("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));

		pillCollected = 0;
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;

		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		
		ResetVariables();

	}
	
	/// <summary>
	/// Sets the values for a fresh life: grow-in from a 0.01 scale factor, sink speed 0.01 rising
	/// by 0.1 per frame, and cleared collection and regeneration timers.
	/// </summary>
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
	/// <summary>
	/// gc is looked up in Start, and again in Update when it is null. Only the snake head's own
	/// GameObject triggers collection.
	/// </summary>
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
				// Shrinking at 3 per second takes about 0.33 s from full size. Reaching 0 forces
				// animTime to 4, so the ending below starts in the same frame.
				animInScale = animInScale - (3 * Time.deltaTime);
				if(animInScale < 0f) {
					animInScale = 0f;
					animTime = 4;

				}
				gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);
			}

			// sink it
			Vector3 applyRandomUpPower = gameObject.transform.position;
			applyRandomUpPower.y -= speed * Time.deltaTime;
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
					animTime = -99f;
					Destroy (gameObject,0.1f);
				} else {
					regenTimer = regenTimer + Time.deltaTime;
					// regenTimer grows only after the shrink ends, so regenerateTime 2 brings the
					// pickup back about 2.3 s after a full-size collection. ResetVariables clears
					// collectedAnimation, so the grow-in runs again.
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
			gc.snakeHead.JetPackPowerCount(1,false,true);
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
