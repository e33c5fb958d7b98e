/*
 * Plays a mosaic-cleaning game through scripted MosaicHost steps (waits, mouse positions, keys,
 * "next" and "reset") and checks the scene through per-layer triangle counts, sprite tiles,
 * particle emitters and the end screen. Every test starts from NewLevel because the engine and
 * singletons are shared static state, which is also why the tests run one at a time. WashBoard is
 * the shared way to clear a level so that its ending can be tested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the game's singletons are static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayTests
{
    static MeshController[] Layers(int region)
    {
        // GetComponentsInChildren also returns a MeshController on the manager object itself, and
        // the order follows the hierarchy.
        return GameObject.Find("Mesh Manager " + region).transform.GetComponentsInChildren<MeshController>();
    }

    static SpriteRenderer[] Tiles()
    {
        // Every SpriteRenderer in the scene counts as a mosaic tile, so any other sprite would
        // break the tile counts below.
        return Object.FindObjectsOfType<SpriteRenderer>();
    }

    internal static void NewLevel()
    {
        MosaicHost.Build();
        MosaicHost.Step("wait 1");
    }

    // Holds the nozzle over each point of the board until a frame washes nothing more there, and
    // stops at the frame that leaves no region's deepest layer.
    static void WashBoard()
    {
        // x and y each take the 17 values 40, 60, …, 360, so at most 289 points are visited in row
        // order.
        for (int y = 40; y <= 360; y += 20)
        {
            for (int x = 40; x <= 360; x += 20)
            {
                int[] now = MosaicHost.TrianglesPerLayer();
                int before;
                // The do-while always steps at least once per point, even where nothing is left to
                // wash.
                do
                {
                    before = now.Sum();
                    MosaicHost.Step("mouse " + x + " " + y);
                    now = MosaicHost.TrianglesPerLayer();
                    if (now.Last() == 0)
                    {
                        return;
                    }
                } while (now.Sum() < before);
            }
        }
    }

    static bool Near(float a, float b)
    {
        // Positions are compared with a tolerance because mirrored floats may differ in their last
        // bits.
        return Math.Abs(a - b) < 1e-4f;
    }

    [Fact]
    public void StartLaysDirtOverAMirroredMosaic()
    {
        NewLevel();
        GameManager gm = GameManager.gm;
        MeshController[] layers = Object.FindObjectsOfType<MeshController>();
        // There is one MeshController per region per dirt layer, with sizeRoot squared regions.
        Assert.Equal(gm.sizeRoot * gm.sizeRoot * gm.dirtLayers, layers.Length);
        Assert.All(layers, layer => Assert.NotEmpty(layer.triangles));
        Assert.Null(GameObject.Find("End Screen"));

        SpriteRenderer[] tiles = Tiles();
        // Integer division: 36 tiles gives 9, so n is 3 and 4·3·3 = 36 passes; 38 tiles also gives
        // n = 3 but fails the next check.
        int n = (int)Math.Round(Math.Sqrt(tiles.Length / 4));
        Assert.Equal(4 * n * n, tiles.Length);
        Assert.InRange(n, MosaicController.mc.minRootNumbTiles, MosaicController.mc.maxRootNumbTiles);
        foreach (SpriteRenderer tile in tiles)
        {
            Vector3 p = tile.transform.position;
            // The count includes the tile itself, so each colour must appear once at each sign
            // combination of x and z.
            Assert.Equal(4, tiles.Count(t => t.color.Equals(tile.color)
                && Near(Math.Abs(t.transform.position.x), Math.Abs(p.x)) && Near(Math.Abs(t.transform.position.z), Math.Abs(p.z))));
        }

        // The camera shows x and z from -2.5 to 2.5; the confetti height is 3.
        Vector3[] emitters = Object.FindObjectsOfType<ParticleSystem>().Select(e => e.transform.parent.position).ToArray();
        Assert.Equal(new[] { new Vector3(-2.5f, 3, 2.5f), new Vector3(2.5f, 3, 2.5f) }, emitters);
    }

    [Fact]
    public void EvenPointsPerRegionIsRaisedToOddBeforeAnyMeshIsBuilt()
    {
        NewLevel();
        Assert.Equal(5, GameManager.gm.pointsPerRegion);
        // The hexes fill each region whole only with an odd count.
        string board = MosaicHost.Show();
        // The text must be 16 rows of 32 '3' characters followed by "end screen"; \r?\n accepts
        // either line ending.
        Assert.Matches("^(3{32}\r?\n){16}end screen", board);
    }

    [Fact]
    public void WashCutsTheTopLayerFirstAndOnlyInReach()
    {
        NewLevel();
        int[] whole = MosaicHost.TrianglesPerLayer();
        // Pixel (80, 80) is x -1.5, z -1.5: in region 0, out of reach of the others.
        MosaicHost.Step("mouse 80 80");
        int[] now = MosaicHost.TrianglesPerLayer();
        Assert.True(now[0] < whole[0]);
        // Only layer 0 may change on the first frame.
        Assert.Equal(whole.Skip(1), now.Skip(1));

        int[] before = now;
        // This stops at the first frame that cuts layer 1, or after 100 frames; before keeps the
        // counts from one frame earlier.
        for (int frame = 0; now[1] == whole[1] && frame < 100; frame++)
        {
            before = now;
            MosaicHost.Step("mouse 80 80");
            now = MosaicHost.TrianglesPerLayer();
        }
        // Layer 1 is cut in a frame that left layer 0 alone, though layer 0 is left outside the reach.
        Assert.True(now[1] < whole[1]);
        Assert.Equal(before[0], now[0]);
        Assert.NotEmpty(Layers(0)[0].triangles);
        for (int region = 1; region < 9; region++)
        {
            // whole[0] / 9 is one region's triangle count, and triangles holds three indices per
            // triangle, so every layer of regions 1 to 8 must still be whole.
            Assert.All(Layers(region), layer => Assert.Equal(whole[0] / 9, layer.triangles.Length / 3));
        }
    }

    [Fact]
    public void KeysSwitchTheNozzleOutline()
    {
        List<int[]> cuts = new List<int[]>();
        foreach (string key in new[] { "1", "2", "3" })
        {
            NewLevel();
            // Away from the first nozzle, so that each key must switch.
            MosaicHost.Step("key 2");
            MosaicHost.Step("key " + key);
            // At pixel (130, 170) the three outlines cut different triangles.
            MosaicHost.Step("mouse 130 170");
            // All layers' triangle indices are flattened so that the three runs can be compared
            // element by element.
            cuts.Add(Object.FindObjectsOfType<MeshController>().SelectMany(layer => layer.triangles).ToArray());
        }
        Assert.NotEqual(cuts[0], cuts[1]);
        Assert.NotEqual(cuts[1], cuts[2]);
        Assert.NotEqual(cuts[0], cuts[2]);
    }

    [Fact]
    public void ClearingTheBoardPlaysConfettiThenShowsTheEndScreen()
    {
        NewLevel();
        WashBoard();
        Assert.Equal(0, MosaicHost.TrianglesPerLayer().Last());
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), e => Assert.True(e.isPlaying));
        Assert.Null(GameObject.Find("End Screen"));
        // One second is 64 frames.
        MosaicHost.Step("wait 63");
        Assert.Null(GameObject.Find("End Screen"));
        // The end screen appears on the 64th frame and not before.
        MosaicHost.Step("wait 1");
        Assert.NotNull(GameObject.Find("End Screen"));
    }

    [Fact]
    public void NextMosaicStartsALevelThatEndsAgain()
    {
        NewLevel();
        int[] whole = MosaicHost.TrianglesPerLayer();
        WashBoard();
        MosaicHost.Step("wait 64");
        SpriteRenderer[] old = Tiles();
        MosaicHost.Step("next");
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), e => Assert.False(e.isPlaying));
        Assert.Null(GameObject.Find("End Screen"));
        Assert.Equal(whole, MosaicHost.TrianglesPerLayer());
        // Intersect finds no renderer from before, so every tile is a new object.
        Assert.Empty(Tiles().Intersect(old));

        // A second wash checks that the new level can end again.
        WashBoard();
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), e => Assert.True(e.isPlaying));
    }

    [Fact]
    public void ResetLaysANewMosaicUnderWholeDirt()
    {
        NewLevel();
        int[] whole = MosaicHost.TrianglesPerLayer();
        SpriteRenderer[] old = Tiles();
        MosaicHost.Step("mouse 200 200");
        // Two points in different places are washed so that the counts surely change before the
        // reset.
        MosaicHost.Step("mouse 120 280");
        Assert.NotEqual(whole, MosaicHost.TrianglesPerLayer());
        MosaicHost.Step("reset");
        Assert.Equal(whole, MosaicHost.TrianglesPerLayer());
        Assert.Empty(Tiles().Intersect(old));
    }
}
