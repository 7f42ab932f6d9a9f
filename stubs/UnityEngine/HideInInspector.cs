// Stand-in for Unity's HideInInspector: Unity isn't rebuilt here.
namespace UnityEngine
{
    public class HideInInspector : System.Attribute
    {
    }
}
