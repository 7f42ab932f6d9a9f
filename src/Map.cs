using UnityEngine;

/*
Map holds the project shown on the map, under the main scene's MapBase
*/

public class Map
{
    App mApp;
    public GameObject mMapRoot;

    public void Init(App aApp)
    {
        Debug.Log("Map.Init");
        mApp = aApp;
    }

    public void InitGameObjects()
    {
        // Only valid after Init, since mApp is null until then.
        mMapRoot = mApp.mMapBase;
    }

    //A null file starts a new, empty project
    public void LoadProject(string aFile)
    {
        if (aFile == null)
        {
            Debug.Log("Map.LoadProject new empty project");
        }
    }
}
