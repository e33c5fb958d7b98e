/*
 * Tries the game through the host at its edges: a press outside the play area, a second game
 * manager, the spread of random mosaics and the vertex count CheckRemainingPoints gives for a box.
 * Each test starts from PlayTests.NewLevel and drives frames with MosaicHost.Step, reading the
 * dirt through TrianglesPerLayer or the components in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EdgeCaseTests
{
    [Fact]
    public void APressThatHitsNothingWashesNothing()
    {
        PlayTests.NewLevel();
        int[] whole = MosaicHost.TrianglesPerLayer();
        // Pixel (-100, -100) is x -3.75, z -3.75: off the play area.
        MosaicHost.Step("mouse -100 -100");
        Assert.Equal(whole, MosaicHost.TrianglesPerLayer());
    }

    [Fact]
    public void ASecondGameManagerLeavesTheFirstAndItsDirt()
    {
        PlayTests.NewLevel();
        GameManager first = GameManager.gm;
        int layers = Object.FindObjectsOfType<MeshController>().Length;
        new GameObject("Game Manager").AddComponent<GameManager>().generateDirt = true;
        // One frame, in which the engine runs Start on every behaviour not yet started, the new
        // manager's among them.
        MosaicHost.Step("wait 1");
        Assert.Same(first, GameManager.gm);
        Assert.Equal(layers, Object.FindObjectsOfType<MeshController>().Length);
    }

    [Fact]
    public void EveryPaletteColourAndTileCountCanTurnUp()
    {
        Random.InitState(7);
        PlayTests.NewLevel();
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
        // With maxRootNumbTiles 4 this asks that some reset gave 4 × 4 × 4 = 64 tiles.
        Assert.Contains(4 * mosaic.maxRootNumbTiles * mosaic.maxRootNumbTiles, counts);
    }

    [Fact]
    public void CheckRemainingPointsCountsTheVerticesLeftInTheBox()
    {
        PlayTests.NewLevel();
        // Region 0 spans x and z from -2 to -2/3.
        MeshController layer = GameObject.Find("Mesh Manager 0").transform.GetComponentInChildren<MeshController>();
        // A box a little past region 0 on each side in x and z, and from -1 to 1 in y.
        Vector3 min = new Vector3(-2.1f, -1, -2.1f);
        Vector3 max = new Vector3(-0.6f, 1, -0.6f);
        int whole = layer.CheckRemainingPoints(min, max);
        Assert.Equal(layer.triangles.Length, whole);
        Assert.Equal(0, layer.CheckRemainingPoints(new Vector3(0, -1, 0), new Vector3(2, 1, 2)));
        // Pixel (80, 80) is x and z -1.5, inside region 0, so the test expects this layer to lose
        // triangles.
        MosaicHost.Step("mouse 80 80");
        Assert.Equal(layer.triangles.Length, layer.CheckRemainingPoints(min, max));
        Assert.True(layer.triangles.Length < whole);
    }
}
