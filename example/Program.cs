// The start: registers the scenes, loads the level-select screen, runs the steps given as arguments
// and prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("State");
        // Steps run in order and stop once something sets Host.Quit, such as the quit button;
        // later arguments are skipped.
        foreach (var step in args.TakeWhile(s => !Host.Quit)) Run(step);
        Console.WriteLine("scene: " + Host.Scene);
        // Only Text components on active objects are printed, one line per object, as name and
        // text.
        foreach (var text in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null))
            Console.WriteLine($"{text.name}: {text.text}");
        // Active tagged objects are counted per tag, so three live enemies print Enemy: 3.
        foreach (var tag in Host.Objects.Where(o => o.activeInHierarchy && o.tag != "Untagged").GroupBy(o => o.tag))
            Console.WriteLine($"{tag.Key}: {tag.Count()}");
    }

    // click:NAME, key:KEY:N, drag:NAME:X,Y:N or wait:N
    public static void Run(string step)
    {
        // Parts are split on ':', so drag:Thumb:40,0:10 gives four parts; a step with too few
        // parts throws.
        var p = step.Split(':');
        switch (p[0])
        {
            case "click":
                Host.Click(p[1]);
                break;
            case "key":
                // Only the four arrow keys parse; the key is held for p[2] frames and then
                // released.
                var key = Enum.Parse<KeyCode>(p[1]);
                Host.Keys.Add(key);
                Host.Step(int.Parse(p[2]));
                Host.Keys.Remove(key);
                break;
            case "drag":
                // Invariant culture makes 0.5 parse the same whatever the machine's locale.
                var xy = p[2].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Host.Drag(p[1], new Vector2(xy[0], xy[1]), int.Parse(p[3]));
                break;
            case "wait":
                Host.Step(int.Parse(p[1]));
                break;
            default:
                throw new ArgumentException("unknown step " + step);
        }
    }
}
