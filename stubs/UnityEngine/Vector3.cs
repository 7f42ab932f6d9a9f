// Stand-in for Unity's Vector3: Unity isn't rebuilt here.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z here, while Unity throws outside 0 to 2.
        /// </summary>
        public float this[int aIndex]
        {
            get { return aIndex == 0 ? x : aIndex == 1 ? y : z; }
        }
    }
}
