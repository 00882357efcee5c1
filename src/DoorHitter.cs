/*
 * Tells the scene's GameController-held snake head that it hit a door whenever the snake head's
 * GameObject enters this trigger, passing this door's GameObject.
 */
using UnityEngine;

public class DoorHitter : MonoBehaviour
{
    private SnakeHead snakeHead;
    private GameController gc;
    // Use this for initialization
    void Awake()
    {
        gc = GameObject.FindWithTag("GameController")
                             .GetComponent< GameController>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == gc.snakeHeadGO)
        {
            gc.snakeHead.HeadHitDoor(gameObject);
        }
    }
}
