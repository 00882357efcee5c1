/*
 * Slides each tab button in from 34 units left of its scene position, easing with SmoothStep over
 * the button's moveTime. Start records the open and closed positions, snaps each button to closed
 * and starts opening it. Update then advances every OPENING or CLOSING button.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	public TabButtonData[] buttons;

	public float gapBetweenButtons = 12;
	public float spacing;

	float screenHeight;

	bool initialised;



	void Start ()
	{
			// An empty array leaves initialised false, so Update never animates.
			if (buttons.Length == 0) {
					return;
			}
			RectTransform sampleGoRectTF = (RectTransform)buttons [0].tbGameObject.transform;
			float totalSpacingBetweenButtons = buttons.Length - 1 * gapBetweenButtons;
			float spaceNeeded = buttons.Length * sampleGoRectTF.rect.height + totalSpacingBetweenButtons;
			float height = Screen.height / 2 - spaceNeeded / 2 - sampleGoRectTF.rect.height / 2;
			float increment = sampleGoRectTF.rect.height + gapBetweenButtons;
			foreach (TabButtonData go in buttons) {
					// The scene position becomes the open position, and the closed position is
					// offset on world x by offViewXOffset.
					go.positionOpen = go.tbGameObject.transform.position;
					go.positionClosed = go.positionOpen;
					go.positionClosed.x += offViewXOffset;
					go.tbGameObject.transform.position = go.positionClosed;
					height += increment;
					go.StartOpening ();
			}
			initialised = true;
	}

	void Update ()
	{
			if (initialised == false) {
					return;
			}
			float fraction;
			foreach (TabButtonData go in buttons) {
					switch (go.state) {
					case AnimState.INIT:
					default:
							break;

					
					// OPEN falls through to the CLOSED case and does nothing.
					case AnimState.OPEN:
				
						case AnimState.CLOSED:
								break;

					case AnimState.OPENING:
							go.totalMoveTime += Time.deltaTime;
							// fraction can pass 1 on the last frame. SmoothStep clamps it, so the
							// button lands exactly on its target before the state changes. With
							// moveTime 1, after 0.5 s the button is halfway.
							fraction = go.totalMoveTime / go.moveTime;
							
							go.tbGameObject.transform.position = Vector3.Lerp (go.positionClosed, go.positionOpen, Mathf.SmoothStep (0f, 1f, fraction));
							
							if (fraction >= 1f)
									go.state = AnimState.OPEN;
							
							break;
						
					case AnimState.CLOSING:		

							// StartClosing resets totalMoveTime to 0, so closing times itself from
							// zero.
							go.totalMoveTime += Time.deltaTime;
							fraction = go.totalMoveTime / go.moveTime;
							
							go.tbGameObject.transform.position = Vector3.Lerp (go.positionOpen, go.positionClosed, Mathf.SmoothStep (0f, 1f, fraction));
							
							if (fraction >= 1f)
									go.state = AnimState.CLOSED;
							
							break;

					}
			}
	}


	static float inViewXOffset = 34;
	static float offViewXOffset = -34;
	

}
