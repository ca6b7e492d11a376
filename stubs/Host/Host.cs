/*
 * Stand-in for the Unity player, which can't be had here: it registers the prefabs, builds the scene
 * that Unity would load, and runs frames while it feeds the pads and keys from an input script.
 * Engine scenes and art are not written: the scene and prefabs are built here with blank sprites.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Host
{
    public static void Main(string[] args)
    {
        Start();
        foreach (string line in File.ReadAllLines(args[0]))
        {
            Run(line);
        }
    }

    /// <summary>
    /// Loads the scene afresh: data folder, fixed random seed, prefabs and scene objects.
    /// </summary>
    public static void Start()
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        // Unity seeds its generator afresh on each run, so its random values change from run to
        // run. The fixed seed here gives the same values every time.
        UnityEngine.Random.InitState(1);
        Engine.Clear();
        GamePad.States = new GamePadState[4];
        RegisterPrefabs();
        BuildScene();
    }

    /// <summary>
    /// Runs one line of an input script: "seconds input...", "show", a comment or a blank line.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        if (words[0] == "show")
        {
            Show();
            return;
        }
        foreach (string input in words.Skip(1))
        {
            string[] parts = input.Split(':', '=');
            if (parts.Length == 1)
            {
                Input.Held.Add(Enum.Parse<KeyCode>(input));
            }
            else
            {
                Hold(ref GamePad.States[int.Parse(parts[0])], parts[1], parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 1);
            }
        }
        // Unity's player runs as many frames as real time allows. Here the seconds become a fixed,
        // rounded count of frames of Time.deltaTime each: with a delta of 0.02, a line starting
        // with 0.5 runs 25 frames.
        for (int frames = (int)Math.Round(double.Parse(words[0], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
        {
            Engine.Frame();
        }
        GamePad.States = new GamePadState[4];
        Input.Held.Clear();
    }

    private static void Hold(ref GamePadState pad, string control, float value)
    {
        switch (control)
        {
            case "LeftX": pad.ThumbSticks.Left.X = value; break;
            case "LeftY": pad.ThumbSticks.Left.Y = value; break;
            case "RightX": pad.ThumbSticks.Right.X = value; break;
            case "RightY": pad.ThumbSticks.Right.Y = value; break;
            case "LeftTrigger": pad.Triggers.Left = value; break;
            case "RightTrigger": pad.Triggers.Right = value; break;
            default:
                object buttons = pad.Buttons;
                typeof(GamePadButtons).GetField(control).SetValue(buttons, ButtonState.Pressed);
                pad.Buttons = (GamePadButtons)buttons;
                break;
        }
    }

    private static void Show()
    {
        Debug.Log("screen");
        Console.WriteLine("  Killfeed:" + GameManager.I.Killfeed.text.Replace("\n", " | "));
        if (GameManager.I.Scoreboard.gameObject.activeInHierarchy)
        {
            Console.WriteLine("  Scoreboard: " + GameManager.I.Scoreboard.text.Replace("\n", " | "));
        }
        Console.WriteLine("  Camera " + Camera.main.transform.position);
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
            if ((renderer != null && renderer.sprite != null) || o.GetComponent<Collider2D>() != null)
            {
                string sprite = renderer == null || renderer.sprite == null ? string.Empty : renderer.sprite.name + (renderer.color.a == 0 ? " (hidden)" : string.Empty);
                Console.WriteLine($"  {o.name} [{o.tag}] {(Vector2)o.transform.position} {sprite}");
            }
        }
    }

    /// <summary>
    /// The scene that Unity would load: camera, game manager, the lobby's root with a platform
    /// under each of SetupScene's four spots, and the killfeed and scoreboard texts.
    /// </summary>
    private static void BuildScene()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -350);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>();
        camera.AddComponent<ScoreManager>();
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject root = new GameObject("scene");
        foreach (Vector2 spot in new[] { new Vector2(-10, 10), new Vector2(10, 10), new Vector2(-10, -10), new Vector2(10, -10) })
        {
            GameObject platform = Make("Platform", "Scene", null, new Vector2(4, 1), false);
            platform.transform.parent = root.transform;
            platform.transform.position = spot + new Vector2(0, -2);
        }
        new GameObject("Killfeed").AddComponent<Text>();
        GameObject scoreboard = new GameObject("Scoreboard");
        scoreboard.AddComponent<Text>();
        new GameObject("WindowManager").AddComponent<WindowManager>().scoreBoard = scoreboard;
    }

    private static void RegisterPrefabs()
    {
        GameObject player = Make("Player", "Player", null, new Vector2(0.8f, 1.9f), false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Make("AimPoint", "Untagged", "aimpoint", null, false).transform.parent = player.transform;
        Make("Hat", "Untagged", "", null, false).transform.parent = player.transform;
        Register("Player", player);
        foreach (string marker in new[] { "Ready", "OneUp" })
        {
            Register(marker, Make(marker, "Untagged", marker, null, false)).AddComponent<KeepScale>();
        }
        Register("ElementPickup", Make("ElementPickup", "Untagged", "", new Vector2(1, 1), true)).AddComponent<ElementPickup>();
        Register("ModPickup", Make("ModPickup", "Untagged", "", new Vector2(1, 1), true)).AddComponent<ModPickup>();
        Register("AttackTrigger", Make("AttackTrigger", "Untagged", null, new Vector2(1, 1), true)).AddComponent<SuperAttackTrigger>();
        Register("Mine", Make("Mine", "Untagged", "", new Vector2(1, 1), true)).AddComponent<SuperAttackTrigger>();
        foreach (AttackElement element in Configuration.LoadAttacks())
        {
            bool physics = element.MainAttack.RigidbodyPhysics;
            GameObject main = Register("Attacks/main" + element.Name, Make("main" + element.Name, "Attack", null, new Vector2(0.5f, 0.5f), !physics));
            main.AddComponent<AttackScript>();
            main.AddComponent<Rigidbody2D>().isKinematic = !physics;
            GameObject super = Register("Attacks/Super/super" + element.Name, Make("super" + element.Name, "Untagged", "super" + element.Name, new Vector2(1, 1), false));
            super.AddComponent<SuperScript>();
            super.AddComponent<Rigidbody2D>();
        }
        Register("Level/Static/Floor", Make("Floor", "Scene", null, new Vector2(40, 1), false));
        Register("Level/Static/Wall", Make("Wall", "Scene", null, new Vector2(1, 21), false));
        Register("Level/Static/Platform", Make("Platform", "Scene", null, new Vector2(8, 1), false));
    }

    private static GameObject Register(string path, GameObject prefab)
    {
        Resources.Register(path, prefab);
        return prefab;
    }

    /// <summary>
    /// An object with a sprite renderer unless sprite is null (its sprite is set later when it is
    /// empty), and a box of that size unless box is null.
    /// </summary>
    private static GameObject Make(string name, string tag, string sprite, Vector2? box, bool trigger)
    {
        GameObject made = new GameObject(name) { tag = tag };
        if (sprite != null)
        {
            made.AddComponent<SpriteRenderer>().sprite = sprite == string.Empty ? null : new Sprite { name = sprite };
        }
        if (box != null)
        {
            BoxCollider2D collider = made.AddComponent<BoxCollider2D>();
            collider.size = box.Value;
            collider.isTrigger = trigger;
        }
        return made;
    }
}
