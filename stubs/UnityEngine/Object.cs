// Stand-in for Unity's Object: Unity isn't rebuilt here.
namespace UnityEngine
{
    public class Object
    {
        public static void DontDestroyOnLoad(Object aTarget)
        {
            ((GameObject)aTarget).mDontDestroyOnLoad = true;
        }
    }
}
