// The example host: builds in code what the game's scene and its Resources prefabs hold, runs the
// frames of the Unity stand-in (stubs/UnityEngine) on typed commands and shows the board as text.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene once through Build, then turns each typed command into input and engine frames
/// through Step, and Show reads the result back from the components in the scene; ui and endScreen
/// are the only state kept between these calls.
/// </summary>
public static class MosaicHost
{
    /// <summary>
    /// Each colour's index picks its board letter in letters, so the two arrays must stay in the
    /// same order; the first three make the Primary palette and the last three the Print palette.
    /// </summary>
    static readonly Color[] colours =
    {
        new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1),
        new Color(0, 1, 1), new Color(1, 0, 1), new Color(1, 1, 0)
    };
    const string letters = "RGBCMY";

    static UiController ui;
    static GameObject endScreen;

    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A bad number, or a missing argument as in "wait" alone, is reported and reading goes
            // on; an unknown word or an empty line reaches Step's default case and is reported the
            // same way.
            try
            {
                Step(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine("Not a command: " + line);
            }
        }
    }

    #region Scene
    /// <summary>
    /// A new play session: an empty engine and cleared singletons, then the scene and prefabs.
    /// The camera shows x and z from -2.5 to 2.5 on 400 x 400 pixels.
    /// </summary>
    public static void Build()
    {
        // The engine's lists, the templates, input and time start empty, and both static
        // references are cleared before any new GameManager or MosaicController is added, because
        // AddComponent runs Awake at once.
        Engine.NewScene();
        GameManager.gm = null;
        MosaicController.mc = null;

        GameObject canvas = new GameObject("Canvas");
        ui = canvas.AddComponent<UiController>();
        GameObject panel = Child(canvas, "Panel");
        Child(panel, "Reset Button");
        endScreen = Child(panel, "End Screen");

        GameObject confetti = new GameObject("Confetti");
        confetti.AddComponent<EndConfetti>().confettiHeight = 3;
        Child(Child(confetti, "Left Emitter"), "Particles").AddComponent<ParticleSystem>();
        Child(Child(confetti, "Right Emitter"), "Particles").AddComponent<ParticleSystem>();

        GameManager gameManager = new GameObject("Game Manager").AddComponent<GameManager>();
        // Awake has already run inside AddComponent, so this setting counts only for code that
        // runs from Start on, in the first frame.
        gameManager.generateDirt = true;
        new GameObject("Mesh Managers");

        GameObject rig = new GameObject("Camera Rig");
        GameObject mainCamera = Child(rig, "Main Camera");
        // Camera.main finds the camera by this tag. With 400 pixels over 5 units each pixel is
        // 0.0125 units, so pixel (200, 200) looks at x 0, z 0 and pixel (80, 80) lands on x -1.5,
        // z -1.5.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 10, 0);
        mainCamera.AddComponent<Camera>().orthographicSize = 2.5f;
        GameObject dirtCameras = Child(rig, "Dirt Cameras");
        // One camera per dirt layer, counted from the manager's default dirtLayers; they are
        // inactive, so FindObjectsOfType passes over them.
        for (int i = 0; i < gameManager.dirtLayers; i++)
        {
            GameObject dirtCamera = Child(dirtCameras, "Dirt Camera " + i);
            dirtCamera.AddComponent<Camera>();
            dirtCamera.SetActive(false);
        }

        GameObject playArea = new GameObject("Play Area");
        playArea.layer = 9;
        playArea.AddComponent<BoxCollider>().size = new Vector3(6, 1, 6);

        MosaicController mosaic = new GameObject("Mosaic").AddComponent<MosaicController>();
        mosaic.palettes = new MosaicController.Palette[]
        {
            new MosaicController.Palette { name = "Primary", colors = colours.Take(3).ToArray() },
            new MosaicController.Palette { name = "Print", colors = colours.Skip(3).ToArray() }
        };
        mosaic.minRootNumbTiles = 2;
        mosaic.maxRootNumbTiles = 4;
        for (int i = 0; i < 4; i++)
        {
            Child(mosaic.gameObject, "Placeholder " + i);
        }

        GameObject meshManager = new GameObject("Mesh Manager");
        meshManager.AddComponent<MeshManager>();
        // Register takes each template out of the scene, so it gets no frames and Show never
        // counts it; only copies made by Instantiate appear on the board.
        Resources.Register("Prefabs/Mesh Manager", meshManager);
        GameObject dirt = new GameObject("Dirt");
        dirt.AddComponent<MeshController>();
        Child(dirt, "Mesh").AddComponent<MeshFilter>();
        Resources.Register("Prefabs/Dirt", dirt);
        GameObject white = new GameObject("White");
        white.AddComponent<SpriteRenderer>();
        Resources.Register("Prefabs/White", white);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // The child keeps its zero local position, so it sits where its parent is.
        child.transform.parent = parent.transform;
        return child;
    }
    #endregion

    #region Input
    /// <summary>
    /// One typed command: each is one frame, but wait N is N frames and show is none.
    /// </summary>
    public static void Step(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm and an empty line gives null to
        // the switch.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                // The press lasts a single frame, since Engine.Frame clears held keys at its end.
                Input.held.Add(KeyCode.Mouse0);
                break;
            case "key":
                // key 1 gives Alpha1, key 2 Alpha2 and key 3 Alpha3.
                Input.pressed.Add(KeyCode.Alpha1 + int.Parse(words[1]) - 1);
                break;
            case "wait":
                // Runs N - 1 frames here and the usual one below: wait 3 is three frames, while
                // wait 1, wait 0 or a negative count is one.
                for (int i = 1; i < int.Parse(words[1]); i++)
                {
                    Engine.Frame();
                }
                break;
            case "reset":
                ui.ResetMosaic();
                break;
            case "next":
                // The button lies on the end screen, so it can be clicked only while that shows.
                if (endScreen.activeInHierarchy)
                {
                    ui.NextMosaic();
                }
                break;
            case "show":
                Console.Write(Show());
                // Returning skips the frame below, so showing the board never moves time on.
                return;
            default:
                throw new FormatException();
        }
        Engine.Frame();
    }
    #endregion

    #region Board
    /// <summary>
    /// The board from x -2 to 2 across and z 2 down to -2: each cell the number of dirt layers
    /// over it, or the letter of the tile's colour where none is; then the end state.
    /// </summary>
    public static string Show()
    {
        MeshFilter[] dirt = Object.FindObjectsOfType<MeshFilter>();
        SpriteRenderer[] tiles = Object.FindObjectsOfType<SpriteRenderer>();
        StringBuilder board = new StringBuilder();
        // Gives 16 rows at the centres of 0.25-unit bands, z 1.875 down to -1.875, and 32 columns
        // at the centres of 0.125-unit bands, x -1.9375 to 1.9375; the steps are exact binary
        // fractions, so the loops never drift.
        for (float z = 1.875f; z > -2; z -= 0.25f)
        {
            for (float x = -1.9375f; x < 2; x += 0.125f)
            {
                Vector3 point = new Vector3(x, 0, z);
                // Each active MeshFilter covering the point adds one, so two overlapping layers
                // print 2.
                int layers = dirt.Count(filter => Covers(filter.mesh, point));
                board.Append(layers > 0 ? (char)('0' + layers) : Letter(point, tiles));
            }
            board.AppendLine();
        }
        board.AppendLine("end screen: " + (endScreen.activeInHierarchy ? "shown" : "hidden"));
        foreach (ParticleSystem emitter in Object.FindObjectsOfType<ParticleSystem>())
        {
            // The emitter's parent is Left Emitter or Right Emitter, whose position is printed.
            board.AppendLine("emitter at " + emitter.transform.parent.position + (emitter.isPlaying ? ": playing" : ": stopped"));
        }
        board.AppendLine("triangles per layer: " + string.Join(" ", TrianglesPerLayer()));
        return board.ToString();
    }

    /// <summary>
    /// The triangles left in each dirt layer, over all regions.
    /// </summary>
    public static int[] TrianglesPerLayer()
    {
        // Three mesh indices make one triangle; entries follow GameObject layer numbers in
        // ascending order, and a layer with no MeshController in the scene has no entry.
        return Object.FindObjectsOfType<MeshController>().GroupBy(layer => layer.gameObject.layer)
            .OrderBy(group => group.Key).Select(group => group.Sum(layer => layer.triangles.Length / 3)).ToArray();
    }

    static bool Covers(Mesh mesh, Vector3 point)
    {
        // Vertices are read as x and z as they stand, with no transform applied; a point is
        // covered when it lies on the same side of all three edges of any triangle, in either
        // winding, with an edge itself counting as inside.
        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            float a = Side(point, mesh.vertices[mesh.triangles[i]], mesh.vertices[mesh.triangles[i + 1]]);
            float b = Side(point, mesh.vertices[mesh.triangles[i + 1]], mesh.vertices[mesh.triangles[i + 2]]);
            float c = Side(point, mesh.vertices[mesh.triangles[i + 2]], mesh.vertices[mesh.triangles[i]]);
            if ((a >= 0 && b >= 0 && c >= 0) || (a <= 0 && b <= 0 && c <= 0))
            {
                return true;
            }
        }
        return false;
    }

    static float Side(Vector3 point, Vector3 from, Vector3 to)
    {
        // The cross product of the edge and the point's offset in the x-z plane: its sign gives
        // the side of from-to the point lies on, 0 means on the line; from (0,0), to (1,0) and
        // point (0,1) give 1.
        return (to.x - from.x) * (point.z - from.z) - (to.z - from.z) * (point.x - from.x);
    }

    // The colour of the tile whose centre lies nearest.
    static char Letter(Vector3 point, SpriteRenderer[] tiles)
    {
        // Squared distance in x and z; on a tie OrderBy keeps the earlier tile in scene order.
        SpriteRenderer tile = tiles.OrderBy(t => Math.Pow(t.transform.position.x - point.x, 2) + Math.Pow(t.transform.position.z - point.z, 2)).First();
        // The tile's colour must equal one of colours exactly for its index to be found.
        return letters[Array.IndexOf(colours, tile.color)];
    }
    #endregion
}
