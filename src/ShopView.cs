/*
 * Shows shop items as a horizontal carousel: a centre item with up to two neighbours on each side.
 * Items are registered through AddShopItem. Init then hides them, marks each as not owned, reads
 * the centre position from the first item and lays them out. SelectItem sets up a one-slot slide;
 * Update animates it, and SetItemPositions lays out around the new selection when it ends. Update
 * also recomputes slot positions when itemGap or itemZDepth change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopView : MonoBehaviour
{
	private GameController gc;
	private List<GameObject> shopItemsGO;

	public GameObject nextButtonGO;
	public GameObject previousButtonGO;

	public float itemGap = 934;		//distance between items
	public float itemZDepth = 90;	//distance to camera
	private float itemGapLast = 0;  //so we can detect change
	private float itemZDepthLast = 0;

	private Vector3 mainItemPosition;
	private Vector3 leftItemPos;
	private Vector3 leftItemPosOffscreen;
	private Vector3 rightItemPos;
	private Vector3 rightItemPosOffscreen;
	private float updatePositionsTime = 1;


	//used when scrolling
	private GameObject[] itemGO = new GameObject[4];		//items currently in scroll view, 4 is to make code easier
	public float scrollSpeed = 1.5f;						//time to scroll from one item to the next
	private Vector3[] itemStartPos = new Vector3[4];
	private Vector3[] itemEndPos = new Vector3[4];

	private bool initialized = false;

	private enum DisplayState
	{
		READY,
		SCROLLING_LEFT,
		SCROLLING_RIGHT,
	}

	private DisplayState displayState = DisplayState.READY;

	[HideInInspector] public int selectedItem = 0;
	[HideInInspector] public int wantedItem = 0;
	/// <summary>
	/// Set from the list size in Init. SelectItem and SetShopStates use it as the item count.
	/// </summary>
	[HideInInspector] public int itemCount = 0;
	private float scrollTime = 0;

	public GameObject[] openShopButtonGO;
	public GameObject[] itemButtonsGO;

	private ShopController.ItemState[] itemStates;

	public bool shopButtonEnabled;
	
	public void Init()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		Debug.Log ("ShopView Init" + Time.time);

		if (nextButtonGO == null)
		{
			nextButtonGO = gameObject.transform.Find("NextButton").gameObject;		
		}
		if (previousButtonGO == null)
		{
			previousButtonGO = gameObject.transform.Find("PreviousButton").gameObject;		
		}

	//hard to remove objects the old way, so store them in sequence and disable all active (see below)
		if (shopItemsGO != null)
		{
			foreach (GameObject go in shopItemsGO)
			{
				go.SetActive(false);
			}
			// At least one AddShopItem call must come before Init, because the first item is read
			// next and the state array is sized from this count.
			itemCount = shopItemsGO.Count;
		}

		SetShopStates();

		mainItemPosition = shopItemsGO[0].transform.localPosition;	//item 1 is at main shop item position in editor, so we read it

		// Making the two equal means no slide is pending at start.
		wantedItem = selectedItem;

		CalculateItemPositions();

		SetItemPositions();

		initialized = true;

		Debug.Log ("ShopView Init done" + Time.time);
	}

	public void SetShopStates()
	{
		// Rebuilds the array, so every earlier state is replaced by notOwned.
		itemStates = new ShopController.ItemState[itemCount];

		for (int t=0; t<itemCount; t++)
		{
			SetShopItemState(t, ShopController.ItemState.notOwned);
		}
	}

	public void AddShopItem(GameObject go)
	{
		if (shopItemsGO == null)
		{
			shopItemsGO = new List<GameObject>();
		}
		shopItemsGO.Add(go);			//put item in array
	}

	private void SetItemPositions()
	{
		if (shopItemsGO.Count == 0)
		{
			return;
		}
		switch (displayState)
		{
			case DisplayState.READY:

				GameObject go;

				go = shopItemsGO[selectedItem];			//main item
				go.transform.localPosition = mainItemPosition;
				go.SetActive(true);
				// Buttons are hidden first and shown only when a neighbour exists on that side, so
				// the ends of the list have no previous or next button.
				previousButtonGO.SetActive(false);

				if (selectedItem>=1)
				{
					previousButtonGO.SetActive(true);
					go = shopItemsGO[selectedItem-1];		//show left item
					go.transform.localPosition = leftItemPos;
					go.SetActive(true);
				}
				if (selectedItem>=2)
				{
					go = shopItemsGO[selectedItem-2];		//show even left of that item
					go.transform.localPosition = leftItemPosOffscreen;
					go.SetActive(true);
				}
				// Items three or more steps away are hidden so one that scrolled offscreen, or one
				// round an earlier selection several items away, does not stay active.
				for (int i = selectedItem-3; i >= 0; i--)
				{
					go = shopItemsGO[i];		//disable to save memory when items off screen
					go.SetActive(false);
				}
				nextButtonGO.SetActive(false);
				if (selectedItem < (shopItemsGO.Count-1))
				{
					nextButtonGO.SetActive(true);
					go = shopItemsGO[selectedItem+1];		//show right item
					go.transform.localPosition = rightItemPos;
					go.SetActive(true);
				}
				if (selectedItem < (shopItemsGO.Count-2))
				{
					go = shopItemsGO[selectedItem+2];		//show even right of that item
					go.transform.localPosition = rightItemPosOffscreen;
					go.SetActive(true);
				}
				for (int i = selectedItem+3; i < shopItemsGO.Count; i++)
				{
					go = shopItemsGO[i];		//disable to save memory when items off screen
					go.SetActive(false);
				}
				break;

			// While a slide runs, layout is left to Update.
			case DisplayState.SCROLLING_LEFT:
				break ;

			case DisplayState.SCROLLING_RIGHT:
				break ;

		}
	}

	public void SelectItem(int item)
	{
		if (item >= itemCount || item<0)
		{
			return;
		}

		// A press during a slide first snaps to that slide's destination, then starts a new slide
		// from there.
		if (displayState != DisplayState.READY)		// we are currently scrolling, hard press wasted
		{
			displayState = DisplayState.READY;		//pretend we are done
			selectedItem = wantedItem;				//destination reached
			SetItemPositions();	//recalculate current screen
		}

		wantedItem = item;

		if (wantedItem != selectedItem)
		{
			// The buttons stay hidden during the slide. SetItemPositions shows them again when it
			// ends.
			nextButtonGO.SetActive(false);
			previousButtonGO.SetActive(false);

			scrollTime = 0;
			// The slide always moves items by one slot. If wantedItem is further away, the closing
			// SetItemPositions places items around it directly.
			if (wantedItem < selectedItem)
			{
				// A lower index slides items right. With selectedItem 5, items 3 to 6 move from
				// left-offscreen, left, centre and right to left, centre, right and
				// right-offscreen.
				displayState = DisplayState.SCROLLING_RIGHT;
				if (selectedItem >= 2)
					itemGO[0] = shopItemsGO[selectedItem-2];
				else
					itemGO[0] = null;
				itemGO[1] = shopItemsGO[selectedItem-1];
				itemGO[2] = shopItemsGO[selectedItem];
				if (selectedItem+1 < itemCount )
					itemGO[3] = shopItemsGO[selectedItem+1];
				else
					itemGO[3] = null;

				itemStartPos[0] = leftItemPosOffscreen;
				itemEndPos[0] = leftItemPos;
				itemStartPos[1] = leftItemPos;
				itemEndPos[1] = mainItemPosition;
				itemStartPos[2] = mainItemPosition;
				itemEndPos[2] = rightItemPos;
				itemStartPos[3] = rightItemPos;
				itemEndPos[3] = rightItemPosOffscreen;
			}
			if (wantedItem > selectedItem)
			{
				// A higher index slides items left. Index selectedItem+1 exists because wantedItem
				// is above selectedItem and below itemCount, and itemCount - selectedItem > 2
				// means index selectedItem+2 exists.
				displayState = DisplayState.SCROLLING_LEFT;
				if (selectedItem > 0)
					itemGO[0] = shopItemsGO[selectedItem-1];
				else
					itemGO[0] = null;
				itemGO[1] = shopItemsGO[selectedItem];
				itemGO[2] = shopItemsGO[selectedItem+1];
				if (itemCount - selectedItem > 2)
					itemGO[3] = shopItemsGO[selectedItem+2];
				else
					itemGO[3] = null;
			
				itemStartPos[0] = leftItemPos;
				itemEndPos[0] = leftItemPosOffscreen;
				itemStartPos[1] = mainItemPosition;
				itemEndPos[1] = leftItemPos;
				itemStartPos[2] = rightItemPos;
				itemEndPos[2] = mainItemPosition;
				itemStartPos[3] = rightItemPosOffscreen;
				itemEndPos[3] = rightItemPos;
			}
		}
	}

	void Update()
	{
		if (!initialized)
		{
			return ;
		}
		switch (displayState)
		{

			case DisplayState.SCROLLING_LEFT:
			case DisplayState.SCROLLING_RIGHT:
				scrollTime += Time.deltaTime;
				// Progress runs from 0 to 1 over scrollSpeed seconds and is eased by SmoothStep,
				// which clamps to that range. With scrollSpeed 1.5, items are halfway at 0.75 s.
				float fArea =  scrollTime / scrollSpeed;
				for (int t=0; t<4; t++)
				{
					if (itemGO[t] != null)
					{
						itemGO[t].transform.localPosition = Vector3.Lerp(itemStartPos[t], itemEndPos[t] , Mathf.SmoothStep(0.0f, 1.0f, fArea));
					}
				}
				// At the end, the slide positions are replaced by a full layout around wantedItem.
				if (fArea >= 1)
				{
					selectedItem = wantedItem;
					displayState = DisplayState.READY;

					SetItemPositions();
				}
				break;
		}

//now update positions in case itemGap or itemZDepth are changed at runtime
		if (updatePositionsTime != 0)
		{
			// The first check comes one second after start, then every 0.1 s, because the timer is
			// reset to 0.1 after each check.
			updatePositionsTime -= Time.deltaTime;
			if (updatePositionsTime <= 0)
			{
				if ((itemGapLast != itemGap) || (itemZDepthLast != itemZDepth))
				{
					CalculateItemPositions();

					// During a slide, new slot positions take effect at the layout that ends it.
					if (displayState == DisplayState.READY)
						SetItemPositions();	//recalculate current screen
				}
				updatePositionsTime = 0.1f;
			}
		}
	}

	void CalculateItemPositions()
	{
		itemGapLast = itemGap;
		itemZDepthLast = itemZDepth;

		// Each step out from the centre shifts x by itemGap and pushes z back by itemZDepth. With
		// the centre at (0,0,0) and the defaults, left is (-934,0,90) and left offscreen is
		// (-1868,0,180); the right side mirrors x.
		leftItemPos = new Vector3(mainItemPosition.x - itemGap, mainItemPosition.y, mainItemPosition.z + itemZDepth);
		rightItemPos = new Vector3(mainItemPosition.x + itemGap, mainItemPosition.y, mainItemPosition.z + itemZDepth);
		leftItemPosOffscreen = new Vector3(leftItemPos.x - itemGap, mainItemPosition.y, leftItemPos.z + itemZDepth);
		rightItemPosOffscreen  = new Vector3(rightItemPos.x + itemGap, mainItemPosition.y, rightItemPos.z + itemZDepth);
	}

	/// <summary>
	/// True only when no slide is in progress.
	/// </summary>
	public bool Ready()
	{

		if (displayState == DisplayState.READY)
		{
			return true;
		}
		return false;
	}

	public void SetShopItemState(int itemNo, ShopController.ItemState state)
	{
		GameObject go = shopItemsGO[itemNo];
		itemStates[itemNo] = state;

		// Each item needs Buy and Unavailable children, and Unavailable must hold a button-label
		// Text. Owned and unavailable show that panel with matching text, while locked shows it
		// and leaves the label as it was.
		GameObject buyButtonGO = go.transform.Find("Buy").gameObject;
		GameObject notButtonGO = go.transform.Find("Unavailable").gameObject;
		Text buttonText = notButtonGO.transform.Find("button-label").GetComponent<Text>();
		switch (state)
		{
		case ShopController.ItemState.owned:
			buyButtonGO.SetActive(false);
			notButtonGO.SetActive(true);
			buttonText.text = "You own this";
			break;
		case ShopController.ItemState.unavailable:
			buyButtonGO.SetActive(false);
			notButtonGO.SetActive(true);
			buttonText.text = "Unavailable";
			break;
		case ShopController.ItemState.notOwned:
			buyButtonGO.SetActive(true);
			notButtonGO.SetActive(false);
			break;
		case ShopController.ItemState.locked:
			buyButtonGO.SetActive(false);
			notButtonGO.SetActive(true);
			break;
		}
	}
}
