using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh engine, and drives it.</summary>
public static class Game
{
    /// <summary>The test runs on a pool thread that the frame loop blocks; timers need threads of their own.</summary>
    static Game() => System.Threading.ThreadPool.SetMinThreads(16, 16);

    /// <summary>A fresh engine with the host's scenes, the statics of a fresh process, and the scene loaded.</summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        SetStatic(typeof(PreLoadObject), "protectObjects", null);
        SetStatic(typeof(GameManager), "atomExPlayer_music", null);
        SetStatic(typeof(GameManager), "bgmPlayback", default(CriWare.CriAtomExPlayback));
        SetStatic(typeof(GameManager), "currentBGMCueNum", 0);
        SetStatic(typeof(GameManager), "musicVolume", 1f);
        SetStatic(typeof(GameManager), "soundVolume", 1f);
        MenuManager.OpenStageSelect = false;
        log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Engine.Load(scene);
    }

    static System.IO.StringWriter log = new System.IO.StringWriter();

    /// <summary>What the game has written to standard output since Start.</summary>
    public static string Log => log.ToString();

    /// <summary>The cue names started on a sheet since Start, in order.</summary>
    public static System.Collections.Generic.List<string> Started(string sheet) =>
        CriWare.CriAtom.started.Where(p => p.sheet == sheet).Select(p => p.cue.name).ToList();

    /// <summary>The cue names of a sheet that are playing now.</summary>
    public static System.Collections.Generic.List<string> Playing(string sheet) =>
        CriWare.CriAtom.started.Where(p => p.sheet == sheet && p.Playing).Select(p => p.cue.name).ToList();

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    static void SetStatic(System.Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

    /// <summary>Starts a stage and runs it past the throw-in.</summary>
    public static void StartStage(string scene)
    {
        Start(scene);
        Run(2.0f);
    }

    public static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>The player's position, rounded to its cell.</summary>
    public static Vector3 Cell
    {
        get
        {
            Vector3 p = Player.transform.position;
            return new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        }
    }

    public static int Turns => GameObject.Find("TurnManager").GetComponent<TurnManager>().turnCount;

    public static GameObject Panel(string name) => GameObject.Find("GameManager").transform.GetChild(0).gameObject
        .Tree().First(g => g.name == name);

    static System.Collections.Generic.IEnumerable<GameObject> Tree(this GameObject go) =>
        new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => go.transform.GetChild(i).gameObject.Tree()));

    public static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>A key tap: down for 0.1 s (or the given time), then the game runs on to the given time.</summary>
    public static void Press(KeyCode key, float seconds = 1f, float down = 0.1f)
    {
        Engine.Press(key);
        Engine.Run(down);
        Engine.Release(key);
        Engine.Run(seconds - down);
    }

    /// <summary>Keys pressed in the same frame, down for 0.1 s, then the game runs on to 1 s.</summary>
    public static void Together(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) Engine.Press(key);
        Engine.Run(0.1f);
        foreach (KeyCode key in keys) Engine.Release(key);
        Engine.Run(0.9f);
    }

    /// <summary>Taps each key of a sequence such as "WDDS", a second each.</summary>
    public static void Keys(string keys)
    {
        foreach (char k in keys) Press((KeyCode)System.Enum.Parse(typeof(KeyCode), k.ToString()));
    }

    public static GameObject[] Named(string name) => Engine.SceneObjects.Where(g => g.name == name).ToArray();

    public static GameObject Face(string name) => GameObject.FindGameObjectsWithTag("Player_surface").First(f => f.name == name);

    public static string Top => GameObject.FindGameObjectsWithTag("Player_surface").OrderByDescending(f => f.transform.position.y).First().name;

    /// <summary>A field's value, private or static (target null, with its type).</summary>
    public static T Get<T>(object target, string field) => Get<T>(target, target.GetType(), field);

    public static T Get<T>(object target, System.Type type, string field)
    {
        for (System.Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }

    public static T Find<T>() where T : Component => Engine.SceneObjects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}
