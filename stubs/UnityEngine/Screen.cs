// Stand-in for Unity's Screen: Unity isn't rebuilt here. The host sets the size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width;
        public static int height;
    }
}
