/*
 * Routes floor trigger contacts to the SnakeHead found on the Player-tagged object. The head-top
 * object, checked first, stops the motion; the player object counts as a head hit; any
 * SnakeBody-tagged object reports a body hit. Awake finds all references by tag and by name.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    private GameObject player;

    private GameObject snakebody;
    private GameObject playersHead;
    SnakeHead snakeHead;

    void Start ()
    {
    }

    void Awake ()
    {
        Debug.Log ("Floor awake" + Time.time);
        player = GameObject.FindGameObjectWithTag ("Player");
        snakebody = GameObject.FindGameObjectWithTag ("SnakeBody");
        playersHead = GameObject.Find ("SnakeHeadTop");
        snakeHead = player.GetComponent<SnakeHead> ();
        Debug.Log ("Floor awake done" + Time.time);
    }

    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject == playersHead)
        {
            snakeHead.StopMotionBonk (gameObject);
        } else if (other.gameObject == player)
        {
            snakeHead.HeadHitFloor ();

        } else if (other.gameObject.tag == "SnakeBody")
        {
            snakeHead.BodyHitFloor (other.gameObject);

        }
    }
}
