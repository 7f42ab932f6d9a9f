// Stand-in for Unity's Input: Unity isn't rebuilt here.
namespace UnityEngine
{
    public static class Input
    {
        public static bool touchSupported = false;
        public static Vector3 mousePosition;
        internal static bool mButtonDown;
        internal static bool mButtonUp;

        //For the host: the left button goes down (or up) at a position, seen in the next frame only
        public static void SetMouseButton(bool aDown, Vector3 aPosition)
        {
            mousePosition = aPosition;
            mButtonDown = aDown;
            mButtonUp = !aDown;
        }

        public static bool GetMouseButtonDown(int aButton)
        {
            return aButton == 0 && mButtonDown;
        }

        public static bool GetMouseButtonUp(int aButton)
        {
            return aButton == 0 && mButtonUp;
        }
    }
}
