/*
 * Shows a marker that pops up, floats upward at growing speed, turns slowly and then shrinks away.
 * init gives it a random heading and resets its state. Update grows it until animTime passes one
 * second, then shrinks it. At zero scale it tells the snake head it is gone and schedules
 * destruction, and OnDestroy passes the object to ObjectPoolExtensions.Recycle.
 */
using UnityEngine;


public class PlusOne : MonoBehaviour
{
    private GameController gc;

	// how fast to increase speed
	private float speed ;
	private float acceleration ;

	//animation in/out
	private float animTime ;

	public float regenerateTime ;
	
	private static float bigSize = 0.6f;
	
	private static float dissapearTime = 1f;
	
	//. use image scaling to animate changes under control
	private float animInScale = 0;
	
	private bool dissapear = false;
	private bool allDone = false;
	
	private float rotation;
	
	private SnakeHead snakeHead;
	
		
	void Awake()
	{
	}

	public void init()
	{
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		gameObject.transform.Rotate(new Vector3(12, Random.Range(0,360), 0));

   		ResetVariables();
	}
	
	public void SetHead(GameObject myHeadController)
	{
		snakeHead = myHeadController.GetComponent<SnakeHead>();
	}
	
	//private methods -----------------------
	
	private void ControllerSetParameters (float rTime)
	{
		regenerateTime = rTime;
	}
	
	private void ResetVariables()
	{
        speed = 0.01f;
        acceleration = 0.004f;
        animTime = 0;
        // The scale starts at 0.02 and grows 2 per second to bigSize 0.6, taking about 0.29 s. The
        // shrink from 0.6 takes 0.3 s.
        animInScale = 0.02f;
		gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
		allDone = false;
		dissapear = false;
		rotation = -10f;
	}

	void Update()
	{
		// Once the shrink has finished, nothing more runs in the 0.1 s before destruction.
		if (allDone) {
			return;
		}
		if (gc == null) {     
			gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		}
		
		if (!dissapear)
		{
			if(animInScale !=bigSize)
			{
				animInScale += Time.deltaTime*2f;
				if (animInScale >= bigSize)
				{
					animInScale = bigSize;
				}
				gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
			}
		}
		else
		{
			if(animInScale > 0)
			{
				animInScale -= Time.deltaTime*2f;
                if (animInScale <= 0)
                {
                    animInScale = 0;
					allDone = true;
					gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
					
					gc.snakeHead.PlusOneGone(gameObject);
					Destroy(gameObject, 0.1f);
				}
				else
				{
					gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
				}
			}
		}	
		
		Vector3 pos = gameObject.transform.position;
		pos.y += speed * Time.deltaTime;
		// Speed rises by 0.004 per frame, not per second, so the climb depends on frame rate. At
		// 60 fps, speed is about 0.25 after one second.
		speed += acceleration;
		gameObject.transform.position = pos;

		rotation += Time.deltaTime;

		float rSpeed = 3F;
		Quaternion target = Quaternion.Euler(14, rotation, 0);
		// Eases toward a 14 degree tilt whose yaw starts at -10 and grows one degree per second.
		transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * rSpeed);
		
		animTime += Time.deltaTime;
		if (animTime > dissapearTime)
		{
			dissapear = true;
		}
	}
	
	protected virtual void OnDestroy()
    {
		ObjectPoolExtensions.Recycle(gameObject);
    }

}
