/*
 * Tracks one button's press state and scales it. Start finds the object by name, takes its
 * ButtonAnimator and records its base scale. SetDown moves UP or DOWN into an ANIM_ state, and
 * Update settles that state while setting the scale to the base plus a DORBENOInput offset.
 * SetDownForced makes a change take effect at once.
 */
using UnityEngine;

public class ButtonData
{
	public ButtonAnimator animator;
    
    
	public GameObject go;

	public float buttonAnimScale;
	
	public enum ButtonStates 
	{
		UP,
		ANIM_DOWN,
		DOWN,
		ANIM_UP
	};
	/// <summary>
	/// Starting in ANIM_UP makes the first Update after Start apply the up scale and settle to UP.
	/// </summary>
	public ButtonStates buttonState = ButtonStates.ANIM_UP;


	public void Start(DORBENOInput dorbenoInputParent, string goName)
	{
		dorbenoInput = dorbenoInputParent;


		// GameObject.Find returns only active objects. A missing name leaves go null, and the
		// GetComponent below then throws.
		go = GameObject.Find(goName);
		
		animator = go.GetComponent<ButtonAnimator>();
        
		ReInit();
	}
	
	public void ReInit()
	{
		// Call again whenever the object's base scale changes, because the up and down offsets are
		// added to this value.
		origScale = go.transform.localScale;
        
	}
    
    public bool bDown;
	
	/// <summary>
	/// A press is ignored unless the state is UP and a release unless it is DOWN, so a repeat in
	/// the same direction only updates bDown.
	/// </summary>
	public void SetDown(bool down, Sprite buttonSprite = null)
	{
		if(down)
		{
			if(buttonState == ButtonStates.UP)
			{
				buttonState = ButtonStates.ANIM_DOWN;
			}
		}
		else
		{
			if(buttonState == ButtonStates.DOWN)
			{
				buttonState = ButtonStates.ANIM_UP;
			}
		}
		bDown = down;
	}
	
	/// <summary>
	/// Sets the opposite of the wanted state first so SetDown always leaves a transition, then
	/// applies it at once.
	/// </summary>
	public void SetDownForced(bool down, Sprite buttonSprite = null)
	{
        if(!go)
        return;
        if(!down)
        {
            buttonState = ButtonStates.DOWN;
        }
        else
        {
            buttonState = ButtonStates.UP;
        }
        
        
		SetDown(down, buttonSprite);

		Update();
	}

	DORBENOInput dorbenoInput;
	Vector3 origScale;
	public void Update()
	{
		if(!go)
			return;
        
        if(dorbenoInput == null)
        {
            return;
        }

		switch(buttonState)
		{
		case ButtonStates.DOWN:
			{
				break;
			}
			case ButtonStates.ANIM_DOWN:
			{
                buttonState = ButtonStates.DOWN;
                
                // Each offset is added per axis. For example, origScale (1,1,1) with
                // buttonDownAnimScale -0.1 gives (0.9,0.9,0.9). With buttonAnimShrink off, only
                // the state changes.
                if(dorbenoInput.animSize.buttonAnimShrink)
				    go.transform.localScale = new Vector3(origScale.x+dorbenoInput.animSize.buttonDownAnimScale,origScale.y+dorbenoInput.animSize.buttonDownAnimScale,origScale.z+dorbenoInput.animSize.buttonDownAnimScale);
                
				break;
			}
			case ButtonStates.UP:
			{
                
				break;
			}
			case ButtonStates.ANIM_UP:
			{
				buttonState = ButtonStates.UP;
                
				if(dorbenoInput.animSize.buttonAnimShrink)
					go.transform.localScale = new Vector3(origScale.x+dorbenoInput.animSize.buttonUpAnimScale,origScale.y+dorbenoInput.animSize.buttonUpAnimScale,origScale.z+dorbenoInput.animSize.buttonUpAnimScale);

				break;
			}
		}

	}


}
