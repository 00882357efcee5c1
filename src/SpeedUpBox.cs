/*
 * A pickup that speeds the snake up when the snake head enters its trigger. It grows in from
 * near-zero scale while spinning. Once collected, it shrinks, spins and sinks with rising speed.
 * About four seconds in, it either destroys itself or, when regenerateTime is nonzero, waits that
 * long and resets to its original local position to play again. pillCollected keeps a single visit
 * from applying the boost more than once.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.Events;

//----------------------------------------------------------------------
// Class defining the triggr box that speeds the snake up
//----------------------------------------------------------------------
public class SpeedUpBox : MonoBehaviour
{
	public float setSpeed;
	
	int pillCollected;
	Vector3 origPosition;
	Vector3 origScale;
	
	public GameObject meshObject;
	public GameObject glowParticle;
	
	public int CollectCameraShakeMode;
	public float CollectCameraShakeDuration = 0.5f;
	public float CollectCameraShakeDistance = 0.25f;
	public float CollectCameraShakeFrequency = 8f;
	
	public bool rotate = true;
	public float rotateSpeed = 20f;
	
	float animInScale;
	bool collectedAnimation;
	
	float speed;
	float acceleration;
	float animTime;
	float whooshSoundTime;
	
	// Controller access
	GameController gc ;
	AudioClip triggerBoxClip;
	
	public float regenerateTime;
	float regenTimer;
	
	//----------------------------------------------------------------------
	// Init object & Member variables
	//----------------------------------------------------------------------
	void Awake ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		triggerBoxClip = (AudioClip)Resources.Load("Audio/CollectBox-Shzzzzwing",typeof(AudioClip));
		
		// Init some more
		pillCollected = 0;
		origScale = gameObject.transform.localScale;
		origPosition = gameObject.transform.localPosition;
		// animInScale still holds its default of 0 here, so the box starts invisible;
		// ResetVariables then sets it to 0.01 for the grow-in.
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		
		ResetVariables();
	}
	
	
	//----------------------------------------------------------------------
	// Reset vars to star
	//----------------------------------------------------------------------
	void ResetVariables ()
	{
		collectedAnimation = false;
		pillCollected = 0;
		
		whooshSoundTime = 0.0f;
		
		speed = 0.01f;
		acceleration = 0.1f;
		animTime = 0.0f;
		animInScale = 0.01f;
		regenTimer = 0.0f;
	}
	
	//----------------------------------------------------------------------
	// SETUP for triggerbox to regenrate collectible
	//
	// @param: rTime - how often it should regenerate if 0 hten pill wont respawn
	//----------------------------------------------------------------------
	void ControllerSetParameters (float rTime)
	{
		regenerateTime = rTime;
	}
	
	//----------------------------------------------------------------------
	// Collision Check
	//----------------------------------------------------------------------
	void OnTriggerEnter (Collider other)
	{
		// Only the snake head object collects the box.
		if (other.gameObject == gc.snakeHeadGO) {
			Collect ();
		}
	}
	
	//----------------------------------------------------------------------
	// Function called every Frame - PLUS ANIMATION
	//----------------------------------------------------------------------
	void Update ()
	{
		if(gc==null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		
		float	deltaTime = Time.deltaTime;
		
		if(rotate)
			transform.Rotate(new Vector3(0,rotateSpeed*Time.deltaTime,0));
		
		// Grows at 2 per second, so from 0.01 it reaches full size in about 0.5 s. Runs before the
		// pause check, so it continues while the game is paused.
		if(animInScale!=1f&&!collectedAnimation)
		{
			animInScale+=Time.deltaTime*2f;
			if(animInScale>1)
				animInScale =1;
			gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);
		}
		
		if (gc.pausedGame) {
			return;
		}
		
		// Moves the counter from 1 to 2 on the next unpaused frame; Collect acts only at 0 in
		// either case.
		if (pillCollected == 1) {
			pillCollected++;
		}
		
		if (collectedAnimation) {
			
			// Shrinks at 3 per second, about 0.33 s from full size. At zero, animTime jumps to 4
			// so the end-of-animation branch starts the same frame.
			if (animInScale > 0.0f) {
				animInScale -= 3.0f * Time.deltaTime;
				if (animInScale < 0.0f) {
					animInScale = 0.0f;
					animTime = 4.0f;
				}
				gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z);
			}
			
			Vector3 temp = gameObject.transform.position;
			
			temp.y -= speed * Time.deltaTime;
			
			// Acceleration is added once per frame, not scaled by deltaTime: after 10 frames speed
			// is 0.01 + 10 × 0.1 = 1.01.
			speed += acceleration;
			
			gameObject.transform.position = temp;
			gameObject.transform.Rotate (new Vector3(0, Time.deltaTime * 300, 0));
			
			whooshSoundTime += Time.deltaTime;
			if(whooshSoundTime>=0.1)
			{
				// Setting -99 keeps this 0.1 s check from passing again during the same
				// collection.
				whooshSoundTime=-99.0f;
			}
			
			animTime += Time.deltaTime;
			if (animTime > 4.0f) {
				if (regenerateTime == 0.0f) {
					// -99 stops this branch from calling Destroy again during the 0.1 s delay.
					animTime = -99f;
					Destroy (gameObject, 0.1f);
				} else {
					regenTimer += Time.deltaTime;
					if (regenTimer >= regenerateTime) {
						// Clears collectedAnimation and pillCollected and sets animInScale to
						// 0.01, so the grow-in plays again and the box can be collected again.
						ResetVariables ();
						
						gameObject.transform.localPosition = origPosition;
					}
				}
			}
		}
		
	}

	//----------------------------------------------------------------------
	// Collect The Item
	//----------------------------------------------------------------------
	void Collect ()
	{
		// A second trigger entry before the reset finds the counter above 0 and does nothing.
		if (pillCollected == 0) {
			
			pillCollected ++;
			
			gc.snakeHead.SpeedUp(setSpeed);
			
			collectedAnimation = true;
		}
	}
	
	//----------------------------------------------------------------------
	// Regenerate The Item
	//----------------------------------------------------------------------
	void Regenerate ()
	{
		glowParticle.SetActive(true);
		meshObject.SetActive(true);
		gameObject.transform.position = origPosition;
		
		BoxCollider box = GetComponent<BoxCollider>();
		box.enabled = true;
		
		pillCollected = 0;
		animInScale = 0.001f;
		gameObject.transform.localScale = new Vector3(animInScale*origScale.x, animInScale*origScale.y, animInScale*origScale.z); 
	}
}
