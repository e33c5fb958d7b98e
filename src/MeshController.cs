/*
 * Builds one dirt layer as a hex grid of triangle fans over a rectangular region, then removes the
 * triangles that wash outlines touch. CreateMesh fills the vertex, UV and Triangle lists and
 * uploads them. AddHole only flags triangles as suppressed and marks the layer modified.
 * GeneratePoints then rebuilds the index array from the unsuppressed triangles, re-uploads the
 * mesh and reports whether any triangles remain. ClearMesh empties the mesh and makes later
 * GeneratePoints calls return false until CreateMesh runs again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshController : MonoBehaviour
{
    MeshFilter mesh;

    public Vector3[] vertices;
    public Vector2[] uvs;
    public int[] triangles;
    [SerializeField] bool modified;

    bool drawMesh = true;

    List<Line[]> holes = new List<Line[]>();
    List<Vector3> vertexList;
    List<Triangle> triangleList;

    Vector3 startPoint;
    Vector3 endPoint;

    private void Awake()
    {
        mesh = GetComponentInChildren<MeshFilter>();
    }

    public void CreateMesh(Vector3 start, Vector3 end, int xCount, int zCount)
    {
        drawMesh = true;
        startPoint = start;
        endPoint = end;

        // The lists are built in locals and stored in the fields only once they are complete.
        List<Vector3> vertexList = new List<Vector3>();
        List<Triangle> triangleList = new List<Triangle>();

        float xStart = start.x;
        float zStart = start.z;

        //How big are the 1x1 hexes?
        float xSize = MeshCreater.hexSizeX(end.x - start.x, xCount);
        // With a 4/3-wide region and 5 columns, xSize is (4/3)/(4*1.5) ≈ 0.222 and xMove is 0.333,
        // so column centres fall at 0, 1/3 and so on up to 4/3, with the last one exactly on
        // end.x; z works the same way.
        float zSize = MeshCreater.hexSizeZ(end.z - start.z, zCount);

        //Using those sizes, how far do we move on each hex to get the next one?
        float xMove = (MeshCreater.sin30 + 1) * xSize;
        float zMove = MeshCreater.cos30 * zSize * 2;
        // odd flips before each column, so column 0 is even; odd columns are shifted up by half a
        // row.
        bool odd = true;

        for (int i = 0; i < xCount; i++)
        {

            odd = !odd;
            for (int j = 0; j < zCount; j++)
            {
                Vector3[] hex = null;
                int[] indices = null;
                // Odd columns skip their last row because, after the half-row shift, their
                // second-last hex already reaches end.z.
                if (!(j == (zCount - 1) && odd))
                {
                    if (i == 0 || i == (xCount - 1) || j == 0 || j == (zCount - 1))
                    {
                        // Border hexes of even columns are centred on the region edge, so a cut
                        // hex keeps only its quarters inside the region; the corner i=0, j=0 keeps
                        // just its upper-right quarter, and a bottom-edge hex keeps its upper
                        // half.
                        if (!odd)
                        {
                            bool startCut = i == 0;
                            bool endXCut = i == (xCount - 1);
                            bool startZCut = j == 0;
                            bool endZCut = j == (zCount - 1);
                            hex = MeshCreater.GetCutHexWithTriangles(xSize, zSize,
                            new Vector3(xStart + xMove * i, 0f, zStart + zMove * j));
                            indices = MeshCreater.GetCutTriangleHexVertices(
                                (startCut && !endZCut) || (!startCut && !endXCut && !endZCut),
                                (endXCut && !endZCut) || (!endXCut && !startCut && !endZCut),
                                (endXCut && !startZCut) || (endZCut && !startCut && !endXCut),
                                (startCut && !startZCut) || (endZCut && !startCut && !endXCut));
                        }
                        else
                        {
                            // With an odd column count, odd columns meet the border only at j ==
                            // 0, and the half-row shift keeps that hex inside, so it stays whole.
                            hex = MeshCreater.GetHexWithTriangles(xSize, zSize,
                                new Vector3(xStart + xMove * i, 0f, zStart + zMove * j + (odd ? (zMove / 2f) : 0)));
                            indices = MeshCreater.GetTriangleHexVertices();
                        }
                    }
                    else
                    {
                        hex = MeshCreater.GetHexWithTriangles(xSize, zSize,
                        new Vector3(xStart + xMove * i, 0f, zStart + zMove * j + (odd ? (zMove / 2f) : 0)));
                        indices = MeshCreater.GetTriangleHexVertices();
                    }


                    // Indices are offset by the vertex count taken before the hex is appended;
                    // each hex adds all of its vertices, so neighbours duplicate their shared edge
                    // vertices.
                    int next = vertexList.Count;
                    for (int k = 0; k < indices.Length; k += 3)
                    {
                        triangleList.Add(new Triangle(new int[] {
                            indices[k] + next,
                            indices[k + 1] + next,
                            indices[k + 2] + next
                        }));
                    }


                    foreach (Vector3 vert in hex)
                    {
                        vertexList.Add(vert);
                    }
                }
            }
        }

        this.vertexList = vertexList;
        this.triangleList = triangleList;

        vertices = this.vertexList.ToArray();

        Vector2 worldZero = new Vector2(-startPoint.x, -startPoint.z);
        float xDiff = endPoint.x - startPoint.x;
        List<Vector2> uvs = new List<Vector2>(); ;
        foreach (Vector3 vert in vertices)
        {
            // UVs divide the offset from start by the region width on both axes; with start
            // (-2,-2) and width 4/3, vertex (-4/3,0,-2) gets (0.5,0).
            uvs.Add((new Vector2(vert.x, vert.z) + worldZero) / xDiff);
        }
        this.uvs = uvs.ToArray();
    modified = true;

    GeneratePoints();
}

    public bool AddHole(Line[] lines)
    {
        bool change = false;
        if (triangles.Length == 0)
        {
            return false;
        }

        foreach (Triangle triangle in triangleList)
        {
            int count = 0;
            if (!triangle.suppressed)
            {
                foreach (int index in triangle.indices)
                {
                    int insideOnes = 0;
                    bool onLine = false;

                    foreach (Line line in lines)
                    {
                        // NaN means the vertex lies outside that edge's z span, so the edge is
                        // ignored.
                        float lineVal = line.CheckPoint(vertices[index]);
                        if (!float.IsNaN(lineVal))
                        {
                            if (lineVal == 0)
                            {
                                count++;
                                onLine = true;
                                break;
                            }
                            else if (lineVal < 0)
                            {
                                insideOnes++;
                            }
                        }
                    }

                    // A vertex counts as inside when exactly one edge crossing at its z lies to
                    // its right; with crossings at x = -1 and 1, x = 0 gives 1 and -1, which is
                    // one negative, while x = -2 gives two. One counted vertex suppresses the
                    // whole triangle.
                    if (!onLine && insideOnes == 1)
                    {
                        count++;
                    }
                }
            }


            if (count > 0)
            {
                triangle.suppressed = true;
                change = true;
            }
        }

        // A change from an earlier call stays pending until GeneratePoints uses it.
        modified = change || modified;
        return change;
    }

    public bool GeneratePoints()
    {
        if (!drawMesh)
        {
            return false;
        }

        if (!modified)
        {
            return triangles.Length != 0;
        }

        List<int> triangleIndices = new List<int>();
        foreach (Triangle triangle in triangleList)
        {
            if (!triangle.suppressed)
            {
                triangleIndices.Add(triangle.indices[0]);
                triangleIndices.Add(triangle.indices[1]);
                triangleIndices.Add(triangle.indices[2]);
            }
        }


        triangles = triangleIndices.ToArray();


        // The mesh is cleared before the new arrays are assigned, so the old triangle indices are
        // not checked against the new vertex array.
        mesh.mesh.Clear();
        mesh.mesh.vertices = vertices;
        mesh.mesh.uv = uvs;
        mesh.mesh.triangles = triangles;
        mesh.mesh.Optimize();

        modified = false;

        // A false result tells MeshManager.GenerateLayer that this layer is fully washed.
        return triangles.Length != 0;
    }


    /// <summary>
    /// Counts vertex references of unsuppressed triangles strictly inside the box; a hex centre
    /// shared by six triangles counts once for each of them.
    /// </summary>
    public int CheckRemainingPoints(Vector3 min, Vector3 max)
    {
        int numb = 0;
        foreach (Triangle triangle in triangleList)
        {
            foreach (int index in triangle.indices)
            {
                if(!triangle.suppressed && min.x < vertexList[index].x && max.x > vertexList[index].x
                    && min.z < vertexList[index].z && max.z > vertexList[index].z)
                numb += 1;
            }
        }
        return numb;
    }

    public void ClearMesh()
    {
        mesh.mesh.Clear();
        drawMesh = false;
    }
}
