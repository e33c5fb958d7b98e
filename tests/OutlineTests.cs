using System.Linq;
using UnityEngine;
using Xunit;

public class OutlineTests
{
    // As MeshController.AddHole counts it: inside when exactly one edge answers negative.
    static bool Inside(Line[] hole, Vector3 point)
    {
        return hole.Count(line => line.CheckPoint(point) < 0) == 1;
    }

    [Fact]
    public void HoleOutlinesTellInsideFromOutside()
    {
        Vector3 center = new Vector3(1, 0, 1);
        foreach (Line[] hole in new[] { MeshCreater.GetSquareHole(center, 1), MeshCreater.GetCircleHole(center, 1), MeshCreater.GetParabolaHole(center, 1) })
        {
            Assert.True(Inside(hole, new Vector3(1.1f, 0, 0.9f)));
            Assert.False(Inside(hole, new Vector3(-0.5f, 0, 1)));
            Assert.False(Inside(hole, new Vector3(2.5f, 0, 1)));
        }
        // Near a corner of the square: inside the square only.
        Vector3 corner = new Vector3(1.45f, 0, 1.45f);
        Assert.True(Inside(MeshCreater.GetSquareHole(center, 1), corner));
        Assert.False(Inside(MeshCreater.GetCircleHole(center, 1), corner));
        Assert.False(Inside(MeshCreater.GetParabolaHole(center, 1), corner));
        // The parabola's sides run from west and east to meet at north and south, inside the circle.
        Vector3 nearNorth = new Vector3(1.25f, 0, 1.4f);
        Assert.True(Inside(MeshCreater.GetCircleHole(center, 1), nearNorth));
        Assert.False(Inside(MeshCreater.GetParabolaHole(center, 1), nearNorth));
        Assert.Equal(0, new Parabola(new Vector3(-0.5f, 0, 0), new Vector3(0, 0, -0.5f)).CheckPoint(new Vector3(0, 0, -0.5f)));
    }

    [Fact]
    public void LineAnswersNaNOutsideItsZSpan()
    {
        Line line = new Line(new Vector3(0, 0, 0), new Vector3(1, 0, 1));
        Assert.True(float.IsNaN(line.CheckPoint(new Vector3(0, 0, 2))));
        Assert.Equal(0.5f, line.CheckPoint(new Vector3(1, 0, 0.5f)));
    }
}
