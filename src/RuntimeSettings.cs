/*
 * Holds five integers and five floats, editable in the Inspector.
 */
using UnityEngine;

public class RuntimeSettings : MonoBehaviour
{
	public int[] iData = new int[5];
	public float[] fData = new float[5];
}
