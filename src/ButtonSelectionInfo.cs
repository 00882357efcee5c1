/*
 * Serializable set of five GameObject references and two flags, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class ButtonSelectionInfo
{
	public GameObject buttonsGO;
	public GameObject up;
	public GameObject down;
	public GameObject left;
	public GameObject right;
	public bool doNotScale;
	public bool doNotSwingAnimate;
}
