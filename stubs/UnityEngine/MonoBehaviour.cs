// Stand-in for Unity's MonoBehaviour: Unity isn't rebuilt here.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        //As in Unity, the coroutine runs at once up to its first yield, then goes on once a frame
        public void StartCoroutine(IEnumerator aRoutine)
        {
            if (aRoutine.MoveNext())
            {
                Engine.mCoroutines.Add(aRoutine);
            }
        }
    }
}
