using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
Program does Unity's part: it launches the player on a portrait phone screen and runs the frames.
The scenes are Unity assets; MakeScene makes the objects each of them holds.
*/

public static class Program
{
    public static void Main(string[] aArgs)
    {
        // The size is set before the first frame, which loads the first scene.
        Screen.width = 1080;
        Screen.height = 1920;
        Start(aArgs);
        // Frame 0 runs the pending preload load, making App, before the clock starts counting.
        Engine.Frame(0);
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            // About 60 frames a second; each frame gets the seconds since the loop began.
            Thread.Sleep(16);
            Engine.Frame((float)clock.Elapsed.TotalSeconds);
        }
    }

    //key=value arguments become PlayerPrefs, then the preload scene is loaded in the first frame
    public static void Start(string[] aArgs)
    {
        foreach (string arg in aArgs)
        {
            // Splits at the first '=' only, so a value may hold '='. An argument without '=' has
            // no pair[1] and throws IndexOutOfRangeException.
            string[] pair = arg.Split(new[] { '=' }, 2);
            PlayerPrefs.SetString(pair[0], pair[1]);
        }
        // Must be set before any frame runs, since loading a scene calls it.
        Engine.mMakeScene = MakeScene;
        SceneManager.LoadScene("preload");
    }

    public static void MakeScene(string aName)
    {
        if (aName == "preload")
        {
            new GameObject("App").AddComponent<App>();
            return;
        }
        // Every scene but preload gets the main screen's objects.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        new GameObject("MapBase");
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("MultiScreenBottom", canvas).AddComponent<RectTransform>();
        GameObject status = new GameObject("Panel_Status", canvas);
        status.AddComponent<RectTransform>().rect = new Rect(0, 0, 300, 20);
        GameObject bar = new GameObject("Bar", status);
        bar.AddComponent<Image>();
        bar.AddComponent<RectTransform>();
        new GameObject("Text", status).AddComponent<Text>();
    }
}
