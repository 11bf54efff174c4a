using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh engine, and drives it.</summary>
public static class Game
{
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

    public static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>A key tap: down for 0.1 s, then the game runs on to the given time.</summary>
    public static void Press(KeyCode key, float seconds = 1f)
    {
        Engine.Press(key);
        Engine.Run(0.1f);
        Engine.Release(key);
        Engine.Run(seconds - 0.1f);
    }

    public static T Get<T>(object target, string field)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }

    public static T Find<T>() where T : Component => Engine.SceneObjects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}
