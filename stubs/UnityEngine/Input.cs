// Stand-in for Unity's engine: input (Input, KeyCode), cameras and the UI raycast (Camera, Ray, RaycastHit,
// Physics). The host sets the input between frames; a press either lies over a UI object or on the map.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, M }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool buttonDown, buttonHeld, buttonUp;
        static float wheel;
        internal static bool overUI;

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }

        public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }

        public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? wheel : 0; }

        // The host's side, between frames.
        public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); }

        public static void Release(KeyCode key) { held.Remove(key); }

        public static void Press(Vector3 position, bool ui)
        {
            mousePosition = position;
            overUI = ui;
            buttonDown = buttonHeld = true;
        }

        public static void Release()
        {
            buttonHeld = false;
            buttonUp = true;
        }

        public static void Scroll(float notches) { wheel = notches * 0.1f; }

        internal static void EndFrame()
        {
            down.Clear();
            buttonDown = buttonUp = false;
            wheel = 0;
        }
    }

    /// <summary>An orthographic camera of 100 pixels a world unit, centred on the screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Screen.width / 2) / 100, (position.y - Screen.height / 2) / 100);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
    }

    public static class Physics
    {
        /// <summary>True while the press lies over a UI object.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            return Input.overUI;
        }
    }
}
