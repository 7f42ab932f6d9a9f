// Stand-in for Unity's RuntimePlatform: Unity isn't rebuilt here.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        WindowsPlayer,
        WindowsEditor,
        OSXPlayer,
        OSXEditor,
        LinuxPlayer,
        LinuxEditor
    }
}
