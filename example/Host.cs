// The engine's part for a console: loads scenes by build index, runs frames at a fixed 1/30 s,
// delivers the clicks and keys typed at it and shows what is on screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the scene-build hook on Engine and the objects that were pressed but not yet released.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30;
    /// <summary>
    /// Keyed by the name typed after press, so release sends mouse-up to that same object even if
    /// it has since gone inactive; a second press of one name overwrites the first.
    /// </summary>
    readonly Dictionary<string, GameObject> held = new Dictionary<string, GameObject>();

    /// <summary>
    /// Engine.SceneBuilder is static, so a newer Host replaces this hook.
    /// </summary>
    public Host() => Engine.SceneBuilder = index =>
    {
        Console.WriteLine($"Scene {index}");
        return Scenes.Build(index);
    };

    public void Start()
    {
        Engine.LoadScene(0);
        // One frame runs the menu scripts' Start.
        Engine.Frame(FrameTime);
    }

    /// <summary>The active object of the scene with that name.</summary>
    public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public void Run(string line)
    {
        // Splitting into at most two parts keeps spaces inside a name, e.g. "click My Button"
        // gives arg "My Button".
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        var target = Find(arg);
        switch (words[0])
        {
            // Down, a frame, up, a frame: the scripts get one Update while the object is held.
            case "click" when target != null:
                Engine.MouseDown(target);
                Engine.Frame(FrameTime);
                Engine.MouseUp(target);
                Engine.Frame(FrameTime);
                break;
            case "press" when target != null:
                Engine.MouseDown(held[arg] = target);
                break;
            case "release" when held.Remove(arg, out var pressed):
                Engine.MouseUp(pressed);
                break;
            case "key" when Enum.TryParse<KeyCode>(arg, out var key):
                Engine.Press(key);
                Engine.Frame(FrameTime);
                break;
            // Frames are whole: "wait 1" runs round(1 / (1/30)) = 30 frames, "wait 0.01" rounds
            // 0.3 to none; a quit stops the loop early.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.Quitting; i++)
                    Engine.Frame(FrameTime);
                break;
            case "show":
                // Objects without a Renderer are listed too; each parent level indents two spaces.
                foreach (var o in Engine.Scene.Where(o => o.activeInHierarchy && o.GetComponent<Renderer>()?.enabled != false))
                    Console.WriteLine($"{new string(' ', Depth(o.transform) * 2)}{o.name} {o.transform.position} {o.GetComponent<TextMesh>()?.text}");
                break;
            // Reached only when no active object, or no held one, has that name.
            case "click":
            case "press":
            case "release":
                Console.WriteLine($"No active object {arg}");
                break;
            default:
                Console.WriteLine("Commands: click NAME, press NAME, release NAME, key K, wait SECONDS, show");
                break;
        }
    }

    static int Depth(Transform t) => t.parent is null ? 0 : 1 + Depth(t.parent);
}
