// Plain stand-in of the Unity engine: keyboard and mouse input that the host holds, releases and
// presses, the GUI event of a frame, the cursor, the frame time, the log and quitting.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Escape,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();
        static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }

        // Host side: a held key goes down in the next frame and stays held until released.
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
                Event.current = KeyEvent(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        // Host side: a press lasts one frame.
        public static void Press(KeyCode key)
        {
            Hold(key);
            releaseAfterFrame.Add(key);
        }

        public static void PressMouse(int button)
        {
            mouseDown.Add(button);
            Event.current = new Event { type = EventType.MouseDown, button = button, alt = Alt, control = Control, shift = Shift };
        }

        // Host side: a UI button fires on the release of the left button, which the GUI sees too.
        public static void ReleaseMouse(int button)
        {
            Event.current = new Event { type = EventType.MouseUp, button = button, alt = Alt, control = Control, shift = Shift };
        }

        // Called by the loop at the end of every frame.
        internal static void EndFrame()
        {
            down.Clear();
            mouseDown.Clear();
            held.ExceptWith(releaseAfterFrame);
            releaseAfterFrame.Clear();
            Event.current = new Event();
        }

        static bool Alt { get { return held.Contains(KeyCode.LeftAlt) || held.Contains(KeyCode.RightAlt); } }
        static bool Control { get { return held.Contains(KeyCode.LeftControl) || held.Contains(KeyCode.RightControl); } }
        static bool Shift { get { return held.Contains(KeyCode.LeftShift) || held.Contains(KeyCode.RightShift); } }

        static Event KeyEvent(KeyCode key)
        {
            return new Event { type = EventType.KeyDown, keyCode = key, alt = Alt, control = Control, shift = Shift };
        }
    }

    // The GUI event of the frame: its last key or mouse press or release, or an event that is
    // neither (Layout).
    public class Event
    {
        public static Event current = new Event();

        public EventType type;
        public bool isKey { get { return type == EventType.KeyDown; } }
        public KeyCode keyCode;
        public int button;
        public bool alt;
        public bool control;
        public bool shift;
    }

    public enum EventType { Layout, MouseDown, MouseUp, KeyDown }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Time
    {
        // The loop runs a fixed step of 1/60 s.
        public static float deltaTime = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            EngineLoop.Quitting = true;
        }
    }
}
