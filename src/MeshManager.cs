/*
 * Owns one grid region of dirt as a stack of MeshController layers, one per depth, each on its own
 * Unity layer with a matching dirt camera switched on. GameManager sets it up through SetBounds,
 * filters it with MissesNozzle, cuts one layer through AffectedMesh and then rebuilds that layer
 * with GenerateLayer. ResetMesh destroys and regenerates all layers with the stored bounds.
 */
using UnityEngine;

public class MeshManager : MonoBehaviour
{
    /// <summary>
    /// Depth i uses layer 27 + i; Unity layers stop at 31, so at most five depths fit.
    /// </summary>
    const int dirtLayerStart = 27;
    Vector3 minPoint;
    Vector3 maxPoint;

    int dirtLayers;

    int totalPointRootX;
    int totalPointRootZ;

    GameObject dirtMeshPrefab;
    Transform dirtCameras;

    MeshController[] meshControllers = new MeshController[0];
    bool[] completedLayers = new bool[0];

    public void SetBounds(Vector3 min, Vector3 max, int totalPointRootX, int totalPointRootZ, int dirtLayers)
    {
        this.dirtLayers = dirtLayers;
        dirtMeshPrefab = Resources.Load<GameObject>("Prefabs/Dirt");
        // Needs the main camera to have a parent whose second child holds one camera per depth.
        dirtCameras = Camera.main.transform.parent.GetChild(1);

        this.totalPointRootX = totalPointRootX;
        this.totalPointRootZ = totalPointRootZ;

        GenerateDirt(dirtLayers, min, max);
    }

    public void GenerateDirt(int depth, Vector3 minPoint, Vector3 maxPoint)
    {
        this.minPoint = minPoint;
        this.maxPoint = maxPoint;

        meshControllers = new MeshController[depth];
        completedLayers = new bool[depth];


        for (int i = 0; i < depth; i++)
        {
            GameObject newMesh = Instantiate(dirtMeshPrefab, transform);
            newMesh.name = "Dirt " + i;
            MeshController next = newMesh.GetComponent<MeshController>();
            next.CreateMesh(minPoint, maxPoint, totalPointRootX, totalPointRootZ);
            next.GeneratePoints();
            newMesh.layer = dirtLayerStart + i;
            newMesh.transform.GetChild(0).gameObject.layer = dirtLayerStart + i;
            meshControllers[i] = next;
            completedLayers[i] = false;
            dirtCameras.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void ResetMesh()
    {
        for(int i = 0; i < meshControllers.Length; i++)
        {
            Destroy(meshControllers[i].gameObject);
            dirtCameras.GetChild(i).gameObject.SetActive(false);
        }

        GenerateDirt(dirtLayers, minPoint, maxPoint);
    }

    public bool MissesNozzle(Vector3 center, float radius)
    {
        // True when the square of half-width radius around center lies wholly outside the region
        // in x or z; for a region from x -2 to -2/3, centre x 0 with radius 0.75 overlaps because
        // -0.75 < -2/3.
        return (center.x - radius > maxPoint.x || center.z - radius > maxPoint.z || center.x + radius < minPoint.x || center.z + radius < minPoint.z);
    }

    public bool AffectedMesh(int targetIndex, Line[] hole)
    {
        return meshControllers[targetIndex].AddHole(hole);
    }

    public void GenerateLayer(int targetIndex)
    {
        if (!meshControllers[targetIndex].GeneratePoints())
        {
            meshControllers[targetIndex].ClearMesh();
            completedLayers[targetIndex] = true;
        }
    }

    public bool Cleared()
    {
        // Only the deepest layer is checked.
        return completedLayers[completedLayers.Length - 1];
    }
}
