/*
 * Logs a message from each of its left- and right-click handlers.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

		void OnLeftClick ()
		{
				Debug.Log ("Hi");
		}
		void OnRightClick ()
		{
				Debug.Log ("HiR");
		}
}
