using UnityEngine;

public class TriggerBoxPill : MonoBehaviour {

	public GameObject[] triggerObjects;		// objects to trigger when item has been collected

	private int pillCollected;				// 0 - not collected, 1 - collected.

	public GameObject meshObject;			// reference to the render mesh object;
	public GameObject glowParticle;			// reference to particle system that creates the swirling particle glow effect

	
	

	public float CollectCameraShakeDuration = 0.5f;		// length of the collect camera shake
	public float CollectCameraShakeDistance = 0.25f;	// how much the screen shakes at full intensity
    public float CollectCameraShakeFrequency = 8.0f;    // Number of times per second to shake the camera
	public int CollectCameraShakeMode;

	public bool rotate = true;
	public float rotateSpeed = 20.0f;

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

	// regeneration stuff
	public float regenerateTime;		// 0 = never, anything > 0 is time in seconds.
	private float regenTimer;

	/// <summary>
	/// Scale is first set to animInScale, which is still zero here because ResetVariables runs
	/// later; Update then grows it back to origScale.
	/// </summary>
	void Awake() {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		triggerBoxClip = (AudioClip)Resources.Load ("Audio/CollectBox-Shzzzzwing", typeof(AudioClip));
		pillCollected = 0;

		origScale = this.gameObject.transform.localScale;
		origPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.localScale = new Vector3 (animInScale, animInScale, animInScale);

		// disable all trigger object on startup
		if (triggerObjects.Length != 0) { HideAllTriggerActionObjects(); }

		// reset all variables
		ResetVariables ();
		
	}

	
	void ResetVariables() {
		collectedAnimation = false;
		pillCollected = 0;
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
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == gc.snakeHeadGO && pillCollected == 0)
		{
			Collect();
			gc.PlayOneShot(triggerBoxClip, 1.0f);
			
		}
	}


	void Update() {
		if (gc == null)
        {
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		float timeThisFrame = Time.deltaTime;
		
		if (rotate == true) {
			this.transform.Rotate (new Vector3 (0, rotateSpeed * Time.deltaTime, 0));
		}

		// Grow-in runs only while not collected, at twice the frame time, so it takes about half a
		// second from the 0.01 start; clamping stops at exactly 1 so the test then fails.
		if (animInScale != 1.0f && collectedAnimation == false) {
			animInScale += Time.deltaTime * 2;

			if (animInScale > 1.0f) {
				animInScale = 1.0f;
			}

			this.gameObject.transform.localScale = new Vector3 (animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);

		}
		
		// game is paused, don't move anything
		if (gc.pausedGame == true)
			return;	


		// The value 1 marks the frame of collection; bumping it to 2 runs this branch only once,
		// and Collect ignores anything but 0.
		if ( pillCollected == 1) {
			// do your first time collection stuff
			pillCollected++;
		}

		// do animation of itself being collected!!
		if (collectedAnimation == true) {
			
			// Shrinks at three units per second, so a full-size pill vanishes in about a third of
			// a second; reaching zero jumps animTime to 4 so the end-of-animation branch starts
			// next frame.
			if (animInScale > 0) {
				animInScale -= (3.0f * Time.deltaTime);
				if (animInScale < 0) {
					animInScale = 0;
					animTime = 4;
				}
				this.gameObject.transform.localScale = new Vector3 (animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
			}
			
			Vector3 pos = this.gameObject.transform.position;
			pos.y -= speed * Time.deltaTime;
			// Speed grows by a fixed step per frame, not per second, so the fall speeds up faster
			// at higher frame rates.
			speed += acceleration;
			this.gameObject.transform.position = pos;
			
			this.gameObject.transform.Rotate (new Vector3 (0, Time.deltaTime * 300, 0));
			
			whooshSoundTime += Time.deltaTime;
			if (whooshSoundTime >= 0.1) {
				whooshSoundTime = -99;
			}
			
			animTime += Time.deltaTime;
			
			// A regenerateTime of 0 destroys the pill; otherwise regenTimer accumulates only after
			// the animation ends, then the pill resets and returns to its start position.
			if (animTime > 4.0) {
				
				if (regenerateTime == 0) {
					animTime = -99;
					Destroy (this.gameObject, 0.1f);
				} else {
					// regenerate after some time
					
					regenTimer += Time.deltaTime;
					if (regenTimer >= regenerateTime) {
						ResetVariables ();
						this.gameObject.transform.localPosition = origPosition;
					}
					
				}
			}
		}
	}

	
	/// <summary>
	/// Guarded by pillCollected so repeated trigger enters collect only once until variables are
	/// reset.
	/// </summary>
	void Collect() {
		if (pillCollected == 0) {

			pillCollected = 1;		// don't do this again

			DoTriggerAction ();
			
			collectedAnimation = true;	// do the animate effect

		}
	}
	
	void DoTriggerAction() {
		
		foreach (GameObject t in triggerObjects) {
			
			t.SetActive (true);
			
		}
	}
	
	/// <summary>
	/// Null entries are skipped here but not in DoTriggerAction.
	/// </summary>
	void HideAllTriggerActionObjects() {
		foreach (GameObject t in triggerObjects) {
			if (t != null) {
				t.SetActive (false);
			}
		}
	}
	
	
	void Regenerate() {
		glowParticle.SetActive (true);
        meshObject.SetActive(true);

		this.gameObject.transform.position = origPosition;
		BoxCollider bc = this.GetComponent<BoxCollider>();
		bc.enabled = true;
		pillCollected = 0;
		animInScale = 0.001f;
		this.gameObject.transform.localScale = new Vector3 (animInScale * origScale.x, animInScale * origScale.y, animInScale * origScale.z);
	}
}
