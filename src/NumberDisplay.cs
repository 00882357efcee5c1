/*
 * Drives a row of digit objects named pb-Digit1 onward by swapping each renderer's material for
 * one of ten loaded digit materials. Setup runs in Awake, or on the first SetNumber if it has not
 * run yet, and also measures digit spacing. SetNumber then picks the materials, shows the digits
 * it needs and can lay them out from right to left.
 */
using UnityEngine;

public class NumberDisplay : MonoBehaviour {

	public int		numberOfDigits = 2;
	public bool		displayLeadingZeros=true;
	public bool		centerDisplay;

	public string	numbersResource = "Numbers";
	private int		levelNumber = 1;
	private float	digitWidth = 7.23f;
	private GameObject[]	displayDigits;
	private GameObject[]	digits = new GameObject[10];
	private Material[]		materialDigits = new Material[10];
	private	Renderer[]		renderers;
	public bool		setDigitPosition;
	bool	initialised;
	Vector3	displayPos;

	void Awake () {
		init();
	}

	void	init()
	{
		initialised = true;
		displayDigits = new GameObject[numberOfDigits];
		renderers = new Renderer[numberOfDigits];
		string	baseName ;
		for(int i=0; i<numberOfDigits; i++)
		{
			baseName = string.Format ("pb-Digit{0}", i+1);
			displayDigits[i] = gameObject.transform.FindChild( baseName ).gameObject;
			renderers[i] = displayDigits[i].GetComponent< Renderer >();
			displayDigits[i].SetActive( false );
		}
		string	digitBaseName = numbersResource + "/{0}";
		for( int i=0;i<10;i++)
		{
			baseName = string.Format (digitBaseName, i);
			materialDigits[i] = Resources.Load(baseName, typeof(Material)) as Material;
		}

		digitWidth = displayDigits[0].transform.GetComponent< MeshRenderer >().bounds.size.x;
		// Pads the measured mesh width by a tenth so neighbouring digits leave a gap.
		digitWidth = digitWidth * 1.1f;
	}

	void Update () {
	}


	public void		SetNumber( int displayNumber)
	{
		int		digitScale;
		int		digitVal;
		int		divVal;
		int		i;

		if( !initialised )
		{
			init();
		}

		if(displayNumber<0) displayNumber=0;

		digitScale = 1;
		for(i=0; i<numberOfDigits; i++)
		{
			// Index 0 is the ones digit: with three digits, 47 reads 7, 4, 0, and digits above
			// numberOfDigits are dropped.
			divVal = displayNumber / digitScale;
			digitVal = divVal % 10;
			if( ( renderers != null ) && ( renderers[i] != null ) )
			{
				renderers[i].material = materialDigits[digitVal];
			}
			digitScale *= 10;
		}

		int digitCount = 0;
		// The do-while counts at least one digit, so 0 shows a single digit.
		do
		{
			displayNumber = displayNumber / 10;

			if( digitCount < numberOfDigits)
			{
				displayDigits[digitCount].SetActive( true );
			}
			digitCount++;
		}
		while( displayNumber > 0);
		
		// Digit places past the number's length show zeros or are hidden, depending on
		// displayLeadingZeros.
		for(i=digitCount; i<numberOfDigits; i++)
		{
			if( displayLeadingZeros)
			{
				displayDigits[i].SetActive( true );
			}
			else
			{
				displayDigits[i].SetActive( false );
			}
		}
		if( setDigitPosition )
		{
			if( centerDisplay)	// odd or evan number of digits, so the center will be left/right or center
			{
				displayPos = transform.parent.localPosition;
				Vector3	currentDisplayPos = displayPos;
				// Shifts the start right by half the span, so two digits of width 10 sit at +5 and
				// -5 around the parent position.
				currentDisplayPos.x += ( digitCount - 1 ) * (digitWidth / 2);

				for(i=0; i<numberOfDigits; i++)
				{
					displayDigits[i].gameObject.transform.localPosition = currentDisplayPos;
					currentDisplayPos.x -= digitWidth;	
				}
			}
			else
			{
				displayPos = transform.parent.localPosition;
				Vector3	currentDisplayPos = displayPos;

				for(i=0; i<numberOfDigits; i++)
				{
					displayDigits[i].gameObject.transform.localPosition = currentDisplayPos;
					currentDisplayPos.x -= digitWidth;	
				}
			}
		}
	}


	protected	virtual void	OnDestroy()
	{

		// Unloads assets no longer referenced once this display is destroyed.
		Resources.UnloadUnusedAssets();
	}
}
