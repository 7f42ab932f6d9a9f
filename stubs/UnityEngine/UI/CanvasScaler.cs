// Stand-in for Unity's UI CanvasScaler: Unity isn't rebuilt here.
namespace UnityEngine.UI
{
    public class CanvasScaler : Component
    {
        public float scaleFactor;
    }
}
