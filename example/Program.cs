using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Game.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args);
        string line;
        while (Host.Running && (line = Console.ReadLine()) != null)
        {
            Console.Write(Host.Run(line));
        }
        if (Host.Running)
        {
            Console.Write(Host.Run("quit"));
        }
    }
}

// The player's side of the engine: boots it with the build's scenes and turns typed commands into
// frames, input and clicks. Run returns what a command prints.
public static class Host
{
    const float TapHeight = 0.4f;

    public static bool Running { get; private set; }

    // Options: --prefs FILE, --seed N, --analytics URL, --debug.
    public static void Start(string[] args)
    {
        string prefs = null;
        int? seed = null;
        Scenes.DebugMode = false;
        Scenes.AnalyticsUrl = null;
        for (var i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--prefs": prefs = args[++i]; break;
                case "--seed": seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                case "--analytics": Scenes.AnalyticsUrl = args[++i]; break;
                case "--debug": Scenes.DebugMode = true; break;
                default: throw new ArgumentException("Unknown option " + args[i]);
            }
        }
        Engine.Reset();
        PlayerPrefs.FilePath = prefs;
        Engine.Boot();
        if (seed.HasValue)
        {
            UnityEngine.Random.InitState(seed.Value);
        }
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        Running = true;
    }

    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        var arg = words.Length > 1 ? words[1].Trim() : null;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
                case "tap": Pointer(arg, true); Engine.Advance(2f / Engine.FramesPerSecond); Pointer(arg, false); return "";
                case "down": Pointer(arg, true); return "";
                case "move": Pointer(arg, null); return "";
                case "up": Pointer(arg, false); return "";
                case "click": return Click(arg);
                case "call": return Call(arg);
                case "key": return Key(arg);
                case "pause": Engine.Pause(true); return "";
                case "resume": Engine.Pause(false); return "";
                case "show": return Show();
                case "prefs": return Prefs();
                case "quit": Engine.Quit(); Running = false; return "";
                default: return "ERROR: unknown command " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            return Exception(e);
        }
    }

    static string Exception(Exception e)
    {
        if (e is TargetInvocationException && e.InnerException != null)
        {
            e = e.InnerException;
        }
        return "EXCEPTION: " + e.GetType().Name + ": " + e.Message + "\n";
    }

    // Moves the pointer over a board column, presses or releases it (null keeps the button), then
    // runs one frame so the game sees the change.
    static void Pointer(string column, bool? pressed)
    {
        var x = (int.Parse(column, CultureInfo.InvariantCulture) + 0.5f) * Screen.width / GameScene.Size.x;
        Input.SetMousePosition(new Vector3(x, Screen.height * TapHeight, 0));
        if (pressed.HasValue)
        {
            Input.SetMouseButton(0, pressed.Value);
        }
        Engine.Step();
    }

    static string Key(string name)
    {
        var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
        return "";
    }

    // Every object in hierarchy order: roots as the scenes hold them, each followed by its children.
    static IEnumerable<Transform> Hierarchy()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Descendants);
    }

    static IEnumerable<Transform> Descendants(Transform transform)
    {
        yield return transform;
        for (var i = 0; i < transform.childCount; i++)
        {
            foreach (var child in Descendants(transform.GetChild(i)))
            {
                yield return child;
            }
        }
    }

    // The active object of that name drawn last (on top), a clone matching its prefab's name.
    static GameObject Find(string name)
    {
        var found = Hierarchy().LastOrDefault(t => t.gameObject.activeInHierarchy && (t.name == name || t.name == name + "(Clone)"));
        if (found == null)
        {
            throw new ArgumentException("No active object " + name);
        }
        return found.gameObject;
    }

    static string Click(string name)
    {
        var data = new PointerEventData(EventSystem.current);
        foreach (var handler in Find(name).GetComponents<Component>().OfType<IPointerClickHandler>())
        {
            handler.OnPointerClick(data);
        }
        return "";
    }

    // call OBJECT.METHOD [A]: a public method of 0 or 1 parameter on a component of OBJECT.
    static string Call(string text)
    {
        var dot = text.IndexOf('.');
        var rest = text.Substring(dot + 1).Split(' ', 2);
        var target = Find(text.Substring(0, dot));
        var arg = rest.Length > 1 ? rest[1].Trim() : null;
        foreach (var component in target.GetComponents<Component>())
        {
            foreach (var method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == rest[0]))
            {
                var parameters = method.GetParameters();
                if (parameters.Length > 1 || (arg != null && parameters.Length == 0) || (arg == null && parameters.Length == 1 && !parameters[0].HasDefaultValue))
                {
                    continue;
                }
                var values = parameters.Length == 0 ? null : new[] { arg == null ? parameters[0].DefaultValue : Parse(arg, parameters[0].ParameterType) };
                method.Invoke(component, values);
                return "";
            }
        }
        throw new MissingMethodException(target.name, rest[0]);
    }

    static object Parse(string text, Type type)
    {
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponent(type);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string Show()
    {
        var text = new StringBuilder();
        text.Append("SCENE ").Append(SceneManager.GetActiveScene().name).Append(" STATE ").Append(GameScene.State).Append('\n');
        var scene = Object.FindObjectOfType<GameScene>();
        if (scene != null && scene.Grid != null)
        {
            text.Append("BOARD\n");
            for (var row = 0; row < GameScene.Size.y; row++)
            {
                for (var column = 0; column < GameScene.Size.x; column++)
                {
                    text.Append(Letter(scene.Grid[row, column]));
                }
                text.Append('\n');
            }
        }
        foreach (var transform in Hierarchy().Where(t => t.gameObject.activeInHierarchy))
        {
            foreach (var shown in transform.GetComponents<Component>())
            {
                var value = shown is Text label ? label.text : shown is TMP_Text tmp ? tmp.text : null;
                if (!string.IsNullOrEmpty(value) && ((Behaviour)shown).enabled)
                {
                    text.Append("TEXT ").Append(transform.name).Append(": ").Append(value.Replace("\n", " ")).Append('\n');
                }
            }
        }
        if (scene != null)
        {
            foreach (var popup in scene.currentPopups)
            {
                text.Append("POPUP ").Append(popup.GetType().Name).Append('\n');
            }
        }
        return text.ToString();
    }

    static char Letter(Tile tile)
    {
        switch (tile)
        {
            case null: return '.';
            case TileColor color: return color.Type == TileType.Empty ? '.' : "byrogpu"[(int)color.Type];
            case Egg _: return 'E';
            case Chest _: return 'C';
            case Booster _: return 'X';
            default: return '?';
        }
    }

    static string Prefs()
    {
        var text = new StringBuilder();
        foreach (var pair in PlayerPrefs.GetAll().OrderBy(p => p.Key, StringComparer.Ordinal))
        {
            text.Append(pair.Key).Append(" = ").Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).Append('\n');
        }
        return text.ToString();
    }
}
