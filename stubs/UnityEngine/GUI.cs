// Stand-in for Unity's immediate-mode GUI (not Unity's code): nothing is drawn; each frame's controls
// are recorded so the host can list them, and the host's queued press or typed text is answered by
// the matching control on the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), textField = new GUIStyle();
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        static readonly List<string> controls = new List<string>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static string press;
        static int fields;

        /// <summary>The controls drawn by the last frame, in order.</summary>
        public static IReadOnlyList<string> Controls => controls;

        /// <summary>Queues a press of the button or option with this label; false if the last frame drew none.</summary>
        public static bool Press(string label)
        {
            if (!controls.Any(c => c == "button \"" + label + "\"" || c.StartsWith("options ") && c.Substring(8).Split(" | ").Any(o => o.Trim('[', ']') == label)))
                return false;
            press = label;
            return true;
        }

        /// <summary>Queues text for the Nth text field (counting from 1).</summary>
        public static bool Type(int field, string text)
        {
            if (field < 1 || field > controls.Count(c => c.StartsWith("field "))) return false;
            typed[field] = text;
            return true;
        }

        internal static void BeginFrame()
        {
            controls.Clear();
            fields = 0;
        }

        internal static void EndFrame()
        {
            typed.Clear();
            press = null;
        }

        internal static void Clear()
        {
            BeginFrame();
            EndFrame();
        }

        public static void Label(Rect position, string text, GUIStyle style) => controls.Add("label \"" + text + "\"");

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            controls.Add("button \"" + text + "\"");
            if (press != text) return false;
            press = null;
            return true;
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            fields++;
            if (typed.TryGetValue(fields, out var t)) { text = t; typed.Remove(fields); }
            controls.Add("field " + fields + " \"" + text + "\"");
            return text;
        }

        internal static int SelectionGrid(int selected, string[] texts)
        {
            int index = System.Array.IndexOf(texts, press);
            if (index >= 0) { selected = index; press = null; }
            controls.Add("options " + string.Join(" | ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
            return selected;
        }
    }

    public static class GUILayout
    {
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style) => GUI.SelectionGrid(selected, texts);
    }
}
