using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: plays Unity's part for the game's scripts. It registers the scenes, loads the first,
/// feeds the keyboard from standard input and runs the frame loop.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Paced = args.Contains("--realtime");
        Engine.Load(Scenes.First);
        Engine.Frame();
        Console.WriteLine(Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            if (line.Trim() == "quit") break;
            try { Execute(line.Trim()); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is MissingMethodException)
            {
                Console.WriteLine("[error] " + e.Message);
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// press KEY [KEY...] (pressed together), hold KEY SECONDS, wait SECONDS,
    /// click Component.Method [ARG], drag DX DY, show, pick OBJECT VALUE.
    /// </summary>
    public static void Execute(string command)
    {
        string[] f = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (f[0])
        {
            case "press":
                foreach (string key in f.Skip(1)) Engine.Press(Key(key));
                Engine.Run(0.1f);
                foreach (string key in f.Skip(1)) Engine.Release(Key(key));
                Engine.Run(0.9f);
                break;
            case "hold":
                Engine.Press(Key(f[1]));
                Engine.Run(float.Parse(f[2], CultureInfo.InvariantCulture));
                Engine.Release(Key(f[1]));
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(f[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(f[1], f.Length > 2 ? f[2] : null);
                Engine.Frame();
                break;
            case "drag":
                Engine.Press(KeyCode.Mouse1);
                Engine.MoveMouse(float.Parse(f[1], CultureInfo.InvariantCulture) / 25, float.Parse(f[2], CultureInfo.InvariantCulture) / 25);
                Engine.Run(0.5f);
                Engine.MoveMouse(0, 0);
                Engine.Release(KeyCode.Mouse1);
                Engine.Run(0.5f);
                break;
            case "show":
                Show();
                break;
            case "pick":
                Pick(f[1], float.Parse(f[2], CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            default:
                throw new ArgumentException("unknown command " + f[0]);
        }
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    /// <summary>Calls what a UI button or slider would call, on the first active object with that component.</summary>
    public static void Click(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        foreach (GameObject go in Engine.SceneObjects)
        {
            Component c = go.GetComponent(typeName);
            if (c == null) continue;
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public)
                ?? throw new MissingMethodException(typeName + "." + methodName);
            object[] args = m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(c, args);
            return;
        }
        throw new ArgumentException("no active object with " + typeName);
    }

    /// <summary>A line for each active text, on screen or in the scene, and each active slider.</summary>
    public static void Show()
    {
        foreach (GameObject go in Engine.SceneObjects)
        {
            string text = go.TryGetComponent(out UnityEngine.UI.Text t) && t.enabled ? t.text
                : go.TryGetComponent(out TMPro.TMP_Text tmp) && tmp.enabled ? tmp.text : null;
            if (text != null) Console.WriteLine($"[text] {go.name}: {text.Replace("\n", " / ")}");
            if (go.TryGetComponent(out UnityEngine.UI.Slider slider) && slider.enabled)
                Console.WriteLine($"[slider] {go.name}: {slider.value.ToString(CultureInfo.InvariantCulture)}");
        }
    }

    /// <summary>Sets the dropdown or slider on the named active object as a user's choice does.</summary>
    public static void Pick(string name, float value)
    {
        GameObject go = Engine.SceneObjects.FirstOrDefault(g => g.name == name)
            ?? throw new ArgumentException("no active object " + name);
        if (go.TryGetComponent(out TMPro.TMP_Dropdown dropdown)) dropdown.value = (int)value;
        else if (go.TryGetComponent(out UnityEngine.UI.Slider slider)) slider.value = value;
        else throw new ArgumentException(name + " has no dropdown or slider");
    }

    /// <summary>One line: scene, time, the player's cell and top face, HP, turns, enemies left, panels shown.</summary>
    public static string Status()
    {
        GameObject player = GameObject.FindWithTag("Player");
        string cell = "none", top = "-", hp = "-";
        if (player != null)
        {
            Vector3 p = player.transform.position;
            cell = $"({Mathf.Round(p.x)},{Mathf.Round(p.y)},{Mathf.Round(p.z)})";
            GameObject[] faces = GameObject.FindGameObjectsWithTag("Player_surface");
            if (faces.Length > 0) top = faces.OrderByDescending(s => s.transform.position.y).First().name;
            if (player.TryGetComponent(out Player_HP h)) hp = h.GetHp().ToString(CultureInfo.InvariantCulture);
        }
        GameObject tm = GameObject.Find("TurnManager");
        string turn = tm != null ? tm.GetComponent<TurnManager>().turnCount.ToString() : "-";
        string panels = string.Join(",", Scenes.Panels.Where(p => p != null && p.activeInHierarchy).Select(p => p.name));
        return $"[status] scene={SceneManager.GetActiveScene().name} time={Time.timeSinceLevelLoad.ToString("F2", CultureInfo.InvariantCulture)} " +
            $"player={cell} top={top} hp={hp} turn={turn} enemies={GameObject.FindGameObjectsWithTag("Enemy").Length} " +
            $"panels={(panels.Length > 0 ? panels : "none")}";
    }
}
