/*
 * Keeps one mosaic of coloured tiles over the square from botLeftCorner to topRightCorner. It
 * fills the quadrant between the origin and topRightCorner with an n by n grid of random colours
 * from one random palette. It then copies that quadrant three times with mirrored scales, so the
 * pattern is symmetric across both axes.
 */
using UnityEngine;

public class MosaicController : MonoBehaviour
{
    public static MosaicController mc;
    /// <summary>
    /// GameManager reads these static corners to lay out the dirt regions.
    /// </summary>
    public static Vector3 botLeftCorner = new Vector3(-2, 0, -2);
    public static Vector3 topRightCorner = new Vector3(2, 0, 2);

    #region Mosaic Generation
    [System.Serializable]
    public struct Palette
    {
        public string name;
        public Color[] colors;
    }

    [Header("Mosaic Generation")]
    public Palette[] palettes;
    GameObject white;
    public int minRootNumbTiles;
    public int maxRootNumbTiles;
    int currRootNumbTiles;

    // Start is called before the first frame update
    void Start()
    {
        if(mc != null)
        {
            Destroy(gameObject);
            return;
        }
        mc = this;


        white = Resources.Load<GameObject>("Prefabs/White");

        GenerateNewMosaic();
    }

    public void GenerateNewMosaic()
    {
        //Get rid of the old mosaic
        for (int i = 3; i >= 0; i--)
        {
            // Removes the first four children, which after a generation are the quadrant and its
            // three copies; the object must already have at least four children.
            Destroy(transform.GetChild(i).gameObject);
        }

        // Random.Range on ints excludes the maximum, so one is added to reach maxRootNumbTiles.
        currRootNumbTiles = Random.Range(minRootNumbTiles, maxRootNumbTiles + 1);

        Vector3 center = new Vector3(topRightCorner.x / 2, 0, topRightCorner.z / 2);
        // With topRightCorner (2,0,2) and n = 4, squares are 0.5 wide and centred around (1,0,1),
        // filling x and z from 0 to 2.
        Vector3 squareSize = new Vector3(topRightCorner.x / currRootNumbTiles, 0, topRightCorner.z / currRootNumbTiles);
        // The int Range excludes its upper bound, so the length itself lets the last palette be
        // picked; the same holds for the last colour below.
        Color[] palette = palettes[Random.Range(0, palettes.Length)].colors;

        //Create the squares
        Vector3 squareColliderSize = new Vector3(squareSize.x, squareSize.z, 1);
        Transform squareCenter = new GameObject().transform;
        squareCenter.parent = transform;
        squareCenter.position = center;
        for (int i = 0; i < currRootNumbTiles; i++)
        {
            for (int j = 0; j < currRootNumbTiles; j++)
            {
                // With n = 4, local offsets run -0.75, -0.25, 0.25 and 0.75 around the quadrant
                // centre.
                CreateNewTile(squareCenter, new Vector3(squareSize.x / 2 - center.x + i * squareSize.x, 0, squareSize.z / 2 - center.z + j * squareSize.z), squareColliderSize, palette[Random.Range(0, palette.Length)]);
            }
        }

        

        //Create the corners
        CreateNewCorner(squareCenter.gameObject, new Vector3(-center.x, 0, center.z), new Vector3(-1, 1, 1));
        // Each copy is made after the tiles exist, so it has the same colours; a -1 scale mirrors
        // it across that axis.
        CreateNewCorner(squareCenter.gameObject, new Vector3(-center.x, 0, -center.z), new Vector3(-1, 1, -1));
        CreateNewCorner(squareCenter.gameObject, new Vector3(center.x, 0, -center.z), new Vector3(1, 1, -1));
    }

    GameObject CreateNewTile(Transform parent, Vector3 position, Vector3 scale, Color color)
    {
        GameObject newTile = Instantiate(white, parent);
        newTile.GetComponent<SpriteRenderer>().color = color;
        newTile.transform.localPosition = position;
        newTile.transform.localScale = scale;
        return newTile;
    }

    GameObject CreateNewCorner(GameObject template, Vector3 position, Vector3 scale)
    {
        GameObject next = Instantiate(template, transform);
        next.transform.position = position;
        next.transform.localScale = scale;
        return next;
    }
    #endregion
}
