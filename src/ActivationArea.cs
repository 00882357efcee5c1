/*
 * Tracks, through trigger enter and exit events, whether GameController's snakeHeadGO is inside
 * this area and, when detectTailToo is set, whether any object named "SnakeBodyOrb(Clone)" is.
 * Awake switches the area's renderer off so the volume is invisible.
 */
using UnityEngine;

public class ActivationArea : MonoBehaviour
{
    GameController gc;

    [ReadOnly]
    public bool playerInside = false;

    [ReadOnly]
    public bool playerBodyInside = false;

    private int bodyCount = 0;

    public bool detectTailToo = false;

    void Awake()
    {
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        Renderer areaRender = GetComponent<Renderer>();
        Reset();
        areaRender.enabled = false;
    }

    public void Reset()
    {
        playerInside = false;
        playerBodyInside = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == gc.snakeHeadGO)
        {
            playerInside = true;
        }
        else if(detectTailToo && other.gameObject.name == "SnakeBodyOrb(Clone)")
        {
            bodyCount++;
            playerBodyInside = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == gc.snakeHeadGO)
        {
            playerInside = false;
        }
        else if(detectTailToo && other.gameObject.name == "SnakeBodyOrb(Clone)")
        {
            // Each orb that entered added one, so the body flag clears only when the last counted
            // orb leaves.
            bodyCount--;
            if(bodyCount == 0)
            {
                playerBodyInside = false;
            }
        }
    }
}
