/*
 * Lives for fifteen seconds, then shrinks linearly to nothing over the next second and destroys
 * itself; at a killTime of -0.25, for example, the scale is 0.75 of the original. The first
 * trigger contact plays its sound once, at the game's sound volume.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    private Vector3 pos;
    private AudioSource audioSource;
    private bool playedHit;
    private Vector3 originalScale;
    GameController gc;

    float killTime = 15f;

    void Awake ()
    {
        gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
        audioSource = GetComponent<AudioSource> ();
        originalScale = transform.localScale;
    }

    void Update ()
    {
        killTime -= Time.deltaTime;

        if (killTime < 0)
        {
            float sf = (1 + killTime);
            transform.localScale = new Vector3 (sf * originalScale.x, sf * originalScale.y, sf * originalScale.z);

            if (killTime <= -1)
            {
                Destroy (gameObject);
            }
        }

    }

    void OnTriggerEnter (Collider other)
    {
        if (!playedHit)
        {
			playedHit = true;
			audioSource.volume = gc.soundVol;
			audioSource.Play ();
        }
    }
}
