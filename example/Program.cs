// The example's command line: dotnet run --project example -- [--server URL] [--no-ground-plane] SCENE [STEP ...]
// Steps: frames:N, tap:NAME, tap:X,Y, drag:X1,Y1,X2,Y2, pinch:X,Y,D1,D2, key:NAME,N, type:TEXT,
// mnz:PATH,NAME and dump.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Main sends Host.Output to the console; calling Run directly leaves Output as it already
        // was.
        Host.Output = Console.WriteLine;
        return Run(args);
    }

    public static int Run(params string[] args)
    {
        string server = "http://127.0.0.1:8080/";
        int i = 0;
        // GroundPlane is static, so each Run sets it back to true before the options can turn it
        // off.
        Vuforia.TrackerManager.GroundPlane = true;
        // Options are read only while arguments start with "--". The first argument that doesn't
        // is the scene, and unknown options are passed over.
        for (; i < args.Length && args[i].StartsWith("--"); i++)
        {
            if (args[i] == "--server") server = args[++i].TrimEnd('/') + "/";
            else if (args[i] == "--no-ground-plane") Vuforia.TrackerManager.GroundPlane = false;
        }
        if (i == args.Length)
        {
            Console.Error.WriteLine("usage: example [--server URL] [--no-ground-plane] SCENE [STEP ...]");
            return 2;
        }
        Host.Reset();
        Scenes.Register(server);
        Host.StartScene(args[i]);
        foreach (var step in args.Skip(i + 1)) Step(step);
        return 0;
    }

    static void Step(string step)
    {
        // The verb is the text before the first colon and arg is everything after it, so
        // "type:a:b" gives "type" and "a:b". For "dump" there is no colon, and Math.Min keeps
        // Substring at the string's end, giving an empty arg.
        string verb = step.Split(':')[0], arg = step.Substring(Math.Min(step.Length, verb.Length + 1));
        string[] parts = arg.Split(',');
        float F(int k) => float.Parse(parts[k], CultureInfo.InvariantCulture);
        switch (verb)
        {
            case "frames": Host.Frames(int.Parse(arg)); break;
            // Coordinates take priority when there are two parts and the first parses as a number.
            // So "tap:100,200" taps a point, while "tap:Quad" falls through to the next case and
            // looks up a collider by name.
            case "tap" when parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _): Host.Tap(F(0), F(1)); break;
            case "tap": if (!Host.Tap(arg)) Host.Output("no collider " + arg + " on screen"); break;
            case "drag": Host.Drag(F(0), F(1), F(2), F(3)); break;
            case "pinch": Host.Pinch(F(0), F(1), F(2), F(3)); break;
            case "key": Host.Key(Enum.Parse<KeyCode>(parts[0]), int.Parse(parts[1])); break;
            case "type": Host.Type(arg); break;
            case "mnz":
                var loader = GameObject.Find("ARCamera")?.GetComponent<carica_file>();
                if (loader == null) Host.Output("no carica_file in this scene");
                else loader.StartCoroutine(loader.leggi_data_mnz(parts[0], parts[1]));
                break;
            case "dump": Host.Output(Host.Dump()); break;
            default: Host.Output("unknown step " + step); break;
        }
    }
}
