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

    [Fact]
    public void EveryPaletteColourAndTileCountCanTurnUp()
    {
        Random.InitState(7);
        MosaicHost.Build();
        MosaicHost.Step("wait 1");
        MosaicController mosaic = MosaicController.mc;
        HashSet<Color> colours = new HashSet<Color>();
        HashSet<int> counts = new HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            MosaicHost.Step("reset");
            SpriteRenderer[] tiles = Object.FindObjectsOfType<SpriteRenderer>();
            colours.UnionWith(tiles.Select(tile => tile.color));
            counts.Add(tiles.Length);
        }
        Color[] lastPalette = mosaic.palettes.Last().colors;
        Assert.Contains(colours, lastPalette.Contains);
        Assert.Contains(lastPalette.Last(), colours);
        Assert.Contains(4 * mosaic.maxRootNumbTiles * mosaic.maxRootNumbTiles, counts);
    }
}
