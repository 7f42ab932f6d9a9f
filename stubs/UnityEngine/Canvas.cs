// Stand-in for Unity's Canvas: Unity isn't rebuilt here.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
