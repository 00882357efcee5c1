using UnityEngine;
using System.Collections.Generic;

public class ShowAndHidePlayArea : MonoBehaviour
{
	public bool					comeFromAbove;
	[ReadOnly]
	float						hiddenDistance	= 30.0f;		//how far does it start from
	public float				awakeFromPosition = 0.5f;		//where does the area start off from
	float						smallSize		= 0.5f;			//what should the initial size of the objects be
	public GameObject[]			playArea;						//areas that wake up and sleep and go small when not in use!
	public bool					startAwake;						//start awake?
	public bool					startAsleep;					//start asleep?

	bool						awake;							//is the area awake
	List<Vector3>				sleepingLocations;				//where are the pieces when they are sleeping
	List<Vector3>				activeLocations;				//where are theys when they are active
	List<Vector3>				origSizes;						//what size are they when they are active
	float		                positionOffset;				//how much do we need to offset them by
	float						totalMoveTime;					//what is the sleep/wake timer	
	enum states{ASLEEP, WAKING_UP, GOING_TO_SLEEP, AWAKE, INIT_TO_SMALL_SIZE, SMALL_SIZE};  //make the states simpler
	states						state;							//what state is the play area in
	static	float				moveTime		= 2.0f;			//how long does it take to wake and sleep
	
	float						newScale;						//scale gets bigger at the same rate as it moves up
	
	/// <summary>
	/// A short delay before the whoosh so the sound lines up after any rendering stall.
	/// </summary>
	float						playMovingUpSampleIn;			//play area whoosh in this amount of time - allows for es32 rendering pause stutter
	float						initSmallSize;					//initial start size when we have our persistent play areas
	GameController				gc;								//game controller ref
	AudioClip					areaRisingClip;
	AudioClip					platformKlunkInPlace;
	
	bool						initialised;

	// Use this for initialization
	void Awake ()
	{
		// Each piece is placed further from its active spot than the one before, starting from
		// hiddenDistance.
		positionOffset = hiddenDistance;
		sleepingLocations = new List<Vector3>();
		activeLocations = new List<Vector3>();
		origSizes = new List<Vector3>();		
		
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		areaRisingClip = (AudioClip)Resources.Load("Audio/platformAppearWhoosh", typeof(AudioClip));
		platformKlunkInPlace = (AudioClip)Resources.Load("Audio/platformDockedKlunk", typeof(AudioClip));

		InitAndRecordStartLocations();
	}

	// Update is called once per frame
	void Update ()
	{
		if (!initialised) return;

		switch(state)
		{
			case states.WAKING_UP:
			case states.GOING_TO_SLEEP:
			case states.INIT_TO_SMALL_SIZE:
				AnimateArea(false);
				break;
		}
		
		//if it has been set to play a whoosh in a few frames time
		if (playMovingUpSampleIn != 0.0f)
		{
			playMovingUpSampleIn -= Time.deltaTime;
			if (playMovingUpSampleIn <= 0.0f)
			{
				playMovingUpSampleIn = 0.0f;
				gc.PlayOneShot(areaRisingClip, 1.0f);
			}
		}
	}

	///store down the initial positions and sizes of items so we can always return back to them
	void AddPlayArea(GameObject go)
	{
		Vector3 pos = go.transform.localPosition;
		activeLocations.Add(pos);
		if (comeFromAbove == true)
			pos.y += positionOffset;
		else
			pos.y -= positionOffset;
		
		// With the 30 start, pieces are hidden 30, 34, 38... units away, so they do not overlap
		// while moving.
		positionOffset += 4.0f; //ensure there is even a space between.
		
		sleepingLocations.Add (pos);
		// Pieces that start awake keep their editor position; the others are moved to their hidden
		// spot at once.
		if (startAwake == false) go.transform.localPosition = pos;
		origSizes.Add(go.transform.localScale);

		if (startAwake == true)
		{
			AwakenArea();
			playMovingUpSampleIn = 0.0f;
			newScale = 1.0f;
			// Starting the timer at moveTime * 0.5 makes the wake begin halfway along its path.
			totalMoveTime = moveTime * awakeFromPosition;
			AnimateArea(false);
		} else if(startAsleep == true)
		{
			go.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            newScale = 0.0f;
			state = states.ASLEEP;
			// totalMoveTime of 1 over moveTime 2 gives progress 0.5, but the ASLEEP state leaves
			// every piece unchanged in AnimateArea.
			totalMoveTime = 1.0f;
			AnimateArea(false);
        } else
		{
			go.transform.localScale = new Vector3(initSmallSize,initSmallSize,initSmallSize);
			newScale = initSmallSize;
			state = states.INIT_TO_SMALL_SIZE;
			totalMoveTime = 0.0f;
			// true skips the timer and scale step, so pieces are set from newScale and zero
			// progress in this same frame.
			AnimateArea(true);
		}
	}
	
	void InitAndRecordStartLocations()
	{
		//if no play areas are set by the editor
		if (playArea != null && playArea.Length == 0)
		{
			playArea = new GameObject[1];
			playArea[0] = gameObject;
			
			AddPlayArea(gameObject);
		} else
		{
			//set all the play areas away
			foreach (GameObject go in playArea)
			{
				AddPlayArea(go);
			}
		}
		
		initialised = true;
	}

	public void AwakenArea()
	{
		// Wake only starts from asleep or small size; calls in any other state are ignored.
		if (state == states.ASLEEP || state == states.SMALL_SIZE)
		{
			if (state == states.ASLEEP)
			{
				totalMoveTime = 0;
				foreach(GameObject g in playArea) g.SetActive(true);
			}
			else
			{
				// From small size the move resumes at moveTime * 0.5, the point where
				// INIT_TO_SMALL_SIZE left the pieces.
				totalMoveTime = moveTime * smallSize;
			}
			state = states.WAKING_UP;
			playMovingUpSampleIn = 0.1f;
		}
	}

	/// <summary>
	/// Starts the area going to sleep and asks the level controller to clear its pills.
	/// </summary>
	public void SendAreaToSleep()
	{
		if (state == states.AWAKE)
		{
			state = states.GOING_TO_SLEEP;
			totalMoveTime = 0.0f;
			gc.GetLevelController().AnimateRemovePillAreasPills(gameObject);
			gc.GetLevelController().ResetPillArea(gameObject);
		}
	}


	/// <summary>
	/// Moves every piece by the same progress; lists are indexed in playArea order, matching the
	/// order AddPlayArea stored them. Pieces AddPlayArea has not stored yet are left alone.
	/// </summary>
	void AnimateArea(bool noMovementOrScale=false)
	{
		int count = 0;

		if (noMovementOrScale == false)
		{
			//Scale the pill area and update the objects elapsed time
			switch(state)
			{
				case states.WAKING_UP:
					if (newScale < 1.0f)
					{
						// Scale grows at 1 per second, so full size takes one second while the
						// move takes moveTime (2 s).
						newScale += Time.deltaTime;
						if (newScale > 1.0f) newScale = 1.0f;
					}
					break;
				case states.INIT_TO_SMALL_SIZE:
					if (newScale < smallSize)
					{
						newScale += Time.deltaTime;
						if (newScale > smallSize) newScale = smallSize;
					}
					break;
				default:
					if (newScale > 0.0f)
					{
						newScale -= Time.deltaTime;
						if (newScale < 0.0f) newScale = 0.0f;
						
					}
					break;
			}
			
			totalMoveTime += Time.deltaTime;
		}

		// At 1 s into the 2 s move the progress is 0.5 and SmoothStep keeps it at 0.5, the
		// midpoint.
		float progress = totalMoveTime / moveTime;
		foreach (GameObject go in playArea)
		{
			if (count >= activeLocations.Count) break;
			switch (state)
			{
				case states.WAKING_UP:
					go.transform.localScale = Vector3.Lerp(Vector3.zero, origSizes[count], Mathf.SmoothStep(0.0f,1.0f, newScale));
					go.transform.localPosition = Vector3.Lerp(sleepingLocations[count], activeLocations[count], Mathf.SmoothStep(0.0f, 1.0f, progress));
					
					// The state changes inside the loop, so with several pieces the later ones
					// skip this frame's final placement.
					if (progress >= 1.0f) 
					{
						state = states.AWAKE;
						if (gc.GetLevelController() != null)
						{
							gc.GetLevelController().GenerateItems();
						}
						// The dock sound is skipped on the main menu.
						if (gc.GetState() != GameController.GameState.mainMenu) gc.PlayOneShot(platformKlunkInPlace, 1.0f);
					}
					break;
				case states.INIT_TO_SMALL_SIZE:
					go.transform.localScale = Vector3.Lerp(Vector3.zero, origSizes[count], Mathf.SmoothStep(0.0f,1.0f, newScale));
					// Multiplying by smallSize caps the move at halfway, so small pieces sit
					// halfway out.
					go.transform.localPosition = Vector3.Lerp(sleepingLocations[count], activeLocations[count], Mathf.SmoothStep(0.0f, 1.0f, progress*smallSize));
					
					if (progress >= 1.0f)
					{
						state = states.SMALL_SIZE;
					}
					break;
				case states.GOING_TO_SLEEP:
					go.transform.localScale = Vector3.Lerp(Vector3.zero, origSizes[count], Mathf.SmoothStep(0.0f, 1.0f, newScale));
					go.transform.localPosition = Vector3.Lerp(activeLocations[count], sleepingLocations[count], Mathf.SmoothStep(0.0f, 1.0f, progress));
					if (progress >= 1.0f)
					{
						state = states.ASLEEP;
						// Only the piece being updated when progress reaches 1 is made inactive;
						// AwakenArea enables every piece again.
						go.SetActive(false);//become inactive when sleeping
						gc.GetLevelController().WakingReset(gameObject);
					}
					break;
			}
			count++;
		}
		
	}

	public bool isAwake()
	{
		return (state == states.AWAKE);
	}
}
