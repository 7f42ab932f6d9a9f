/*
 * Exchanges UDP packets with a drone. A background thread started by Start receives datagrams,
 * splits them into fixed-size records, and parses GPS, pose, environment, toast and
 * command-response records into fields guarded by mThreadLock. App calls Check every frame, and
 * Check hands the newest values to SensorMaster and shows toasts or status text on the main
 * thread. SendCommand builds outgoing records with the same header layout and broadcasts them to
 * the address and port from Options. Init must run before Start, because the receive thread reads
 * the port through mApp.mOptions and Check calls mSensorMaster.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.Net;

public class DeviceDrone
{
    //HyperionCom
    const int HYPERIONCOM_PACKETSIZE_MIN = 24;
    const int HYPERIONCOM_PACKETSIZE_MAX = 512;
    /// <summary>
    /// Every record takes 88 bytes. The first 24 are the header: eight fixed bytes, an int32 type
    /// at offset 8, an int32 iteration at 12 and a timestamp at 16. The remaining 64 bytes are the
    /// payload, and the parser steps forward by this size after each record.
    /// </summary>
    const int HYPERIONCOM_PACKETSIZE_COMMAND = 88;
        //TOAST
    public const int PC_TOAST = 200;
        //COMMAND
    public const int PC_COMMAND_TAKEOFF = 1110;
    public const int PC_COMMAND_LAND = 1120;
    public const int PC_COMMAND_GOTOREL = 1210;
    public const int PC_COMMAND_GOTOABS = 1220;
    public const int PC_COMMAND_GIMBALREL = 1250;
    public const int PC_COMMAND_GIMBALABS = 1260;
    public const int PC_COMMAND_VIDEO_START = 1310;
    public const int PC_COMMAND_VIDEO_STOP = 1320;
    public const int PC_COMMAND_MAP = 1410;
    public const int PC_COMMAND_GOTOFRAME = 1510;
        //STREAMS
    public const int PC_STREAM_GPS = 2110;
    public const int PC_STREAM_ENV = 2210;
    public const int PC_STREAM_POSE = 3110;

    App mApp;
    SensorMaster mSensorMaster;
    Thread mThread;
    /// <summary>
    /// Created inside the receive thread when it starts, and closed by Stop.
    /// </summary>
    UdpClient mReceivingClient;
    /// <summary>
    /// The mThreadLocal fields are written by the receive thread and read by Check, both only while
    /// holding mThreadLock. Each Valid flag marks a value not yet consumed, and only the newest
    /// value per stream survives between two Check calls.
    /// </summary>
    public bool mThreadLocalGPSValid;
    public double mThreadLocalGPSTS;
    public double mThreadLocalGPSLat;
    public double mThreadLocalGPSLon;
    public double mThreadLocalGPSAlt;
    public bool mThreadLocalPoseValid;
    public double mThreadLocalPoseTS;
    public double mThreadLocalPoseX;
    public double mThreadLocalPoseY;
    public double mThreadLocalPoseZ;
    public double mThreadLocalPoseRPY0;
    public double mThreadLocalPoseRPY1;
    public double mThreadLocalPoseRPY2;
    public bool mThreadLocalEnvValid;
    public double mThreadLocalEnvTS;
    public double mThreadLocalEnvTemp;
    public double mThreadLocalEnvBattery;
    public bool mThreadLocalToastValid;
    public string mThreadLocalToastText = "";
    public bool mThreadLocalResponseValid;
    public string mThreadLocalResponseText = "";
    public int mThreadLocalResponseValue;
    object mThreadLock = new object();
    /// <summary>
    /// Shared by both SendCommand overloads and incremented before each send, so the first packet
    /// sent carries 1.
    /// </summary>
    int mSendIter;

    /// <summary>
    /// While this is false, App.Update5Sec calls Start every five seconds.
    /// </summary>
    public bool mIsStarted;

    /// <summary>
    /// The SensorMaster reference is copied once here, so App must create SensorMaster before this
    /// call, as App.Awake does.
    /// </summary>
    public void Init(App aApp)
    {
        mApp = aApp;
        mSensorMaster = mApp.mSensorMaster;
    }

    //Communication
    public void Start()
    {
        UnityEngine.Debug.Log("DeviceDrone.Start");
        // The guard keeps a second Start from launching a second receive thread.
        if (mIsStarted)
        {
            return;
        }
        mIsStarted = true;
        mThread = new Thread(new ThreadStart(WaitForData));
        // A background thread does not keep the process alive at exit.
        mThread.IsBackground = true;
        mThread.Start();        
    }

    public void Stop()
    {
        UnityEngine.Debug.Log("DeviceDrone.Stop");
        if (!mIsStarted)
        {
            return;
        }
        // Clearing the flag lets App's five-second tick start a fresh thread later.
        mIsStarted = false;
        if (mThread != null)
        {
            mThread.Abort();
        }
        if (mReceivingClient != null)
        {
            // Closing the client releases the bound receive port, so a thread started later can
            // bind it again.
            mReceivingClient.Close();
        }
    }

    /// <summary>
    /// Runs on the main thread from App.UpdateFrame every frame. Sensor callbacks run inside the
    /// lock, so the receive thread waits until they return. Toast and response text are copied out
    /// first and shown after the lock is released.
    /// </summary>
    public void Check()
    {
        bool is_toast = false;
        string toastText = "";
        bool is_response = false;
        string ress = "";
        int resi = 0;

        lock (mThreadLock)
        {
            if(mThreadLocalEnvValid)
            {
                mThreadLocalEnvValid = false;
                // A stream is forwarded only if new data arrived since the last Check, and its
                // flag is cleared before forwarding.
                mSensorMaster.onEnvChanged(mThreadLocalEnvTS, mThreadLocalEnvTemp, mThreadLocalEnvBattery);

            }
            if(mThreadLocalGPSValid)
            {
                mThreadLocalGPSValid = false;
                mSensorMaster.onGPSChanged(mThreadLocalGPSTS, mThreadLocalGPSLat, mThreadLocalGPSLon, mThreadLocalGPSAlt);
            }
            if(mThreadLocalPoseValid)
            {
                mThreadLocalPoseValid = false;
                mSensorMaster.onPoseChanged(mThreadLocalPoseTS, mThreadLocalPoseX, mThreadLocalPoseY, mThreadLocalPoseZ, mThreadLocalPoseRPY0, mThreadLocalPoseRPY1, mThreadLocalPoseRPY2);
            }
            if(mThreadLocalToastValid)
            {
                mThreadLocalToastValid = false;
                is_toast = true;
                toastText =  mThreadLocalToastText;
            }
            if(mThreadLocalResponseValid)
            {
                mThreadLocalResponseValid = false;
                is_response = true;
                ress = mThreadLocalResponseText;
                resi = mThreadLocalResponseValue;
            }
        }
        if(is_toast)
        {
            MyToast.Show(mApp, toastText);
        }
        if(is_response)
        {
            // Response values map onto setStatus colours: below 0 gives a red bar, 0 white, 1 to
            // 99 a blue bar scaled to value/100, and 100 or more green. The status expires after
            // three seconds. Example: a value of 40 shows "Command progress 40%" with the bar at
            // 0.4 width.
            mApp.setStatus(ress, resi, 3f);
        }
    }

    void WaitForData()
    {
        UnityEngine.Debug.Log("DeviceDrone.WaitForData");
        // The receive port comes from Options. This line is outside the try block, so an exception
        // here is not caught by the loop's handler.
        mReceivingClient = new UdpClient(mApp.mOptions.pref_network_receivePort);
        while (true)
        {
            try
            {
                // Receive fills in the sender's endpoint, so datagrams from any host and port are
                // accepted.
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                mReceivingClient.EnableBroadcast = true;

                byte[] data = mReceivingClient.Receive(ref anyIP);
                // Datagrams shorter than one header are logged and dropped.
                if(data.Length < HYPERIONCOM_PACKETSIZE_MIN)
                {
                    UnityEngine.Debug.Log("DeviceDrone.WaitForData ERROR: Received packet too small: " + data.Length.ToString() + " bytes");
                    continue;
                }
                // The whole datagram is parsed under the lock, so Check never sees a record that
                // is only partly written.
                lock (mThreadLock)
                {
                    int doffs = 0;
                    int packnum = 0;
                    // A datagram may hold several records back to back. Example: a 176-byte
                    // datagram parses records at offsets 0 and 88. At offset 176, 176 + 24 exceeds
                    // 176, so the loop ends.
                    while (doffs + HYPERIONCOM_PACKETSIZE_MIN <= data.Length)
                    {
                        packnum++;
                        //Check mandatory header
                        if (data[doffs + 0] != (byte)72 || data[doffs + 1] != (byte)89 || data[doffs + 2] != (byte)80 || data[doffs + 3] != (byte)69 || data[doffs + 4] != (byte)82 || data[doffs + 5] != (byte)73 || data[doffs + 6] != (byte)79 || data[doffs + 7] != (byte)78)
                        {
                            // A record without the fixed header stops parsing of the rest of this
                            // datagram. Records already parsed from it keep their values.
                            UnityEngine.Debug.Log("DeviceDrone.WaitForData ERROR Header: " + data[doffs].ToString() + data[doffs + 1].ToString() + data[doffs + 2].ToString() + data[doffs + 3].ToString() + data[doffs + 4].ToString() + data[doffs + 5].ToString() + data[doffs + 6].ToString() + data[doffs + 7].ToString());
                            break;
                        }

                        int type = BitConverter.ToInt32(data, doffs + 8);
                        int iter = BitConverter.ToInt32(data, doffs + 12);
                        // Records are stamped with the local receive time from MyUtils.timestamp,
                        // not the timestamp carried at offset 16.
                        double ts = MyUtils.timestamp;

                        switch (type)
                        {
                            case PC_STREAM_GPS:
                                mThreadLocalGPSValid = true;
                                mThreadLocalGPSTS = ts;
                                // GPS payload: latitude, longitude and altitude as doubles at
                                // payload offsets 0, 8 and 16.
                                mThreadLocalGPSLat = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN);
                                mThreadLocalGPSLon = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 8);
                                mThreadLocalGPSAlt = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 16);
                                // The offset always advances by a full record, however much of the
                                // payload was read.
                                doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                break;
                            case PC_STREAM_POSE:
                                mThreadLocalPoseValid = true;
                                mThreadLocalPoseTS = ts;
                                // Pose payload: six doubles, X, Y and Z followed by the three RPY
                                // values, at payload offsets 0 through 40.
                                mThreadLocalPoseX = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 0);
                                mThreadLocalPoseY = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 8);
                                mThreadLocalPoseZ = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 16);
                                mThreadLocalPoseRPY0 = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 24);
                                mThreadLocalPoseRPY1 = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 32);
                                mThreadLocalPoseRPY2 = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 40);
                                doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                break;
                            case PC_STREAM_ENV:
                                mThreadLocalEnvValid = true;
                                mThreadLocalEnvTS = ts;
                                // Environment payload: temperature and then battery, as two
                                // doubles.
                                mThreadLocalEnvTemp = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 0);
                                mThreadLocalEnvBattery = BitConverter.ToDouble(data, doffs + HYPERIONCOM_PACKETSIZE_MIN + 8);
                                doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                break;
                            case PC_TOAST:
                                UnityEngine.Debug.Log("DeviceDrone.WaitForData got TOAST");
                                string toastText = "";
                                // Toast text is at most 64 payload bytes and ends early at a line
                                // feed, carriage return or zero byte. Each byte becomes one char
                                // directly, so multi-byte text is not decoded.
                                for(int i = 0; i < 64; i++)
                                {
                                    byte c = data[doffs + HYPERIONCOM_PACKETSIZE_MIN + i];
                                    if(c == 10 || c == 13 || c == 0) { break; }
                                    toastText += ( (char)c ).ToString();
                                }
                                mThreadLocalToastValid = true;
                                mThreadLocalToastText = toastText;
                                doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                break;
                            default:
                                // Any negative type is a response to a sent command. Its first
                                // payload int32 is the status value, and the text is chosen by
                                // range: below 0 is an error, 0 is acknowledged, 1 to 99 is a
                                // percentage, and 100 or more is complete.
                                if (type < 0)
                                {
                                    mThreadLocalResponseValid = true;
                                    mThreadLocalResponseValue = BitConverter.ToInt32(data, doffs + HYPERIONCOM_PACKETSIZE_MIN);
                                    if (mThreadLocalResponseValue < 0)
                                    {
                                        mThreadLocalResponseText = "Command ERROR";
                                    }
                                    else if (mThreadLocalResponseValue == 0)
                                    {
                                        mThreadLocalResponseText = "Command acknowledged";
                                    }
                                    else if (mThreadLocalResponseValue < 100)
                                    {
                                        mThreadLocalResponseText = "Command progress "+ mThreadLocalResponseValue.ToString() +"%";
                                    }
                                    else
                                    {
                                        mThreadLocalResponseText = "Command Complete";
                                    }
                                    doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                }
                                else
                                {
                                    // Unknown non-negative types are skipped by one record size.
                                    doffs += HYPERIONCOM_PACKETSIZE_COMMAND;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse or socket exception inside the loop is logged, and the loop goes on to
                // the next datagram.
                UnityEngine.Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Builds one 88-byte record with three int32 parameters at payload offsets 0, 4 and 8 and a
    /// zero-filled remainder, then broadcasts it.
    /// </summary>
    public void SendCommand(int aCommand, int aParam0, int aParam1, int aParam2)
    {
        //Construct packet
        byte[] bytes = new byte[HYPERIONCOM_PACKETSIZE_COMMAND];
        bytes[0] = (byte)72;  //H
        bytes[1] = (byte)89;  //y
        bytes[2] = (byte)80;  //p
        bytes[3] = (byte)69;  //e
        bytes[4] = (byte)82;  //r
        bytes[5] = (byte)73;  //i
        bytes[6] = (byte)79;  //o
        bytes[7] = (byte)78;  //n
        // The command code goes into the type field at offset 8, where the receiver reads it.
        BitConverter.GetBytes(aCommand).CopyTo(bytes, 8);
        mSendIter++;
        BitConverter.GetBytes(mSendIter).CopyTo(bytes, 12);
        BitConverter.GetBytes(MyUtils.timestamp).CopyTo(bytes, 16);
        BitConverter.GetBytes(aParam0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 0);
        BitConverter.GetBytes(aParam1).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 4);
        BitConverter.GetBytes(aParam2).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 8);
        // Payload bytes 12 through 63 are written as zero.
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 12);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 16);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 20);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 24);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 28);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 32);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 36);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 40);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 44);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 48);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 52);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 56);
        BitConverter.GetBytes(0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 60);

        //Send packet

        using (UdpClient cli = new UdpClient())
        {
            cli.EnableBroadcast = true;
            // A new client is opened for each send and disposed by the using block.
            // IPAddress.Parse throws FormatException if the configured broadcast address is not a
            // valid IP string.
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(mApp.mOptions.pref_network_broadcastIP), mApp.mOptions.pref_network_broadcastPort);
            cli.Send(bytes, bytes.Length, ep);
        }
    }

    /// <summary>
    /// Uses the same layout as the int overload, but the payload is eight doubles that exactly fill
    /// the 64 bytes from offset 24 to 87.
    /// </summary>
    public void SendCommand(int aCommand, double aParam0, double aParam1, double aParam2, double aParam3, double aParam4, double aParam5, double aParam6, double aParam7)
    {
        //Construct packet
        byte[] bytes = new byte[HYPERIONCOM_PACKETSIZE_COMMAND];
        bytes[0] = (byte)72;  //H
        bytes[1] = (byte)89;  //y
        bytes[2] = (byte)80;  //p
        bytes[3] = (byte)69;  //e
        bytes[4] = (byte)82;  //r
        bytes[5] = (byte)73;  //i
        bytes[6] = (byte)79;  //o
        bytes[7] = (byte)78;  //n
        BitConverter.GetBytes(aCommand).CopyTo(bytes, 8);
        mSendIter++;
        BitConverter.GetBytes(mSendIter).CopyTo(bytes, 12);
        BitConverter.GetBytes(MyUtils.timestamp).CopyTo(bytes, 16);
        BitConverter.GetBytes(aParam0).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 0);
        BitConverter.GetBytes(aParam1).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 8);
        BitConverter.GetBytes(aParam2).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 16);
        BitConverter.GetBytes(aParam3).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 24);
        BitConverter.GetBytes(aParam4).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 32);
        BitConverter.GetBytes(aParam5).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 40);
        BitConverter.GetBytes(aParam6).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 48);
        BitConverter.GetBytes(aParam7).CopyTo(bytes, HYPERIONCOM_PACKETSIZE_MIN + 56);

        //Send packet

        using (UdpClient cli = new UdpClient())
        {
            cli.EnableBroadcast = true;
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(mApp.mOptions.pref_network_broadcastIP), mApp.mOptions.pref_network_broadcastPort);
            cli.Send(bytes, bytes.Length, ep);
        }
    }


}
