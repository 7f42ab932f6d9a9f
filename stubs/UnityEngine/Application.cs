// Stand-in for Unity's Application: Unity isn't rebuilt here. It is the editor on Linux.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
        public static bool isEditor = true;
    }
}
