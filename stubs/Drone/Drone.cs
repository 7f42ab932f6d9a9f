// Stand-in for the drone, a device that isn't rebuilt here: each line typed becomes one HyperionCom packet
// to the app's receive port on 127.0.0.1, and each command that arrives on the app's command port is printed.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Drone
{
    //Arguments: the app's receive port, then its command port (pref_network_broadcastPort)
    public static void Main(string[] aArgs)
    {
        int receivePort = aArgs.Length > 0 ? int.Parse(aArgs[0]) : 9000;
        int commandPort = aArgs.Length > 1 ? int.Parse(aArgs[1]) : 9001;
        UdpClient commands = new UdpClient(commandPort);
        Thread listener = new Thread(() => Listen(commands));
        listener.IsBackground = true;
        listener.Start();
        Console.WriteLine("Drone: sending to 127.0.0.1:" + receivePort + ", listening for commands on " + commandPort);
        UdpClient sender = new UdpClient();
        int iteration = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                byte[] packet = Packet(line.Trim(), ++iteration);
                sender.Send(packet, packet.Length, "127.0.0.1", receivePort);
            }
            catch (Exception)
            {
                Console.WriteLine("Drone: type gps LAT LON ALT, pose X Y Z ROLL PITCH YAW, env TEMP BATTERY, toast TEXT or response TYPE VALUE");
            }
        }
    }

    //88 bytes: "HYPERION", type at 8, iteration at 12, time stamp at 16, payload from 24
    public static byte[] Packet(string aLine, int aIteration)
    {
        string[] words = aLine.Split(' ');
        byte[] packet = new byte[88];
        Encoding.ASCII.GetBytes("HYPERION").CopyTo(packet, 0);
        BitConverter.GetBytes(aIteration).CopyTo(packet, 12);
        BitConverter.GetBytes((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).CopyTo(packet, 16);
        int type;
        int doubles = 0;
        switch (words[0])
        {
            case "gps": type = 2110; doubles = 3; break;
            case "pose": type = 3110; doubles = 6; break;
            case "env": type = 2210; doubles = 2; break;
            case "toast":
                type = 200;
                string text = aLine.Substring(6);
                Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, 63), packet, 24);
                break;
            case "response":
                type = int.Parse(words[1]);
                BitConverter.GetBytes(int.Parse(words[2])).CopyTo(packet, 24);
                break;
            default: throw new ArgumentException(aLine);
        }
        if (doubles > 0 && words.Length != doubles + 1)
        {
            throw new ArgumentException(aLine);
        }
        for (int i = 0; i < doubles; i++)
        {
            BitConverter.GetBytes(double.Parse(words[i + 1], CultureInfo.InvariantCulture)).CopyTo(packet, 24 + 8 * i);
        }
        BitConverter.GetBytes(type).CopyTo(packet, 8);
        return packet;
    }

    //A command doesn't say which SendCommand form sent it: its payload is printed as three ints and as eight doubles
    static void Listen(UdpClient aCommands)
    {
        while (true)
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            byte[] data = aCommands.Receive(ref from);
            string doubles = "";
            for (int i = 0; i < 8; i++)
            {
                doubles += " " + BitConverter.ToDouble(data, 24 + 8 * i).ToString(CultureInfo.InvariantCulture);
            }
            Console.WriteLine(string.Format("Drone: command {0} iteration {1} ints {2} {3} {4} doubles{5} ({6} bytes)", BitConverter.ToInt32(data, 8), BitConverter.ToInt32(data, 12), BitConverter.ToInt32(data, 24), BitConverter.ToInt32(data, 28), BitConverter.ToInt32(data, 32), doubles, data.Length));
        }
    }
}
