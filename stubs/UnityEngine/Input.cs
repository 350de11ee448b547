// Stand-in for UnityEngine.Input: state the host or a test sets for a frame, and the OnMouse* messages it raises.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, F = 102, L = 108, P = 112, R = 114, S = 115, W = 119, Z = 122, KeypadPlus = 270, KeypadMinus = 269, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        public static readonly bool[] MouseHeld = new bool[3];
        public static readonly bool[] MouseDown = new bool[3];
        public static readonly bool[] MouseUp = new bool[3];
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly List<Touch> Touches = new List<Touch>();
        private static Collider2D pressedOn, hovered;

        public static bool anyKeyDown { get { return Pressed.Count > 0 || MouseDown.Any(b => b); } }

        public static int touchCount { get { return Touches.Count; } }

        public static Touch GetTouch(int index) { return Touches[index]; }

        public static float GetAxis(string name) { return Axes.TryGetValue(name, out float v) ? v : 0; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key) || Pressed.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return Pressed.Contains(key); }

        public static bool GetMouseButton(int button) { return MouseHeld[button] || MouseDown[button]; }

        public static bool GetMouseButtonDown(int button) { return MouseDown[button]; }

        public static bool GetMouseButtonUp(int button) { return MouseUp[button]; }

        /// <summary>Stand-in only: presses (or releases) the left button at a screen point for the next frame.</summary>
        public static void Click(Vector3 screenPoint, bool down = true)
        {
            mousePosition = screenPoint;
            MouseDown[0] = down;
            MouseUp[0] = !down;
            MouseHeld[0] = down;
        }

        /// <summary>Raises OnMouseEnter/Over/Exit/Down/Up/UpAsButton on the collider under the pointer, before Update.</summary>
        internal static void DispatchMouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Collider2D under = Physics2D.Raycast(cam.ScreenToWorldPoint(mousePosition), Vector2.zero).collider;
            if (under != hovered)
            {
                if (hovered) Send(hovered, "OnMouseExit");
                if (under) Send(under, "OnMouseEnter");
                hovered = under;
            }
            if (under) Send(under, "OnMouseOver");
            // OnMouseDrag is never sent here, while Unity sends it every frame the button stays
            // held between OnMouseDown and OnMouseUp.
            if (MouseDown[0] && under)
            {
                pressedOn = under;
                Send(under, "OnMouseDown");
            }
            if (MouseUp[0] && pressedOn)
            {
                Collider2D pressed = pressedOn;
                pressedOn = null;
                Send(pressed, "OnMouseUp");
                if (pressed == under) Send(pressed, "OnMouseUpAsButton");
            }
        }

        private static void Send(Collider2D c, string message)
        {
            foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled)) Engine.Call(mb, message, null);
        }

        /// <summary>Clears the one-frame state (presses, releases, axes, touches) after a frame.</summary>
        internal static void EndFrame()
        {
            Pressed.Clear();
            for (int i = 0; i < 3; i++) { MouseDown[i] = false; MouseUp[i] = false; }
            // Axis values and touches are wiped after every frame, so the host must set them again
            // each frame. Unity's GetAxis and touches keep reporting the device state until it
            // changes.
            Axes.Clear();
            Touches.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            Held.Clear();
            for (int i = 0; i < 3; i++) MouseHeld[i] = false;
            pressedOn = hovered = null;
        }
    }
}
