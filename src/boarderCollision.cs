/*
 * When the snake head enters the trigger, this border calls StopMotionBonk and then HeadHitWall,
 * then deactivates itself, so it ignores contacts while inactive.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class boarderCollision : MonoBehaviour {

	private GameController gc;
	
	void Awake () {

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController> ();
	}

	void OnTriggerEnter (Collider other) {

		//  only the player
		if (other.gameObject == gc.snakeHeadGO) {
			gc.snakeHead.StopMotionBonk(gameObject);
			gc.snakeHead.HeadHitWall (gameObject);
			gameObject.SetActive (false);
		}
	}
	
}
