using UnityEngine;

using System.Xml.Serialization;

/// <summary>
/// Lights the spotlight the first time the player enters the finish activation area.
/// </summary>
public class FinishedLevelArea : MonoBehaviour 
{
	// Activation area reference
	[Header("Link to ActvateArea / Finish")]
	public GameObject activationAreaGO;
	ActivationArea activationArea;
	
	// Private class variables
	GameController gc;

	bool inFinish;

	GameObject spotlight;
	
	// Use this for initialization
	void Awake () 
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		activationArea = activationAreaGO.GetComponent<ActivationArea>();

		inFinish = false;

		spotlight = transform.FindChild("Spotlight").gameObject;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once set, inFinish stays true, so the spotlight is turned on only once.
		if (inFinish)
		{
			return;
		}

		if (activationArea.playerInside)
		{
			inFinish = true;
			if (spotlight != null)
			{
				spotlight.SetActive(true);
			}
		}
	}

}
