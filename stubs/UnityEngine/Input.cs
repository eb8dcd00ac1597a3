// A plain stand-in for the Unity engine (the host), not Unity's code: input, time, the log and
// quitting. The host sets each frame's held keys and mouse movement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Escape,
        W,
        A,
        S,
        D,
        Z,
        X
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>();
        static float mouseX;
        static float mouseY;

        /// <summary>
        /// Host side: the keys held and the mouse movement in the coming frame.
        /// </summary>
        public static void SetFrame(IEnumerable<KeyCode> keys, float mouseX, float mouseY)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            Input.mouseX = mouseX;
            Input.mouseY = mouseY;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// Held in this frame and not in the one before.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Jump" && GetKeyDown(KeyCode.Space);
        }

        public static float GetAxis(string axisName)
        {
            return axisName switch
            {
                "Horizontal" => Axis(KeyCode.D, KeyCode.A),
                "Vertical" => Axis(KeyCode.W, KeyCode.S),
                "Mouse X" => mouseX,
                "Mouse Y" => mouseY,
                _ => throw new ArgumentException($"Input Axis {axisName} is not set up")
            };
        }

        static float Axis(KeyCode positive, KeyCode negative)
        {
            return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Raised by Quit; the host listens to it and ends.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
