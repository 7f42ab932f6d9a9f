using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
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

    //One datagram to the app's receive port, as the drone sends it
    public void Send(byte[] aDatagram)
    {
        UdpClient drone = new UdpClient();
        drone.Send(aDatagram, aDatagram.Length, "127.0.0.1", mReceivePort);
        drone.Close();
    }

    //The receive thread may not listen yet: the datagram is sent again each frame until the app has read it
    public void SendUntil(byte[] aDatagram, Func<bool> aRead)
    {
        for (int i = 0; i < 250 && !aRead(); i++)
        {
            Send(aDatagram);
            Thread.Sleep(20);
            Frames(1);
        }
        Assert.True(aRead());
    }

    public string Log()
    {
        lock (mOut)
        {
            return mLog.ToString();
        }
    }
}
