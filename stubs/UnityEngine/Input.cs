// Stand-in for the Unity engine (UnityEngine): Input, Event, KeyCode, the immediate-mode GUI and Cursor. The input
// comes from the host through Engine.Click/Hover/PressKey/ClickGui/TypeGui; GUI records what is drawn in
// Engine.GuiLines.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown { get { return Engine.key != KeyCode.None || Engine.mouseDown; } }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Engine.key; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7 }

    // Event.current is set during the OnGUI pass: KeyDown with the pressed key, else the mouse event, else Repaint.
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
        public KeyCode keyCode { get; internal set; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { Engine.Drawn(text); return Engine.GuiClicked(text); }
        public static void Label(Rect position, string text) { Engine.Drawn(text); }
        public static void Box(Rect position, string text) { Engine.Drawn(text); }
        public static string TextField(Rect position, string text) { return Engine.GuiTyped(text); }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        // Stand-in only: the texture last set (nothing is drawn).
        public static Texture2D texture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
    }
}
