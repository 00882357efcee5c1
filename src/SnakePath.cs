/*
 * Wraps a position so that sorting path points orders them by descending z.
 */
using System;
using UnityEngine;

public class SnakePath : IComparable<SnakePath>
{
	public Vector3 pos;
	
	public SnakePath(Vector3 position)
	{
		pos = position;
	}
	
    public int CompareTo(SnakePath other) 
	{
        if (other == null) return 1;
		
		// Truncation makes z gaps smaller than one compare as equal.
		return (int)(other.pos.z - pos.z);
	}
}
