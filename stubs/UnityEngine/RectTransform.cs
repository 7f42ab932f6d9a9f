// Stand-in for Unity's RectTransform: Unity isn't rebuilt here. It does no layout: the host sets rect.
namespace UnityEngine
{
    public class RectTransform : Component
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Rect rect;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void SetSizeWithCurrentAnchors(Axis aAxis, float aSize)
        {
            if (aAxis == Axis.Horizontal)
            {
                rect.width = aSize;
            }
            else
            {
                rect.height = aSize;
            }
        }
    }
}
