// Stand-in for UnityEngine.Input: no touches or mouse; the host's back command is the Escape key for one frame.
namespace UnityEngine
{
    public static class Input
    {
        static bool s_backQueued;
        static bool s_backThisFrame;

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static int touchCount { get { return 0; } }

        public static bool anyKeyDown { get { return s_backThisFrame; } }

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_backThisFrame; }

        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }

        public static bool GetKeyUp(KeyCode key) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static float GetAxis(string axisName) { return 0f; }

        internal static void PressBack() { s_backQueued = true; }

        internal static void BeginFrame()
        {
            s_backThisFrame = s_backQueued;
            s_backQueued = false;
        }

        internal static void EndFrame() { s_backThisFrame = false; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }
}
