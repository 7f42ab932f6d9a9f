// Stand-in for Unity's Debug: Unity isn't rebuilt here. Its log goes to the console.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object aMessage)
        {
            System.Console.WriteLine(aMessage);
        }
    }
}
