/*
 * Builds a carousel of copies of a hidden template child, filled either as entries with scores and
 * a lock or as shop entries with a price and owned state, and moves a selection along it. Each
 * item sits in a slot computed outward from selectedItemPosition. SelectItem with scroll set
 * starts an eased one-slot move that Update advances each frame, chaining extra steps counted in
 * moveAgain. Update also turns pointer drags into SelectionLeft or SelectionRight calls and flags
 * taps in clickedButton. Update does nothing until Init has run, and added items are placed on the
 * next SelectItem call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollListView : MonoBehaviour
{
    GameController gc;

    /// <summary>
    /// When set, slots are spaced and drags measured along y; otherwise along x.
    /// </summary>
    public bool verticleList;
    public GameObject nextButtonGO;
    public GameObject previousButtonGO;
    /// <summary>
    /// Only the value 1 changes behaviour here: CalculateItemPositions then fills the selected slot
    /// alone, leaving every other slot at Vector3.zero.
    /// </summary>
    public int numberItemsVisibleInList;
    /// <summary>
    /// Local position of the selected item's slot; every other slot is offset from it by multiples
    /// of itemGap and itemZDepth.
    /// </summary>
    public Vector3 selectedItemPosition;

    /// <summary>
    /// Holds Count + 2 slots: item i uses slot i + 1, and slots 0 and Count + 1 lie one gap past
    /// each end so the edge items have a target during a scroll step.
    /// </summary>
    private Vector3[] itemPositions;
    private float itemGapLast;
    private float itemZDepthLast;
    private bool initialized;
    /// <summary>
    /// Starts as READY, the default enum value.
    /// </summary>
    private DisplayState displayState;

    [HideInInspector]
    public int wantedItem;

    /// <summary>
    /// Time spent in the current step, scaled by currentSpeed; dividing by scrollSpeed gives
    /// progress from 0 to 1.
    /// </summary>
    private float scrollTime;
    /// <summary>
    /// Extra steps queued in the direction already running, used up one per finished step in
    /// Update.
    /// </summary>
    private int moveAgain;
    /// <summary>
    /// Seconds left, counted down each frame from 5 after a drag passes the threshold; WasScrolling
    /// reports true while it is above zero.
    /// </summary>
    private float draggingTouch;
    /// <summary>
    /// Set when a press has stepped the list, so its release is not treated as a tap.
    /// </summary>
    private bool didScrollList;
    /// <summary>
    /// Set on release of a press that never stepped the list; within this class only Init sets it
    /// back to false.
    /// </summary>
    public bool clickedButton;
    /// <summary>
    /// Grown to the item count by SetShopItemState before the state is stored.
    /// </summary>
    private ShopController.ItemState[] itemStates;
    private GameObject scrollViewItemsGO;
    private GameObject buttonPrefab;
    private SelectedButtonHighlighter selectedButtonHighlighter;
    /// <summary>
    /// Set by the add methods so the next SelectItem recomputes and applies every slot before doing
    /// anything else.
    /// </summary>
    private bool addedNewItems;
    public int selectedItem;
    /// <summary>
    /// True while the press started on an earlier frame is still held.
    /// </summary>
    private bool bMouseDown;
    private int mousePosCount;
    /// <summary>
    /// Held time since the last threshold check; drags are tested once it passes 0.05 s.
    /// </summary>
    private float mousePosTime;
    private float mouseDownTime;
    /// <summary>
    /// Frames the current press has been held, 1 on its first frame and 0 when released.
    /// </summary>
    public int mouseDownFrames;
    public AudioClip ButtonMoveSelectionClip;

    private GameObject zoomGO;
    private Vector3 zoomStartScale;
    private Vector3 zoomEndScale;
    /// <summary>
    /// Runs from 0 to 1 while zooming in and back to 0 while zooming out, feeding SmoothStep.
    /// </summary>
    private float zoomAnimTime;
    /// <summary>
    /// 0 idle, 1 zooming in, 2 held zoomed, 3 zooming out.
    /// </summary>
    private int zoomState;
    private Vector3 zoomStartPos;
    private Vector3 zoomEndPos;

    /// <summary>
    /// Set in Init to 100 / Screen.width, turning pixel deltas into hundredths of screen width: on
    /// a 1000-pixel screen a 250-pixel drag adds 25, past the threshold of 20 in Update.
    /// </summary>
    private float screenRatio;
    /// <summary>
    /// Scaled drag since the press began or since the last step it caused; below the threshold it
    /// keeps adding up across checks.
    /// </summary>
    private float totalMovement;

    private List<ButtonItem> buttonItems = new List<ButtonItem>();

    /// <summary>
    /// Written to the template before each copy is made, so new items start at this scale.
    /// </summary>
    public Vector3 buttonScaleNotSelected = new Vector3(200f, 200f, 1f);
    public float itemGap = 934f;
    /// <summary>
    /// Added once per slot away from the selection, so slots two away sit 2 × itemZDepth deeper.
    /// </summary>
    public float itemZDepth = 90f;
    /// <summary>
    /// Seconds per step at currentSpeed 1; at the top speed of 2 a step lasts 1.5 / 2 = 0.75 s.
    /// </summary>
    public float scrollSpeed = 1.5f;
    private float currentSpeed = 1f;
    private Vector2[] mousePositions = new Vector2[5];

    /// <summary>
    /// SCROLLING_LEFT moves items one slot lower as the selection goes to a higher index;
    /// SCROLLING_RIGHT is the opposite.
    /// </summary>
    private enum DisplayState
    {
        READY = 0,
        SCROLLING_LEFT = 1,
        SCROLLING_RIGHT = 2,
    }

    void Awake()
    {
        scrollViewItemsGO = transform.FindChild("ScrollViewItems").gameObject;
        buttonPrefab = scrollViewItemsGO.transform.FindChild("ScrollViewBaseItem").gameObject;
        // The template stays inactive so only its copies are shown.
        buttonPrefab.SetActive(false);
    }

    /// <summary>
    /// Must run before Update does anything; arrow buttons not assigned in the inspector are found
    /// by child name, and wantedItem is matched to selectedItem so no move is pending.
    /// </summary>
    public void Init()
    {
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        Debug.Log("ScrollListView Init" + Time.time);
        if (nextButtonGO == null)
        {
            nextButtonGO = gameObject.transform.Find("NextButton").gameObject;
        }
        if (previousButtonGO == null)
        {
            previousButtonGO = gameObject.transform.Find("PreviousButton").gameObject;
        }
        selectedButtonHighlighter = transform.GetComponent<SelectedButtonHighlighter>();
        wantedItem = selectedItem;
        scrollViewItemsGO = transform.FindChild("ScrollViewItems").gameObject;
        buttonPrefab = scrollViewItemsGO.transform.FindChild("ScrollViewBaseItem").gameObject;
        buttonPrefab.SetActive(false);
        currentSpeed = 1f;
        initialized = true;
        Debug.Log("ScrollListView Init done" + Time.time);
        clickedButton = false;
        screenRatio = 100f / Screen.width;
    }

    public int GetCount()
    {
        return buttonItems.Count;
    }

    /// <summary>
    /// Copies the template under ScrollViewItems and fills its children by name; the sprite is
    /// loaded from Resources with icon as its path. The item is not positioned here: addedNewItems
    /// defers that to the next SelectItem.
    /// </summary>
    public void AddItem(string icon, string keyName, string title, string scoreTitleBottomLeft, string scoreValueBL, string scoreTitleBottomRight, string scoreValueBR, bool middleActionIconShow, string middleActionIconImageName, bool lockIconShow, string lockIconImageName, string lockIconString, string lockIcon2ImageName)
    {
        ButtonItem item = new ButtonItem();
        buttonPrefab = scrollViewItemsGO.transform.FindChild("ScrollViewBaseItem").gameObject;
        buttonPrefab.transform.localScale = buttonScaleNotSelected;
        item.go = Instantiate(buttonPrefab, buttonPrefab.transform.position, buttonPrefab.transform.rotation);
        item.go.transform.SetParent(scrollViewItemsGO.transform);
        item.go.SetActive(true);
        item.buttonAnimator = item.go.GetComponent<ButtonAnimator>();
        item.keyName = keyName;
        item.icon = icon;

        GameObject child = item.go.transform.FindChild("MapIcon").gameObject;
        Sprite iconSprite = (Sprite)Resources.Load(icon, typeof(Sprite));
        Text text;
        Image image = child.GetComponent<Image>();
        image.sprite = iconSprite;

        child = item.go.transform.FindChild("Title").gameObject;
        text = child.transform.GetComponent<Text>();
        text.text = title;
        item.title = title;

        // The item joins the list before the highlighter colours its ButtonAnimator, so its index
        // is Count - 1.
        buttonItems.Add(item);
        selectedButtonHighlighter.SetColours(item.buttonAnimator);

        child = item.go.transform.FindChild("ActionIcon").gameObject;
        child.SetActive(middleActionIconShow);

        child = item.go.transform.FindChild("Locked").gameObject;
        child.SetActive(lockIconShow);
        GameObject dotsValueGO = child.transform.FindChild("DotsValue").gameObject;
        text = dotsValueGO.transform.GetComponent<Text>();
        text.text = lockIconString;

        GameObject lastTitleGO = item.go.transform.FindChild("score-LastTitle").gameObject;
        GameObject lastGO = item.go.transform.FindChild("score-Last").gameObject;
        GameObject highTitleGO = item.go.transform.FindChild("score-HighTitle").gameObject;
        GameObject highGO = item.go.transform.FindChild("score-High").gameObject;
        // The score labels show only when the lock is hidden.
        lastTitleGO.SetActive(!lockIconShow);
        lastGO.SetActive(!lockIconShow);
        highTitleGO.SetActive(!lockIconShow);
        highGO.SetActive(!lockIconShow);

        text = lastTitleGO.transform.GetComponent<Text>();
        text.text = scoreTitleBottomLeft;
        text = lastGO.transform.GetComponent<Text>();
        text.text = scoreValueBL;
        text = highTitleGO.transform.GetComponent<Text>();
        text.text = scoreTitleBottomRight;
        text = highGO.transform.GetComponent<Text>();
        text.text = scoreValueBR;

        addedNewItems = true;
    }

    public void updateLock(int itemNo, bool locked, string lockIconString, bool middleActionIconShow)
    {
        // Sets the same children as AddItem: the lock with its dot count, the action icon, and
        // the score labels hidden while the lock shows.
        GameObject itemGO = buttonItems[itemNo].go;
        // itemNo indexes the item list directly, so a value outside 0 to Count - 1 throws.
        itemGO.transform.FindChild("ActionIcon").gameObject.SetActive(middleActionIconShow);
        GameObject lockedGO = itemGO.transform.FindChild("Locked").gameObject;
        lockedGO.SetActive(locked);
        lockedGO.transform.FindChild("DotsValue").GetComponent<Text>().text = lockIconString;
        itemGO.transform.FindChild("score-LastTitle").gameObject.SetActive(!locked);
        itemGO.transform.FindChild("score-Last").gameObject.SetActive(!locked);
        itemGO.transform.FindChild("score-HighTitle").gameObject.SetActive(!locked);
        itemGO.transform.FindChild("score-High").gameObject.SetActive(!locked);
    }

    /// <summary>
    /// Same flow as AddItem but fills the shop children: ItemIcon, Title, Price shown only when not
    /// owned, Description, and OwnedText shown only when owned.
    /// </summary>
    public void AddShopItem(string icon, string keyName, string title, string description, string price, string owned, bool isOwned)
    {
        ButtonItem item = new ButtonItem();
        if (buttonItems == null)
        {
            buttonItems = new List<ButtonItem>();
        }
        buttonPrefab = scrollViewItemsGO.transform.FindChild("ScrollViewBaseItem").gameObject;
        buttonPrefab.transform.localScale = buttonScaleNotSelected;
        item.go = Instantiate(buttonPrefab, buttonPrefab.transform.position, buttonPrefab.transform.rotation);
        item.go.transform.SetParent(scrollViewItemsGO.transform);
        item.go.SetActive(true);
        item.buttonAnimator = item.go.GetComponent<ButtonAnimator>();
        item.keyName = keyName;
        item.icon = icon;

        GameObject child = item.go.transform.FindChild("ItemIcon").gameObject;
        Sprite iconSprite = (Sprite)Resources.Load(icon, typeof(Sprite));
        Text text;
        Image image = child.GetComponent<Image>();
        image.sprite = iconSprite;

        child = item.go.transform.FindChild("Title").gameObject;
        text = child.transform.GetComponent<Text>();
        text.text = title;
        item.title = title;

        child = item.go.transform.FindChild("Price").gameObject;
        text = child.transform.GetComponent<Text>();
        text.text = price;
        child.SetActive(!isOwned);

        child = item.go.transform.FindChild("Description").gameObject;
        text = child.transform.GetComponent<Text>();
        text.text = description;

        child = item.go.transform.FindChild("OwnedText").gameObject;
        text = child.transform.GetComponent<Text>();
        text.text = owned;
        child.SetActive(isOwned);

        buttonItems.Add(item);
        selectedButtonHighlighter.SetColours(item.buttonAnimator);
        addedNewItems = true;
    }

    public void updateShopItemOwned(int itemNo, bool isOwned, string ownedText)
    {
        GameObject itemGO = buttonItems[itemNo].go;
        Text text;
        GameObject ownedGO = itemGO.transform.FindChild("OwnedText").gameObject;
        text = ownedGO.transform.GetComponent<Text>();
        // When not owned the text is emptied as well as hidden; the action icon and price show
        // only while not owned.
        if (isOwned)
        {
            text.text = ownedText;
        }
        else
        {
            text.text = string.Empty;
        }
        ownedGO.SetActive(isOwned);
        GameObject actionIconGO = itemGO.transform.FindChild("ActionIcon").gameObject;
        actionIconGO.SetActive(!isOwned);
        GameObject priceGO = itemGO.transform.FindChild("Price").gameObject;
        priceGO.SetActive(!isOwned);
    }

    void Update()
    {
        if (!initialized)
        {
            return;
        }

        // While a zoom runs or is held, Update returns here, so drag input and the scroll
        // animation both pause.
        if (zoomState != 0)
        {
            if (zoomState == 1)
            {
                zoomAnimTime += Time.deltaTime;
                // Eased with SmoothStep; state 2 then holds the zoom until ZoomItemIcon is called
                // with zoom false.
                zoomGO.transform.localPosition = Vector3.Lerp(zoomStartPos, zoomEndPos, Mathf.SmoothStep(0f, 1f, zoomAnimTime));
                zoomGO.transform.localScale = Vector3.Lerp(zoomStartScale, zoomEndScale, Mathf.SmoothStep(0f, 1f, zoomAnimTime));
                if (zoomAnimTime >= 1f)
                {
                    zoomAnimTime = 1f;
                    zoomState = 2;
                }
            }
            if (zoomState == 3)
            {
                zoomAnimTime -= Time.deltaTime;
                zoomGO.transform.localPosition = Vector3.Lerp(zoomStartPos, zoomEndPos, Mathf.SmoothStep(0f, 1f, zoomAnimTime));
                zoomGO.transform.localScale = Vector3.Lerp(zoomStartScale, zoomEndScale, Mathf.SmoothStep(0f, 1f, zoomAnimTime));
                if (zoomAnimTime <= 0f)
                {
                    zoomAnimTime = 0f;
                    zoomState = 0;
                }
            }
            return;
        }

        if (draggingTouch > 0f)
        {
            draggingTouch -= Time.deltaTime;
            if (draggingTouch < 0f)
            {
                draggingTouch = 0f;
            }
        }

        bool mouseButton = Input.GetMouseButton(0);
        // On the first frame of a press both history slots get the same position, so the first
        // measured delta is zero.
        if (mouseButton && !bMouseDown)
        {
            bMouseDown = true;
            mousePosCount = 0;
            mousePositions[0] = Input.mousePosition;
            mousePositions[1] = Input.mousePosition;
            mousePosTime += Time.deltaTime;
            mouseDownFrames = 1;
            draggingTouch = 0f;
            mouseDownTime = 0f;
            didScrollList = false;
            totalMovement = 0f;
        }
        else if (mouseButton && bMouseDown)
        {
            mouseDownFrames++;
            mousePosTime += Time.deltaTime;
            mouseDownTime += Time.deltaTime;
            mousePositions[0] = mousePositions[1];
            mousePositions[1] = Input.mousePosition;
            float movement;
            if (verticleList)
            {
                // Previous minus current, so moving the pointer left (or down) gives a positive
                // value that selects toward higher indexes.
                movement = mousePositions[0].y - mousePositions[1].y;
            }
            else
            {
                movement = mousePositions[0].x - mousePositions[1].x;
            }
            movement *= screenRatio;
            totalMovement += movement;
            if (mousePosTime > 0.05f)
            {
                mousePosTime = 0f;
                mousePositions[0] = mousePositions[1];
                mousePosCount = 1;
                // Example: totalMovement 25 calls SelectionRight and resets to 0; a total of 15
                // stays and keeps adding up.
                if (totalMovement > 20f)
                {
                    draggingTouch = 5f;
                    totalMovement = 0f;
                    // A drag acts only when idle or when the list moves the other way, where
                    // SelectionRight reverses it; during a step already heading right the movement
                    // is used up without effect.
                    if (displayState == DisplayState.SCROLLING_RIGHT || displayState == DisplayState.READY)
                    {
                        SelectionRight();
                        didScrollList = true;
                    }
                }
                else if (totalMovement < -20f)
                {
                    draggingTouch = 5f;
                    totalMovement = 0f;
                    if (displayState == DisplayState.SCROLLING_LEFT || displayState == DisplayState.READY)
                    {
                        SelectionLeft();
                        didScrollList = true;
                    }
                }
            }
        }
        else
        {
            // Reached on release and on every frame with no press; only a press that never stepped
            // the list counts as a tap.
            if (!didScrollList && bMouseDown)
            {
                clickedButton = true;
                mouseDownTime = 0f;
            }
            mouseDownFrames = 0;
            bMouseDown = false;
        }

        switch (displayState)
        {
            case DisplayState.SCROLLING_LEFT:
            case DisplayState.SCROLLING_RIGHT:
                scrollTime += Time.deltaTime * currentSpeed;
                // Example: scrollSpeed 1.5 and currentSpeed 1 give progress 0.5 after 0.75 s.
                float progress = scrollTime / scrollSpeed;
                if (displayState == DisplayState.SCROLLING_LEFT)
                {
                    for (int i = 0; i < buttonItems.Count; i++)
                    {
                        // Each item eases from its slot to the slot below, so item selectedItem +
                        // 1 lands on selectedItemPosition.
                        buttonItems[i].go.transform.localPosition = Vector3.Lerp(itemPositions[i + 1], itemPositions[i], Mathf.SmoothStep(0f, 1f, progress));
                    }
                }
                else
                {
                    for (int i = 0; i < buttonItems.Count; i++)
                    {
                        buttonItems[i].go.transform.localPosition = Vector3.Lerp(itemPositions[i + 1], itemPositions[i + 2], Mathf.SmoothStep(0f, 1f, progress));
                    }
                }
                // Runs once per step: after selectedItem takes wantedItem the test fails, so the
                // sound plays a single time.
                if (progress > 0.5f && selectedItem != wantedItem)
                {
                    selectedItem = wantedItem;
                    if (ButtonMoveSelectionClip != null)
                    {
                        gc.PlayOneShot(ButtonMoveSelectionClip, 1f);
                    }
                }
                if (progress >= 1f)
                {
                    // A queued step commits the target and starts another step in the same
                    // direction; GoRight or GoLeft reset scrollTime through SelectItem, and
                    // currentSpeed keeps its raised value.
                    if (moveAgain > 0)
                    {
                        moveAgain--;
                        selectedItem = wantedItem;
                        CalculateItemPositions();
                        if (displayState == DisplayState.SCROLLING_LEFT)
                        {
                            GoRight();
                        }
                        else
                        {
                            GoLeft();
                        }
                    }
                    else
                    {
                        displayState = DisplayState.READY;
                        nextButtonGO.SetActive(true);
                        previousButtonGO.SetActive(true);
                        // The final snap rebuilds slots around wantedItem, placing the list even
                        // after a jump of more than one item.
                        SelectItem(wantedItem, false);
                    }
                }
                break;
            case DisplayState.READY:
                break;
        }
    }

    /// <summary>
    /// Any pending new items are placed first, even when item is out of range. With scroll set,
    /// selectedItem stays put and slots are built around it so the one-slot lerps line up; example:
    /// selectedItem 2 and item 3 give SCROLLING_LEFT, and item 3 eases from slot 4 to slot 3.
    /// Without scroll the list snaps at once.
    /// </summary>
    public void SelectItem(int item, bool scroll)
    {
        if (addedNewItems)
        {
            addedNewItems = false;
            CalculateItemPositions();
            SetItemPositions();
        }
        if (item >= buttonItems.Count || item < 0)
        {
            return;
        }
        if (scroll)
        {
            wantedItem = item;
            if (wantedItem != selectedItem)
            {
                // Arrow buttons are hidden while moving and shown again when the move ends.
                nextButtonGO.SetActive(false);
                previousButtonGO.SetActive(false);
                scrollTime = 0f;
                if (wantedItem < selectedItem)
                {
                    displayState = DisplayState.SCROLLING_RIGHT;
                    CalculateItemPositions();
                }
                else if (wantedItem > selectedItem)
                {
                    displayState = DisplayState.SCROLLING_LEFT;
                    CalculateItemPositions();
                }
            }
        }
        else
        {
            selectedItem = item;
            wantedItem = selectedItem;
            CalculateItemPositions();
            SetItemPositions();
        }
    }

    /// <summary>
    /// Walks outward from the selected slot in both directions, each step adding one gap and one
    /// depth. Example: itemGap 934, itemZDepth 90, origin at zero, three items, selectedItem 1:
    /// slots 0 to 4 get x -1868, -934, 0, 934, 1868 and z 180, 90, 0, 90, 180.
    /// </summary>
    void CalculateItemPositions()
    {
        itemGapLast = itemGap;
        itemZDepthLast = itemZDepth;
        itemPositions = new Vector3[buttonItems.Count + 2];
        int selectedIndex = selectedItem + 1;
        itemPositions[selectedIndex] = selectedItemPosition;
        if (numberItemsVisibleInList == 1)
        {
            return;
        }
        int index = selectedIndex;
        if (verticleList)
        {
            for (; index > 0; index--)
            {
                // In a vertical list lower indexes sit lower on screen, as y decreases.
                itemPositions[index - 1] = itemPositions[index];
                itemPositions[index - 1].y -= itemGap;
                itemPositions[index - 1].z += itemZDepth;
            }
            index = selectedIndex;
            for (; index < itemPositions.Length - 1; index++)
            {
                itemPositions[index + 1] = itemPositions[index];
                itemPositions[index + 1].y += itemGap;
                itemPositions[index + 1].z += itemZDepth;
            }
        }
        else
        {
            for (; index > 0; index--)
            {
                itemPositions[index - 1] = itemPositions[index];
                itemPositions[index - 1].x -= itemGap;
                itemPositions[index - 1].z += itemZDepth;
            }
            index = selectedIndex;
            for (; index < itemPositions.Length - 1; index++)
            {
                itemPositions[index + 1] = itemPositions[index];
                itemPositions[index + 1].x += itemGap;
                itemPositions[index + 1].z += itemZDepth;
            }
        }
    }

    /// <summary>
    /// Expects itemPositions to have been built for the current item count.
    /// </summary>
    void SetItemPositions()
    {
        for (int i = 0; i < buttonItems.Count; i++)
        {
            buttonItems[i].go.transform.localPosition = itemPositions[i + 1];
        }
    }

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
        GameObject itemGO = buttonItems[itemNo].go;
        // Array.Resize creates the array when null and keeps existing states when growing.
        if (itemStates == null || itemStates.Length < buttonItems.Count)
        {
            System.Array.Resize(ref itemStates, buttonItems.Count);
        }
        itemStates[itemNo] = state;
        GameObject buyGO = itemGO.transform.Find("Buy").gameObject;
        GameObject unavailableGO = itemGO.transform.Find("Unavailable").gameObject;
        Text label = unavailableGO.transform.Find("button-label").GetComponent<Text>();
        switch (state)
        {
            case ShopController.ItemState.owned:
                buyGO.SetActive(false);
                unavailableGO.SetActive(true);
                label.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_Owned");
                break;
            case ShopController.ItemState.unavailable:
                buyGO.SetActive(false);
                unavailableGO.SetActive(true);
                label.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_Unavailable");
                break;
            case ShopController.ItemState.notOwned:
                buyGO.SetActive(true);
                unavailableGO.SetActive(false);
                break;
            // A locked item shows Unavailable with whatever label text was set before.
            case ShopController.ItemState.locked:
                buyGO.SetActive(false);
                unavailableGO.SetActive(true);
                break;
        }
    }

    public ButtonAnimator GetselectedItemButtonAnimator()
    {
        if (buttonItems == null)
        {
            return null;
        }
        return buttonItems[selectedItem].buttonAnimator;
    }

    public ButtonAnimator GetItemsButtonAnimator(int item)
    {
        if (buttonItems == null)
        {
            return null;
        }
        return buttonItems[item].buttonAnimator;
    }

    public bool SelectionUp()
    {
        return false;
    }

    public bool SelectionDown()
    {
        return false;
    }

    /// <summary>
    /// At the first item nothing moves: items are put back in their current slots and false is
    /// returned.
    /// </summary>
    bool GoLeft()
    {
        if (selectedItem > 0)
        {
            SelectItem(selectedItem - 1, true);
            return true;
        }
        SetItemPositions();
        return false;
    }

    /// <summary>
    /// Three cases: moving the other way, the run reverses at speed 2 from the committed target;
    /// moving this way, one more step is queued and the speed rises by 0.5 up to 2; when idle, one
    /// step starts at speed 1. Example: two presses during a run give speeds 1.5 then 2 and
    /// moveAgain 2.
    /// </summary>
    public bool SelectionLeft()
    {
        if (displayState == DisplayState.SCROLLING_LEFT)
        {
            currentSpeed = 2f;
            moveAgain = 0;
            selectedItem = wantedItem;
            GoLeft();
            return true;
        }
        if (displayState == DisplayState.SCROLLING_RIGHT)
        {
            if (selectedItem > 0)
            {
                if (currentSpeed < 2f)
                {
                    currentSpeed += 0.5f;
                }
                moveAgain++;
                return true;
            }
            return false;
        }
        currentSpeed = 1f;
        moveAgain = 0;
        return GoLeft();
    }

    /// <summary>
    /// At the last item nothing moves: items are put back in their current slots and false is
    /// returned.
    /// </summary>
    bool GoRight()
    {
        if (selectedItem + 1 < GetCount())
        {
            SelectItem(selectedItem + 1, true);
            return true;
        }
        SetItemPositions();
        return false;
    }

    /// <summary>
    /// Mirror of SelectionLeft toward higher indexes, with SCROLLING_LEFT as its own direction.
    /// </summary>
    public bool SelectionRight()
    {
        if (displayState == DisplayState.SCROLLING_RIGHT)
        {
            currentSpeed = 2f;
            moveAgain = 0;
            selectedItem = wantedItem;
            GoRight();
            return true;
        }
        if (displayState == DisplayState.SCROLLING_LEFT)
        {
            if (selectedItem + 1 < GetCount())
            {
                if (currentSpeed < 2f)
                {
                    currentSpeed += 0.5f;
                }
                moveAgain++;
                return true;
            }
            return false;
        }
        currentSpeed = 1f;
        moveAgain = 0;
        return GoRight();
    }

    /// <summary>
    /// Gives an empty string for any index outside the list.
    /// </summary>
    public string GetKeyName(int item)
    {
        if (item < 0 || item >= buttonItems.Count)
        {
            return string.Empty;
        }
        return buttonItems[item].keyName;
    }

    /// <summary>
    /// Matches item roots first, then the object's parent, so a direct child of an item resolves to
    /// that item's key.
    /// </summary>
    public string GetKeyName(GameObject goWanted)
    {
        for (int i = 0; i < buttonItems.Count; i++)
        {
            if (buttonItems[i].go == goWanted)
            {
                return buttonItems[i].keyName;
            }
        }
        for (int i = 0; i < buttonItems.Count; i++)
        {
            if (buttonItems[i].go == goWanted.transform.parent.gameObject)
            {
                return buttonItems[i].keyName;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Gives the Resources path the item was added with.
    /// </summary>
    public string GetIcon(int item)
    {
        return buttonItems[item].icon;
    }

    /// <summary>
    /// Tapping an item's ActionIcon child or its root object starts an animated scroll to that
    /// item; other objects are ignored.
    /// </summary>
    public void SelectItem(GameObject goWanted)
    {
        for (int i = 0; i < buttonItems.Count; i++)
        {
            GameObject actionIconGO = buttonItems[i].go.transform.Find("ActionIcon").gameObject;
            if (actionIconGO == goWanted)
            {
                SelectItem(i, true);
                return;
            }
            if (buttonItems[i].go == goWanted)
            {
                SelectItem(i, true);
                return;
            }
        }
    }

    /// <summary>
    /// True on the first frame of a press, during a scroll step, or until draggingTouch has counted
    /// down after a drag step.
    /// </summary>
    public bool WasScrolling()
    {
        if (mouseDownFrames >= 1 && mouseDownFrames < 2)
        {
            return true;
        }
        if (displayState == DisplayState.READY && draggingTouch == 0f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// str1 to str4 go to the last and high score titles and values, str5 to the title; indexes at
    /// or past Count are ignored.
    /// </summary>
    public void SetScrollItemTexts(int item, string str1, string str2, string str3, string str4, string str5)
    {
        if (item >= buttonItems.Count)
        {
            return;
        }
        GameObject itemGO = buttonItems[item].go;
        GameObject lastTitleGO = itemGO.transform.FindChild("score-LastTitle").gameObject;
        GameObject lastGO = itemGO.transform.FindChild("score-Last").gameObject;
        GameObject highTitleGO = itemGO.transform.FindChild("score-HighTitle").gameObject;
        GameObject highGO = itemGO.transform.FindChild("score-High").gameObject;
        GameObject titleGO = itemGO.transform.FindChild("Title").gameObject;
        lastTitleGO.transform.GetComponent<Text>().text = str1;
        lastGO.transform.GetComponent<Text>().text = str2;
        highTitleGO.transform.GetComponent<Text>().text = str3;
        highGO.transform.GetComponent<Text>().text = str4;
        titleGO.transform.GetComponent<Text>().text = str5;
    }

    public void SetShopScrollItemTexts(int item, string title, string desc, string price)
    {
        if (item >= buttonItems.Count)
        {
            return;
        }
        GameObject itemGO = buttonItems[item].go;
        Text text;
        GameObject titleGO = itemGO.transform.FindChild("Title").gameObject;
        GameObject priceGO = itemGO.transform.FindChild("Price").gameObject;
        GameObject descriptionGO = itemGO.transform.FindChild("Description").gameObject;
        text = titleGO.transform.GetComponent<Text>();
        text.text = title;
        text = priceGO.transform.GetComponent<Text>();
        text.text = price;
        text = descriptionGO.transform.GetComponent<Text>();
        text.text = desc;
    }

    /// <summary>
    /// Changes only what shows; the owned text and itemStates are left as they are.
    /// </summary>
    public void SetShopItemOwned(int item)
    {
        if (item >= buttonItems.Count)
        {
            return;
        }
        GameObject itemGO = buttonItems[item].go;
        GameObject ownedGO = itemGO.transform.FindChild("OwnedText").gameObject;
        GameObject actionIconGO = itemGO.transform.FindChild("ActionIcon").gameObject;
        GameObject priceGO = itemGO.transform.FindChild("Price").gameObject;
        priceGO.SetActive(false);
        actionIconGO.SetActive(false);
        ownedGO.SetActive(true);
    }

    /// <summary>
    /// Unity's bool test on the object is false for ones already destroyed, so each is destroyed
    /// once before the list is emptied.
    /// </summary>
    void ReleaseAll()
    {
        for (int i = 0; i < buttonItems.Count; i++)
        {
            if (buttonItems[i].go)
            {
                Destroy(buttonItems[i].go);
                buttonItems[i].go = null;
            }
        }
        while (buttonItems.Count > 0)
        {
            buttonItems.Remove(buttonItems[0]);
        }
    }

    protected virtual void OnDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// Zooming in is accepted only when idle and zooming out only when fully zoomed. name is parsed
    /// as a 1-based item number, so "3" zooms item index 2; int.Parse throws on text that is not a
    /// number.
    /// </summary>
    public void ZoomItemIcon(string name, bool zoom)
    {
        if (zoom && zoomState != 0)
        {
            return;
        }
        if (!zoom && zoomState != 2)
        {
            return;
        }
        if (!zoom)
        {
            zoomState = 3;
            return;
        }
        int itemIndex = int.Parse(name);
        itemIndex--;
        GameObject itemGO = buttonItems[itemIndex].go;
        zoomGO = itemGO.transform.FindChild("Icon").gameObject;
        zoomStartScale = zoomGO.transform.localScale;
        zoomEndScale = zoomGO.transform.localScale;
        // Only x and y of scale and position change; z keeps the icon's current value, and zooming
        // out replays the same lerp backwards.
        zoomEndScale.x = 1.5f;
        zoomEndScale.y = 1.5f;
        zoomStartPos = zoomGO.transform.localPosition;
        zoomEndPos = zoomGO.transform.localPosition;
        zoomEndPos.x = 7.8f;
        zoomEndPos.y = 0.28f;
        zoomAnimTime = 0f;
        zoomState = 1;
    }
}
