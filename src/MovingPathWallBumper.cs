/*
 * Runs one of two sibling trigger bumpers under a Mover, and each bumper finds the other in Start.
 * Touching a SnakeBody flags this bumper and reverses the mover, or stops it when both bumpers are
 * touching a body. Leaving a body starts a half-second timer, and when it runs out Update restarts
 * the mover if neither bumper is touching. Touching a MovingWall only reverses the mover.
 */
using UnityEngine;


public class MovingPathWallBumper : MonoBehaviour {

	public bool		isFront;

	Mover		parentMover;
	GameController	gc;
	public AudioClip	clipHitAnotherWall;
	public AudioClip	clipHitSnakeBody;

	public bool		hittingTail;
	float		clearHitting;
	MovingPathWallBumper	brotherBumper;

	void Start () {
		parentMover = transform.parent.GetComponent< Mover >();
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		clipHitAnotherWall = (AudioClip)Resources.Load("Audio/blockHitBlock", typeof(AudioClip));
		clipHitSnakeBody = (AudioClip)Resources.Load("Audio/SnakeHitTail", typeof(AudioClip));
		if( transform.name == "Bumper2" )
		{
			// Any bumper not named Bumper2 looks up Bumper2, so the two children must be named
			// exactly Bumper1 and Bumper2.
			brotherBumper = transform.parent.gameObject.transform.Find ("Bumper1").GetComponent< MovingPathWallBumper >();
		}
		else
		{
			brotherBumper = transform.parent.gameObject.transform.Find ("Bumper2").GetComponent< MovingPathWallBumper >();
		}
	}

	void Update()
	{
		if( clearHitting != 0)
		{
			clearHitting -= Time.deltaTime;
			if( clearHitting <= 0 )
			{
				clearHitting = 0;
				// Both flags are checked, so a mover stopped by bodies on both sides restarts only
				// after both bumpers have cleared.
				if( ( false == hittingTail ) && ( false == brotherBumper.hittingTail ) )
				{
					parentMover.StartMoving();
				}
			}
		}
	}

	void	OnTriggerEnter(Collider	other)
	{
		// don't collide with self.
		if( (other.gameObject == transform.parent.gameObject) )
		{
			return;
		}

		if( other.gameObject.tag == "SnakeBody" )
		{
			if( (false == hittingTail) )
			{
				hittingTail = true;
				// Cancels a restart still pending from an earlier exit, so the mover does not
				// start again while this bumper is touching.
				clearHitting = 0;
				if( brotherBumper.hittingTail )
				{
					parentMover.StopMoving();
				}
				else if( parentMover.SetDirection( !isFront) )
				{
					// The sound plays only when SetDirection returns true and the body part is
					// within 20 units of the snake head.
					if( Vector3.Distance( other.transform.position, gc.snakeHeadGO.transform.position) < 20.0f)
					{
						gc.PlayOneShotOnOneChannel( clipHitSnakeBody, 1.0f );
						Vector3 cameraOffsetPos = Camera.main.transform.position;
						cameraOffsetPos.x = other.transform.position.x;
						AudioSource.PlayClipAtPoint( clipHitSnakeBody, cameraOffsetPos, gc.soundVol );
					}
				}
			}
		}
		else if( other.gameObject.tag == "MovingWall" )
		{
			parentMover.SetDirection( !isFront );
			if( clipHitAnotherWall &&( Vector3.Distance( other.transform.position, gc.snakeHeadGO.transform.position) < 20.0f) )
			{
				gc.PlayClipAtPointOneChannel( clipHitAnotherWall, other.transform.position, 1.0f );
			}
		}
	}

	void	OnTriggerExit(Collider	other)
	{
		if( other.gameObject.tag == "SnakeBody" )
		{
			hittingTail = false;
			clearHitting = 0.5f;
		}
	}

}
