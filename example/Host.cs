/*
 * Drives the game without a window from text commands. boot destroys every root object, resets the
 * engine, registers the four scenes from JSON files under the app's scenes folder, loads scene 0
 * and runs two frames. run splits a line into a command and its arguments. The input commands
 * first call point_at, which moves the pointer to the centre of the target's 2D collider through
 * the main camera. They then press and release buttons or keys on separate fixed-length frames.
 * look lists the visible text of active objects, marking repeated sibling names with [n]. Every
 * command returns a string: empty on success, or an error message ending in a newline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host
{
    /// <summary>
    /// Every simulated frame advances by this fixed 1/30 s, so wait(0.5) runs 15 frames.
    /// </summary>
    public const float step = 1f / 30f;
    /// <summary>
    /// The array index is the scene's build index, and the file name joins both, so index 2 loads
    /// scenes/2_gameplay.json.
    /// </summary>
    static readonly string[] scene_names = { "startup", "cleanscene", "gameplay", "outside" };
    /// <summary>
    /// Required argument count for each command. run rejects a line whose word count is at most
    /// this number, so "drag a" (2 words, needs 2) fails. Commands not listed here, such as look,
    /// take optional arguments.
    /// </summary>
    static readonly Dictionary<string, int> arguments = new Dictionary<string, int> { { "wait", 1 }, { "click", 1 }, { "rclick", 1 }, { "drag", 2 }, { "hold", 2 }, { "key", 1 }, { "scroll", 1 } };

    public void boot()
    {
        // ToList takes a snapshot of the roots, so the loop walks a fixed list while they are
        // destroyed.
        foreach (var root in Engine.Roots.ToList())
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
        Engine.Reset();
        for (int i = 0; i < scene_names.Length; i++)
        {
            SceneManager.Register(i, scene_names[i], Path.Combine(AppContext.BaseDirectory, "scenes", i + "_" + scene_names[i] + ".json"));
        }
        SceneManager.LoadScene(0);
        frames(2);
    }

    public string run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are treated as comments and give empty output.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        if (arguments.TryGetValue(words[0], out var count) && words.Length <= count)
        {
            return "missing argument: " + line.Trim() + "\n";
        }
        switch (words[0])
        {
            case "wait":
                wait(number(words[1]));
                return "";
            case "click":
                return click(words[1], 0);
            case "rclick":
                return click(words[1], 1);
            case "drag":
                return drag(words[1], words[2]);
            case "hold":
                return hold(words[1], number(words[2]));
            case "key":
                return key(words[1]);
            case "scroll":
                // The scroll amount is set as the vertical delta, and one frame is run so the game
                // can read it.
                Input.mouseScrollDelta = new Vector2(0, number(words[1]));
                frames(1);
                return "";
            case "look":
                return look(words.Length > 1 ? words[1] : null);
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    public void wait(float seconds)
    {
        // Rounds to whole frames with a minimum of one: 0 s gives 1 frame and 0.1 s gives 3.
        frames(Mathf.Max(1, Mathf.RoundToInt(seconds / step)));
    }

    public void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(step);
        }
    }

    string click(string path, int button)
    {
        var error = point_at(path);
        if (error != null)
        {
            return error;
        }
        // The first frame runs with the pointer already on the target, then press and release each
        // get their own frame, so the game sees hover, down and up separately.
        frames(1);
        Input.SetMouseButton(button, true);
        frames(1);
        Input.SetMouseButton(button, false);
        frames(1);
        return "";
    }

    string hold(string path, float seconds)
    {
        var error = point_at(path);
        if (error != null)
        {
            return error;
        }
        frames(1);
        // hold always uses the left button.
        Input.SetMouseButton(0, true);
        wait(seconds);
        Input.SetMouseButton(0, false);
        frames(1);
        return "";
    }

    string drag(string from, string to)
    {
        var error = point_at(from);
        if (error != null)
        {
            return error;
        }
        var start = Input.mousePosition;
        frames(1);
        Input.SetMouseButton(0, true);
        frames(1);
        // A successful point_at moves the pointer to the drop target at once; the loop below then
        // moves it again from start toward end.
        error = point_at(to);
        if (error != null)
        {
            // On failure the button is released, so no press stays held after the error returns.
            Input.SetMouseButton(0, false);
            frames(1);
            return error;
        }
        var end = Input.mousePosition;
        for (int i = 1; i <= 5; i++)
        {
            // Quadratic ease-in over five frames, at fractions 1/25, 4/25, 9/25, 16/25 and 1, so
            // the last frame lands exactly on end.
            Input.mousePosition = Vector3.Lerp(start, end, i * i / 25f);
            frames(1);
        }
        Input.SetMouseButton(0, false);
        frames(1);
        return "";
    }

    string key(string keys)
    {
        var codes = new List<KeyCode>();
        // Combinations such as LeftControl+S are split on + and parsed case-insensitively as
        // KeyCode names. Every name is checked before any key goes down, so one unknown name means
        // nothing is pressed.
        foreach (var name in keys.Split('+'))
        {
            KeyCode code;
            if (!Enum.TryParse(name, true, out code))
            {
                return "unknown key: " + name + "\n";
            }
            codes.Add(code);
        }
        // All keys go down on one frame and come up on the next.
        codes.ForEach(c => Input.SetKey(c, true));
        frames(1);
        codes.ForEach(c => Input.SetKey(c, false));
        frames(1);
        return "";
    }

    string point_at(string path)
    {
        var target = Engine.Find(path);
        // Inactive objects are refused just like missing ones.
        if (target == null || !target.activeInHierarchy)
        {
            return "no active object at " + path + "\n";
        }
        var shape = target.GetComponent<Collider2D>();
        if (shape == null || !shape.enabled)
        {
            return "no collider at " + path + "\n";
        }
        var camera = Camera.main;
        if (camera == null)
        {
            return "no camera\n";
        }
        // Aims at the centre of the collider's world bounds, projected through the main camera;
        // the depth is dropped.
        var screen = camera.WorldToScreenPoint(shape.bounds.center);
        Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        return null;
    }

    public string look(string path = null)
    {
        var result = new StringBuilder();
        if (path == null)
        {
            var seen = new Dictionary<string, int>();
            foreach (var root in Engine.Roots.ToList())
            {
                int index;
                // Repeated names get a running index: the first Panel stays /Panel and the second
                // becomes /Panel[1].
                seen[root.name] = index = seen.GetValueOrDefault(root.name, -1) + 1;
                texts(root.transform, "/" + root.name + (index > 0 ? "[" + index + "]" : ""), result);
            }
        }
        else
        {
            var target = Engine.Find(path);
            if (target == null)
            {
                return "no object at " + path + "\n";
            }
            // A trailing slash is trimmed so child paths never contain //.
            texts(target.transform, path.TrimEnd('/'), result);
        }
        return result.ToString();
    }

    static void texts(Transform node, string path, StringBuilder result)
    {
        // An inactive node hides its whole subtree.
        if (!node.gameObject.activeInHierarchy)
        {
            return;
        }
        // TextMeshPro texts are listed before legacy UI Text on the same object; disabled or empty
        // ones are skipped.
        foreach (var text in node.gameObject.components.OfType<TMP_Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
            {
                // Newlines become " | " so each text stays on one output line.
                result.Append(path).Append(": ").AppendLine(text.text.Replace("\n", " | "));
            }
        }
        foreach (var text in node.gameObject.components.OfType<UnityEngine.UI.Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
            {
                result.Append(path).Append(": ").AppendLine(text.text.Replace("\n", " | "));
            }
        }
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < node.childCount; i++)
        {
            var child = node.GetChild(i);
            int index;
            seen[child.name] = index = seen.GetValueOrDefault(child.name, -1) + 1;
            texts(child, path + "/" + child.name + (index > 0 ? "[" + index + "]" : ""), result);
        }
    }

    static float number(string word)
    {
        // Uses the invariant culture, so 0.5 parses the same in any locale; a malformed number
        // throws FormatException out of run.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
