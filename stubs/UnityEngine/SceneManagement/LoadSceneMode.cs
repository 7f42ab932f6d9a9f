// Stand-in for Unity's LoadSceneMode: Unity isn't rebuilt here.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }
}
