// The player: it plays Unity's part for the game on the engine stand-in. It builds the scenes,
// loads Intro, and passes the commands of standard input in, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a play from text commands and turns hierarchy paths into objects and objects into printable
/// state.
/// </summary>
public static class Player
{
    public static void Main()
    {
        Start();
        // hasQuit is tested before each read, so no line is read after a command quits; a null
        // from ReadLine ends the input.
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null) Run(line);
        Engine.Quit();
    }

    /// <summary>A new play: the scenes registered, the ad service's stand-in as the activity, Intro loaded.</summary>
    public static void Start()
    {
        // Play can find Intro's builder only because Scenes.Register, after the reset, put it in
        // under that name.
        Engine.Reset();
        Scenes.Register();
        // Routes the game's activity calls to AdService.Call.
        AdService.Register();
        Engine.Play("Intro");
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps spaces in the argument: click Canvas/Menus/Menu
        // gives click and the path, and a blank line gives an empty word.
        var words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Engine.Tap(Find(rest)); break;
            case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(rest)); break;
            // Invariant culture reads 0.5 the same in any locale.
            case "wait": Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "send":
                var parts = rest.Split(' ', 3);
                GameObject.Find(parts[0]).SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
                break;
            case "show": Console.WriteLine(Show(Find(rest))); break;
            case "quit": Engine.Quit(); break;
            case "": break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>The object at a hierarchy path from a root object; a segment can be a child's index.</summary>
    public static GameObject Find(string path)
    {
        // Integer segments are child indexes and others are child names, so Canvas/Menus/0 is the
        // first child of Menus, and a child named only with digits can't be reached by name.
        var segments = path.Split('/');
        var t = Engine.rootObjects.FirstOrDefault(r => r.name == segments[0])?.transform;
        foreach (var segment in segments.Skip(1))
        {
            // Stops at the first missing step; the check below then throws with the whole path.
            if (t == null) break;
            t = int.TryParse(segment, out int index) ? (index < t.childCount ? t.GetChild(index) : null) : t.Find(segment);
        }
        if (t == null) throw new ArgumentException("no object at " + path);
        return t.gameObject;
    }

    public static string Show(GameObject go)
    {
        var lines = new List<string> { go.name + (go.activeSelf ? " active" : " inactive") + (go.activeInHierarchy ? "" : " (not in hierarchy)") + " at " + go.transform.position };
        foreach (var c in go.GetComponents<Component>().Skip(1))
        {
            // The first matching case wins, so a MeshRenderer prints as a Renderer; other
            // components list their own public primitive, enum or string fields, such as
            // dialogResult=False, dialogShowing=False.
            string state = c switch
            {
                Text t => "text \"" + t.text + "\"",
                Image i => "sprite " + i.sprite + ", colour " + i.color,
                Renderer r => "material " + r.material + (r.enabled ? "" : ", disabled"),
                Animator a => "state " + a.currentState + string.Concat(a.boolValues.Select(b => ", " + b.Key + "=" + b.Value)),
                Camera cam => "field of view " + cam.fieldOfView.ToString("F1", CultureInfo.InvariantCulture),
                AudioSource s => (s.isPlaying ? "playing" : "stopped") + (s.mute ? ", muted" : ""),
                ParticleSystem p => p.isPlaying ? "playing" : "stopped",
                MenuManager m => "current menu " + m.currentMenu?.name,
                _ => string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)).Select(f => f.Name + "=" + f.GetValue(c))),
            };
            // Every disabled Behaviour gets this note, whichever case printed it.
            if (c is Behaviour behaviour && !behaviour.enabled) state += " (disabled)";
            // Vertex colours are listed only when the object also carries a mesh effect.
            if (c is Graphic g && go.GetComponent<UnityEngine.UI.BaseMeshEffect>() != null)
                state += ", vertex colours " + string.Join(" ", g.DrawMesh().Select(v => v.position.y + ":" + v.color));
            lines.Add("  " + c.GetType().Name + ": " + state);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
