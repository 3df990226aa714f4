/*
 * Drives the game from standard input: Main hooks Scenes.Build into Engine, queues MainMenu and
 * runs one frame so the menu is built and started. It then reads one command a line until input
 * ends or a script asks to quit. Loads only queue a scene, which appears on the next frame. click
 * and set reach scripts, controls and static fields by reflection. A failing command prints its
 * line and its error, and reading goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's and the player's part: loads MainMenu, runs one frame, then reads commands,
/// one a line (see README.md).
/// </summary>
public static class Program
{
    /// <summary>
    /// About 0.033 s: the length of the first frame, and of each frames step when no length is
    /// given.
    /// </summary>
    const float FrameLength = 1f / 30;

    public static void Main()
    {
        // Keeps parsing and printing of floats on a dot, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Must be set before the first frame, because that frame's pending load calls BuildScene.
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(FrameLength);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, so the rest keeps its spaces: "level Mission 1" gives
            // level and "Mission 1".
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            try
            {
                Command(words[0], rest);
            }
            catch (Exception e)
            {
                // GetBaseException unwraps the TargetInvocationException that reflection adds, so
                // the script's own message is shown.
                Console.WriteLine("can't do \"" + line + "\": " + e.GetBaseException().Message);
            }
        }
    }

    static void Command(string command, string rest)
    {
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "scene":
                SceneManager.LoadScene(rest);
                break;
            case "level":
                MadLevelManager.MadLevel.LoadLevelByName(rest);
                break;
            case "click":
                // Each word after the method name must parse as an int and is boxed for Invoke:
                // "click SetQuality 4" calls SetQuality(4).
                Click(args[0], args.Skip(1).Select(int.Parse).Cast<object>().ToArray());
                break;
            case "set":
                Set(args[0], args[1]);
                break;
            case "frames":
                // "frames 30 0.5" runs 30 frames of half a second each.
                float seconds = args.Length > 1 ? float.Parse(args[1]) : FrameLength;
                for (int i = int.Parse(args[0]); i > 0 && !Application.quitRequested; i--)
                {
                    Engine.Frame(seconds);
                }
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    static GameObject[] Objects => SceneManager.GetActiveScene().GetRootGameObjects();

    /// <summary>
    /// Calls the public method of that name on the scene's scripts, as a button does.
    /// </summary>
    static void Click(string method, object[] arguments)
    {
        // Takes the first MonoBehaviour of each root object, in scene order, then the first of
        // these whose type has a public instance method of that name.
        var target = Objects.Select(o => o.GetComponent<MonoBehaviour>()).Where(s => s != null)
            .Select(s => (script: s, method: s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance)))
            .FirstOrDefault(t => t.method != null);
        // With no match, FirstOrDefault returns the default tuple, whose script is null.
        if (target.script == null)
        {
            Console.WriteLine("no method " + method + " in this scene");
            return;
        }
        target.method.Invoke(target.script, arguments);
    }

    /// <summary>
    /// Sets a control as a player's touch does, or a static field written Class.field.
    /// </summary>
    static void Set(string name, string value)
    {
        string[] parts = name.Split('.');
        if (parts.Length == 2)
        {
            // Looks the type up by full name in the assembly that holds LevelManager; an unknown
            // type gives null through ?. and reaches the message below.
            var field = typeof(LevelManager).Assembly.GetType(parts[0])?.GetField(parts[1], BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Console.WriteLine("no static field " + name);
                return;
            }
            field.SetValue(null, Convert.ChangeType(value, field.FieldType));
            return;
        }
        // Only the first object of that name and its first component count. Setting a new value
        // fires onValueChanged, and so any listener bound to it; setting the same value fires
        // nothing.
        switch (Objects.FirstOrDefault(o => o.name == name)?.GetComponent<Component>())
        {
            case Slider slider:
                slider.value = float.Parse(value);
                break;
            case Dropdown dropdown:
                dropdown.value = int.Parse(value);
                break;
            case Toggle toggle:
                toggle.isOn = bool.Parse(value);
                break;
            default:
                Console.WriteLine("no slider, dropdown or toggle named " + name);
                break;
        }
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("level: " + MadLevelManager.MadLevel.currentLevelName);
        foreach (var gameObject in Objects)
        {
            string value = gameObject.GetComponent<Component>() switch
            {
                Text text => ", " + text.text,
                Image image => ", alpha " + image.canvasRenderer.GetAlpha(),
                Slider slider => ", " + slider.value,
                Dropdown dropdown => ", " + dropdown.value,
                Toggle toggle => ", " + toggle.isOn,
                _ => "",
            };
            Console.WriteLine(gameObject.name + ": " + (gameObject.activeSelf ? "on" : "off") + value);
        }
        Console.WriteLine("timeScale: " + Time.timeScale);
        Console.WriteLine("targetFrameRate: " + Application.targetFrameRate);
        Console.WriteLine("quality: " + QualitySettings.GetQualityLevel());
        Console.WriteLine("audio paused: " + AudioListener.pause);
        Console.WriteLine("URL opened: " + Application.lastOpenedURL);
        foreach (var pref in PlayerPrefs.All)
        {
            Console.WriteLine("PlayerPrefs " + pref.Key + ": " + pref.Value);
        }
    }
}
