using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a level as the example does and feeds it the example's input lines.</summary>
public static class Game
{
    public static string Play(string level, params string[] lines) { return Play(new[] { level }, lines); }

    public static string Play(string[] args, params string[] lines)
    {
        Program.Start(args);
        return Then(lines);
    }

    /// <summary>Goes on with more lines; answers the last state line.</summary>
    public static string Then(params string[] lines)
    {
        string state = null;
        foreach (string line in lines) state = Program.Command(line) ?? state;
        return state;
    }

    public static VehicleParent Car { get { return Program.Find<VehicleParent>(); } }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent(typeof(T)) as T;
    }

    /// <summary>The angle turned about local Z, signed.</summary>
    public static float Roll(GameObject go)
    {
        float z = go.transform.localEulerAngles.z;
        return z > 180 ? z - 360 : z;
    }
}
