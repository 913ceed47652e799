/*
 * Runs the game from the console. The constructor gives the engine loop Scene.Build, queues scene
 * 0 and runs one frame. Main then passes each input line to Run until input ends or quit is
 * flagged. Run parses the words after the first as invariant-culture floats and picks a command by
 * the first word: call reaches a live component by reflection, drag and wait advance frames under
 * simulated mouse input, and show prints the active hierarchy.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine host's part: loads scene 0, runs frames and plays the typed commands, one a line.
public class Host
{
    public Host()
    {
        EngineHost.sceneBuilder = Scene.Build;
        // This only records the index; the Frame below builds scene 0, wakes its scripts and runs
        // Start before the first command arrives.
        SceneManager.LoadScene(0);
        EngineHost.Frame();
    }

    public static void Main()
    {
        var host = new Host();
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null) host.Run(line);
        // Quit returns at once if the quit command already ran it, so OnApplicationQuit goes out
        // only once.
        EngineHost.Quit();
    }

    public void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not a number becomes 0, so drag 10 20 x 40 still runs, as 10, 20, 0, 40.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "call" when words.Length > 1 && words[1].Contains('.'):
                Call(words[1], words.Skip(2).ToArray());
                EngineHost.Frame();
                break;
            case "drag" when numbers.Length == 4:
                // Eleven held points, i from 0 to 10: from (0, 0) to (100, 50), step 3 is (30,
                // 15). Each point gets a frame, and the release at the end point gets one more.
                for (int i = 0; i <= 10; i++)
                {
                    EngineHost.Mouse(new Vector3(numbers[0] + (numbers[2] - numbers[0]) * i / 10, numbers[1] + (numbers[3] - numbers[1]) * i / 10), true);
                    EngineHost.Frame();
                }
                EngineHost.Mouse(new Vector3(numbers[2], numbers[3]), false);
                EngineHost.Frame();
                break;
            case "wait" when numbers.Length == 1:
                // 0.5 seconds at 1/32 s per frame gives 16 frames; zero or a negative time gives
                // none.
                for (int i = (int)Math.Round(numbers[0] / EngineHost.frameTime); i > 0; i--) EngineHost.Frame();
                break;
            case "show":
                foreach (var root in EngineHost.Roots) Show(root, "");
                break;
            case "quit":
                EngineHost.Quit();
                break;
            default:
                Console.WriteLine("commands: call <Component>.<Method> [args] | drag <x1> <y1> <x2> <y2> | wait <seconds> | show | quit");
                break;
        }
    }

    // What a button's OnClick does: the method on the live component, found by its type or its object's name.
    static void Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string owner = target.Substring(0, dot), name = target.Substring(dot + 1);
        foreach (var component in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Only public methods whose parameter count equals the argument count qualify; among
            // several, the first one listed wins.
            var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            // The owner may be either the component's class name or its GameObject's name.
            if (method == null || component.GetType().Name != owner && component.gameObject.name != owner) continue;
            try
            {
                // Each string is converted to its parameter's type, e.g. true to bool; a failed
                // conversion throws into the catch below.
                var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                if (method.Invoke(component, values) is IEnumerator routine) component.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogError((e as TargetInvocationException)?.InnerException ?? e);
            }
            // Stops at the first matching component, even when that component logged an error.
            return;
        }
        Console.WriteLine("nothing active answers " + target);
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        var line = indent + go.name;
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        var sprite = go.GetComponent<SpriteRenderer>();
        var group = go.GetComponent<CanvasGroup>();
        var button = go.GetComponent<Button>();
        if (text != null) line += " \"" + text.text + "\"";
        if (image != null && image.sprite != null) line += " [" + image.sprite.name + "]";
        if (sprite != null && sprite.enabled && sprite.sprite != null) line += " [" + sprite.sprite.name + "]";
        // Alpha is printed only below 1, to at most two decimals, e.g. 0.5 as (alpha 0.5).
        if (group != null && group.alpha < 1) line += FormattableString.Invariant($" (alpha {group.alpha:0.##})");
        if (button != null && !button.interactable) line += " (disabled)";
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
