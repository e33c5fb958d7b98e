/*
 * A straight outline edge whose point1 is its higher-z end; CheckPoint gives a point's signed x
 * offset from the edge inside the edge's z span and NaN outside it.
 */
using UnityEngine;

public class Line
{
    public Vector3 point1;
    public Vector3 point2;

    float m;
    float b;
    bool vertical;

    public Line(Vector3 point1, Vector3 point2)
    {
        if (point2.z > point1.z)
        {
            Vector3 temp = point1;
            point1 = point2;
            point2 = temp;
        }

        GenerateEquation(point1, point2);
    }

    protected virtual void GenerateEquation(Vector3 point1, Vector3 point2)
    {
        this.point1 = point1;
        this.point2 = point2;

        if (point1.x == point2.x)
        {
            vertical = true;
            return;
        }

        // Example: (0,0,0) and (1,0,2) become point1 (1,0,2) and point2 (0,0,0), with m 2 and b 0;
        // the point (0.2,0,1) then gives 0.2 - 0.5 = -0.3.
        this.m = (point2.z - point1.z) / (point2.x - point1.x);
        this.b = point1.z - m * point1.x;
    }

    protected virtual float CheckLineAtValue(Vector3 point)
    {
        return (point.x - (point.z - b) / m);
    }

    public virtual float CheckPoint(Vector3 point)
    {
        if (point1.z < point.z || point2.z > point.z)
        {
            return float.NaN;
        }
        if (vertical)
        {
            return point.x - point1.x;
        }
        // A horizontal edge passes the z check only at its exact z, and there this returns 0.
        if (m == 0)
        {
            return point.z - point1.z;
        }

        return CheckLineAtValue(point);
    }
}
