/*
 * Static geometry helpers: unit hexagon vertex tables and fan triangle indices for MeshController,
 * sizing for hex grids, and hole outlines built as arrays of Line edges for GameManager. Every
 * point set is scaled in x and z, with y set to 0, and then shifted to a centre.
 */
using UnityEngine;
using static MosaicController;

public class MeshCreater : MonoBehaviour
{
    #region Static Hex Generation
    public static float sin30 = .5f;
    public static float cos30 = Mathf.Sqrt(3) / 2;

    //1x1 hexagon, centered around (0,0,0)
    public static Vector3[] hexagonValues =
    {
        new Vector3(0,0,0),  //0 center

        new Vector3(1,0,0),  //1 cw from east
        new Vector3(sin30,0,cos30),  //2 going up
        new Vector3(-sin30,0,cos30),  //3 cw from NW
        new Vector3(-1,0,0),  //4 cw from west
        new Vector3(-sin30,0,-cos30),  //5 cw from SW
        new Vector3(sin30,0,-cos30) //6 cw from SE
    };
    /// <summary>
    /// The extra points 3 and 7 at (0, ±cos30) also split the hex along x = 0, so
    /// GetCutTriangleHexVertices can keep any of its four quarters.
    /// </summary>
    public static Vector3[] cutHexagonValues =
    {
        new Vector3(0,0,0),  //0 center

        new Vector3(1,0,0),  //1 cw from east
        new Vector3(sin30,0,cos30),  //2 going up
        new Vector3(0,0,cos30),  //3 cw from NE
        new Vector3(-sin30,0,cos30),  //4 cw from NW
        new Vector3(-1,0,0),  //5 cw from west
        new Vector3(-sin30,0,-cos30),  //6 cw from SW
        new Vector3(0,0,-cos30),  //7 cw from S
        new Vector3(sin30,0,-cos30) //8 cw from SE
    };

    /// <summary>
    /// The corners of a unit square around the origin; GetSquareHole scales them so the side length
    /// equals its scale.
    /// </summary>
    public static Vector3[] squareHolePoints =
    {
        new Vector3(.5f,0,.5f),  //0 East
        new Vector3(.5f,0,-.5f),  //1 NorthEast,
        new Vector3(-.5f,0,-.5f),  //2 NorthWest
        new Vector3(-.5f,0,.5f),  //3 SouthWest
    };

    public static Vector3[] circleHolePoints =
    {
        new Vector3(-.5f,0,0f),  //0 West
        new Vector3(0,0,-.5f),  //1 North,
        new Vector3(.5f,0,0),  //2 East
        new Vector3(0,0,-.5f),  //3 South
    };

    /// <summary>
    /// Each column steps 1.5 sizes, so n-1 steps span the space; 4/3 over 5 columns gives 0.222,
    /// and fewer than two hexes divide by zero.
    /// </summary>
    public static float hexSizeX(float spaceSize, int numbHexes)
    {
        return spaceSize / (numbHexes - 1 + (numbHexes - 1) * sin30);
    }

    /// <summary>
    /// Each row steps 2*cos30 sizes, so n-1 steps span the space.
    /// </summary>
    public static float hexSizeZ(float spaceSize, int numbHexes)
    {
        return spaceSize / (2 * (numbHexes - 1) * cos30);
    }

    public static Vector3[] ScalePoints(Vector3[] points, float scaleX, float scaleZ)
    {
        Vector3[] scaled = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            scaled[i] = new Vector3(points[i].x * scaleX, 0, points[i].z * scaleZ);
        }

        return scaled;
    }

    public static Vector3[] TranslatePoints(Vector3[] points, Vector3 targetCenter)
    {
        Vector3[] translated = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            translated[i] = points[i] + targetCenter;
        }

        return translated;
    }

    /// <summary>
    /// Six triangles fan out from centre vertex 0 through consecutive corners, and the last one
    /// closes from 6 back to 1.
    /// </summary>
    public static int[] GetTriangleHexVertices()
    {
        return new int[]
        {
        //In order cw, starting from east
        0,1,2, //North
        0,2,3,  //NW
        0,3,4, //SW
        0,4,5, //S
        0,5,6, //SE
        0,6,1, //NE
        };
    }

    /// <summary>
    /// Each flag adds two fan triangles: tr covers corners 1 to 3 (x ≥ 0, z ≥ 0), tl covers 3 to 5,
    /// bl covers 5 to 7 and br covers 7 back to 1; setting only tr and br gives 12 indices for the
    /// right half.
    /// </summary>
    public static int[] GetCutTriangleHexVertices(bool tr, bool tl, bool bl, bool br)
    {
        int[] indices = new int[(tr ? 6 : 0) + (tl ? 6 : 0) + (bl ? 6 : 0) + (br ? 6 : 0)];
        int i = 0;
        //In order ccw, starting from east
        if (tr)
        {
            foreach (int n in new int[]
            {
        0,1,2, //North
        0,2,3  //NW
            })
            {
                indices[i++] = n;
            }
        }
        if (tl)
        {
            foreach (int n in new int[]
            {
        0,3,4, //SW
        0,4,5 //S
            })
            {
                indices[i++] = n;
            }
        }
        if (bl)
        {
            foreach (int n in new int[]
            {
        0,5,6, //SE
        0,6,7 //E
            })
            {
                indices[i++] = n;
            }
        }
        if (br)
        {
            foreach (int n in new int[]
            {
        0,7,8, //NE
        0,8,1 //North
            })
            {
                indices[i++] = n;
            }
        }


        return indices;
    }

    public static Vector3[] GetHexWithTriangles(float scaleX, float scaleY, Vector3 center)
    {
        return TranslatePoints(ScalePoints(hexagonValues, scaleX, scaleY), center);
    }

    public static Vector3[] GetCutHexWithTriangles(float scaleX, float scaleY, Vector3 center)
    {
        return TranslatePoints(ScalePoints(cutHexagonValues, scaleX, scaleY), center);
    }

    public static Line[] GetSquareHole(Vector3 center, float scale)
    {
        // Scale 0.35 puts the corners 0.175 from the centre on each axis; the two vertical side
        // edges give the signed x offsets that AddHole counts, while the top and bottom edges
        // match only points at their exact z.
        Vector3[] hole = ScalePoints(squareHolePoints, scale, scale);
        hole = TranslatePoints(hole, center);
        return new Line[]
        {
            new Line(hole[0], hole[1]),
            new Line(hole[2], hole[1]),
            new Line(hole[3], hole[2]),
            new Line(hole[3], hole[0])
        };
    }

    public static Line[] GetCircleHole(Vector3 center, float scale)
    {
        Vector3[] hole = ScalePoints(circleHolePoints, scale, scale);
        hole = TranslatePoints(hole, center);
        return new Line[]
        {
            new Semicircle(hole[0], hole[1]),
            new Semicircle(hole[2], hole[3])
        };
    }

    public static Line[] GetParabolaHole(Vector3 center, float scale)
    {
        Vector3[] hole = ScalePoints(circleHolePoints, scale, scale);
        hole = TranslatePoints(hole, center);
        // Uses the same points as the circle hole, but joins them with Parabola edges.
        return new Line[]
        {
            new Parabola(hole[0], hole[1]),
            new Parabola(hole[2], hole[3])
        };
    }
    #endregion
}
