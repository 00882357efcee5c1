using UnityEngine;

public class JumpUpArrow : MonoBehaviour {

	GameController gc;

	int pillCollected;

	bool collectedAnimation;
	float speed;
	float acceleration;
	float animTime;
	float whooshSoundTime;
	public float regenerateTime;
	float regenTimer;

	Vector3 origPosition;
	Vector3 origScale;
	float animInScale;

	AudioClip arrowFlyClip;
	// Use this for initialization

	void Awake () {
		// A random start angle keeps neighbouring arrows out of step.
		transform.Rotate(new Vector3(0,Random.Range(0,360),0));

		origScale = transform.localScale;
		ResetVariables();
		
		arrowFlyClip = (AudioClip)Resources.Load("Audio/arrowFly", typeof(AudioClip));
	}

	void ResetVariables () {
		collectedAnimation = false;
		pillCollected = 0;
		regenTimer = 0;
		whooshSoundTime = 0;
		speed = 0.01f;
		acceleration = 0.05f;
		animTime = 0;
		animInScale = 0.01f;
		// Scale relative to the authored size.
		transform.localScale = origScale * animInScale;

	}

	void Start () {
		// Start runs after Awake shrank the arrow; a scale set since then (a spawner placing the
		// arrow on its marker) is the authored one, else the one Awake found stands.
		origPosition = transform.localPosition;
		if (transform.localScale != origScale * animInScale) origScale = transform.localScale;
	}

	void ControllerSetParameters(float rTime) {
		regenerateTime = rTime;
	}
	// Update is called once per frame
	void Update () {

		if(gc==null) {
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		if(animInScale != 1f) {
			// Grows at half a unit per second, so full size takes about two seconds; it keeps
			// growing during the fly-up.
			animInScale = animInScale + Time.deltaTime/2;
			if(animInScale > 1f) {
				animInScale = 1f;
			}

			transform.localScale = origScale * animInScale;
		}

		if(collectedAnimation) {
			// fly it up
			Vector3 applyRandomUpPower = gameObject.transform.position;
			applyRandomUpPower.y += speed * Time.deltaTime;
			speed = speed + acceleration;
			gameObject.transform.position = applyRandomUpPower;

			gameObject.transform.Rotate(new Vector3(0, Time.deltaTime*300, 0));

			whooshSoundTime = whooshSoundTime + Time.deltaTime;
			// Sound plays once per collection: the timer is parked at -99 after 0.1 s.
			if(whooshSoundTime >= 0.1) {
				whooshSoundTime = -99f;
				gc.PlayOneShot(arrowFlyClip, 1.0f);
			}

			animTime = animTime + Time.deltaTime;
			if(animTime > 4) {
				if(regenerateTime == 0) {
					animTime = -99f;
					// regenerateTime 0 returns the arrow to its pool instead of destroying it.
					gameObject.Recycle();
				} else {
					regenTimer = regenTimer + Time.deltaTime;
					// ResetVariables clears regenTimer here, so each regeneration waits the full
					// regenerateTime.
					if(regenTimer >= regenerateTime) {
						ResetVariables();
						transform.localPosition = origPosition;
					}
				}
			}

		} else {
			transform.Rotate(new Vector3(0, Time.deltaTime*20, 0));
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject == gc.snakeHeadGO) {
			Collect();
		}
	}

	void Collect() {
		// Collect the pill
		if(pillCollected == 0) {
			pillCollected++;
			gc.snakeHead.SnakeJump();
			collectedAnimation = true;
		}
		
	}

	protected virtual void OnDestroy() {
	}
}
