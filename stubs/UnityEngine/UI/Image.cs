// Stand-in for Unity's UI Image: Unity isn't rebuilt here. It draws no pixels.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}
