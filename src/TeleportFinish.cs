using UnityEngine;

/// <summary>
/// When the snake head enters this trigger, moves it to the destination object's position. If the
/// linked play area has a ShowAndHidePlayArea component, activates that area and wakes it.
/// </summary>
public class TeleportFinish : MonoBehaviour {

		GameController gc;

		public GameObject teleportDestinationObject;

		public GameObject playAreaGOToActivate;

		SnakeHead snakeHead;

		ShowAndHidePlayArea linkedPlayArea;

		void Awake()
		{
				gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();

				// Looked up once; without the component, entering the trigger only teleports.
				if (playAreaGOToActivate != null)
						linkedPlayArea = playAreaGOToActivate.GetComponent<ShowAndHidePlayArea> ();
		}

		void OnTriggerEnter (Collider other)
		{


				if (other.gameObject == gc.snakeHeadGO) {
						gc.snakeHead.TeleportToPosition (teleportDestinationObject.transform.position);

						if (linkedPlayArea != null) {
								// The object is activated before AwakenArea is called on it.
								playAreaGOToActivate.SetActive (true);
								linkedPlayArea.AwakenArea ();
						}
				}
		}

}
