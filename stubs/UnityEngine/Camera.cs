// Stand-in for Unity's Camera: Unity isn't rebuilt here. It draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect;
    }
}
