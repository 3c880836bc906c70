// The host: registers the scenes with the engine stand-in, loads the first one (or the one named
// on the command line), runs frames at 60 a second and reads the commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : null);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Host.Command(line)) { }
        return 0;
    }
}

public static class Host
{
    public static void Start(string scene)
    {
        Scenes.Register();
        Engine.LoadNow(scene ?? Scenes.First);
        Engine.Run(2);
    }

    /// <summary>Carries out one command; false on quit.</summary>
    public static bool Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        Console.WriteLine("> " + line.Trim());
        switch (w[0])
        {
            case "click": if (!Engine.Click(w[1])) Console.WriteLine("no active button " + w[1]); Engine.Step(); break;
            case "tap": Input.Tap(); Engine.Run(2 * Engine.FrameTime); break;
            case "key": Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Run(2 * Engine.FrameTime); break;
            case "pause": PauseApp(); Engine.Step(); break;
            case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "touch":
            case "untouch": Touch(w[1], w[2], w[0] == "touch"); Engine.Step(); break;
            case "show": Console.Write(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
        return !Engine.QuitRequested;
    }

    // the app goes to the background and comes back: OnApplicationPause(true), then (false)
    static void PauseApp()
    {
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            Engine.Call(b, "OnApplicationPause", true);
        Engine.Step();
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            Engine.Call(b, "OnApplicationPause", false);
    }

    static void Touch(string a, string b, bool begin)
    {
        GameObject x = Find(a), y = Find(b);
        if (x == null || y == null || !Engine.Touch(x, y, begin)) Console.WriteLine("no colliders " + a + " and " + b);
    }

    // a name that several objects share means the newest of them
    static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<GameObject>().LastOrDefault(g => g.name == name);

    static string Show()
    {
        string s = Engine.Show();
        if (Notification.Notify && Notification.Notify.canvas && Notification.Notify.canvas.activeInHierarchy)
            s += "  popup: " + Notification.Notify.CURRENT_ACTION + "\n";
        return s;
    }
}
