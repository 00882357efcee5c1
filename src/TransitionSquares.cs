using UnityEngine;

/// <summary>
/// Builds a grid of tile copies that fly from random points into fixed slots covering an enlarged
/// screen area, filling the grid one column and row wider per timed step.
/// </summary>
public class TransitionSquares : MonoBehaviour
{

    public GameObject tilePrefab;

    Vector3 tileSize;
    int tilesAccross;
    int tilesHigh;
    int totalTiles;
    MeshRenderer ren;
    GameObject[] tiles;
    int tileAtX, tileAtY;
    float tileWH;
    TileCover tileC;
    Vector3 tilesScale;
    float timeToNextRow;
    float stepTime = 0.2f;
    bool go;
    float screenWidth;
    float screenHeight;


    void Start()
    {
        ren = tilePrefab.GetComponent<MeshRenderer>();
        tilePrefab.SetActive(false);
        // Screen.height is an int, so this divides as integers: 1080 gives 135.
        tileWH = Screen.height / 8;
        StartAnimationIn();
    }

    void StartAnimationIn()
    {
        tilesScale = new Vector3(tileWH, tileWH, tileWH/1000);
        // Covers 1.3 times the screen, plus two spare tiles per axis. At 1920x1080 with 135:
        // 2496/135 truncates to 18, so 20 across; 1404/135 gives 10, so 12 high; 240 tiles.
        screenWidth = Screen.width * 1.3f;
        screenHeight = Screen.height * 1.3f;

        tilesAccross = (int)(screenWidth / tileWH) + 2;
        tilesHigh = (int)(screenHeight / tileWH) + 2;

        totalTiles = tilesAccross * tilesHigh;

        tiles = new GameObject[totalTiles];
        for (int i = 0; i < totalTiles; i++)
        {
            tiles[i] = Instantiate(tilePrefab);
        }

        // The covered region starts at full grid size, so the first call places every tile.
        tileAtX = tilesAccross;
        tileAtY = tilesHigh;

        TransitionStart();
        timeToNextRow = stepTime;
        go = true;
    }

    void TransitionStart()
    {
        for (int xT = 0; xT < tileAtX; xT++)
        {
            for (int yT = 0; yT < tileAtY; yT++)
            {
                // Row-major index, valid only while xT < tilesAccross and yT < tilesHigh.
                int t = yT * tilesAccross + xT;
                Debug.Log("Tile x" + xT.ToString() + " y" + yT.ToString() + " t:" + t.ToString());
                GameObject tile = tiles[t];
                tile.SetActive(true);
                // Slot positions start half the enlarged area left of and below the parent origin,
                // at z 150.
                Vector3 tileEnd = new Vector3(xT * tileWH - screenWidth / 2f, yT * tileWH - screenHeight / 2f, 150);
                tile.transform.SetParent(transform);
                tile.transform.localScale = tilesScale;
                TileCover tileC = tile.GetComponent<TileCover>();
                Vector3 tileS = new Vector3(Random.Range(-Screen.width, Screen.width), Random.Range(-Screen.height, Screen.height), 300);
                tileC.tileStartPosition = tileS;
                tileC.tileEndPosition = tileEnd;
                // Only idle tiles are set moving, so a repeat call updates positions without
                // resetting tiles already in motion.
                if (tileC.state == (int)TileCover.TileCoverState.Off)
                {
                    tileC.state = (int)TileCover.TileCoverState.Coming;
                }
            }
        }
    }
    void Update()
    {
        if (!go)
            return;
        if (timeToNextRow > 0)
        {
            timeToNextRow -= Time.deltaTime;
            return;
        }
        // The region grows by at most one column and one row per step, capped at the grid size.
        bool cont = false;
        if (tileAtX < tilesAccross)
        {
            cont = true;
            tileAtX++;
        }
        if (tileAtY < tilesHigh)
        {
            cont = true;
            tileAtY++;
        }
        if (cont)
        {
            TransitionStart();
        }
        timeToNextRow = stepTime;
    }
}
