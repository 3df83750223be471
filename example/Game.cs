using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the scene, runs frames at 60 a second and hands the scripts the typed
/// commands as input, one command a line. After each command it prints the on-screen texts that changed.
/// </summary>
public static class Game
{
    private const float FrameTime = 1f / 60;
    private const string Help = "commands: w|a|s|d [SECONDS], look DX DY, e, f, click, rclick, type TEXT, key NAME [TIMES], wait SECONDS, menu OBJECT ITEM, show";
    private static readonly Dictionary<Component, string> onScreen = new Dictionary<Component, string>();
    private static CollapsingWriter output;

    public static void Main()
    {
        Start(Console.Out);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads the scene, runs its first frame and prints what is on screen.</summary>
    public static void Start(TextWriter writer)
    {
        output = new CollapsingWriter(writer);
        Console.SetOut(output);
        Console.SetError(output);
        onScreen.Clear();
        Scene.Build();
        RunFrames(1);
        PrintChanges();
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "";
        string rest = line.Trim().Substring(command.Length).TrimStart();
        try
        {
            Command(command, words, rest);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine(Help);
        }
        PrintChanges();
    }

    private static void Command(string command, string[] words, string rest)
    {
        switch (command)
        {
            case "w": case "a": case "s": case "d":
                Press(command, FrameCount(words.Length > 1 ? Number(words[1]) : 0.5f));
                break;
            case "look":
                Look(Number(words[1]), Number(words[2]));
                break;
            case "e": case "f":
                Press(command, 1);
                break;
            case "click":
                Pulse((Scene.Shoot, null), (Scene.Hit, null));
                break;
            case "rclick":
                Pulse((Scene.Zoom, null));
                break;
            case "type":
                foreach (char c in rest) Press(c == ' ' ? "Space" : c.ToString(), 1);
                break;
            case "key":
                for (int i = words.Length > 2 ? int.Parse(words[2]) : 1; i > 0; i--) Press(words[1], 1);
                break;
            case "wait":
                RunFrames(FrameCount(Number(words[1])));
                break;
            case "menu":
                Menu(words[1], string.Join(" ", words.Skip(2)));
                RunFrames(1);
                break;
            case "show":
                output.Flush();
                foreach (var (what, text) in Texts()) Console.WriteLine($"{what.name}: {text}");
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    private static int FrameCount(float seconds) => Math.Max(1, (int)MathF.Round(seconds * 60));

    /// <summary>Runs frames until the game quits.</summary>
    private static void RunFrames(int frames)
    {
        for (int i = 0; i < frames && !Application.isQuitting; i++)
        {
            Engine.Frame(FrameTime);
            if (Application.isQuitting) Console.WriteLine("Application.Quit: the game ends.");
        }
    }

    /// <summary>Holds a key down for that many frames: the keyboard, "any key" and the action bound to the key see it.</summary>
    private static void Press(string key, int frames)
    {
        if (!Keyboard.current.Press(key))
        {
            Console.WriteLine("no key named " + key);
            return;
        }
        Scene.Keys.TryGetValue(key, out var bound);
        Scene.AllKeyboard.Press();
        bound.action?.Press(bound.value);
        RunFrames(frames);
        bound.action?.Release();
        Scene.AllKeyboard.Release();
    }

    /// <summary>Moves the mouse as a hand does, at most 100 pixels a frame.</summary>
    private static void Look(float dx, float dy)
    {
        int frames = Math.Max(1, (int)MathF.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 100));
        for (int i = 0; i < frames; i++) Pulse((Scene.Turn, new Vector2(dx / frames, dy / frames)));
    }

    /// <summary>A mouse button or movement for one frame.</summary>
    private static void Pulse(params (InputAction action, object value)[] actions)
    {
        foreach (var (action, value) in actions) action.Press(value);
        RunFrames(1);
        foreach (var (action, _) in actions) action.Release();
    }

    /// <summary>Runs a [ContextMenu] item of a component on the named object, as the editor does.</summary>
    private static void Menu(string objectName, string item)
    {
        var methods = UnityEngine.Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None)
            .Where(c => c.name == objectName)
            .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Select(m => (c, m)))
            .ToList();
        if (methods.Count == 0) Console.WriteLine($"no menu item {item} on {objectName}");
        foreach (var (component, method) in methods) method.Invoke(component, null);
    }

    /// <summary>Texts and pictures that a player sees: active, not faded out, not empty.</summary>
    private static IEnumerable<(Component what, string text)> Texts()
    {
        foreach (var c in UnityEngine.Object.FindObjectsByType<Behaviour>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            string text = c is TMP_Text t ? t.text : c is Image i && i.sprite != null ? $"[{i.sprite.name}]" : "";
            bool faded = false;
            for (var p = c.transform; p != null; p = p.parent) faded |= p.GetComponent<CanvasGroup>()?.alpha <= 0.001f;
            if (text != "" && !faded) yield return (c, text);
        }
    }

    private static void PrintChanges()
    {
        output.Flush();
        var now = Texts().ToDictionary(x => x.what, x => x.text);
        foreach (var (what, text) in now)
            if (!onScreen.TryGetValue(what, out var before) || before != text) Console.WriteLine($"{what.name}: {text}");
        foreach (var what in onScreen.Keys.Where(k => !now.ContainsKey(k)))
            Console.WriteLine($"{what.name}: (gone)");
        onScreen.Clear();
        foreach (var (what, text) in now) onScreen[what] = text;
        output.Flush();
    }

    /// <summary>Prints a line repeated frame after frame once, with its count, as the console's Collapse does.</summary>
    private class CollapsingWriter : TextWriter
    {
        private readonly TextWriter target;
        private string last;
        private int count;

        public CollapsingWriter(TextWriter target) => this.target = target;
        public override Encoding Encoding => target.Encoding;

        public override void WriteLine(string value)
        {
            if (value == last)
            {
                count++;
                return;
            }
            Flush();
            last = value;
            count = 1;
        }

        public override void Flush()
        {
            if (last != null) target.WriteLine(count > 1 ? $"{last} (x{count})" : last);
            last = null;
            target.Flush();
        }
    }
}
