/*
 * Shakes an object's local position for a set time and then puts it back. Shake and ShakeFixed
 * cancel any pending stop, store the parameters and schedule StopShaking after the duration. While
 * isShaking is set, LateUpdate moves the object every frame. Types 0 and 1 flip between plus and
 * minus an amplitude on x or y at fixed intervals, shrinking it on each flip. Type 2 jumps to a
 * random point within the amplitude every frame.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	// this class can be used by multiple cameras
	//But it won't work if one camera is shaking in local space while
	//the other shakes in world space. The transform.localPosition and 
	//transform.position will fight each other  
	public static CameraShake Instance;
	
	private Vector3 initialPosition;

	bool isShaking=false;
	int shakeType=0;

	int AnimDirection=0;

	/// <summary>
	/// When set, every offset is measured from the local position captured at the start. When
	/// clear, LateUpdate re-reads the local position each frame, so movement other code made
	/// earlier in the frame stays under the shake.
	/// </summary>
	bool modeFixed=false;
	float shakeDistance = 0;
	float shakeStep = 0;
	float timeNextShake;
	float timeShake;
	
	void Start()
	{
		// Instance points at whichever CameraShake ran Start last.
		CameraShake.Instance = this;
        initialPosition = transform.localPosition;
    }

	public void ShakeFixed(int shakeTypeSet, float duration, float shakeSizeMetres, float shakeFrequency)
	{
		CancelInvoke();
		
		modeFixed=true;
		InitShakeCamera(shakeTypeSet,duration,shakeSizeMetres,shakeFrequency);
	}

	public void Shake(int shakeTypeSet, float duration, float shakeSizeMetres, float shakeFrequency)
	{
		CancelInvoke();

		modeFixed=false;

		InitShakeCamera(shakeTypeSet, duration, shakeSizeMetres, shakeFrequency);
	}

	public void InitShakeCamera(int shakeTypeSet, float duration, float shakeSizeMetres, float shakeFrequency)
	{
		initialPosition = transform.localPosition;
		shakeType=shakeTypeSet;
		shakeDistance=shakeSizeMetres;
		// For example, duration 1 s, size 0.2 and frequency 10 give a flip every 0.1 s and a
		// shrink of 0.04 per flip, so the amplitude reaches zero after five flips, halfway
		// through. shakeFrequency must be non-zero.
		shakeStep= shakeSizeMetres/(shakeFrequency/2);

		timeShake = duration/shakeFrequency;
		timeNextShake = timeShake;

		isShaking=true;
		Invoke("StopShaking", duration);
	}
	
	void StopShaking()
	{
		isShaking=false;
		transform.localPosition = initialPosition;
    }
	
	void LateUpdate()
	{
		if (isShaking)
		{
			if (modeFixed==false)
			{
				initialPosition = transform.localPosition;
			}

			switch (shakeType) 
			{
				case 0:
				case 1:  // translate in up/down direction
				{
					if (timeNextShake>=timeShake)
					{
						// Subtracting keeps the cadence rather than restarting it. AnimDirection
						// is not reset between shakes, so a new shake may open on the minus side.
						timeNextShake-=timeShake;

						if (AnimDirection==0)
						{
							AnimDirection=1;


							if (shakeType == 0)
							{
								transform.localPosition = new Vector3(initialPosition.x+shakeDistance,initialPosition.y,initialPosition.z);
							}
							else
							if (shakeType == 1)
							{
								transform.localPosition = new Vector3(initialPosition.x,initialPosition.y+shakeDistance,initialPosition.z);
							}
						}
						else
						{
							AnimDirection=0;

							if (shakeType == 0)
							{
								transform.localPosition = new Vector3(initialPosition.x-shakeDistance,initialPosition.y,initialPosition.z);
							}
							else
							if (shakeType == 1)
							{
								transform.localPosition = new Vector3(initialPosition.x,initialPosition.y-shakeDistance,initialPosition.z);
							}
						}

						shakeDistance-=shakeStep;

						if (shakeDistance<=0)
						{
							shakeDistance=0;
						}
					}

					timeNextShake+=Time.deltaTime;

					break;
				}

				case 2:
				{
					// This type never shrinks shakeDistance, so the radius stays at full size
					// until the stop.
					transform.localPosition = initialPosition + Random.insideUnitSphere * shakeDistance;
					break;
				}
			}
		}
	}
}
