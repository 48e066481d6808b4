// Stand-in for UnityEngine.Input: no touches or mouse; the host's back command is the Escape key for one frame.
namespace UnityEngine
{
    public static class Input
    {
        static bool s_backQueued;
        static bool s_backThisFrame;

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_backThisFrame; }

        public static bool GetMouseButtonDown(int button) { return false; }

        internal static void PressBack() { s_backQueued = true; }

        internal static void BeginFrame()
        {
            s_backThisFrame = s_backQueued;
            s_backQueued = false;
        }

        internal static void EndFrame() { s_backThisFrame = false; }
    }

    public enum KeyCode { Escape = 27 }
}
