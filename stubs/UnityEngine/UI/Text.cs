// Stand-in for Unity's UI Text: Unity isn't rebuilt here. It draws no pixels: a new text is printed with the object's path.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public Color color;
        string mText = "";

        public string text
        {
            get { return mText; }
            set
            {
                if (value == mText)
                {
                    return;
                }
                mText = value;
                string path = gameObject.name;
                for (GameObject g = gameObject.mParent; g != null; g = g.mParent)
                {
                    path = g.name + "/" + path;
                }
                Debug.Log(path + ": " + value);
            }
        }
    }
}
