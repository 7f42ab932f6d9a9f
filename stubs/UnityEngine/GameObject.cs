// Stand-in for Unity's GameObject: Unity isn't rebuilt here. The host makes a scene's objects with the constructor.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static List<GameObject> mAll = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();
        internal bool mDontDestroyOnLoad;
        internal GameObject mParent;
        public string name;

        /// <summary>
        /// Unity's constructor takes component types after the name, not a parent. Here the second
        /// argument sets the parent that Find and Text paths follow.
        /// </summary>
        public GameObject(string aName, GameObject aParent = null)
        {
            name = aName;
            mParent = aParent;
            mAll.Add(this);
        }

        //By name, or by a "Parent/Child" path
        public static GameObject Find(string aPath)
        {
            string[] names = aPath.Split('/');
            foreach (GameObject g in mAll)
            {
                int i = names.Length - 1;
                for (GameObject o = g; i >= 0 && o != null && o.name == names[i]; o = o.mParent)
                {
                    i--;
                }
                if (i < 0)
                {
                    return g;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)mComponents.Find(c => c is T);
        }

        public Component GetComponent(string aType)
        {
            return mComponents.Find(c => c.GetType().Name == aType);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            mComponents.Add(c);
            Engine.Call(c, "Awake");
            Engine.Call(c, "OnEnable");
            return c;
        }
    }
}
