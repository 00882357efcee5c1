/*
 * Reacts to things entering the finish trigger. The snake's head object reports a finish-door hit
 * to the snake head. Anything else plays the hit sound at the game's sound volume, but only while
 * sampleReplayTime is at or below zero; Update counts that timer down each frame.
 */
using UnityEngine;

public class FinshBoard : MonoBehaviour
{
    GameController gc;
    AudioSource audioSource;
    public AudioClip hitObjectsSound;
    private float sampleReplayTime;

    void Start ()
    {
    }

    void Awake ()
    {
        gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
        audioSource = GetComponent<AudioSource> ();
        sampleReplayTime = 0f;
    }

    void Update ()
    {
        if (sampleReplayTime > 0f)
        {
            sampleReplayTime -= Time.deltaTime;
        }
    }

    void OnTriggerEnter (Collider other)
    {

        if (other.gameObject == gc.snakeHeadGO)
        {
            gc.snakeHead.FinishDoorHit (gameObject);

        } else
        {
            if (sampleReplayTime <= 0f)
            {
                audioSource.clip = hitObjectsSound;
                audioSource.volume = gc.soundVol;
                audioSource.Play ();
            }
        }
    }
}
