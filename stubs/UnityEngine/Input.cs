// Stand-in for Unity's Input and KeyCode (Unity cannot be had here).
// Host API: Input.SetMousePosition(pos), Input.SetMouseButton(button, held), Input.SetKey(key, held) change the held state;
// Input.PressKey(key) holds it for the next frame and releases it on the one after.
// The new state is taken at the start of each PlayerLoop.RunFrame; GetKeyUp is true for exactly that one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Input reads the devices, but this one is fed by the host and has no GetKeyDown or
    /// GetMouseButtonDown.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _wanted = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _previous = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _releaseNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _releaseAfter = new HashSet<KeyCode>();
        private static Vector3 _wantedMouse;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _previous.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(Mouse(button));

        public static void SetMousePosition(Vector3 position) => _wantedMouse = position;
        public static void SetMouseButton(int button, bool held) => SetKey(Mouse(button), held);

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) _wanted.Add(key);
            else _wanted.Remove(key);
        }

        /// <summary>
        /// With PressKey(K), frame 1's NewFrame puts K in _held and _releaseAfter and frame 2's
        /// removes it, so GetKey is true in frame 1 and GetKeyUp in frame 2.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            _wanted.Add(key);
            _releaseNext.Add(key);
        }

        private static KeyCode Mouse(int button) => KeyCode.Mouse0 + button;

        internal static void NewFrame()
        {
            foreach (var k in _releaseAfter) _wanted.Remove(k);
            _releaseAfter.Clear();
            _releaseAfter.UnionWith(_releaseNext);
            _releaseNext.Clear();
            _previous.Clear();
            _previous.UnionWith(_held);
            _held.Clear();
            _held.UnionWith(_wanted);
            mousePosition = _wantedMouse;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Mouse0 = 323
    }
}
