// The host's part that the engine would play: it registers the scene builders, builds the scene
// named on the command line and drives the frame loop from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        // With no argument the menu scene is built first; any other name must be a key in
        // EngineLoop.Builders, since Load indexes that dictionary directly and an unknown name
        // throws there, outside Execute's catch.
        EngineLoop.Load(args.Length > 0 ? args[0] : "MenuScene");
        string line;
        // Commands are read until standard input ends, where ReadLine gives null, or until some
        // code sets EngineLoop.Quitting; nothing runs between commands, so game time passes only
        // through wait, press, mouse and click.
        while (!EngineLoop.Quitting && (line = Console.ReadLine()) != null)
        {
            Host.Execute(line, Console.Out);
        }
    }
}

public static class Host
{
    public const string Commands = "wait S | hold K | release K | press K | mouse N | click METHOD [ARG] | show";

    public static void Execute(string line, TextWriter output)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so "  wait
        // 0.5 " gives the two words wait and 0.5, and a blank line gives none and is ignored.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Invariant culture keeps 0.5 readable whatever the machine's locale; Run
                    // turns the seconds into a rounded count of frames, so a time shorter than
                    // half a frame runs none.
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "hold":
                    // Hold and release only change the input state and run no frame, which lets a
                    // key stay down across several later waits.
                    Input.Hold(Key(words[1]));
                    break;
                case "release":
                    Input.Release(Key(words[1]));
                    break;
                case "press":
                    // Press and mouse run exactly one frame straight away, so the press is seen by
                    // the frame that follows it at once.
                    Input.Press(Key(words[1]));
                    EngineLoop.Frame();
                    break;
                case "mouse":
                    Input.PressMouse(int.Parse(words[1]));
                    EngineLoop.Frame();
                    break;
                case "click":
                    // Releasing first means a button left down by an earlier mouse command is up
                    // before the method runs and during the frame that follows.
                    Input.ReleaseMouse(0);
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    EngineLoop.Frame();
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0] + " (" + Commands + ")");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMethodException || e is TargetInvocationException)
        {
            // A reflective call wraps the invoked method's own exception in
            // TargetInvocationException, so the inner message is printed when there is one; a
            // missing argument shows up as IndexOutOfRangeException from words[1].
            output.WriteLine("bad command: " + line + " (" + (e.InnerException ?? e).Message + ")");
        }
    }

    static KeyCode Key(string name)
    {
        // Names are matched case-sensitively against KeyCode, as in "hold Space"; an unknown name
        // makes Enum.Parse throw ArgumentException, which Execute reports as a bad command.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name);
    }

    // Calls a public method of the scene's active components as a UI button would, on the left
    // button's release, which the GUI sees in that frame. The argument is an int or the name of an
    // object.
    static void Click(string method, string argument)
    {
        // The active objects are copied first so that the invoked method may create or remove
        // objects without breaking this loop. Scene order decides: the first component whose
        // public instance method has the name and the parameter count wanted, 0 or 1, is the only
        // one called.
        foreach (GameObject o in EngineLoop.Objects.Where(o => o.activeInHierarchy).ToList())
        {
            foreach (Component c in o.components)
            {
                MethodInfo info = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                if (info == null || info.GetParameters().Length != (argument == null ? 0 : 1))
                {
                    continue;
                }
                object[] args = new object[0];
                if (argument != null)
                {
                    // "4" is passed as the int 4; any other text is looked up as an object name,
                    // and Find throws ArgumentException when none matches.
                    args = new object[] { int.TryParse(argument, out int n) ? n : (object)Find(argument) };
                }
                info.Invoke(c, args);
                return;
            }
        }
        throw new MissingMethodException("no active component has " + method);
    }

    public static GameObject Find(string name)
    {
        // Inactive objects count too, and the first match in scene order wins when names repeat.
        GameObject found = EngineLoop.Objects.FirstOrDefault(o => o.name == name);
        if (found == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return found;
    }

    static string Path(Transform t)
    {
        // Parents are walked up recursively, giving a path such as AI3/Marker.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    // The scene's name, the cursor, and each active object with its position, text, line and
    // shown renderers.
    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + EngineLoop.SceneName + ", cursor " + Cursor.lockState + (Cursor.visible ? " visible" : " hidden"));
        foreach (GameObject o in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            List<string> parts = new List<string> { Path(o.transform), o.transform.position.ToString() };
            Text text = o.GetComponent<Text>();
            if (text != null)
            {
                parts.Add("text \"" + text.text + "\"");
            }
            Image image = o.GetComponent<Image>();
            if (image != null)
            {
                // Each channel is rounded to a byte and printed as hex, so the key-binding
                // highlight made from Color32(199, 212, 226) shows as color #C7D4E2.
                parts.Add(string.Format("color #{0:X2}{1:X2}{2:X2}", (int)Math.Round(image.color.r * 255), (int)Math.Round(image.color.g * 255), (int)Math.Round(image.color.b * 255)));
            }
            LineRenderer line = o.GetComponent<LineRenderer>();
            if (line != null)
            {
                // Only the first two positions are printed, the ones SetPosition fills at indices
                // 0 and 1.
                parts.Add("line " + line.positions[0] + " to " + line.positions[1]);
            }
            // Line renderers are left out because they are printed above, disabled renderers are
            // not listed, and alpha is added only when below 1, with two decimals in invariant
            // culture.
            foreach (Renderer r in o.components.OfType<Renderer>().Where(r => r.enabled && !(r is LineRenderer)))
            {
                SpriteRenderer sprite = r as SpriteRenderer;
                parts.Add("shown " + r.GetType().Name + (sprite != null && sprite.sprite != null ? " \"" + sprite.sprite.name + "\"" : "")
                    + (r.material.color.a < 1f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", r.material.color.a) : ""));
            }
            output.WriteLine("  " + string.Join(", ", parts));
        }
    }
}
