/*
 * Builds a seeded grid treasure hunt. Awake seeds Unity's random generator from the player's
 * treasure map (or the inspector seed) and derives the grid size and world offset. Initialize then
 * lays a chain of landmark cells joined by blocked runs, records the landmarks as clue icons,
 * scatters extra obstacles and spawns prefabs for values below 11. The grid lives in static fields
 * (map, size, offset, start, end, instance), so the static helpers and Dig depend on Awake having
 * run. Dig compares the dug cell with end, then either shows a not-found window or pays gold,
 * possible ship plans and a next map.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TreasureIsland : MonoBehaviour
{
    /// <summary>
    /// World position of cell (0,0,0): minus half the grid size, times scale, on x and z, which
    /// centres the grid on the origin.
    /// </summary>
    public static Vector3 offset;
    /// <summary>
    /// Row-major grid of eObstacle values, size*size long, read and written through Index (x +
    /// z*size).
    /// </summary>
    public static int[] map;
    public int seed = 1;
    public GameObject[] prefab;
    public GameObject[] icon;
    public GameObject[] iconC;

    public GameObject iconStart;
    public GameObject iconEnd;
    public GameObject windowNotFound;
    public GameObject windowFound;
    public TextMesh foundText;
    public GameObject[] ui;
    
    public static Vector3 start;
    public static Vector3 end;
    public static TreasureIsland instance;
    
    public static float scale  = 5;
    public static int size = 1;
    
    /// <summary>
    /// Unit steps in the order +z, -z, +x, -x; Dir2Index returns indices in this order, and
    /// Initialize records 100 + index as a direction clue.
    /// </summary>
    public Vector3[] aDir = {new Vector3(0,0,1), new Vector3(0,0,-1), new Vector3(1,0,0), new Vector3(-1,0,0)};
    
    
    public virtual void Awake()
    { 
        ShowUI(false);
        instance = this;
        
        if (Player.special != null)
            seed = Mathf.Clamp(Player.GetTreasureMap(), 1, 15);
    
        // The same seed reproduces the same layout.
        Random.seed = seed;
        // Integer division: seeds 1–4 give 16, 5–9 give 19, and 10–15 give 22 or 25, which are
        // capped to 20.
        size = Mathf.Min(20, 16 + seed / 5 * 3);
        offset = new Vector3(-size / 2, 0 , -size / 2) * scale;
        Initialize();
    }
    public virtual void ShowUI(bool show)
    {
        foreach (GameObject so in ui) so.SetActive(show);
    }
    
    static public Vector3 Map2World(Vector3 p)
    {
        return p * scale + offset;
    }
    static public Vector3 World2Map(Vector3 p)
    {
        return (p - offset) / scale;
    }
    
    static public int MoveTime(Vector3 p, Vector3 dir)
    {
        // Steps forward while the next cell is inside the grid and holds 11 or more, and returns
        // how many such cells lie in a row before an obstacle or the edge.
        int i = 1;
        while (IsValid(p + i * dir) && map[(int)(Index(p + i * dir))] >= 11 ) i++;
        return i - 1;
    }
    
    public virtual int R(int a, int b)
    {
        return Random.Range(a,b);
    }

    public virtual int R(int a)
    {
        return Random.Range(0,a);
    }

    static public float Index(Vector3 v)
    {
        return v.x + v.z * size;
    }

    static public bool IsValid(Vector3 v)
    {
        return v.x < size && v.x >= 0 && v.z < size && v.z >= 0;
    }

    public virtual void SetMap(Vector3 v, eObstacle val)
    {
        map[(int)Index(v)] = (int)val;
    }
    
    public virtual void Initialize()
    {
        print("Initialize");
        map = new int[size * size];
        for(int i = 0; i < map.Length; i++) map[i] = (int)eObstacle.free;
        start = new Vector3(3 + R(size / 2), 0, 3 + R(size / 2));
        int dir = R(4);
        // Landmark count: seed 1 gives 4, and seeds 11 and up give 14.
        int max = Mathf.Min(14,3 + seed);
        eObstacle[] path = new eObstacle[max];
        
        // The first landmark, a mast, sits one step from start; v then steps back onto start, so
        // the first blocked run begins there.
        Vector3 v = start + aDir[dir];
        eObstacle obs = eObstacle.mast;
        while ( max > 0)
        {
            SetMap(v, obs);
            // Entries are filled from the back. One landmark in four is recorded as a clue to the
            // direction of the run that reached it.
            if (R(4)==0) path[max-1] = (eObstacle)(100 + dir); else path[max-1] = obs;
            max--;
            // Each new run starts from the cell before the landmark, never from the landmark
            // itself.
            v -= aDir[dir];
            // While landmarks remain, a new run is carved; after the last one, end is the blocked
            // cell just before it.
            if (max > 0)
            {
                dir = R(4);
                int len = R(4,8);
                int tries = 20;
                // After 21 failed retries the map is rebuilt from the current random state, and
                // this call returns.
                while (!IsValidPath(v, aDir[dir], len))
                {
                    dir = R(4);
                    len = R(3,7);
                    tries--;
                    if (tries < 0) { Initialize(); return; }
                }
                FillPath(v, aDir[dir], len);
                // v moves to the first cell past the run (checked free by IsValidPath), where the
                // next landmark goes.
                v += aDir[dir] * len;
            }
            else end = v;
                    
            // Later landmarks take a random value from 0 to 10, so each gets a prefab.
            obs = (eObstacle)R(11);
        }
        Vector3 p = iconStart.transform.position + new Vector3(0.75f,0,0);
        // path[Length-1], the first landmark, gets no icon. The rest are laid out in visiting
        // order, one unit apart, starting 0.75 right of iconStart.
        for(int j = path.Length - 2; j >= 0; j--) {
            if ((int)(path[j]) >= 100)
                (Instantiate(iconC[(int)(path[j])-100],p,Quaternion.identity) as GameObject).transform.parent = iconStart.transform;
            else 
                (Instantiate(icon[(int)(path[j])],p,Quaternion.identity) as GameObject).transform.parent = iconStart.transform;
            p.x++;
        }
        iconEnd.transform.position = p - new Vector3(0.25f,0,0);
        
        // Start and end are written last, over the blocked cells under them.
        SetMap(start, eObstacle.start);
        SetMap(end, eObstacle.end);


        // size*size/4 attempts (64 on a 16 grid), each placing a value from 0 to 6 on a still-free
        // cell only, so the route stays clear.
        for(int i = 0; i < size * size / 4; i++)
        {
            v = new Vector3(R(size), 0, R(size));
            if (IsValid(v) && map[(int)Index(v)] == (int)eObstacle.free )  SetMap(v, (eObstacle)R(7) );
        }
        
        string dump = "Map\n";
        int cells = 0;
        string[] legend = {"s","p","P","r","Y","p","p","b","c","m","p","o","S","E","x", ". "};
        foreach(int i in map){
            cells++;
            dump += legend[i];
            if (cells % size == 0) dump += "\n";
        }
        print(dump);


        for(int i = 0; i < size; i++) {
        for(int j = 0; j < size; j++) {
            v = new Vector3(i,0,j);
            obs = (eObstacle)map[(int)Index(v)];
            // Only values below 11 spawn prefabs; i is x and j is z.
            if ((int)obs < 11)
            {
                Vector3 pos = Map2World(v);
                pos.y = GetH(pos);
                GameObject obj = Instantiate(prefab[(int)obs], pos, Quaternion.identity) as GameObject;
                obj.transform.Rotate(0,R(360),0);
            }
        }}
       
        // The prefab sources are hidden only after all cloning is done.
        foreach(GameObject o in prefab)
        o.SetActive(false);    
    
    }
    
    public virtual float GetH(Vector3 pos)
    {
        RaycastHit hit = new RaycastHit();
        // Casts from 200 above down 250 units, finding ground between y 200 and -50; a miss gives
        // 0.
        return Physics.Raycast(pos + Vector3.up * 200, -Vector3.up, out hit, 250) ? hit.point.y : 0;
    }

    /// <summary>
    /// Checks the dist cells after pos, not pos itself.
    /// </summary>
    bool IsValidPath(Vector3 pos, Vector3 dir, int dist)
    {
        for(int i = 1; i <= dist; i++)
        {
            Vector3 v = pos + dir * i;
            if (!IsValid(v)) return false;
            if (map[(int)Index(v)] != (int)eObstacle.free) return false;
        }
        return true;
    }
    
    /// <summary>
    /// Blocks pos and the next dist-1 cells, stopping at the grid edge.
    /// </summary>
    void FillPath(Vector3 pos, Vector3 dir, int dist)
    {
        for(int i = 0; i < dist; i++)
        {
            Vector3 v = pos + dir * i;
            if (!IsValid(v)) return;
            SetMap(v, eObstacle.blocked);
        }
    }

    static public int Dir2Index(Vector3 d)
    {
        // Same order as aDir; a zero vector falls through to 3.
        if (d.z > 0) return 0; else if (d.z < 0) return 1; else if (d.x > 0) return 2; else return 3;
    }

    static public void Dig(Vector3 pos)
    {
        if (pos != end) { instance.windowNotFound.SetActive(true); instance.ShowUI(false); return; }

        OpenWorldGenerator.SetPrevTreasureIslandId(Player.currTreasureIslandId);
        Player.OnFoundTreasureOnTreasureIsland();
        
        instance.ShowUI(false);
        instance.windowFound.SetActive(true);
        
        // Seed 1 pays 500; seed 15 pays 3300.
        int gold = 300 + instance.seed * 200;
        Player.AddGold(gold);
        
        
        string text = Trl.Get("tTreasureIslandFound") + "\n" + gold + " " + Trl.Get("tCoins");
        
        
        // Rolls 51–99 pass, a 49 in 100 chance; an empty plans string adds nothing.
        if (Random.Range(0,100) > 50)
        {
            string plans = Player.FoundShipPlans();
            if (plans.Length > 0)
            {
                text += ",\n";
                text += plans;
            }
        }
        
        if (Player.FoundNextTreasureMap_FromTreasureIslandChest())
        {
            text += ",\n";
            text += Player.GetNextTreasureMapFoundText();
        }
        
        
        instance.foundText.text = text;
        instance.foundText.gameObject.SendMessage("BreakNow");
    }

    public virtual IEnumerator CloseIsland()
    {
        // Waits out the one-second fade before loading the sea scene.
        MUI_Fade.Out(1);
        yield return new WaitForSeconds(1);
        Application.LoadLevel("sea");
    }
    
    
}
