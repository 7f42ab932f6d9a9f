// Stand-in for Unity's Scene: Unity isn't rebuilt here.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }
}
