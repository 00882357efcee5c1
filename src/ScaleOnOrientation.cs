/*
 * Swaps this object's local scale to scalePortrait when the screen becomes strictly taller. It
 * restores the starting scale when the screen becomes strictly wider.
 */
using UnityEngine;

public class ScaleOnOrientation : MonoBehaviour
{
	private Vector3 scaleLandscape;
	public Vector3 scalePortrait;

    enum oris
    {
        landscape,
		portrait
    };

    private oris currentOrientation;
	
	void Awake()
	{
		scaleLandscape = transform.localScale;
		currentOrientation = oris.landscape;
	}

	void Update()
	{
		if (currentOrientation == oris.landscape)
		{
			if (Screen.height > Screen.width)
			{
				currentOrientation = oris.portrait;
				gameObject.transform.localScale = scalePortrait;
			}
		}
		else
		{
			if (Screen.height < Screen.width)
			{
				currentOrientation = oris.landscape;
				gameObject.transform.localScale = scaleLandscape;
			}
		}
	}
}
