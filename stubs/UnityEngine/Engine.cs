// Stand-in for Unity's player loop: Unity isn't rebuilt here, so the host (example/, tests/) drives the frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        //The host makes the objects of the named scene
        public static Action<string> mMakeScene;
        internal static List<IEnumerator> mCoroutines = new List<IEnumerator>();

        //One frame: the time, a pending scene load, each MonoBehaviour's Update, the coroutines that waited for this frame, then the mouse's press or release is over
        public static void Frame(float aTime)
        {
            List<IEnumerator> waiting = new List<IEnumerator>(mCoroutines);
            Time.time = aTime;
            SceneManager.LoadPending();
            foreach (GameObject g in GameObject.mAll.ToArray())
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Call(c, "Update");
                    }
                }
            }
            foreach (IEnumerator routine in waiting)
            {
                if (!routine.MoveNext())
                {
                    mCoroutines.Remove(routine);
                }
            }
            Input.mButtonDown = false;
            Input.mButtonUp = false;
        }

        //A fresh player: no objects, coroutines, scene callbacks or PlayerPrefs, time 0
        public static void Reset()
        {
            GameObject.mAll.Clear();
            mCoroutines.Clear();
            PlayerPrefs.mPrefs.Clear();
            SceneManager.Reset();
            Time.time = 0;
        }

        //Unity calls its messages by name, private ones too
        internal static void Call(object aTarget, string aMessage)
        {
            MethodInfo m = aTarget.GetType().GetMethod(aMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(aTarget, null);
            }
        }
    }
}
