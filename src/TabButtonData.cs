using UnityEngine;

/// <summary>
/// Per-button animation data for TabButton. Each Start/End method sets the state and resets elapsed
/// time to zero.
/// </summary>
[System.Serializable]
public class TabButtonData
{
	int id=-1;
	public GameObject tbGameObject;
	public int startCount;

	/// <summary>
	/// Filled at runtime by TabButton.Start rather than in the Inspector.
	/// </summary>
	[HideInInspector]
	public Vector3 positionOpen;
	[HideInInspector]
	public Vector3 positionClosed;

	[HideInInspector]
	public AnimState state=AnimState.INIT;

	[HideInInspector]
	public float totalMoveTime;
	float animSpeed = 1f;
	/// <summary>
	/// Seconds for one full slide in either direction.
	/// </summary>
	public float moveTime = 1f;

	public void StartOpening()
	{
		state = AnimState.OPENING ;
		totalMoveTime = 0f;
	}
	public void EndOpen()
	{
		state = AnimState.OPEN ;
		totalMoveTime = 0f;
	}
	
	public void StartClosing()
	{
		state = AnimState.CLOSING ;
		totalMoveTime = 0f;
	}

	public void EndClose()
	{
		state = AnimState.CLOSED ;
		totalMoveTime = 0f;
	}
}
