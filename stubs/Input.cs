// Stand-in for the Unity engine's input, camera, screen and cursor, for running the game's scripts
// without Unity: the host sets what is held each frame and the screen is a virtual display.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a short list of keys, unlike Unity's KeyCode, which has many more; casting a key to int
    /// gives other numbers here than in Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> before = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        // Sets what the host holds from this frame on: key, button and mouse button names, axes
        // and the mouse position in screen pixels.
        public static void Set(IEnumerable<string> names, Dictionary<string, float> axisValues, Vector3 mouse)
        {
            held = new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
            axes = axisValues;
            mousePosition = mouse;
        }

        internal static void EndFrame()
        {
            before = new HashSet<string>(held, StringComparer.OrdinalIgnoreCase);
        }

        static bool Down(string name)
        {
            return held.Contains(name) && !before.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down(key.ToString());
        }

        public static bool GetKeyDown(string name)
        {
            return Down(name);
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Down(buttonName);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Down("Mouse" + button);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Both axis calls return exactly the value the host set, with no smoothing, unlike Unity,
        /// where GetAxis is smoothed and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list of three, where Unity reports the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 }
        };

        public static Resolution currentResolution = resolutions[1];
        public static bool fullScreen = true;

        public static int width
        {
            get { return currentResolution.width; }
        }

        public static int height
        {
            get { return currentResolution.height; }
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
            fullScreen = fullscreen;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                        return c;
                }
                return null;
            }
        }

        // A point at depth z along the view through the viewport point (0..1 on each axis).
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewDirection(position) * position.z;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        /// <summary>
        /// The ray starts at the camera's position, unlike Unity, where it starts on the near clip
        /// plane.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * ViewDirection(position));
        }

        Vector3 ViewDirection(Vector3 viewport)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((viewport.x * 2f - 1f) * h * aspect, (viewport.y * 2f - 1f) * h, 1f);
        }
    }
}
