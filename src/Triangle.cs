using UnityEngine;

/// <summary>
/// One mesh triangle, stored as three vertex indices.
/// </summary>
public class Triangle
{
    public int[] indices;

    //If any of the vertices ends up in the hole, then it gets suppressed
    public bool suppressed;

    public Triangle(int[] indices)
    {
        this.indices = indices;
    }
}
