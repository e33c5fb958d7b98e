/*
 * An outline edge shaped as an elliptic arc centred at point2.x and vertex.z. It passes through
 * the vertex and the second point and is checked over a z span mirrored around the vertex.
 */
using UnityEngine;

public class Semicircle : Line
{
    Vector3 vertex;
    Vector3 scale;
    public Semicircle(Vector3 point1, Vector3 point2) : base(point1, point2)
    {
        vertex = point1;
        this.point1 = new Vector3(point2.x, 0, point1.z - (point2.z - point1.z));
        this.point2 = point2;

        if (point2.z > point1.z)
        {
            Vector3 temp = point1;
            point1 = point2;
            point2 = temp;
        }
        GenerateEquation(point1, point2);
    }

    protected override void GenerateEquation(Vector3 point1, Vector3 point2)
    {
        if (point1.x == point2.x || point1.z == point2.z)
        {
            Debug.LogWarning("A generated semicircle creates a straight line, use a line instead; 1: " + point1 + ", 2: " + point2);
            return;
        }
        vertex = point1;
        this.scale = new Vector3(point1.x - point2.x, 0, 1 / (point2.z - point1.z));
    }

    protected override float CheckLineAtValue(Vector3 point)
    {
        // Vertex (-0.5,0,0) and second point (0,0,-0.5) give scale (-0.5,0,-2); at z = -0.25 the
        // arc lies at x ≈ -0.433 on a circle of radius 0.5 around the origin, so the point
        // (-0.2,0,-0.25) returns about 0.233.
        return point.x - (scale.x * Mathf.Sqrt(1 - Mathf.Pow(scale.z * (point.z - vertex.z), 2)) + vertex.x - scale.x);
    }

    public override float CheckPoint(Vector3 point)
    {
        if (point1.z < point.z || point2.z > point.z)
        {
            return float.NaN;
        }

        return CheckLineAtValue(point);
    }
}
