// The engine's part, done outside Unity on the stand-in engine: builds each scene's objects as the
// engine's scene loading would, runs the frames and feeds the keys.
//   level KEY...     KEY: right, left, up, down (arrow keys), 0 to 3 (MobileInput), first (LoadFirstScene)
//   music FILE.wav   a 16-bit PCM .wav
//   wheel KEY...     KEY: up, down, none (held for a second)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

switch (args.FirstOrDefault())
{
    case "level":
        var level = Scenes.Level();
        // 30 frames at 1/60 s each, so the behaviours' Start and first Updates run before the
        // gizmos are drawn and the first key is fed.
        PlayerLoop.Run(0.5f);
        PlayerLoop.DrawGizmos();
        foreach (var key in args.Skip(1))
        {
            level.Key(key);
            foreach (var ice in level.Ices) Console.WriteLine($"{ice.Ice.name} {ice.IcePosition} {(ice.IsInputValid ? "valid" : "invalid")}");
            foreach (var fire in level.Fires) Console.WriteLine($"{fire.Fire.name} {fire.FirePosition} {(fire.IsEnemyValid ? "valid" : "invalid")}");
        }
        // 240 more frames before the panels are read. Panels[0] is the win panel and Panels[1] the
        // try-again panel, in the order Scenes.Level makes them.
        PlayerLoop.Run(4);
        Console.WriteLine($"win panel {level.Panels[0].activeSelf}, try-again panel {level.Panels[1].activeSelf}, scene {SceneManager.GetActiveScene().name}");
        return 0;
    case "music" when args.Length == 2:
        var clip = AudioClip.FromWav(args[1]);
        var music = Scenes.Music(clip);
        // Steps of 0.25 s, or 15 frames each. A 2 s clip gives 8 steps, printed at 0.25, 0.50 and
        // so on up to 2.00 s, since this process has run no frames before.
        for (float t = 0; t < clip.length; t += 0.25f)
        {
            PlayerLoop.Run(0.25f);
            // Indexes, from 0 to 2, of the Burst children under FireEffect whose ParticleSystem is
            // playing.
            var playing = Enumerable.Range(0, music.Fire.childCount).Where(i => music.Fire.GetChild(i).GetComponent<ParticleSystem>().isPlaying);
            // Invariant formatting keeps a decimal point whatever the culture. An outline colour
            // that was never set reads as the default Color.
            Console.WriteLine(FormattableString.Invariant($"{Time.time:0.00}s amplitude {AudioPeer.Instance._AmplitudeBuffer:0.000} rotator z {music.Rotator.localEulerAngles.z:0.000} tunnel z {music.Tunnel.position.z:0.000} camera z {music.Camera.position.z:0.000} outline {music.Materials[0].GetColor("_SolidOutline")} playing [{string.Join(",", playing)}]"));
        }
        return 0;
    case "wheel":
        var wheel = Scenes.Wheel();
        foreach (var key in args.Skip(1))
        {
            // Each word holds its key for 60 frames. GetKeyDown is true at most in the first of
            // them, and not at all when the previous word held the same key. The word none, or any
            // other word, holds no key.
            PlayerLoop.Run(1, key == "up" ? new[] { KeyCode.UpArrow } : key == "down" ? new[] { KeyCode.DownArrow } : new KeyCode[0]);
            Console.WriteLine($"{key}: angular velocity {wheel.GetComponent<Rigidbody>().angularVelocity}, motion amount {wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"):0.000}");
        }
        return 0;
    default:
        Console.Error.WriteLine("usage: example level KEY... | music FILE.wav | wheel KEY...");
        return 2;
}

/// <summary>
/// Filled by Scenes.Level with the level scene's objects, so the level command can press keys and
/// read the ices, fires and panels back.
/// </summary>
public class Level
{
    static readonly Dictionary<string, KeyCode> Arrows = new Dictionary<string, KeyCode>
    {
        ["right"] = KeyCode.RightArrow, ["left"] = KeyCode.LeftArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
    };

    public GameManager Manager;
    public Transform Board, Pan;
    public GridSystem Grid;
    public Icee[] Ices;
    public Firee[] Fires;
    public GameObject[] Indians, Panels;

    // Presses an arrow key for a frame or taps an on-screen button, then runs half a second of frames.
    public void Key(string key)
    {
        // An arrow is held for a single frame, so GetKey and GetKeyDown are both true only in that
        // frame. Any other word except first must parse as an integer, or int.Parse throws
        // FormatException.
        if (Arrows.TryGetValue(key, out var arrow)) PlayerLoop.Run(PlayerLoop.FrameTime, arrow);
        else if (key == "first") Manager.LoadFirstScene();
        else Manager.MobileInput(int.Parse(key));
        PlayerLoop.Run(0.5f);
    }
}

public class Music
{
    public Transform Tunnel, Camera, Rotator, Fire;
    public List<Material> Materials;
}

public static class Scenes
{
    // Production1: a 5 x 5 grid, two ices on row 1 and two fires on row 4, counting rows from the top.
    public static Level Level()
    {
        // Loading ends the previous scene and clears the object list, so it has to come before
        // this scene's objects are created.
        SceneManager.LoadScene("Production1");
        Point("Main Camera", 2.5f, 2.5f).gameObject.AddComponent<Camera>();
        var level = new Level { Board = Point("Board", 0, 0), Pan = Point("Pan", 0, 0) };
        level.Pan.SetParent(level.Board);
        level.Grid = Add<GridSystem>(new GameObject("Grid"), ("_start", Point("Start", 0, 0)), ("_end", Point("End", 5, 5)),
            ("LinesNumber", new Vector2(5, 5)), ("_offset", new Vector2(0, 0)),
            ("_verticalLine", new GameObject("VerticalLine")), ("_horizontalLine", new GameObject("HorizontalLine")));
        // In unit cells from Start, Ice1 at (1.3, 3.2) is in column 1 and Ice2 at (3.4, 3.7) in
        // column 3, both 3 to 4 units up. The fires have y under 1, so both lie in the bottom row.
        level.Ices = new[] { new Icee { Ice = Figure("Ice1", 1.3f, 3.2f), IsInputValid = true }, new Icee { Ice = Figure("Ice2", 3.4f, 3.7f), IsInputValid = true } };
        level.Fires = new[] { new Firee { Fire = Figure("Fire1", 0.2f, 0.6f), IsEnemyValid = true }, new Firee { Fire = Figure("Fire2", 4.7f, 0.3f), IsEnemyValid = true } };
        level.Indians = new[] { new GameObject("Indian1"), new GameObject("Indian2") };
        level.Panels = new[] { new GameObject("WinPanel"), new GameObject("TryAgainPanel") };
        foreach (var indian in level.Indians) indian.AddComponent<Animator>();
        level.Indians[0].SetActive(false);
        foreach (var panel in level.Panels) panel.SetActive(false);
        var blackee = new GameObject("Blackee");
        blackee.AddComponent<SpriteRenderer>();
        level.Manager = Add<GameManager>(new GameObject("GameManager"), ("Grid", level.Grid), ("Pan", level.Pan.gameObject),
            ("Icees", level.Ices.ToList()), ("Exit", new GameObject("Exit")), ("BlackeePrefab", blackee),
            ("Indians", level.Indians.ToList()), ("Firees", level.Fires.ToList()), ("IndiePosition", Point("IndiePosition", -1, 2.5f)),
            ("IndieSounds", new List<AudioClip>()), ("BlackeesPositions", new List<Vector2>()), ("_winTryeAgainPannels", level.Panels.ToList()));
        return level;
    }

    // The music plays from the first frame on.
    public static Music Music(AudioClip clip)
    {
        SceneManager.LoadScene("Music");
        var source = new GameObject("Music").AddComponent<AudioSource>();
        source.clip = clip;
        // AudioPeer goes on the object that already has the AudioSource, because its Awake fetches
        // that source with GetComponent.
        var peer = Add<AudioPeer>(source.gameObject);
        var music = new Music { Tunnel = Point("Tunnel", 0, 0), Camera = Point("Main Camera", 0, 0) };
        music.Camera.gameObject.AddComponent<Camera>();
        Add<PhylloTunnel>(music.Camera.gameObject, ("_tunnel", music.Tunnel), ("_tunnelSpeed", 0.1f), ("_cameraDistance", -10f));
        music.Rotator = Add<RotatorMusic>(new GameObject("Rotator"), ("_peer", peer)).transform;
        music.Fire = Point("FireEffect", 0, 0);
        // Three Burst children, each with a ParticleSystem, are made before FireEffect is added,
        // so they are already children when it wakes.
        for (int i = 0; i < 3; i++)
        {
            var burst = Point("Burst" + i, 0, 0);
            burst.SetParent(music.Fire);
            burst.gameObject.AddComponent<ParticleSystem>();
        }
        Add<FireEffect>(music.Fire.gameObject, ("MidValue", 0.5f), ("timewaiting", 0.5f));
        music.Materials = new List<Material> { new Material(), new Material() };
        Add<MaterialMusic>(new GameObject("MaterialMusic"), ("_materials", music.Materials));
        source.Play();
        return music;
    }

    public static ExampleWheelController Wheel()
    {
        SceneManager.LoadScene("Wheel");
        var wheel = new GameObject("Wheel");
        wheel.AddComponent<Rigidbody>();
        return Add<ExampleWheelController>(wheel, ("acceleration", 10f), ("motionVectorRenderer", wheel.AddComponent<Renderer>()));
    }

    // Sets the serialized fields before Awake, as the engine's scene loading does.
    static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            // A field name not found on T makes GetField return null, which leads to a
            // NullReferenceException. A value of the wrong type makes SetValue throw
            // ArgumentException.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        gameObject.SetActive(true);
        return component;
    }

    static Transform Point(string name, float x, float y)
    {
        var transform = new GameObject(name).transform;
        transform.position = new Vector3(x, y);
        return transform;
    }

    static GameObject Figure(string name, float x, float y)
    {
        var figure = Point(name, x, y).gameObject;
        figure.AddComponent<SpriteRenderer>();
        figure.AddComponent<Animator>();
        return figure;
    }
}
