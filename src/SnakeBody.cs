using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SnakeBody : MonoBehaviour
{
	GameObject	snakeHeadGO;
	SnakeHead	snakeHead;
	/// <summary>
	/// The count goes down once per frame, so for the first 10 frames a new tail piece cannot hit
	/// the head.
	/// </summary>
	ObscuredInt imuneCount = 10;
	
	float	fSizeAnimIn = 1;
	
	// Use this for initialization
	public void SetHead(GameObject myHeadController)
	{
		snakeHeadGO = myHeadController;
		snakeHead = snakeHeadGO.GetComponent<SnakeHead>();
	}
	// Update is called once per frame
	void Update ()
	{
		// Nothing updates until SetHead gives the piece a head.
		if (snakeHeadGO == null) return;
		
		float	dt = Time.deltaTime;
	
		Vector3 rotation = new Vector3(30.0f * dt, 15.0f * dt, 40.0f * dt);
		transform.Rotate(rotation);
		
		if (imuneCount != 0) imuneCount --;
		
		if (fSizeAnimIn != 1)
		{
			// Scale-in takes from 0.1 to 1 in about 0.9 s.
			fSizeAnimIn += dt;
			if (fSizeAnimIn > 1) fSizeAnimIn = 1;
			
			transform.localScale = new Vector3(fSizeAnimIn, fSizeAnimIn, fSizeAnimIn);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		//will only collide if the head is expanded when spawned by normal means
		if (other.gameObject == snakeHeadGO)
		{
			if (imuneCount == 0) snakeHead.HeadHitTail(gameObject);
			return;
		}
	}

	//called just after it is instanciated
	public void initAnimIn()
	{
		fSizeAnimIn = 0.1f;
	}

	protected virtual void OnDestroy()
	{
		// A piece with a head goes back to the pool instead of being fully destroyed.
		if (snakeHeadGO != null)
		{
			gameObject.Recycle();
		}
	}

}
