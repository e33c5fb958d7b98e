/*
 * An outline edge shaped as a sideways parabola, x = vertex.x + dx*((z - vertex.z)/dz)^2, where dx
 * and dz run from the vertex to the second point. It passes through both points and is checked
 * over a z span mirrored around the vertex.
 */
using UnityEngine;

public class Parabola : Line
{
    Vector3 vertex;
    Vector3 scale;
    public Parabola(Vector3 point1, Vector3 point2) : base(point1, point2)
    {
        vertex = point1;
        // The stored first end is point2 reflected in z about point1, so z values 0 and -0.5 give
        // CheckPoint a span from -0.5 to 0.5.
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
            Debug.LogWarning("A generated parabola creates a straight line, use a line instead; 1: " + point1 + ", 2: " + point2);
            return;
        }
        vertex = point1;
        this.scale = new Vector3(point2.x - point1.x, 0, 1 / (point2.z - point1.z));
    }

    protected override float CheckLineAtValue(Vector3 point)
    {
        return point.x - (scale.x * Mathf.Pow(scale.z * (point.z - vertex.z), 2) + vertex.x);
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
