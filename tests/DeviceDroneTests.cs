/*
 * These tests send real UDP datagrams on localhost, with packets built by Drone.Packet, to the
 * app's own receive port. They check the results through SensorMaster's fields, the status panel
 * and the log. SendUntil repeats a datagram because the receive thread may not be listening yet.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

public class DeviceDroneTests
{
    [Fact]
    public void Telemetry_ReachesSensorMasterAndItsLineEachSecond()
    {
        Run run = new Run();
        SensorMaster sensors = run.mApp.mSensorMaster;
        // Each reading is sent until its valid flag shows that the app has read it, so the three
        // arrive in order.
        run.SendUntil(Drone.Packet("gps 47.5 8.25 420", 1), () => sensors.mGPSValid);
        run.SendUntil(Drone.Packet("pose 1 2 3 0.1 0.2 0.3", 2), () => sensors.mPoseValid);
        run.SendUntil(Drone.Packet("env 21.5 87", 3), () => sensors.mEnvValid);
        // 61 frames is just over one second at 60 per second, so Step logs at least once after all
        // three readings are in. The assertions span the group boundaries, which shows the groups
        // share one line.
        run.Frames(61);
        Assert.Contains("lat=47.5 lon=8.25 alt=420 Pose", run.Log());
        Assert.Contains("xyz=1,2,3 rpy=0.1,0.2,0.3 Env", run.Log());
        Assert.Contains("temp=21.5 battery=87", run.Log());
    }

    [Fact]
    public void Toast_ShowsOnTheStatusPanel()
    {
        Run run = new Run();
        // Toast packets carry ASCII text from byte 24. The text takes the toast style, which is
        // red.
        run.SendUntil(Drone.Packet("toast Hello pilot", 1), () => run.mApp.mStatusText.text == "Hello pilot");
        Assert.Equal(MyGraphUtils.COLOR_RED, run.mApp.mStatusText.color);
    }

    [Fact]
    public void Response_ShowsItsTextInTheStyleOfItsValue()
    {
        Run run = new Run();
        // Every response uses type -1110, and its value selects the text and the bar colour. For
        // example, 50 gives "Command progress 50%" on a blue bar. Each text differs, so each wait
        // ends only on its own response.
        var responses = new[] {
            (-1, "Command ERROR", MyGraphUtils.COLOR_RED),
            (0, "Command acknowledged", MyGraphUtils.COLOR_WHITE),
            (50, "Command progress 50%", MyGraphUtils.COLOR_BLUE),
            (100, "Command Complete", MyGraphUtils.COLOR_GREEN) };

        foreach (var response in responses)
        {
            run.SendUntil(Drone.Packet("response -1110 " + response.Item1, 1), () => run.mApp.mStatusText.text == response.Item2);
            Assert.Equal(response.Item3, run.mApp.mStatusBar.GetComponent<UnityEngine.UI.Image>().color);
        }
    }

    [Fact]
    public void SendCommand_SendsOne88BytePacketToTheCommandPortInEitherForm()
    {
        Run run = new Run();
        // The test binds the command port as the drone would. The 5 s timeout makes a lost command
        // fail the test instead of hanging it.
        UdpClient drone = new UdpClient(run.mCommandPort);
        drone.Client.ReceiveTimeout = 5000;
        IPEndPoint from = null;
        run.mApp.mDeviceDrone.SendCommand(DeviceDrone.PC_COMMAND_GIMBALREL, 1, 2, 3);
        byte[] ints = drone.Receive(ref from);
        run.mApp.mDeviceDrone.SendCommand(DeviceDrone.PC_COMMAND_GOTOABS, 1.5, 2.5, 3.5, 4.5, 5.5, 6.5, 7.5, 8.5);
        byte[] doubles = drone.Receive(ref from);
        drone.Close();

        Assert.Equal(88, ints.Length);
        Assert.Equal("HYPERION", Encoding.ASCII.GetString(ints, 0, 8));
        // In the int form, type 1250 is at 8, iteration 1 at 12, and 1, 2, 3 are at 24 to 32. The
        // next int is 0, so the rest of the payload is zero.
        Assert.Equal(new[] { 1250, 1, 1, 2, 3, 0 }, new[] { 8, 12, 24, 28, 32, 36 }.Select(i => BitConverter.ToInt32(ints, i)));
        Assert.InRange(BitConverter.ToDouble(ints, 16), MyUtils.timestamp - 60, MyUtils.timestamp);
        Assert.Equal(88, doubles.Length);
        // The iteration is 2 for the second command, so the iteration counts commands sent,
        // starting at 1.
        Assert.Equal(new[] { 1220, 2 }, new[] { 8, 12 }.Select(i => BitConverter.ToInt32(doubles, i)));
        Assert.Equal(new[] { 1.5, 2.5, 3.5, 4.5, 5.5, 6.5, 7.5, 8.5 }, Enumerable.Range(0, 8).Select(i => BitConverter.ToDouble(doubles, 24 + 8 * i)));
    }

    [Fact]
    public void Stop_FreesTheReceivePortAndTheFiveSecondCheckStartsTheLinkAgain()
    {
        Run run = new Run();
        SensorMaster sensors = run.mApp.mSensorMaster;
        run.SendUntil(Drone.Packet("env 20 80", 1), () => sensors.mEnvTemp == 20);

        // After Stop, an exclusive bind to the receive port succeeds only if the app has closed
        // its socket. The 301 frames that follow (just over five seconds) let the periodic check
        // open the link again.
        run.mApp.mDeviceDrone.Stop();
        Socket port = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        port.ExclusiveAddressUse = true;
        port.Bind(new IPEndPoint(IPAddress.Any, run.mReceivePort));
        port.Close();
        run.Frames(5 * 60 + 1);
        run.SendUntil(Drone.Packet("env 21 80", 2), () => sensors.mEnvTemp == 21);
    }

    [Fact]
    public void WaitForData_DropsAShortDatagramStopsAtABadHeaderAndReadsEachPacketOfADatagram()
    {
        Run run = new Run();
        SensorMaster sensors = run.mApp.mSensorMaster;
        run.SendUntil(Drone.Packet("env 20 80", 1), () => sensors.mEnvValid);
        byte[] bad = Drone.Packet("gps 1 2 3", 2);
        bad[0] = (byte)'X';

        // 23 bytes is shorter than the 24-byte header. The datagram is dropped and logged.
        run.Send(new byte[23]);
        // The bad header ends reading of this datagram, so the pose packet after it is never
        // applied and mPoseValid stays false.
        run.Send(bad.Concat(Drone.Packet("pose 1 2 3 4 5 6", 3)).ToArray());
        // Both packets of one datagram are read in order. Waiting on GPS therefore also means the
        // env packet in front of it was applied.
        run.SendUntil(Drone.Packet("env 21 80", 4).Concat(Drone.Packet("gps 4 5 6", 5)).ToArray(), () => sensors.mGPSValid);
        Assert.Equal(21, sensors.mEnvTemp);
        Assert.False(sensors.mPoseValid);
        Assert.Contains("Received packet too small: 23 bytes", run.Log());
    }
}
