// Stand-in for Unity's Color: Unity isn't rebuilt here.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float aR, float aG, float aB)
        {
            r = aR;
            g = aG;
            b = aB;
            a = 1;
        }
    }
}
