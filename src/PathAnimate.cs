/*
 * Animates bumps that travel along this object's children. Every step seconds, each child is reset
 * to the first child's starting scale. The children at the eight wave positions then get animSize
 * added to x and z. All positions then move back one child, so the bumps run toward child 0.
 */
using UnityEngine;

public class PathAnimate : MonoBehaviour
{
	public float step = 0.2f;
	public float animSize = 0.2f;


	Vector3 startPos;
	Vector3 startSize;

	private static int WAVES = 8;
	int waveGap;
	private int[] position = new int[WAVES];

	private float nextStep;

	void Awake()
	{
		startPos  = transform.GetChild(0).localPosition;
		startSize = transform.GetChild(0).localScale;

		int children = transform.childCount;
		// With 24 children the gap is 3, so the waves start at 0, 3, 6 … 21. With fewer than 8
		// children the gap is 0, so every wave sits on child 0 and they move as one bump.
		waveGap = transform.childCount / WAVES;
		for (int t=0; t<WAVES; t++)
		{
			position[t] = t * waveGap;
		}
	}

	void Update()
	{
		int z = 0;

		nextStep -= Time.deltaTime;
		if (nextStep <= 0)
		{
			nextStep = step;
			foreach (Transform child in transform)
			{
				child.gameObject.transform.localScale = startSize;	//will do a lot of resets..
				for (int t=0; t<WAVES; t++)
				{
					if (z == position[t])
					{
						Vector3 newScale = startSize;
						newScale.x += animSize;
						newScale.z += animSize;
						child.gameObject.transform.localScale = newScale;
					}
				}
				z++;
			}

			for (int t=0; t<WAVES; t++)
			{
				position[t]--;
				// Wraps once it passes child 0, so every child, child 0 included, gets the bump in turn.
				if (position[t] < 0)
				{
					position[t] = transform.childCount-1;
				}
			}
		}
	}
}
