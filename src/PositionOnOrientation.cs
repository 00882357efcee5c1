/*
 * Switches this object's local position, scale and rotation between a landscape and a portrait
 * layout. The landscape values are the ones the object starts with, and the portrait values come
 * from the Inspector. Update flips only when the screen becomes strictly taller or strictly wider,
 * so a square screen keeps the current layout.
 */
using UnityEngine;

public class PositionOnOrientation : MonoBehaviour
{
	private Vector3 positionLandscape;
	private Vector3 scaleLandscape;
	private Quaternion rotationLandscape;
	public Vector3 positionPortrait;
	public Vector3 scalePortrait;
	public Vector3 rotationPortrait;

    enum oris
    {
        landscape,
		portrait
    };

    private oris currentOrientation;
	
	void Awake()
	{
		positionLandscape = transform.localPosition;
		scaleLandscape = transform.localScale;
		rotationLandscape = transform.localRotation;
		currentOrientation = oris.landscape;
	}

	void Update()
	{
		if (currentOrientation == oris.landscape)
		{
			if (Screen.height > Screen.width)
			{
				currentOrientation = oris.portrait;
				gameObject.transform.localPosition = positionPortrait;
				gameObject.transform.localScale = scalePortrait;
				// rotationPortrait holds Euler angles in degrees.
				gameObject.transform.localRotation = Quaternion.Euler(rotationPortrait);
			}
		}
		else
		{
			if (Screen.height < Screen.width)
			{
				currentOrientation = oris.landscape;
				gameObject.transform.localPosition = positionLandscape;
				gameObject.transform.localScale = scaleLandscape;
				gameObject.transform.localRotation = rotationLandscape;
			}
		}
	}
}
