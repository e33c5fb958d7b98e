using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MendTests
{
    [Fact]
    public void APressThatHitsNothingWashesNothing()
    {
        MosaicHost.Build();
        MosaicHost.Step("wait 1");
        int[] whole = MosaicHost.TrianglesPerLayer();
        // Pixel (-100, -100) is x -3.75, z -3.75: off the play area.
        MosaicHost.Step("mouse -100 -100");
        Assert.Equal(whole, MosaicHost.TrianglesPerLayer());
    }
}
