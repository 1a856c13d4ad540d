// The program that plays Unity's part and no more: it builds the scene from the layout, runs frames
// at the engine's fixed step and reads commands, one a line, from standard input:
//   click NAME    a mouse click on that active object's button ("A/B" names the child B of A)
//   key NAME      that key pressed for one frame (e.g. key Escape)
//   type TEXT     the text typed, in one frame
//   wait SECONDS  runs frames for that long
//   show          prints what the screen shows
// It ends at the end of input or when the game calls Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    // Builds the scene and runs its first frame.
    public static void Start()
    {
        Engine.Reset();
        Layout.Build();
        Engine.Step();
    }

    public static void Execute(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 2);
        var arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "click":
                var go = GameObject.Find(arg);
                var button = go ? go.GetComponentInChildren<tk2dSimpleButton>() : null;
                if (button == null) Console.WriteLine("no button " + arg);
                else Engine.Click(button.gameObject);
                Engine.Step();
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(arg, out key)) Engine.PressKey(key);
                else Console.WriteLine("no key " + arg);
                Engine.Step();
                break;
            case "type":
                Engine.TypeText(arg);
                Engine.Step();
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command " + parts[0]);
                break;
        }
    }

    // Each active object with an enabled renderer, with its text where it has one, and each shown
    // button with whether it is enabled.
    public static string Show()
    {
        var screen = "";
        foreach (var go in Engine.Roots.SelectMany(r => Engine.Walk(r, false)))
        {
            var button = go.GetComponent<tk2dSimpleButton>();
            var renderer = go.GetComponent<Renderer>();
            if (button != null && button.Shown)
                screen += "button " + go.name + (button.Enabled ? " enabled" : " disabled") + "\n";
            else if (button == null && renderer != null && renderer.enabled)
            {
                var text = renderer as tk2dTextMesh;
                var sprite = renderer as SpriteRenderer;
                screen += go.name + (text != null ? ": " + text.text : "")
                    + (sprite != null && sprite.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.##})", sprite.color.a) : "") + "\n";
            }
        }
        return screen;
    }
}
