/*
 * Keeps a Mover in step with the game's pause flag and reacts when the snake head touches this
 * wall. The paused field records the last state seen, so StopMoving and StartMoving run only when
 * the flag changes.
 */
using UnityEngine;

public class MovingPathWall : MonoBehaviour {
	private Mover mover;
	private GameController gc;
	private bool paused;
	
	void Awake () {
		mover = GetComponent <Mover>();

        if (mover != null)
            mover.init();

        gc = GameObject.FindWithTag("GameController").GetComponent <GameController>(); 
	}
	
	void Update () {
		if (gc.pausedGame && paused == false) {
			paused = true;
			
			if (mover == null) {
				mover = GetComponent <Mover>();
			}
			
			if (mover != null) {
				mover.StopMoving();
			}
			return;
		}
		
		if (gc.pausedGame == false && paused == true) {
			paused = false;
			
			if (mover == null) {
				mover = GetComponent <Mover>();
			}
			
			if (mover != null) {
				mover.StartMoving();
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "FloorTag" || other.gameObject.tag == "Untagged")
		{
			return;
		}

		// Contact with the snake head tells the head which wall it hit and stops this wall; floor
		// and untagged colliders were already ignored above.
		if (other.gameObject == gc.snakeHeadGO) 
		{
			gc.snakeHead.HeadHitWall(gameObject);
		
			if (mover != null) {
				mover.StopMoving();
			}
			return;
		}
	}
}
