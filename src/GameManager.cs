/*
 * A single persistent manager splits the mosaic area into a sizeRoot by sizeRoot grid of
 * MeshManager regions, and each region holds dirtLayers stacked meshes. While the left button is
 * held, Update casts a ray at layer 9 and keeps the regions whose bounds overlap the nozzle.
 * CreateHole then cuts the chosen outline into the shallowest layer it reaches, first growing the
 * radius and then moving deeper when nothing is hit. When every region reports its last layer
 * cleared, EndLevel plays confetti and shows the end screen; NextMosaic undoes that and
 * regenerates the mosaic and the dirt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region Setup
    public static GameManager gm;
    GameObject endScreen;
    EndConfetti confetti;
    bool mosaicCleared;

    GameObject meshManagerPrefab;

    [Header("Dirt Generation")]
    public bool generateDirt;
    public int dirtLayers = 3;
    public int sizeRoot = 3;      //Depth of the grid
    public int pointsPerRegion = 4;   //Should be odd. Breadth of each region's grid
    Transform meshHolder;   //The holding mesh for all parts of the dirt
    MeshManager[] meshManagers; //Hold the mesh managers for the dirt

    private void Start()
    {
        //Only allow one instance
        if (gm != null)
        {
            // The return stops the copy from overwriting gm or looking up UI objects before it is
            // destroyed.
            Destroy(gameObject);
            return;
        }

        gm = this;

        DontDestroyOnLoad(gameObject);

        // This needs an object named Canvas whose first child has at least two children; the
        // second of these is used as the end screen.
        endScreen = GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).gameObject;
        endScreen.SetActive(false);

        confetti = GameObject.Find("Confetti").GetComponent<EndConfetti>();

        // An even count is raised by one, so 4 becomes 5, which makes the first and last hex
        // columns in MeshController even, unshifted columns.
        if((pointsPerRegion % 2) == 0)
        {
            Debug.LogError("Points per region must be odd - adding 1");
            pointsPerRegion++;
        }
        
        if (generateDirt)
        {
            GenerateDirt();
        }
    }
    #endregion

    private void Update()
    {
        if(generateDirt)
        {
            RaycastHit hit;
            // Only layer 9 is hit, and a press whose ray hits nothing washes nothing.
            if(Input.GetKey(KeyCode.Mouse0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, 1 << 9))
            {
                //Get rid of any mesh managers which shouldn't be at the radius
                List<MeshManager> currMeshManagers = new List<MeshManager>();
                foreach (MeshManager manager in meshManagers)
                {
                    // MissesNozzle tests a square of half-width maxWashRadius, the radius at which
                    // CreateHole stops growing, so regions that only a grown hole can reach are
                    // still kept.
                    if (!manager.MissesNozzle(hit.point, maxWashRadius))
                    {
                        currMeshManagers.Add(manager);
                    }
                }

                if (currMeshManagers.Count != 0)
                {
                    CreateHole(currMeshManagers.ToArray(),
                    hit.point,
                    0,
                    minWashRadius,
                    currHole);
                }
            }

            // EndLevel sets mosaicCleared first, so the coroutine starts once per cleared mosaic
            // while Update keeps running.
            if(CheckClear() && !mosaicCleared)
            {
                StartCoroutine(EndLevel());
            }

            // Number keys 1 to 3 choose the outline used by later presses.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                currHole = HoleType.Circle;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                currHole = HoleType.Box;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                currHole = HoleType.Parabola;
            }
        }
    }

    #region Base Dirt Generation
    private void GenerateDirt()
    {
        meshManagerPrefab = Resources.Load<GameObject>("Prefabs/Mesh Manager");
        meshHolder = GameObject.Find("Mesh Managers").transform;

        // Regions are stored row-major at sizeRoot*i+j; with corners (-2,-2) and (2,2) and
        // sizeRoot 3, each region is 4/3 wide, and i=1, j=2 spans (-0.67,0.67) to (0.67,2) at
        // index 5.
        meshManagers = new MeshManager[sizeRoot * sizeRoot];
        float xDiff = (MosaicController.topRightCorner.x - MosaicController.botLeftCorner.x) / (sizeRoot);
        float zDiff = (MosaicController.topRightCorner.z - MosaicController.botLeftCorner.z) / (sizeRoot);
        Vector3 diff = new Vector3(xDiff, 0, zDiff);
        for(int i = 0; i < sizeRoot; i++)
        {
            for(int j = 0; j < sizeRoot; j++)
            {
                MeshManager meshManager = Instantiate(meshManagerPrefab, meshHolder).GetComponent<MeshManager>();
                meshManager.gameObject.name = "Mesh Manager " + (sizeRoot * i + j);

                Vector3 botLeftCorner = MosaicController.botLeftCorner + new Vector3(xDiff * i, 0, zDiff * j); ;
                Vector3 topRightCorner = botLeftCorner + diff;

                meshManager.SetBounds(botLeftCorner, topRightCorner, pointsPerRegion, pointsPerRegion, dirtLayers);
                meshManagers[sizeRoot * i + j] = meshManager;
            }
        }
    }
    #endregion

    #region Dirt Washing
    [Header("Washing")]
    public float washRadiusDelta = 2;
    public float minWashRadius = 0.35f;
    public float maxWashRadius = 0.75f;
    public float minWashMeshChange = 1f;

    HoleType currHole = HoleType.Circle;

    /// <summary>
    /// At most one layer is cut per call; with washRadiusDelta 2 and a 0.016 s frame, each retry
    /// adds 0.032, so 14 radii from 0.35 to 0.766 are tried on a layer before the search moves one
    /// layer deeper at minWashRadius, and nothing changes once the last layer also misses.
    /// </summary>
    private void CreateHole(MeshManager[] affected, Vector3 center, int targetIndex, float currRadius, HoleType line)
    {
        Line[] hole;
        switch(line)
        {
            case HoleType.Box:
                hole = MeshCreater.GetSquareHole(center, currRadius);
                break;
            case HoleType.Circle:
                hole = MeshCreater.GetCircleHole(center, currRadius);
                break;
            case HoleType.Parabola:
                hole = MeshCreater.GetParabolaHole(center, currRadius);
                break;
            default:
                hole = MeshCreater.GetSquareHole(center, currRadius);
                break;
        }


        bool hit = false;
        foreach (MeshManager manager in affected)
        {
            // The ternary still calls AddHole on every manager, so all overlapping regions are cut
            // even after one of them reports a hit.
            hit = manager.AffectedMesh(targetIndex, hole) ? true : hit;
        }
        if (hit)
        {
            foreach (MeshManager manager in affected)
            {
                // Regions that AddHole left unchanged skip the rebuild inside GeneratePoints
                // unless they hold a pending change.
                manager.GenerateLayer(targetIndex);
            }
        }
        else
        {
            if (currRadius < maxWashRadius)
            {
                CreateHole(affected, center, targetIndex, currRadius + washRadiusDelta * Time.deltaTime, line);
            }
            else
            {
                if(targetIndex + 1 < dirtLayers)
                {
                    CreateHole(affected, center, targetIndex + 1, minWashRadius, line);
                }
            }
        }
    }
    #endregion

    #region Reset Mesh
    public void ResetMesh()
    {
        // The mosaic is regenerated even when dirt is off; with dirt on, every region rebuilds all
        // of its layers from scratch.
        MosaicController.mc.GenerateNewMosaic();
        if (generateDirt)
        {
            foreach (MeshManager manager in meshManagers)
            {
                manager.ResetMesh();
            }
        }
    }
    #endregion

    #region Level Ending
    /// <summary>
    /// True only when dirt is on and each region's deepest layer is fully washed; shallower layers
    /// are not checked.
    /// </summary>
    bool CheckClear()
    {
        if (!generateDirt)
        {
            return false;
        }
        
        foreach(MeshManager manager in meshManagers)
        {
            if(!manager.Cleared())
            {
                return false;
            }
        }

        return true;
    }

    IEnumerator EndLevel()
    {
        mosaicCleared = true;
        confetti.ActivateConfetti();
        yield return new WaitForSeconds(1f);
        endScreen.SetActive(true);
        yield return null;
    }

    public void NextMosaic()
    {
        // Reverses EndLevel and clears mosaicCleared, so a later clear can end the level again.
        confetti.StopConfetti();
        endScreen.SetActive(false);
        mosaicCleared = false;
        ResetMesh();
    }
    #endregion
}
