/*
 * Init reads the drone link's three network settings from PlayerPrefs, and a missing key falls
 * back to a default. The tests receive commands on the broadcast port.
 */
using UnityEngine;

public class Options
{
    public int pref_network_receivePort;
    public string pref_network_broadcastIP;
    public int pref_network_broadcastPort;

    public void Init(App aApp)
    {
        // Program.Start turns key=value arguments into these keys, so each test gets its own
        // ports. A value that is not an int also gives the default.
        pref_network_receivePort = PlayerPrefs.GetInt("pref_network_receivePort", 9000);
        pref_network_broadcastIP = PlayerPrefs.GetString("pref_network_broadcastIP", "255.255.255.255");
        pref_network_broadcastPort = PlayerPrefs.GetInt("pref_network_broadcastPort", 9001);
        Debug.Log(string.Format("Options.Init receivePort={0} broadcastIP={1} broadcastPort={2}", pref_network_receivePort, pref_network_broadcastIP, pref_network_broadcastPort));
    }
}
