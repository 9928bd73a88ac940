// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI and the on-screen keyboard. Nothing is drawn;
// a text field keeps the text it is given.
namespace UnityEngine
{
    /// <summary>
    /// Styles only store settings; Open logs and returns an active keyboard holding the given text.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle textField { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        /// <summary>
        /// Unity's TextField returns the user's edits; this one reads no input.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
        {
            Debug.Log("TouchScreenKeyboard.Open " + type + " " + text);
            return new TouchScreenKeyboard { text = text, active = true };
        }
    }
}
