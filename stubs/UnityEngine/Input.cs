// Stand-in for Unity's Input: Unity isn't rebuilt here.
namespace UnityEngine
{
    public static class Input
    {
        public static bool touchSupported = false;
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int aButton)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int aButton)
        {
            return false;
        }
    }
}
