/*
 * Animates a touch marker: after init resets it, it grows from a tiny scale to a fixed size, then
 * after a set time shrinks to zero. It then reports itself gone to the game controller's snake
 * head and schedules its own destruction.
 */
using UnityEngine;
 
public class TouchMark : MonoBehaviour {
	GameController gc; 

	float speed;
	float acceleration;

	float animTime;
	/// <summary>
	/// Target scale for the grow phase; at 2 units per second from 0.02, reaching 0.6 takes about
	/// 0.29 seconds.
	/// </summary>
	static float bigSize = .6f;
	static float dissapearTime = 1.0f;
	public float regenerateTime;
	
	float animInScale;
	bool dissapear;
	bool allDone;

	public float rotation;

	SnakeHead snakeHead;
	
	void Awake(){
	}
	
	/////////////////////////////////
	///INIT THE TOUCH MARK
	/////////////////////////////////
	public void init(){
		GameController gcR = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		ResetVariables();
	}
	
	public void SetHead(GameObject myHeadController){
		snakeHead = myHeadController.GetComponent<SnakeHead>();
	}
	
	void ControllerSetParameters(float rTime){
		regenerateTime = rTime;
	}
	//////////////////////////////
	/// SETS PARAMETERS
	//////////////////////////////
	void ResetVariables(){
		speed = 0.01f;
		acceleration = 0.004f;
		animTime = 0;
		
		animInScale = 0.02f;
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		
		allDone = false;
		
		dissapear = false;
		rotation = -10;
	}
	
	void Update () {
		if(allDone){
			return;
		}
		
		if(gc == null){
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		
		if(!dissapear){
			// The exact comparison is reliable because growth clamps animInScale to exactly
			// bigSize.
			if(animInScale != bigSize){
				animInScale += Time.deltaTime*2;
				if(animInScale >= bigSize){
					animInScale = bigSize;
				}
			
				gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
			}
		}
		else{
			if(animInScale > 0){
				
				
				animInScale -= Time.deltaTime*2;
				// allDone stops every later Update, so TouchMarkGone is reported only once.
				if(animInScale <= 0){
					animInScale = 0;
					allDone = true;
					gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
					
					gc.snakeHead.TouchMarkGone(gameObject);
					Destroy(gameObject, 0.1f);
				}
				else{
					gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
				}
			}
		}
		
		
		Vector3 myPos = gameObject.transform.position;
		
		speed += acceleration;
		
		gameObject.transform.position = myPos;
		
		animTime += Time.deltaTime;
		// animTime counts from the reset, so shrinking starts after one second even if growth has
		// not finished.
		if(animTime > dissapearTime){
			dissapear = true;
		}
	}
	
	protected virtual void OnDestroy(){
		//pool
		gameObject.Recycle();
	}
}
