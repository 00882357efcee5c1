/*
 * A serializable pair of float bounds that draws random values between them; the vector form draws
 * each axis separately, so the axes usually differ.
 */
using UnityEngine;
using System;

[Serializable]
public struct FloatRange
{
    public float min;
    public float max;


    public float RandomInRange { get { return UnityEngine.Random.Range (min, max); } }
    public Vector3 RandomInRange3
    {
        get
        {
            var vector = new Vector3 ();
            vector.x = RandomInRange;
            vector.y = RandomInRange;
            vector.z = RandomInRange;
            return vector;

        }
    }
}
