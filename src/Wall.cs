/*
 * Passes any trigger contact from the controller's snake head object to the snake head as a wall
 * hit, passing in this wall.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

	private GameController gc;
	
	void Awake () {

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController> ();
	}

	void OnTriggerEnter (Collider other) {

		//  just the player
		if (other.gameObject == gc.snakeHeadGO) {
			gc.snakeHead.HeadHitWall (gameObject);
		}
	}
	
}
