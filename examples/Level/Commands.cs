/*
 * Drives the loaded level from text: Run splits a line into words and dispatches on the first.
 * Actions are pressed or released at once with no frame played, keys and scroll events are queued
 * for exactly one frame, wait advances time, and show and gizmos only read the scene. Play steps
 * PlayerLoop and, after each frame, rotates the two line sets that Log compares against.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

// Plays the loaded level from typed commands, one a line, and writes the game's log lines to output.
public class Commands
{
    readonly TextWriter output;
    /// <summary>
    /// The previous frame's log lines and the current frame's; a line logged every frame prints
    /// once, and prints again only after a frame without it.
    /// </summary>
    HashSet<string> lastFrame = new HashSet<string>();
    HashSet<string> thisFrame = new HashSet<string>();

    public Commands(TextWriter output)
    {
        this.output = output;
        Application.logMessageReceived += Log;
    }

    // A line that the last frame wrote too is folded into the one already written.
    void Log(string line)
    {
        // Lines are not compared within one frame, so a line logged twice in the same frame prints
        // twice; lines logged between frames, as by gizmos, join the next frame's set.
        if (!lastFrame.Contains(line))
        {
            output.WriteLine(line);
        }
        thisFrame.Add(line);
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "move":
                    Vector2 value = new Vector2(Number(words[1]), Number(words[2]));
                    // A zero vector, as from move 0 0, releases Move rather than pressing it with
                    // zero; a missing word or a bad number lands in the catch below.
                    Press("Move", value == Vector2.zero ? null : value);
                    break;
                case "press":
                    Press(words[1], 1f);
                    break;
                case "release":
                    Press(words[1], null);
                    break;
                // A name that fails to parse falls through to the unknown-command reply; the key
                // lasts one frame because each frame ends by clearing Input.keys.
                case "key" when Enum.TryParse(words[1], out KeyCode key):
                    Input.keys.Add(key);
                    Play(1);
                    break;
                case "scroll":
                    Event.current = new Event { isScrollWheel = true, delta = new Vector2(0, Number(words[1])) };
                    Play(1);
                    break;
                case "wait":
                    // Seconds become whole frames: wait 1 at 0.02 plays 50 frames, while wait 0.01
                    // gives 0.5, which Math.Round takes to the even 0, so nothing plays; a
                    // negative wait plays none either.
                    Play((int)Math.Round(Number(words[1]) / Time.deltaTime));
                    break;
                case "show":
                    Show(string.Join(" ", words.Skip(1)));
                    break;
                case "gizmos":
                    PlayerLoop.DrawGizmos();
                    break;
                default:
                    output.WriteLine("unknown command or name: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            output.WriteLine("bad command: " + line);
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Presses an enabled action with that value, or releases it with none.
    void Press(string name, object value)
    {
        InputAction action = InputSystem.ListEnabledActions().Find(a => a.name == name);
        if (action == null)
        {
            output.WriteLine("no enabled action: " + name);
        }
        else if (value == null)
        {
            action.Release();
        }
        else
        {
            action.Press(value);
        }
    }

    void Play(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
            lastFrame = thisFrame;
            thisFrame = new HashSet<string>();
        }
    }

    // The object's position and its components' fields, public and [SerializeField] ones, as an inspector shows them.
    void Show(string name)
    {
        GameObject shown = PlayerLoop.objects.Find(o => o.name == name);
        if (shown == null)
        {
            output.WriteLine("no object named: " + name);
            return;
        }
        output.WriteLine(name + " " + shown.transform.position + (shown.activeSelf ? "" : " (inactive)"));
        foreach (Component component in shown.GetComponents<Component>())
        {
            output.WriteLine("  " + component.GetType().Name);
            // Inherited public fields come back too, but private fields only for the component's
            // own type, so a [SerializeField] private field of a base class is not listed.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.DeclaringType != typeof(Component) && field.DeclaringType != typeof(UnityEngine.Object))
                {
                    output.WriteLine("    " + field.Name + ": " + Text(field.GetValue(component)));
                }
            }
        }
    }

    static string Text(object value)
    {
        if (value is UnityEngine.Object obj)
        {
            // A destroyed object equals null through Object's == operator and prints None like an
            // empty reference; a component prints as its GameObject's name.
            return obj == null ? "None" : obj is Component component ? component.gameObject.name : obj.name;
        }
        if (value is IEnumerable items && !(value is string))
        {
            return "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]";
        }
        return value == null ? "None" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
