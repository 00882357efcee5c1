/*
 * Spawns a visible copy of the finger object once the player's snake head comes within 3.3 units
 * of this hidden marker. It then deactivates the marker and disables this component, so each
 * enable yields at most one finger.
 */
using UnityEngine;
using UnityEngine.UI;




public class TriggerAFingerMonitor : MonoBehaviour
{
    public Vector2 fingerScreenPos;
    public GameObject fingerGO;
    public Text fingerPositionText;

    private float dist;
    private SnakeHead snakeHead;
    private GameObject player;
    private float triggeredIgnoreTime;
    private Quaternion fingerRotation;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        snakeHead = player.GetComponent<SnakeHead>();

        // The finger's starting rotation is saved once here, and every spawned copy uses it.
        fingerRotation = fingerGO.transform.rotation;

        this.gameObject.GetComponent<Renderer>().enabled = false;
    }



    void Update()
    {
        if (triggeredIgnoreTime > 0) { triggeredIgnoreTime -= Time.deltaTime; return; }

        dist = Vector3.Distance(snakeHead.transform.position, transform.position);
        if (dist <= 3.3f)
        {
            GameObject finger = Instantiate(fingerGO, fingerPositionText.transform.position, fingerRotation);
            finger.SetActive(true);
            this.gameObject.SetActive(false);
            this.enabled = false;
        }

    }
}
