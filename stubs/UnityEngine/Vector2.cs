// Stand-in for Unity's Vector2: Unity isn't rebuilt here.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float aX, float aY)
        {
            x = aX;
            y = aY;
        }

        public static implicit operator Vector3(Vector2 aVector)
        {
            return new Vector3(aVector.x, aVector.y, 0);
        }
    }
}
