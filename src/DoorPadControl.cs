/*
 * Opens the DoorsControl on this object or a parent while the snake head is inside this pad's
 * trigger, and closes it again when the head leaves.
 */
using UnityEngine;

public class DoorPadControl : MonoBehaviour
{
    private DoorsControl doorControl;
    private GameController gc;
    void Start()
    {
    }
    void Awake()
    {
        gc = GameObject.FindWithTag("GameController")
                             .GetComponent<GameController>();
        // Resolved in Awake so it is ready before any trigger callback.
        doorControl = GetComponentInParent<DoorsControl>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == gc.snakeHeadGO)
        {
            doorControl.OpenDoor(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == gc.snakeHeadGO)
        {
            doorControl.OpenDoor(false);
        }
    }
}
