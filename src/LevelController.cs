/*
 * Spawns collectible pill orbs inside the marker regions of each PillArea and counts how many each
 * area has had collected. Once an area's count reaches its activatedCount, its door opens and its
 * play area wakes. Setup is lazy: GenerateItems calls init, which runs once, finds the score
 * manager and game controller, pools the orb prefab and caches the spawn points. StartLevel
 * generates the first pills and then links each area's DoorsControl and ShowAndHidePlayArea for
 * PillCollected to use. Each area's activeGOs list is the shared record of live pills, and every
 * pickup is followed by a refill through GenerateItems.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	
	public bool 	debugCheatsOn;

    private GameController              gc;

    public PillArea[]                   pillAreas;

    [ReadOnly]
    public GameObject                   pillOrbPrefab;
    
    [ReadOnly]
    public AudioClip                    doorOpenClip;
    
    private ScoreManager                scoreManager;

    /// <summary>
    /// Stays true for the whole of GenerateItems; while it is set, PillCollected returns false at
    /// once, so a pickup reported during a refill changes neither activeGOs nor the counts.
    /// </summary>
    private bool                        generatingPillsLock;

    /// <summary>
    /// Guards init, so the lookups, pool creation and clip load happen once, however often
    /// GenerateItems calls it.
    /// </summary>
    private bool                        initialised;
    
    /// <summary>
    /// Each stays null when its child under SpawnPoints is missing, and GetSpawnPoint then returns
    /// null.
    /// </summary>
    private GameObject                  spawnPointPlayer1GO = null;
    private GameObject                  spawnPointPlayer2GO = null;
    private GameObject                  spawnPointGO = null;

    public float                        startSpeed = 0.06f;
    public float                        slowDownSpeed = 0.045f;
    public int                          speedUpOnCount = 10;
    public float                        speedUpAmount = 0.006f;

	void Awake() {
        
        
        // The level object deactivates itself as soon as it awakes, so it stays hidden until it is
        // set active again.
        gameObject.SetActive(false);

	}

    public void init() {
        if (initialised == true)
            return;

        initialised = true;

        // Markers only define spawn regions; GenerateItems still reads their transforms after they
        // are hidden.
        DeactivateAreaMarkers();


        GameObject persist = GameObject.FindWithTag("Persistant").gameObject;
        scoreManager = persist.transform.GetComponent<ScoreManager>();
        scoreManager.init(false);

		gc = GameObject.FindWithTag("GameController").GetComponent <GameController>(); 

        pillOrbPrefab = gc.itemEditsGO.transform.FindChild("GrowPillOrb").gameObject;
        // The orb prefab is pooled with 200 here, before GenerateItems calls Spawn on it.
        pillOrbPrefab.CreatePool(200);

        doorOpenClip = (AudioClip) Resources.Load("Audio/snakeDoorOpen", typeof(AudioClip));
        doorOpenClip.LoadAudioData();
        


        // Cheat mode sets activatedCount to 1 for every area with a door, so PillCollected opens
        // that door on the first pill collected there.
        if (debugCheatsOn && Debug.isDebugBuild)
        {
            foreach (PillArea pillArea in pillAreas)
            {
                if (pillArea.doorGOToActivate != null)
                {
                    pillArea.doorsControl = pillArea.doorGOToActivate.GetComponent<DoorsControl>();
                    pillArea.activatedCount = 1;
                }
            }
        }


        if (transform.FindChild("SpawnPoints/SpawnPointOnePlayer") != null)
            spawnPointGO = transform.FindChild("SpawnPoints/SpawnPointOnePlayer").gameObject;

        if (transform.FindChild("SpawnPoints/SpawnPointTwoPlayer1") != null)
            spawnPointPlayer1GO = transform.FindChild("SpawnPoints/SpawnPointTwoPlayer1").gameObject;

        if (transform.FindChild("SpawnPoints/SpawnPointTwoPlayer2") != null)
            spawnPointPlayer2GO = transform.FindChild("SpawnPoints/SpawnPointTwoPlayer2").gameObject;
        



    }

    public void StartLevel()
    {

        // GenerateItems runs first, and with it init. Each area's door component and play area
        // controller are cached afterwards, and the door display starts at activatedCount, the
        // number of pills still needed.
        GenerateItems();

        foreach (PillArea pillArea in pillAreas)
        {
            if (pillArea.doorGOToActivate != null)
            {
                pillArea.doorsControl = pillArea.doorGOToActivate.GetComponent<DoorsControl>();
                pillArea.doorsControl.SetNumberDisplay(pillArea.activatedCount);
            }
            if (pillArea.playAreaGOToActivate != null)
            {
                // PillCollected calls AwakenArea through this reference, which is assigned here,
                // so areas with a play area to activate depend on StartLevel having run.
                pillArea.linkedPlayArea = pillArea.playAreaGOToActivate.GetComponent<ShowAndHidePlayArea>();
            }

            
        } 
        
        
        
    }

    public void CloseLevel()
    {
        foreach (PillArea pillArea in pillAreas)
        {
            bool restart = false;

            if (pillArea != null && pillArea.activeGOs != null)
            {
                // After each removal the scan restarts from index 0, because RemoveAt shifts later
                // items down and n no longer matches the list. The loop ends when a full pass
                // finds no PillGrow; objects without one stay in the list until the Clear below
                // drops them.
                do
                {
                    restart = false;

                    for (int i = 0, n = pillArea.activeGOs.Count; i < n; i++)
                    {
                        GameObject go = pillArea.activeGOs[i];
                        PillGrow pillGrow = go.GetComponent<PillGrow>();

                        if (pillGrow != null)
                        {
                            pillGrow.RemovePill();
                            pillArea.activeGOs.RemoveAt(i);
                            restart = true;
                            break;
                        }
                    }

                } while (restart == true);

                pillArea.activeGOs.Clear();
            }

            
        }
        
    }
    
    public void GenerateItems()
    {
        
        // The lock is raised before init and the fill, and lowered only after every area has been
        // processed.
        generatingPillsLock = true;
        init();
        
        foreach (PillArea pillArea in pillAreas)
        {
            if (pillArea.PillAreaMarker != null)
            {

                bool invalid = false;
                
                //check if it is asleep
                ShowAndHidePlayArea playAreaController = pillArea.PillAreaMarker.transform.parent.GetComponent<ShowAndHidePlayArea>();
                // Areas whose marker sits under a ShowAndHidePlayArea that is not awake get no new
                // pills; markers without that component always qualify.
                if (playAreaController != null && playAreaController.isAwake() == false)
                {
                    invalid = true;
                }
                
                if (invalid == false)
                {

                    // Fills an area until activeAtOnce pills are live. A nonzero totalPills also
                    // caps collected plus live pills, while 0 means no cap. Example: activeAtOnce
                    // 3, totalPills 10, totalCollected 8 and no live pills spawns two, since 8 + 2
                    // reaches 10.
                    while (pillArea.activeGOs.Count < pillArea.activeAtOnce && (pillArea.totalPills == 0 || (pillArea.totalCollected + pillArea.activeGOs.Count < pillArea.totalPills)))
                    {
                        GameObject pillOrb = pillOrbPrefab.Spawn(pillOrbPrefab.transform.position, pillOrbPrefab.transform.rotation);
                        // With worldPositionStays false the orb is placed in the area's local
                        // space; its world position is set only after the search below.
                        pillOrb.transform.SetParent(pillArea.PillAreaMarker.gameObject.transform.parent, false);
                        
                        pillOrb.transform.localScale = new Vector3(0f, 0f, 0f);
                        
                        pillOrb.SetActive(true);


                        bool validPosition;
                        
                        Vector3 pos = pillArea.PillAreaMarker.transform.position;
                        Vector3 scale = pillArea.PillAreaMarker.transform.localScale;

                        // The attempt budget is twice the main marker's cell count plus one try
                        // per cell of each extra marker, using truncated scales. Example: a 4 x 3
                        // main marker and one 2 x 2 extra give 4*3*2 + 2*2 = 28. When the budget
                        // runs out, the last candidate is used even if invalid. A budget of 0
                        // counts down into negative values, so only a valid position ends that
                        // loop.
                        int tryAttempts = (((int) scale.x) * ((int) scale.z) * 2);

                        //add the other ones to the attempts
                        if (pillArea.PillAreaMarkersMore != null) {
                            for (int i = 0; i < pillArea.PillAreaMarkersMore.Length; i++) {
                                Vector3 scaleMore = pillArea.PillAreaMarkersMore[i].transform.localScale;
                                tryAttempts += (((int) scaleMore.x) * ((int) scaleMore.z));
                            }
                        }
                        
                        
                        do
                        {

                            validPosition = true;

                            //make pos a random area in the range of the scale of PillAreaMarker
                            
                            if (pillArea.PillAreaMarkersMore != null && pillArea.PillAreaMarkersMore.Length > 0) {
                                // selectPillArea rotates on every try through 0, the main marker,
                                // and 1..Length, which picks PillAreaMarkersMore[k-1]. Its value
                                // carries over between pills and calls, so with two extra markers
                                // it runs 1, 2, 0, 1 and so on.
                                pillArea.selectPillArea++;
                                if (pillArea.selectPillArea > pillArea.PillAreaMarkersMore.Length) {
                                    pillArea.selectPillArea = 0;
                                }
                                
                                if (pillArea.selectPillArea == 0) {
                                    pos = pillArea.PillAreaMarker.transform.position;
                                    scale = pillArea.PillAreaMarker.transform.localScale;
                                } else {
                                    pos = pillArea.PillAreaMarkersMore[pillArea.selectPillArea - 1].transform.position;
                                    scale = pillArea.PillAreaMarkersMore[pillArea.selectPillArea - 1].transform.localScale;
                                }
                            } else {
                                // Without extra markers, scale keeps the main marker's value read
                                // before the loop.
                                pos = pillArea.PillAreaMarker.transform.position;
                            }
                            
                            
                            
                            // Picks a whole-unit offset around the marker's centre. Example:
                            // scale.x 4 gives xRan 0..4 minus 2, that is -2..2; the even size then
                            // shifts it by 0.5, so x lands between the centre minus 2.5 and the
                            // centre plus 1.5. A size of 1 leaves the centre unchanged.
                            int xRan = (int) (Random.value * scale.x);
                            int zRan = (int) (Random.value * scale.z);
                            
                            xRan -= ((int) (scale.x / 2));
                            zRan -= ((int) (scale.z / 2));
                            
                            //keep it in the grid system, weird stuff happens
                            if (scale.x != 1)
                                pos.x -= xRan;
                            if (scale.z != 1)
                                pos.z -= zRan;
                            
                            //keep it centered
                            if (scale.x % 2 == 0)
                                pos.x -= 0.5f;
                            if (scale.z % 2 == 0)
                                pos.z -= 0.5f;
                            
                            //check if another one is there
                            foreach (GameObject collected in pillArea.activeGOs)
                            {
                                // A spot counts as occupied only when a live pill has exactly the
                                // same x and z; y is ignored.
                                if (collected.transform.position.x == pos.x)
                                    if (collected.transform.position.z == pos.z)
                                {
                                    validPosition = false;
                                    break;
                                }
                            }
                            
                            // Also rejects any spot within 1 unit of any player on both x and z,
                            // edges included.
                            for (int playerNumI = 0; playerNumI < gc.GetNumPlayers(); playerNumI++)
							{
                             	GameObject playerGO = gc.GetPlayerGO(playerNumI);

	                            if (pos.x >= playerGO.transform.position.x - 1)
	                                if (pos.x <= playerGO.transform.position.x + 1)
	                                    if (pos.z >= playerGO.transform.position.z - 1)
	                                        if (pos.z <= playerGO.transform.position.z + 1)
	                            {
	                                validPosition = false;
	                            }
							}
                            
                            tryAttempts--;
                        } while (!validPosition && tryAttempts != 0);
                        
                        // Lifts the orb slightly above the marker's height before placing it.
                        pos.y +=  0.098f;
                        pillOrb.transform.position = pos;

                        pillArea.activeGOs.Add(pillOrb);
                        
                        

                    }
                    
                    
                    
                }
            }

        }
        generatingPillsLock = false;
    }
	
	/// <summary>
	/// Hides each area's main marker and its extra markers; extra markers are hidden only when the
	/// main marker is set.
	/// </summary>
	private void DeactivateAreaMarkers () {
        foreach (PillArea pillArea in pillAreas) {


            if (pillArea.PillAreaMarker != null) {
                pillArea.PillAreaMarker.SetActive(false);


                if (pillArea.PillAreaMarkersMore != null && pillArea.PillAreaMarkersMore.Length > 0) {
                    for (int i = 0; i < pillArea.PillAreaMarkersMore.Length; i++) {
                        pillArea.PillAreaMarkersMore[i].SetActive(false);
                    }
                }
            }
                                
        }
    }
	
	
	/// <summary>
	/// Returns true only when goCollected is a live pill in some area. The first area holding it
	/// takes the pickup, and the search stops there.
	/// </summary>
	public bool PillCollected (GameObject goCollected) {
        if (generatingPillsLock)
            return false;
        
        
        bool found = false;
        
        foreach(PillArea pillArea in pillAreas)
        {
            int i = 0;
            int n = pillArea.activeGOs.Count;
            GameObject go = null;
            
            // The loop ends with i at the match, or at n when the object is not in this area, so
            // the RemoveAt below removes only a found pill.
            while( i < n && !found) 
            {
                go = pillArea.activeGOs[i];
                
                if (go == goCollected) {
                    found = true;

                    pillArea.totalCollected++;

                    if (pillArea.doorsControl != null)
                    {
                        // The door shows how many pills are still needed. Example: with
                        // activatedCount 5, collecting a third pill shows 2.
                        pillArea.doorsControl.SetNumberDisplay(pillArea.activatedCount - pillArea.totalCollected);
                    }
                    // Because the test is exact equality, it fires once per count. Further pickups
                    // pass activatedCount without reopening anything unless ResetPillArea sets
                    // totalCollected back to 0.
                    if (pillArea.totalCollected == pillArea.activatedCount)
                    {
                        gc.PlayOneShot(doorOpenClip, 0.3f);
                        if (pillArea.doorsControl != null)
                        {
                            pillArea.doorsControl.OpenDoor(true);
                        }
                        if (pillArea.playAreaGOToActivate != null)
                        {
                            pillArea.playAreaGOToActivate.SetActive(true);
                            if (pillArea.doorsControl != null)
                            {
                                pillArea.doorsControl.ResetDoorState();
                            }
                            pillArea.linkedPlayArea.AwakenArea();
                        }

                        gc.SetInGameNewPlatformMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("inGame_NewPlatform"), false);
                    }


                    
                    scoreManager.totalDotsCollected++;
                } else
                    i++;
            }
            
            if (i < pillArea.activeGOs.Count)
                pillArea.activeGOs.RemoveAt(i);
            
            if (found)
                break;
        }
        
        
        // A refill runs after every call, whether or not a pill was found, topping areas back up
        // toward activeAtOnce.
        GenerateItems();

        return found;
	}

    /// <summary>
    /// Destroys goCollected and removes it from the first list that holds it. Returning at once
    /// matters, because continuing a List foreach after RemoveAt would throw on the changed list.
    /// </summary>
    public void RemovePill(GameObject goCollected)
    {
        foreach (PillArea pillArea in pillAreas)
        {
            int i = 0;

            foreach (GameObject go in pillArea.activeGOs)
            {
                if (go == goCollected && i < pillArea.activeGOs.Count)
                {
                    Destroy(go);
                    pillArea.activeGOs.RemoveAt(i);
                    return;
                }
                i++;
            }
            
        }
    }
    /// <summary>
    /// For the first area whose LevelAreaGO matches, starts the remove animation on every live pill
    /// and then forgets them all. Each pill there is expected to have a PillGrow, and
    /// totalCollected is kept.
    /// </summary>
    public void AnimateRemovePillAreasPills(GameObject LevelArea)
    {
        foreach (PillArea pillArea in pillAreas)
        {
            if (pillArea.LevelAreaGO == LevelArea)
            {
                foreach(GameObject go in pillArea.activeGOs)
                {
                    PillGrow pillGrow = go.GetComponent<PillGrow>();
                    pillGrow.AnimateRemovePill();
                }
                pillArea.activeGOs.Clear();
                return;
            }

        }
        return;
    }

    /// <summary>
    /// Setting totalCollected back to 0 for the first matching area lets its door threshold be
    /// reached again and restores its totalPills headroom.
    /// </summary>
    public void ResetPillArea(GameObject LevelArea)
    {
        foreach (PillArea pillArea in pillAreas)
        {
            if (pillArea.LevelAreaGO == LevelArea)
            {
                pillArea.totalCollected = 0;
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Unlike the two methods above, this resets the door of every area whose LevelAreaGO matches,
    /// not just the first.
    /// </summary>
    public void WakingReset(GameObject levelAreaGO)
    {
        foreach (PillArea pillArea in pillAreas)
        {
            if (pillArea.LevelAreaGO == levelAreaGO)
            {
                if (pillArea.doorsControl != null)
                {
                    pillArea.doorsControl.ResetDoorState();
                }
            }
        }
    }

	/// <summary>
	/// Collects the first pill with a PillGrow found across all areas, in area order, and then
	/// stops.
	/// </summary>
	public void CollectAPill()
	{
		foreach(PillArea pillArea in pillAreas)
        {
            foreach(GameObject go in pillArea.activeGOs)
            {
                PillGrow pillGrow = go.GetComponent<PillGrow>();
                if (pillGrow != null)
                {
                    pillGrow.Collect();
                    return;
                }
            }
        }
	}

	public void CollectAllPills()
	{
		foreach(PillArea pillArea in pillAreas)
        {
            // The count is read before the loop. Each CollectAPill call takes the first
            // collectible pill of any area, not necessarily of this one.
            int count = pillArea.activeGOs.Count;
            for (int i = 0; i < count; i++)
            {
            	CollectAPill();
            }
        }
	}

    /// <summary>
    /// Destroys the dots and empties each area's list, so GenerateItems can refill it.
    /// </summary>
    public void RemoveAllPills()
    {
        foreach (PillArea pillArea in pillAreas)
        {
            // Only areas with a main marker are emptied. Objects without a PillGrow are not
            // destroyed but are still dropped by Clear, and totalCollected is left unchanged.
            if (pillArea.PillAreaMarker != null)
            {
                foreach (GameObject go in pillArea.activeGOs)
                {
                    PillGrow pillGrow = go.GetComponent<PillGrow>();
                    if (pillGrow != null)
                    {
                        Destroy(go);
                    }
                }
                pillArea.activeGOs.Clear();
            }

            
        }
    }

    /// <summary>
    /// 1 and 2 select the two-player spawn points, and any other number, 0 included, gives the
    /// one-player point. Each may be null if its child was missing at init.
    /// </summary>
    public GameObject GetSpawnPoint(int spawnPointNumber)
    {
        switch (spawnPointNumber)
        {
            case 1:
                return spawnPointPlayer1GO;

            case 2:
                return spawnPointPlayer2GO;

            default:
                return spawnPointGO;

        }
    }

    protected virtual void OnDestroy()
    {
        // Frees assets that are no longer referenced once the level object is destroyed.
        Resources.UnloadUnusedAssets();
    }
}
