/*
 * Animates a tile cover through a small state machine held in an int state. Start aims the tile at
 * the main camera and records that rotation as the hidden pose and the current scale as the shown
 * size, then begins showing. Update advances a shared rotatingTime from 0 to 1 while it rotates,
 * moves and grows the tile into view. Callers use SetState to start hiding and IsReady to learn
 * when the cover is back to hidden.
 */
using UnityEngine;

public class TileCover : MonoBehaviour {

    private const int Hidden = 0;
    private const int RotatingToShowForm = 1;
    private const int RotatingToHide = 2;
    private const int ShowingForm = 3;

    // The states as TransitionSquares names them: Off is hidden, Coming the first showing state.
    public enum TileCoverState { Off = Hidden, Coming = RotatingToShowForm }

    GameObject tilePrefab;

    float rotation = 180;
    private float size;
    float rotationSpeed = 1.0f;
    Quaternion startRotation;
    Quaternion endRotation;

    float rotatingTime = 0.0F;
    float smooth = 3.0F;
    public Vector3 tileStartPosition;
    public Vector3 tileEndPosition;
    Vector3 scaleStartVector;
    Vector3 scaleEndVector;
    public int state;
    float rotatingSpeed = 0.3f;

    // Use this for initialization
    void Start () {
        tilePrefab = this.gameObject;
        this.transform.LookAt(Camera.main.gameObject.transform);

        startRotation = this.transform.rotation;
        // The shown pose is the identity rotation, and the hidden pose is the camera-facing
        // rotation captured above.
        endRotation = Quaternion.Euler(0, 0, 0);
        scaleStartVector = Vector3.zero;
        scaleEndVector = this.transform.localScale;

        tilePrefab.transform.rotation = startRotation;
        state = RotatingToShowForm;
    }
	
	// Update is called once per frame
	void Update () {
        switch (state)
        {
            case Hidden:
                rotatingTime = 0.0f;
                break;

            case RotatingToShowForm:
                // At speed 0.3, rotatingTime reaches 1 after about 3.3 seconds; each frame Slerps
                // from the current rotation with a growing t, so the turn eases in.
                rotatingTime += rotatingSpeed * Time.deltaTime;
                tilePrefab.transform.rotation = Quaternion.Slerp(tilePrefab.transform.rotation, endRotation, rotatingTime);
                tilePrefab.transform.localPosition = Vector3.Lerp(tileStartPosition, tileEndPosition, Mathf.SmoothStep(0, 1, rotatingTime));
                tilePrefab.transform.localScale = Vector3.Lerp(scaleStartVector, scaleEndVector, Mathf.SmoothStep(0, 1, rotatingTime));
                if (rotatingTime >= 1.0f)
                {
                    state = ShowingForm;
                }
                break;

            // rotatingTime is not reset here, so a clean hide relies on ShowingForm having zeroed
            // it first.
            case RotatingToHide:
                rotatingTime += rotatingSpeed * Time.deltaTime;
                tilePrefab.transform.rotation = Quaternion.Slerp(tilePrefab.transform.rotation, startRotation, rotatingTime);

                if (rotatingTime >= 1.0f)
                {
                    state = Hidden;
                }
                break;

            case ShowingForm:
                rotatingTime = 0.0f;

                break;
        }
    }

    // Notify whether tilecover is ready to be used or not.
    public bool IsReady()
    {
        // The Hidden case zeroes rotatingTime only on the next Update, so this becomes true one
        // frame after hiding ends.
        if(rotatingTime == 0.0f && state == Hidden)
        {
            return true;
        }

        return false;
    }

    public void SetState(int setstate)
    {
        state = setstate;
    }
}
