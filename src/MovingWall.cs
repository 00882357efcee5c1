/*
 * Moves the object along world z by one unit per second while the game is unpaused, and passes the
 * snake head entering its trigger on to the snake head.
 */
using UnityEngine;

public class MovingWall : MonoBehaviour {

	GameController	gc;
	enum behave {HIT_WALLS, DISTANCE, TO_MARKERS_LOOP, TO_MARKERS_REVERSE};

	public float	speedX;
	public float	speedY = 1.0f;
	public float	speedZ;
	public float	distance = 10.0f;

	public int		behavior;


	Vector3	pos;
	
	void Awake () {
		gc =  GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// Update is called once per frame
	void Update () {
		if( gc.pausedGame )
		{
			return;
		}

		pos = transform.position;
		pos.z += Time.deltaTime;
		transform.position = pos;
	}

	void	OnTriggerEnter(Collider	other)
	{
		// Only the head is reported; other colliders pass through.
		if( other.gameObject == gc.snakeHeadGO)
		{
			gc.snakeHead.HeadHitWall( other.gameObject );
		}
	}
}
