// A plain stand-in for Unity's engine: time, input, screen, levels, GUI, gizmos, camera and sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Device input; the host sets it, and an axis or button nobody set reads 0 or up.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> buttonsDown = new Dictionary<string, int>();
        static readonly bool[] mouseButtons = new bool[3];

        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axisName != null && axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetButton(string buttonName) { return buttonName != null && buttonsDown.ContainsKey(buttonName); }

        /// <summary>True only in the frame the button went down.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            return buttonName != null && buttonsDown.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButton(int button) { return mouseButtons[button]; }

        /// <summary>Lets go of every axis, button, touch and tilt.</summary>
        public static void ResetInputAxes()
        {
            axes.Clear();
            buttonsDown.Clear();
            mouseButtons[0] = false;
            touches = new Touch[0];
            acceleration = Vector3.zero;
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>A button pressed between frames goes down in the next frame.</summary>
        public static void SetButton(string buttonName, bool down)
        {
            if (!down) buttonsDown.Remove(buttonName);
            else if (!buttonsDown.ContainsKey(buttonName)) buttonsDown[buttonName] = Time.frameCount + 1;
        }

        public static void SetMouseButton(int button, bool down) { mouseButtons[button] = down; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 800;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName = "";

        /// <summary>Set by LoadLevel; the host builds the level and clears it.</summary>
        public static bool isLoadingLevel;

        /// <summary>Set by Quit, for the host to read.</summary>
        public static bool hasQuit;

        public static void LoadLevel(string name)
        {
            Player.Clear();
            loadedLevelName = name;
            isLoadingLevel = true;
        }

        public static void Quit() { hasQuit = true; }
    }

    public class GUIStyle
    {
        public string name = "";
    }

    public static class GUI
    {
        /// <summary>The labels of the last OnGUI pass, each with its style's name.</summary>
        public static List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text); }

        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text + " [" + style.name + "]"); }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;

        /// <summary>The lines drawn until the host empties it.</summary>
        public static List<Vector3[]> lines = new List<Vector3[]>();

        public static void DrawLine(Vector3 from, Vector3 to) { lines.Add(new[] { from, to }); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying;
    }

    public class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public class Material : Object { }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }
}
