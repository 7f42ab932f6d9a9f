using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
App is MonoBehaviour script that is attached to the App prefab in the preload scene
It is created first and remains for the entire application lifecycle
App also creates the other global classes: Options, SensorMaster, DeviceDrone, Map

At the start of main scene, App does late initialization by setting the public fields with actual GameObjects in main scene
*/

public class App : MonoBehaviour
{
    [HideInInspector] public bool isAndroid = false;
    [HideInInspector] public bool isIOS = true;
    [HideInInspector] public bool isWindows;
    [HideInInspector] public bool isMacOS;
    [HideInInspector] public bool isLinux;
    [HideInInspector] public bool isEditor;

    /// <summary>
    /// Canvas units given to the shorter screen side; zero turns scaling off and keeps the canvas
    /// at native pixels.
    /// </summary>
    public static int SCALEDDIMENSION = 300;

    [HideInInspector] public int mScreenWidth;
    [HideInInspector] public int mScreenHeight;
    [HideInInspector] public int mScaledWidth;
    [HideInInspector] public int mScaledHeight;
    [HideInInspector] public bool mIsPortrait;
    [HideInInspector] public float mScaleFactor;

    [HideInInspector] public Options mOptions;
    [HideInInspector] public SensorMaster mSensorMaster;
    [HideInInspector] public DeviceDrone mDeviceDrone;
    [HideInInspector] public DevicePointer mDevicePointer;
    [HideInInspector] public Map mMap;

    [HideInInspector] public Canvas mMainCanvas;
    [HideInInspector] public GameObject mMapBase;
    [HideInInspector] public Camera mCamera;
    [HideInInspector] public GameObject mMultiScreenBottom;
    [HideInInspector] public GameObject mStatusPanel;
    [HideInInspector] public GameObject mStatusBar;
    [HideInInspector] public Text mStatusText;
    /// <summary>
    /// Compared against Time.time in seconds; once it has passed, Update clears the status bar.
    /// </summary>
    [HideInInspector] public double StatusExpireTime;
    [HideInInspector] public float mStatusBar_width;
    [HideInInspector] public float mStatusBar_height;
    [HideInInspector] public GameObject mCurrentModalDialog;
    /// <summary>
    /// Both hold the Time.time of the last periodic run and are seeded in Awake.
    /// </summary>
    double Last1SecUpdate;
    double Last5SecUpdate;

    //on enable and disable are necessary for the scene loaded callback
    void OnEnable()
    {
        Debug.Log("App.OnEnable");
        // Awake runs before OnEnable, but the scene requested in Awake finishes loading only on a
        // later frame, so this subscription is in place before the main scene's sceneLoaded fires.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        Debug.Log("App.OnDisable");
        // Unsubscribing keeps the static event from calling into a destroyed App.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    //Awake is the first thing that gets called so the app gets initialized early
    public void Awake()
    {
        Debug.Log("App.Awake");

        //Make this object unique and do not destroy on loading a new scene
        DontDestroyOnLoad(this.gameObject);

        //Check the platform we are currently running on
        isAndroid = Application.platform == RuntimePlatform.Android;
        isIOS = Application.platform == RuntimePlatform.IPhonePlayer;
        isWindows = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;
        isMacOS = Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor;
        isLinux = Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor;
        isEditor = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor;
        Debug.Log(string.Format("App.Awake OS: {0} {1} {2} {3} {4} {5}", isAndroid ? "Android" : "", isIOS ? "IOS" : "", isWindows ? "Windows" : "", isMacOS ? "MacOS" : "", isLinux ? "Linux" : "", isEditor ? "Editor" : ""));

        if (UnityEngine.Input.touchSupported)
        {
            Debug.Log(string.Format("App.Awake touchSupported"));
        }

        //Get the actual screen dimensions
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;
        mIsPortrait = Screen.width < Screen.height;

        //Calculate the scale factor for use with canvas scaler
        if (SCALEDDIMENSION == 0)
        {
            mScaleFactor = 1.0f;
            mScaledWidth = mScreenWidth;
            mScaledHeight = mScreenHeight;
        }
        else if (mIsPortrait)
        {
            // Example: a 1080x1920 portrait screen gives scale factor 3.6 and a 300x533 scaled
            // canvas, since 1920*300/1080 truncates to 533.
            mScaleFactor = (float)mScreenWidth / (float)SCALEDDIMENSION;
            mScaledWidth = SCALEDDIMENSION;
            mScaledHeight = (mScreenHeight * SCALEDDIMENSION) / mScreenWidth;
        }
        else
        {
            // Landscape mirrors the portrait case: 1920x1080 gives factor 3.6 and a 533x300
            // canvas.
            mScaleFactor = (float)mScreenHeight / (float)SCALEDDIMENSION;
            mScaledHeight = SCALEDDIMENSION;
            mScaledWidth = (mScreenWidth * SCALEDDIMENSION) / mScreenHeight;
        }
        Debug.Log(string.Format("App.Awake Screen Size={0}x{1}  Orientation={2}", mScreenWidth, mScreenHeight, mIsPortrait ? "Portrait" : "Landscape"));
        Debug.Log(string.Format("App.Awake Scaled Size={0}x{1}  ScaleFactor={2}", mScaledWidth, mScaledHeight, mScaleFactor));


        Debug.Log("App.Awake - Initializing global classes...");
        // Every object is constructed before any Init runs, because DeviceDrone.Init reads
        // mApp.mSensorMaster, which must already be set.
        mOptions = new Options();
        mSensorMaster = new SensorMaster();
        mDeviceDrone = new DeviceDrone();
        mDevicePointer = new DevicePointer();
        mMap = new Map();

        // The drone's receive thread and SendCommand read network settings from mOptions, so
        // Options has to be initialized before the drone is started.
        mOptions.Init(this);
        mSensorMaster.Init(this);
        mDeviceDrone.Init(this);
        mDevicePointer.Init();
        // The pointer starts here, while the drone receiver is left to Update5Sec.
        mDevicePointer.Start();
        mMap.Init(this);

        //After App is initialized, load the main scene
        Debug.Log("App.Awake - Loading first scene...");
        // Awake runs in the preload scene; everything tied to the main scene's objects waits for
        // OnSceneLoaded.
        SceneManager.LoadScene("main");

        // Seeding five seconds in the past lets the one-second and five-second steps fire on the
        // earliest frames instead of after a full interval.
        Last1SecUpdate = Time.time - 5;
        Last5SecUpdate = Time.time - 5;
    }

    /*
     OnSceneLoaded is a callback attached to the static SceneManager.sceneLoaded event
     It is called upon EVERY scene load so it will first be called by preload
     and then by returning to it like on app resume
    */
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("App.OnSceneLoaded name:" + scene.name + "  mode="+mode.ToString());

        // The preload scene has none of the objects looked up below, so its load is ignored.
        if (scene.name == "preload")
        {
            Debug.Log("App.OnSceneLoaded - preload scene loaded");
            return;
        }

        // Additive loads leave the current scene in place, so only a single-mode load rebinds the
        // fields.
        if (mode != LoadSceneMode.Single)
        {
            Debug.Log("App.OnSceneLoaded - not single mode");
            return;
        }

        // Any single-mode load other than preload is treated as the main scene. Find returns null
        // for a missing name, and the GetComponent calls below would then throw.
        Debug.Log("App.OnSceneLoaded - main scene loaded in single mode");

        //Find game objects in the next scene. There may have been a better way of doing this via the editor
        mMainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        mMapBase = GameObject.Find("MapBase");
        mCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        mMultiScreenBottom = GameObject.Find("MultiScreenBottom");
        mStatusPanel = GameObject.Find("Panel_Status");
        mStatusBar = GameObject.Find("Panel_Status/Bar");
        mStatusText = GameObject.Find("Panel_Status/Text").GetComponent<Text>();

        //Apply the scale factor that we calculated to this scene's canvas
        CanvasScaler cs = mMainCanvas.GetComponent<CanvasScaler>();
        // One canvas unit then spans mScaleFactor screen pixels, giving a canvas of mScaledWidth
        // by mScaledHeight units.
        cs.scaleFactor = mScaleFactor;
        Debug.Log("App.InitFirstFrame scalefactor=" + cs.scaleFactor.ToString());

        //After canvas size is set, which happens in the end of the frame, initialize the rest

        mMap.InitGameObjects();
        mMap.LoadProject(null);
        // Rect sizes reflect the new scale factor only after layout, so sizing waits for the
        // coroutine.
        StartCoroutine(InitFirstFrame());
    }

    IEnumerator InitFirstFrame()
    {
        //allow one frame to pass
        yield return 0;

        Debug.Log("App.InitFirstFrame after first frame");

        //Now can calculate the bottom mMultiScreen size
        mStatusBar_width = mStatusPanel.GetComponent<RectTransform>().rect.width - 4;
        mStatusBar_height = mStatusPanel.GetComponent<RectTransform>().rect.height;
        
        float topHeight = mStatusPanel.GetComponent<RectTransform>().rect.height;
        // The bottom area gets what remains after the status panel and a view two thirds as tall
        // as the canvas is wide. Example: a 300x533 canvas with a 20-unit panel gives 533 - 20 -
        // 200 = 313.
        float bottomHeight = mScaledHeight - topHeight - mScaledWidth * 2 / 3;
        // Panel plus bottom area is held between a third and a half of the canvas height, using
        // integer halves and thirds. In the example, 333 exceeds 266, so the bottom becomes 246.
        if(bottomHeight+topHeight > mScaledHeight/2) { bottomHeight = mScaledHeight/2 - topHeight; }
        if(bottomHeight+topHeight < mScaledHeight/3) { bottomHeight = mScaledHeight/3 - topHeight; }
        mMultiScreenBottom.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bottomHeight);

        //Change camera rect to sit on top of the multiscreenbottom
        float cameraHeight = (mScaledHeight - bottomHeight - topHeight);
        // Viewport values are fractions of the canvas height; in the example the camera starts at
        // 266/533 and gets the remaining 267/533.
        mCamera.rect = new Rect(0.0f, (topHeight + bottomHeight) / mScaledHeight, 1.0f, cameraHeight / mScaledHeight);


        // Shows an empty, neutral status; the hour-long expiry keeps Update from resetting it soon
        // after.
        setStatus("", 0, 3600f);
    }

    /// <summary>
    /// aValue selects the look: -10 gives a white bar with red text, other negatives a red bar, 0 a
    /// white bar, 1 to 99 a blue bar filled to that percent, and 100 and above a green bar.
    /// aExpire_sec is how long it stays.
    /// </summary>
    public void setStatus(string aText, int aValue, float aExpire_sec)
    {
        if (aValue == -10)
        {
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_WHITE;
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
            mStatusText.color = MyGraphUtils.COLOR_RED;
        }
        else if (aValue < 0)
        {
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_RED;
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
            mStatusText.color = MyGraphUtils.COLOR_WHITE;
        }
        else if (aValue == 0)
        {
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_WHITE;
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
            mStatusText.color = MyGraphUtils.COLOR_BLACK;
        }
        else if (aValue < 100)
        {
            Debug.Log("App.setStatus value=" + aValue.ToString() + " text=" + aText + "   W,H=" + (mStatusBar_width * aValue / 100).ToString() + "  ,  "+ mStatusBar_height.ToString());
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_BLUE;
            // Horizontal scale stands in for width, so a value of 40 fills 0.4 of the bar.
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2((float)aValue/(float)100, 1.0f);
            mStatusText.color = MyGraphUtils.COLOR_BLACK;
        }
        else
        {
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_GREEN;
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
            mStatusText.color = MyGraphUtils.COLOR_BLACK;
        }
        mStatusText.text = aText;

        // Each call restarts the expiry, so a new status replaces the old one's timeout.
        StatusExpireTime = Time.time + aExpire_sec;
    }

    void Update()
    {
        double now = Time.time;
        // Per-frame polling runs on every frame, ahead of the timed steps.
        UpdateFrame();

        // The stamp is set to the current time rather than advanced by the interval, so a late
        // frame shifts later runs instead of triggering catch-up calls.
        if(now > Last1SecUpdate+1.0f)
        {
            Last1SecUpdate = now;
            Update1Sec();
        }

        if(now > Last5SecUpdate+5.0f)
        {
            Last5SecUpdate = now;
            Update5Sec();
        }

        if(now > StatusExpireTime)
        {
            Debug.Log("App.setStatus Expired");
            // Pushing the expiry an hour out makes this reset run once instead of on every frame.
            StatusExpireTime = now + 3600;
            mStatusBar.GetComponent<Image>().color = MyGraphUtils.COLOR_WHITE;
            // Zero horizontal scale hides the bar entirely.
            mStatusBar.GetComponent<RectTransform>().localScale = new Vector2(0.0f, 1.0f);
            mStatusText.text = "";
            mStatusText.color = MyGraphUtils.COLOR_BLACK;
        }

    }

    void UpdateFrame()
    {
        mDeviceDrone.Check();
        mDevicePointer.Step();
    }

    void Update1Sec()
    {
        mSensorMaster.Step();
    }

    void Update5Sec()
    {
        // Polled every five seconds, so a receiver that was stopped is started again within about
        // five seconds.
        if (!mDeviceDrone.mIsStarted)
        {
            mDeviceDrone.Start();
        }
    }



}
