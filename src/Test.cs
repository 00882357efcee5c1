/*
 * TestButton only increments a local variable, with no lasting effect.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}


	public void TestButton()
	{

		int temp = 1;

		temp++;
	}
}
