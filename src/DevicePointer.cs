/*
 * Turns mouse presses into one-frame tap and long-tap events with their screen position, which
 * other code reads through mAction, mActionx and mActiony. App calls Step every frame after Start,
 * and input is read only when running in the Unity editor.
 */
using UnityEngine;

public class DevicePointer
{
    public const int ACTION_NONE = 0;
    public const int ACTION_TAP = 1;
    public const int ACTION_DOUBLETAP = 2;
    public const int ACTION_LONGTAP = 3;

    public bool mIsStarted;
    bool mFlagPointerDown;
    float mTimePointerDown;

    public int mAction;
    public float mActionx;
    public float mActiony;

    public void Init()
    {
        mAction = ACTION_NONE;
        mActionx = 0;
        mActiony = 0;
    }

    public void Start()
    {
        UnityEngine.Debug.Log("DevicePointer.Start");
        if(mIsStarted)
        {
            return;
        }
        mIsStarted = true;
        mFlagPointerDown = false;
    }

    public void Stop()
    {
        UnityEngine.Debug.Log("DevicePointer.Stop");
        if(!mIsStarted)
        {
            return;
        }
        mIsStarted = false;
    }

    public void Step()
    {
        // The action is reset first, so any action stays visible for exactly one frame.
        mAction = ACTION_NONE;

        if (!mIsStarted) { return; }

        if (UnityEngine.Application.isEditor)
        {
            if(!mFlagPointerDown)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Debug.Log("DevicePointer.Step DOWN");
                    mFlagPointerDown = true;
                    mTimePointerDown = Time.time;
                }
            }
            else
            {
                float timeDown = Time.time - mTimePointerDown;
                if (Input.GetMouseButtonUp(0))
                {
                    Debug.Log("DevicePointer.Step UP");
                    mFlagPointerDown = false;
                    // Example: a press at 10.0 s and a release at 10.3 s give a tap at the release
                    // position.
                    if(timeDown < 0.5)
                    {
                        mAction = ACTION_TAP;
                        mActionx = Input.mousePosition[0];
                        mActiony = Input.mousePosition[1];
                        Debug.Log(string.Format("DevicePointer.Step ACTION_TAP"));
                    }
                }
                // Holding for 0.5 s or more fires a long tap while the button is still pressed and
                // clears the down flag, so the later release is ignored. Example: pressed at 10.0
                // s, it fires on the first frame at or after 10.5 s.
                if (timeDown >= 0.5)
                {
                    mFlagPointerDown = false;
                    mAction = ACTION_LONGTAP;
                    mActionx = Input.mousePosition[0];
                    mActiony = Input.mousePosition[1];
                    Debug.Log(string.Format("DevicePointer.Step ACTION_LONGTAP"));
                }
            }
        }
    }
}
