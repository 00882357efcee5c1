/*
 * Steers the tutorial snake head around a closed loop of waypoints. On the first frame that finds
 * a head, it places the head on waypoint 0, clears its level data and aims it at waypoint 1. After
 * that, each time the head gets within 0.9 units of its target, the target moves to the next
 * waypoint, wrapping back to 0. That waypoint's TriggerAFingerMonitor is re-enabled, and the head
 * is turned toward it. Every waypoint needs a TriggerAFingerMonitor, and there must be at least
 * two waypoints.
 */
using UnityEngine;



public class TutorialAnimator : MonoBehaviour {

	public SnakeHead snakeHead;

	// objects that will be snakeheadings
	public GameObject[] snakeHeadingPositions;

	/// <summary>
	/// Indices into snakeHeadingPositions of the waypoint just reached and the waypoint being
	/// approached.
	/// </summary>
	private int posFrom;
	private int posTo;

	private int totalPositions;

	public GameObject fingerGO;
	
	/// <summary>
	/// 0 means the first-leg setup is still pending, and 1 means the head is following the loop.
	/// </summary>
	private int stateInt;
	void Awake() {
		stateInt = 0;

		totalPositions = snakeHeadingPositions.Length;
	}

	void Update () {
		// The head is made by the game when it sets up its first level, so it is found then; the scene cannot point at it.
		if (snakeHead == null) { GameObject player = GameObject.FindWithTag("Player"); if (player == null) return; snakeHead = player.GetComponent<SnakeHead>(); }

		switch (stateInt) {
		case 0:

			snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
			snakeHead.SetSnakePosition(snakeHeadingPositions[0].transform.position);
            snakeHead.ResetLevelData();
            snakeHead.SetTutorialMode(0);	// ResetLevelData leaves the head waiting for a start countdown, which the tutorial does not run

			posFrom = 0;
			posTo = 1;

			stateInt++;

			snakeHeadingPositions[posTo]
				.GetComponent<TriggerAFingerMonitor>().enabled = true;
			SetSnakeDirection();
			break;
		case 1:

			float dist = Vector3.Distance (snakeHead.transform.position, snakeHeadingPositions [posTo].transform.position);

			if (dist < 0.9f) {

				posFrom = posTo;
				posTo++;
				// With 4 waypoints, reaching index 3 makes posTo 4, which wraps to 0 so the loop
				// repeats.
				if (posTo >= totalPositions) {
					posTo = 0;
				}
				
				// toggle on the finger
				snakeHeadingPositions[posTo]
					.GetComponent<TriggerAFingerMonitor>().enabled = true;

				snakeHeadingPositions [posTo].gameObject.SetActive (true);
			
				// now setup direction variables
				if (snakeHeadingPositions [posTo].transform.position.x < snakeHeadingPositions [posFrom].transform.position.x - 0.2) {
					snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_DEC);
				} 
				if (snakeHeadingPositions [posTo].transform.position.x > snakeHeadingPositions [posFrom].transform.position.x + 0.2) {
					snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
				} 
				if (snakeHeadingPositions [posTo].transform.position.z < snakeHeadingPositions [posFrom].transform.position.z - 0.2) {
					snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_DEC);
				}
				if (snakeHeadingPositions [posTo].transform.position.z > snakeHeadingPositions [posFrom].transform.position.z + 0.2) {
					snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
				} 

			}


			break;
		}

	}

	/// <summary>
	/// Used only for the first leg. It compares positions exactly, and any z difference overrides
	/// the x direction.
	/// </summary>
	void SetSnakeDirection() {

		
		if (snakeHeadingPositions [posTo].transform.position.x < snakeHeadingPositions [posFrom].transform.position.x) {
			snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_DEC);
		} 
		if (snakeHeadingPositions [posTo].transform.position.x > snakeHeadingPositions [posFrom].transform.position.x) {
			snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.X_INC);
		} 
		if (snakeHeadingPositions [posTo].transform.position.z < snakeHeadingPositions [posFrom].transform.position.z) {
			snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_DEC);
		}
		if (snakeHeadingPositions [posTo].transform.position.z > snakeHeadingPositions [posFrom].transform.position.z) {
			snakeHead.SetTutorialSnakeDirection(CameraFollow.Directions.Z_INC);
		} 


	}
}
