// Stand-in for Unity's Time: Unity isn't rebuilt here. Engine.Frame sets it.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }
}
