/*
 * Drives one collectible dot. It scales in after Start, shrinks and destroys itself once
 * collected, and slides toward the snake head while the head's dotPullPowerTime is non-zero and
 * the dot is inside the collector area. OnTriggerEnter sends head contact to Collect and body
 * contact to a short rise timer. Update applies the rise offset and the scale animation, and the
 * shrink ends in RemovePill.
 */
using UnityEngine;

public class PillGrow : MonoBehaviour
{
	private GameController gc;

	/// <summary>
	/// 0 means in play, 1 means collected and shrinking, 2 means destruction requested. The checks
	/// stop Collect and Destroy from acting twice.
	/// </summary>
	int pillGone ;

	public float CollectCameraShakeDuration = 0.5f;
	public float CollectCameraShakeDistance = 0.25f;
	public float CollectCameraShakeFrequency = 8f;

	public int CollectCameraShakeMode;

    enum AnimState
    {
        ANIM_IN,
        ANIM_OUT,
        WAIT
    };
    AnimState animState;

    public float activeScale = 0.7f;
	float animInScale;
	
	float raiseAboveBody;
	private static float raiseSpeed = 3.5f;
	float raiseYOffset = 0;
	
	
	Vector3 dotsOrigPosition;
	Vector3 newPos;

	float fMoveToSnakeHead;
	float pullSpeed = 0.04f;
	bool firstRise = true;
	bool bPulling = false;

	void Start()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		pillGone = 0;

		animState = AnimState.ANIM_IN;
		animInScale = 0;
		
		dotsOrigPosition = transform.localPosition;
    }

	void OnTriggerStay(Collider other)
	{
		if (gc.snakeHead.dotPullPowerTime != 0)
		{
			if (other.gameObject == gc.snakeHeadDotCollectorAreaGO)
			{
				Vector3 snakeHeadNow = gc.snakeHead.transform.position;
				snakeHeadNow.y += 0.1f ;
				// The step grows by 0.01 on every stay callback, so the dot accelerates: 0.05,
				// then 0.06, then 0.07 units per step.
				pullSpeed += 0.01f;
				transform.position = Vector3.MoveTowards(transform.position, snakeHeadNow, pullSpeed);
				bPulling = true;
			}
		}
	}
	void OnTriggerExit()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
    {
		if (other.gameObject == gc.snakeHeadGO)
		{
			Collect();
		}
		if (other.tag == "SnakeBody")
		{
			if (bPulling)		//we are pulling, ignore body
				return ;
			// DotIsOnTail is reported only on this dot's first body contact.
			if (firstRise)
			{
				firstRise = false;
				gc.DotIsOnTail();
			}
			// Each body contact restarts a 0.1 s rise. Update lifts the dot 3.5 units per second
			// while it lasts, about 0.35 units in all, then lowers it at the same rate back to its
			// start position.
			raiseAboveBody = 0.1f;

		}

    }

    void Update()
    {
    	if (raiseAboveBody != 0)
    	{
			raiseAboveBody -= Time.deltaTime;
			if (raiseAboveBody < 0)
			{
				raiseAboveBody = 0;
			}
			raiseYOffset += (Time.deltaTime * raiseSpeed);
			newPos = dotsOrigPosition;
			newPos.y += raiseYOffset;
        	transform.localPosition = newPos;
    	}
    	else if (raiseYOffset>0)
    	{
			raiseYOffset -= (Time.deltaTime * raiseSpeed);
			if (raiseYOffset < 0)
			{
				raiseYOffset = 0;
			}
			newPos = dotsOrigPosition;
			newPos.y += raiseYOffset;
        	transform.localPosition = newPos;
    	}

        switch (animState)
        {

            case (AnimState.WAIT):
                break;
            case (AnimState.ANIM_IN):
                if (animInScale != activeScale)
                {
                    // The scale grows 2 per second, so the default 0.7 is reached in 0.35 s. The
                    // clamp and WAIT then stop further writes.
                    animInScale += Time.deltaTime * 2f;
                    if (animInScale >= activeScale)
                    {
                        animInScale = activeScale;
                        animState = AnimState.WAIT;
                    }
                    gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
                }
                break;
            case (AnimState.ANIM_OUT):
                if (animInScale >= 0)
                {
                    // Shrinking runs at 5 per second, so 0.7 reaches 0 in 0.14 s, and the dot is
                    // then destroyed.
                    animInScale -= Time.deltaTime *5f;
                    if (animInScale <= 0)
                    {
                        animInScale = 0;
                        animState = AnimState.WAIT;
						RemovePill();
                    }
                    gameObject.transform.localScale = new Vector3(animInScale, animInScale, animInScale);
                }
                break;
        }

    }
	
	//called by either body or head, body is bad because new ones are recreated when movement
	public void Collect()
	{
		if (pillGone == 0)
		{
			pillGone = 1;
			animState = AnimState.ANIM_OUT;
		
			if (gc == null)
			{
				gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			}
			
			// The head is told about the dot only when the level controller accepts the
			// collection.
			if (gc.GetLevelController().PillCollected(gameObject))
			{
				gc.snakeHead.CollectedADot(transform);
			}
		}
	}

	public void RemovePill()
	{
		if (pillGone < 2)
		{
			pillGone = 2;
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Starts the shrink without going through Collect, so the level controller is not notified.
	/// The dot is still destroyed when its scale reaches 0.
	/// </summary>
	public void AnimateRemovePill()
	{
		animState = AnimState.ANIM_OUT;
	}
	

	protected virtual void OnDestroy()
	{
	}
}
