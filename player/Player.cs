/*
 * Drives the game without a screen. Main sets the prefs file, registers the three scene builders
 * and starts Splash, then feeds each line of standard input to Execute until input ends or
 * Application.quit is set. Execute turns one line into a command (wait, click, tap, drag, pinch or
 * show) and then always advances one frame with Engine.Step, so every command costs at least one
 * frame. Click calls a method by reflection, and Show prints an object tree together with its
 * state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes built in code, loads Splash, and stands in for the touch screen,
/// reading one command a line from standard input.
/// </summary>
public static class Player
{
    public const string PrefsFile = "player.prefs";

    public static void Main()
    {
        Start(PrefsFile);
        string line;
        // quit is tested before the next line is read, so a command that quits stops the loop
        // without waiting for more input.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    // A fresh start at the Splash scene; without a file the saved values stay in memory.
    public static void Start(string prefsFile)
    {
        PlayerPrefs.UseFile(prefsFile);
        Engine.AddScene("Splash", Scenes.SplashScene);
        Engine.AddScene("Main", Scenes.MainScene);
        Engine.AddScene("Gameplay", Scenes.GameplayScene);
        Engine.Start("Splash");
    }

    public static void Execute(string line)
    {
        // Splitting drops empty entries, so extra spaces do no harm; a blank line, or one whose
        // first word starts with #, returns before any frame runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        Debug.Log("> " + line.Trim());
        switch (words[0])
        {
            case "wait":
                // Run rounds the seconds to whole frames, and the Step below adds one more, so
                // wait 0.5 runs 30 frames plus 1. A missing argument in this or another command
                // throws IndexOutOfRangeException out of Execute.
                Engine.Run(Number(words[1]));
                break;
            case "click":
                Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "tap":
                Input.Tap(new Vector3(Number(words[1]), Number(words[2]), 0));
                break;
            case "drag":
                var delta = new Vector2(Number(words[1]), Number(words[2]));
                // One touch at the screen centre 640,360, moved by the given delta: drag 10 -5
                // puts it at 650,355 with deltaPosition 10,-5.
                Input.SetTouches(new Touch { position = new Vector2(640, 360) + delta, deltaPosition = delta });
                break;
            case "pinch":
                // Two touches on the centre line, each moved outward by half the distance: pinch
                // 100 gives d = 50, touches at x 490 and 790, and deltas of -50 and +50. A
                // negative number moves the touches inward.
                float d = Number(words[1]) / 2;
                Input.SetTouches(new Touch { position = new Vector2(540 - d, 360), deltaPosition = new Vector2(-d, 0) },
                                 new Touch { position = new Vector2(740 + d, 360), deltaPosition = new Vector2(d, 0) });
                break;
            case "show":
                // The rest of the line is taken as the name, so names with spaces work.
                string name = string.Join(" ", words.Skip(1));
                var shown = Engine.FindAny(name);
                if (shown == null) Debug.Log("No object named " + name);
                else Show(shown, "");
                break;
            default:
                Debug.Log("Unknown command: " + words[0]);
                break;
        }
        Engine.Step();
    }

    /// <summary>
    /// Invariant culture keeps the decimal separator a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // A button press: the method on the object itself, or on the first of its components that has it.
    static void Click(string name, string method, string arg)
    {
        var target = Engine.FindAny(name);
        if (target == null)
        {
            Debug.Log("No object named " + name);
            return;
        }
        // Only methods with no parameter or exactly one are matched. The GameObject is searched
        // first, then its components in order, and only the first match is called. A GameObject
        // argument is looked up by name, bool and string arguments are taken as given, and other
        // types go through Convert.ChangeType.
        int count = arg == null ? 0 : 1;
        foreach (var receiver in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            var m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            var type = count == 0 ? null : m.GetParameters()[0].ParameterType;
            object value = type == null ? null : type == typeof(GameObject) ? Engine.FindAny(arg)
                : type == typeof(bool) ? bool.Parse(arg) : type == typeof(string) ? arg
                : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            try
            {
                m.Invoke(receiver, value == null ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            // Returns after the first match, even if that call threw.
            return;
        }
        Debug.Log("No method " + method + " on " + name);
    }

    // That object and those under it: active or not, texts, image fill and sprite, buttons, states, sounds.
    static void Show(GameObject g, string indent)
    {
        // Each level down indents two more spaces; an object shows (inactive) when its own active
        // flag is off.
        string line = indent + g.name + (g.activeSelf ? "" : " (inactive)");
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is TextMeshProUGUI text) line += " \"" + text.text + "\"";
            if (c is Image image) line += " [" + (image.sprite != null ? image.sprite.name + " " : "") + "fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]";
            if (c is Button button) line += button.interactable ? " interactable" : " not interactable";
            if (c is Animator animator) line += " state " + animator.state;
            if (c is Camera camera) line += " field of view " + camera.fieldOfView;
            if (c is AudioSource audio) line += " [sound" + (audio.enabled ? "" : " off") + (audio.mute ? " muted" : "") + (audio.lastPlayed != null ? " played " + audio.lastPlayed.name : "") + "]";
            // A collider reports its screen point only when the main camera exists, the object is
            // active, and the point is in front of the camera and within Camera.Width and
            // Camera.Height.
            if (c is Collider && Camera.main != null && g.activeInHierarchy)
            {
                var p = Camera.main.WorldToScreenPoint(g.transform.position);
                if (p.z > 0 && p.x >= 0 && p.x <= Camera.Width && p.y >= 0 && p.y <= Camera.Height) line += " on screen at " + (int)p.x + " " + (int)p.y;
            }
        }
        Debug.Log(line);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Show(g.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
