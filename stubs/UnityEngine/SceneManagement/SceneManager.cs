// Stand-in for Unity's SceneManager: Unity isn't rebuilt here. The host makes a scene's objects through Engine.mMakeScene.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static string mPending;

        public static void LoadScene(string aName)
        {
            mPending = aName;
        }

        //As in Unity, at the start of the next frame: the objects not kept go, the scene's are made, then sceneLoaded fires
        internal static void LoadPending()
        {
            if (mPending == null)
            {
                return;
            }
            Scene scene = new Scene { name = mPending };
            mPending = null;
            GameObject.mAll.RemoveAll(g => !g.mDontDestroyOnLoad);
            Engine.mMakeScene(scene.name);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            mPending = null;
            sceneLoaded = null;
        }
    }
}
