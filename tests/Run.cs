using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Starts the app as example/ does, in a fresh player, on ports of the test's own, and runs its frames, 60 a second
public class Run
{
    static int mLastPort = 47000;
    public App mApp;
    public int mReceivePort = mLastPort += 2;
    public int mCommandPort = mLastPort + 1;
    StringWriter mLog = new StringWriter();
    TextWriter mOut;
    float mTime;

    public Run(int aWidth = 1080, int aHeight = 1920)
    {
        Engine.Reset();
        mOut = TextWriter.Synchronized(mLog);
        Console.SetOut(mOut);
        Screen.width = aWidth;
        Screen.height = aHeight;
        Program.Start(new[] { "pref_network_broadcastIP=127.0.0.1", "pref_network_receivePort=" + mReceivePort, "pref_network_broadcastPort=" + mCommandPort });
        Engine.Frame(0);
        Frames(2);
        mApp = GameObject.Find("App").GetComponent<App>();
    }

    public void Frames(int aCount)
    {
        for (int i = 0; i < aCount; i++)
        {
            mTime += 1 / 60f;
            Engine.Frame(mTime);
        }
    }

    public string Log()
    {
        lock (mOut)
        {
            return mLog.ToString();
        }
    }
}
