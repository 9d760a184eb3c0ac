// Unity's part, run by hand: starts the game (or, with "vmax", the VMAX test screen) on the engine
// stand-in and reads one command a line; each command acts, then one frame runs.
using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each input line goes to Run, which carries out one command and then runs one Engine.Frame; wait,
/// quit and unknown commands return before that frame.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Only an exact first argument "vmax" boots the VMAXSample scene; no argument, or any
        // other one, boots MiverioS.
        Boot(args.Length > 0 && args[0] == "vmax" ? "VMAXSample" : "MiverioS");
        Console.WriteLine("Commands: show, press NAME, type N TEXT, key Escape, wait SECONDS, peer ID TEXT, drop ID, lost, background, foreground, quit");
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) Run(line);
        // This is reached when input ends or after a quit command; Application.Quit returns at
        // once when Engine.HasQuit is set, so OnApplicationQuit is broadcast only once either way.
        Application.Quit();
    }

    public static void Boot(string scene)
    {
        Engine.Reset();
        // Registration comes before Start because Start is given one of the scene names that
        // Scenes.Register adds.
        Scenes.Register();
        Engine.Start(scene);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps everything after the first word together: "type 2
        // hello world" gives "type" and "2 hello world", and the type case then splits that into
        // field "2" and text "hello world".
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        var realTime = PlayGamesPlatform.Instance.RealTime;
        switch (words[0])
        {
            case "show": Show(); break;
            case "press": Press(rest); break;
            case "type":
                var typed = rest.Split(' ', 2);
                // A field number that is not an integer and a field that GUI.Type rejects both
                // print the same message; with no text given, an empty string is typed.
                if (!int.TryParse(typed[0], out var field) || !GUI.Type(field, typed.Length > 1 ? typed[1] : "")) Console.WriteLine("no text field " + typed[0]);
                break;
            case "key":
                if (Enum.TryParse<KeyCode>(rest, out var key)) Input.Press(key);
                else Console.WriteLine("unknown key " + rest);
                break;
            case "wait":
                // Invariant culture makes "0.5" read as half a second whatever the machine's
                // locale; this case returns rather than breaks, so no extra frame follows
                // Engine.Run.
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.Run(seconds);
                else Console.WriteLine("wait takes seconds");
                return;
            case "peer":
                var message = rest.Split(' ', 2);
                if (!realTime.Deliver(message[0], message.Length > 1 ? message[1] : "")) Console.WriteLine("no peer " + message[0] + " in a room");
                break;
            case "drop":
                if (!realTime.Drop(rest)) Console.WriteLine("no peer " + rest + " in a room");
                break;
            case "lost":
                if (!realTime.Lose()) Console.WriteLine("no room");
                break;
            case "background": Engine.Broadcast("OnApplicationPause", true); break;
            case "foreground": Engine.Broadcast("OnApplicationPause", false); break;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("unknown command " + words[0]); return;
        }
        Engine.Frame();
    }

    static void Press(string name)
    {
        // The first object with this name that is active in the hierarchy and has a Button wins,
        // so among same-named buttons such as clickClose only those on an open canvas can match.
        var button = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        // Without such a Button, the name is tried as a GUI control, and it is reported only when
        // GUI.Press also fails.
        if (button != null) Engine.Guard(button.onClick.Invoke);
        else if (!GUI.Press(name)) Console.WriteLine("no button " + name);
    }

    /// <summary>
    /// Joins names from the root down, so skorT under canvasResult prints as "canvasResult/skorT".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static void Show()
    {
        Console.WriteLine("scene " + Engine.Scene);
        var active = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        foreach (var o in active)
        {
            var text = o.GetComponent<Text>();
            if (text != null) Console.WriteLine("text " + Path(o.transform) + ": \"" + text.text + "\"");
            var image = o.GetComponent<Image>();
            // Alpha prints with one or two decimals; fill is added only when it is below 1, so a
            // fill of 0.5 reads ", fill 0.50".
            if (image != null)
                Console.WriteLine("image " + Path(o.transform) + ": " + (image.sprite?.name ?? "no sprite") + ", alpha " + image.color.a.ToString("0.0#", CultureInfo.InvariantCulture)
                    + (image.fillAmount < 1 ? ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            // Positions print only for bus objects (names starting with "Bis"), road pieces (names
            // starting with "road") and the object named "cam".
            if (o.name.StartsWith("Bis") || o.name == "cam" || o.name.StartsWith("road"))
                Console.WriteLine("at " + Path(o.transform) + ": " + o.transform.position);
        }
        var buttons = active.Where(o => o.GetComponent<Button>() != null).Select(o => o.name).ToList();
        if (buttons.Count > 0) Console.WriteLine("buttons: " + string.Join(", ", buttons));
        foreach (var control in GUI.Controls) Console.WriteLine("gui " + control);
    }
}
