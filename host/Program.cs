// The start program: does the engine's part for the game's scripts. It registers the scenes,
// loads scene 0 and runs frames on a simulated clock, taking the player's input from standard
// input, one command a line (see README.md), and prints what the game logs as it goes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Execute(line);
        return 0;
    }

    /// <summary>Runs one typed command.</summary>
    public static void Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "click": Click(words[1], string.Join(" ", words.Skip(2))); break;
            case "tap":
                Engine.Press(new Vector2(F(1), F(2)));
                Engine.Release(new Vector2(F(1), F(2)));
                break;
            case "drag":
                Engine.Press(new Vector2(F(1), F(2)));
                Engine.Drag(new Vector2(F(3), F(4)));
                Engine.Release(new Vector2(F(3), F(4)));
                break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(words[1])); break;
            case "wait": Engine.Run(F(1)); break;
            case "show": Show(); break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>
    /// The UIButton of that name runs its delegates; else the public method of that name on an
    /// active script runs, as the engine's button listener calls it. TEXT is its argument: a
    /// string, or for a script parameter the object of that name or index among those scripts.
    /// </summary>
    static void Click(string name, string text)
    {
        var button = Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<UIButton>());
        if (button != null)
        {
            Engine.Step(() => EventDelegate.Execute(button.GetComponent<UIButton>().onClick));
            return;
        }
        foreach (var script in Active<MonoBehaviour>())
        {
            var method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
            if (method == null || method.DeclaringType.Assembly == typeof(MonoBehaviour).Assembly) continue;
            var parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Argument(parameters[0].ParameterType, text) };
            Engine.Step(() => method.Invoke(script, args));
            return;
        }
        Console.WriteLine("Nothing to click: " + name);
    }

    static object Argument(Type type, string text)
    {
        if (type == typeof(string)) return text;
        var candidates = Active<Component>().Where(type.IsInstanceOfType).ToList();
        return int.TryParse(text, out var index) ? candidates[index] : candidates.First(c => c.gameObject.name == text);
    }

    static System.Collections.Generic.IEnumerable<T> Active<T>() =>
        Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

    /// <summary>The screen in words: each active object's name, position, and its text or sprite name.</summary>
    static void Show()
    {
        foreach (var go in Engine.AllObjects().Where(g => g.activeInHierarchy))
        {
            var depth = 0;
            for (var t = go.transform.parent; t != null; t = t.parent) depth++;
            var text = go.GetComponent<Text>()?.text ?? go.GetComponent<UILabel>()?.text;
            var sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<Image>()?.sprite;
            var p = go.transform.position;
            Console.WriteLine(new string(' ', depth * 2) + go.name + " (" + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ")"
                + (text != null ? " \"" + text + "\"" : sprite != null ? " [" + sprite.name + "]" : ""));
        }
    }
}
