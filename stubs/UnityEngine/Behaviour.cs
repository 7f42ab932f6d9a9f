// Stand-in for Unity's Behaviour: Unity isn't rebuilt here.
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
