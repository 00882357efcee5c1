/*
 * Sorts trigger contacts by object. The head-top object, found by name, gets StopMotionBonk, and
 * the tagged player gets HeadHitWall; both calls pass in this wall.
 */
using UnityEngine;

public class WallHitter : MonoBehaviour {

	private GameObject player;
	private GameObject playersHead;
	private SnakeHead snakeHead;

	void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playersHead = GameObject.Find ("SnakeHeadTop");
		snakeHead = player.GetComponent<SnakeHead>();
	}

	void OnTriggerEnter (Collider other) {

	//  just the player
		if (other.gameObject == playersHead) {
			snakeHead.StopMotionBonk(gameObject);
		}
		if (other.gameObject == player) {
			snakeHead.HeadHitWall(gameObject);
		}
	}
}
