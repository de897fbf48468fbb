/*
 * Runs the game from a console. The arguments choose the level and the settings. After that, each
 * input line sets an input value, sends a message to a named object, or runs frames and prints one
 * line of state. Start must come first: it resets time, input and the quit flag and then builds
 * the level. Run builds any level a script asks for between frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part of Unity's player: builds the level, feeds device input and the UI
/// library's button messages, runs frames and prints what the game shows.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The invariant culture makes the number formatting in State and the int.Parse calls in
        // Start use '.' decimals whatever the system locale; Number also passes it explicitly.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: LEVEL [controlMode] [vehicleSelected] [auto|manual]");
            return;
        }
        // Start runs outside the try below, so a non-numeric controlMode or vehicleSelected ends
        // the program with a FormatException.
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                string state = Command(line);
                if (state != null) Console.WriteLine(state);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Lines with an unknown command, a bad number, too few words or an unknown object
                // name are reported and skipped. Any other exception ends the program.
                Console.Error.WriteLine("cannot read: " + line);
            }
        }
    }

    /// <summary>Sets CurrentSettings from the arguments, as the car-selection screen would, and builds the level.</summary>
    public static void Start(params string[] args)
    {
        // Shared static state is reset, so a second call to this public method starts a fresh run.
        Time.timeScale = 1;
        Input.ResetInputAxes();
        Application.hasQuit = false;
        CurrentSettings.controlMode = args.Length > 1 ? int.Parse(args[1]) : 0;
        CurrentSettings.vehicleSelected = args.Length > 2 ? int.Parse(args[2]) : 0;
        // Auto shifting is off only when the fourth argument is exactly "manual". "auto", any
        // other word or no argument leaves it on.
        CurrentSettings.toggleAutoShift = args.Length <= 3 || args[3] != "manual";
        Levels.Load(args[0]);
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>Carries out one input line; a run answers with the state line.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        // The name is every word between the command and the last word, so "button Shift Up 1"
        // gives "Shift Up" with the value "1". With only two words the name is empty.
        string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
        switch (words[0])
        {
            case "axis": Input.SetAxis(name, Number(words[words.Length - 1])); return null;
            // Only "1" presses the button; any other last word releases it.
            case "button": Input.SetButton(name, words[words.Length - 1] == "1"); return null;
            case "touch":
                var touches = new List<Touch>();
                // The words after "touch" are read as x, y pairs. An odd last number is ignored,
                // and "touch" alone clears all touches.
                for (int i = 1; i + 1 < words.Length; i += 2) touches.Add(new Touch { position = new Vector2(Number(words[i]), Number(words[i + 1])) });
                Input.touches = touches.ToArray();
                return null;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.SetMouseButton(0, words[3] == "1");
                return null;
            case "tilt": Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3])); return null;
            case "send":
                GameObject target = GameObject.Find(words[1]);
                if (target == null) throw new ArgumentException("no object " + words[1]);
                // A fourth word passes a bool that is true only for "true"; without one, the
                // message gets null.
                target.SendMessage(words[2], words.Length > 3 ? (object)(words[3] == "true") : null);
                return null;
            case "run":
                Run(int.Parse(words[1]));
                // run is the only command that answers with a line.
                return State();
            default: throw new FormatException();
        }
    }

    /// <summary>Runs frames of 1/60 s, building the level that a script loads.</summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // The check before each frame means a level asked for during one frame is built before
            // the next. The check after the loop makes the printed state show the new level.
            if (Application.isLoadingLevel) Levels.Load(Application.loadedLevelName);
            Player.Frame(1 / 60f);
        }
        if (Application.isLoadingLevel) Levels.Load(Application.loadedLevelName);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        // Returns null when no such object exists.
        return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    static string Needle(GameObject marker)
    {
        float z = marker.transform.localEulerAngles.z;
        // Signed degrees: an angle of 350 prints as -10.0.
        return (z > 180 ? z - 360 : z).ToString("0.0");
    }

    public static string State()
    {
        // The result is one line of space-separated fields. The vehicle, camera and gauge fields
        // appear only when such an object exists.
        var parts = new List<string> { Application.loadedLevelName, "t=" + Time.time.ToString("0.00"), "scale=" + Time.timeScale };
        var vehicle = Find<VehicleParent>();
        if (vehicle) parts.Add("car=" + vehicle.transform.position + " speed=" + vehicle.forwardSpeed.ToString("0.0") + " gear=" + vehicle.gear + " steer=" + vehicle.steerInput.ToString("0.00"));
        var camera = Find<Camera>();
        if (camera) parts.Add("cam=" + camera.transform.position);
        var cameraScript = camera ? camera.GetComponent(typeof(CameraScript)) as CameraScript : null;
        if (cameraScript) parts.Add("pos=" + cameraScript.pos + " mode=" + cameraScript.mode);
        var speedometer = Find<Speedometer>();
        if (speedometer) parts.Add("speedo=" + Needle(speedometer.marker));
        var tachometer = Find<Tachometer>();
        if (tachometer) parts.Add("tacho=" + Needle(tachometer.marker));
        var steeringWheel = Find<SteeringWheel>();
        if (steeringWheel) parts.Add("wheel=" + Needle(steeringWheel.gameObject));
        parts.Add("broadcast=\"" + CurrentSettings.broadcast + "\"");
        foreach (GUITexture texture in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)))
            parts.Add(texture.gameObject.name + "=(" + texture.transform.position.x.ToString("0.00") + ", " + texture.transform.position.y.ToString("0.00") + ") a=" + texture.color.a.ToString("0.00"));
        parts.Add("labels=[" + string.Join(", ", GUI.labels.Select(l => "\"" + l + "\"")) + "]");
        parts.Add("gizmos=" + Gizmos.lines.Count);
        // Gizmo lines are cleared after counting, so each count covers the frames since the
        // previous State; GUI labels are not cleared here.
        Gizmos.lines.Clear();
        if (Application.hasQuit) parts.Add("quit");
        return string.Join(" ", parts);
    }
}
