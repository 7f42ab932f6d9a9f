/*
 * Gives global static access to the App component. On first use of Data, its static constructor
 * finds the GameObject named App and fetches its App component, logging if either lookup returns
 * null.
 */
using UnityEngine;


public static class Data
{
    public static App mApp;

    static Data()
    {
        Debug.Log("Data constructor");
        mApp = (App)SafeComponent(safeFind("App"), "App");
    }

    static GameObject safeFind(string s)
    {
        GameObject g;
        g = GameObject.Find(s);
        if (g == null)
        {
            Debug.Log("GameObject " + s + "  not found");
        }
        return g;
    }

    static Component SafeComponent(GameObject g, string s)
    {
        Component c;
        c = g.GetComponent(s);
        if (c == null)
        {
            Debug.Log("Component " + s + " not found");
        }
        return c;
    }
}
