// Stand-in for UnityEngine.Input: a keyboard and mouse that the host presses and releases, read
// through the game's axis and button bindings (src/ProjectSettings/ProjectSettings.txt).
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressedSince = new HashSet<KeyCode>(), releasedSince = new HashSet<KeyCode>();
        internal static Vector2 mouseMotion;

        internal static void Reset()
        {
            held.Clear();
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
            pressedSince.Clear();
            releasedSince.Clear();
            mouseMotion = default;
        }

        /// <summary>Takes the presses and releases since the last frame as this frame's events.</summary>
        internal static void BeginFrame()
        {
            down = pressedSince;
            up = releasedSince;
            pressedSince = new HashSet<KeyCode>();
            releasedSince = new HashSet<KeyCode>();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Unity's key names: "e", "space", "up"...</summary>
        public static bool GetKeyDown(string name) => ProjectSettings.KeyByName(name) is KeyCode k && GetKeyDown(k);

        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        public static bool GetButtonDown(string buttonName)
        {
            foreach (KeyCode k in ProjectSettings.Binding(buttonName).positive)
                if (down.Contains(k)) return true;
            return false;
        }

        public static float GetAxisRaw(string axisName)
        {
            ProjectSettings.Axis a = ProjectSettings.Binding(axisName);
            if (a.mouse == 'x') return mouseMotion.x;
            if (a.mouse == 'y') return mouseMotion.y;
            float v = 0;
            if (a.positive.Exists(held.Contains)) v += 1;
            if (a.negative.Exists(held.Contains)) v -= 1;
            return v;
        }

        /// <summary>
        /// Returns the raw value at once, unlike Unity, which smooths keyboard axes by their
        /// gravity and sensitivity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
    }
}
