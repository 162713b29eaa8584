// Stand-in for Unity's immediate-mode GUI (not the real engine): buttons and text fields answer what the host pressed or typed.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle textField { get; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
    }

    public static class GUILayout
    {
        private static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        private static string pressLabel;
        private static int pressIndex;
        private static int fields;
        private static int typeIndex;
        private static string typeText;

        internal static void Pass(string InPressLabel, int InPressIndex, int InTypeIndex, string InTypeText)
        {
            buttons.Clear();
            fields = 0;
            pressLabel = InPressLabel;
            pressIndex = InPressIndex;
            typeIndex = InTypeIndex;
            typeText = InTypeText;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            buttons.TryGetValue(text, out int n);
            buttons[text] = ++n;
            // True only on the pressIndex-th call with label pressLabel since Pass: with index 2,
            // only the second "OK" button returns true.
            return text == pressLabel && n == pressIndex;
        }

        /// <summary>
        /// Only the typeIndex-th field since Pass gets typeText, and only when it is not null.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) => ++fields == typeIndex && typeText != null ? typeText : text;

        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static void Space(float pixels)
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginVertical(string style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
