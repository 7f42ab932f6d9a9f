/*
 * Each on...Changed call overwrites one group of readings as a whole and sets that group's valid
 * flag. Nothing here clears a flag, so a group stays in Step's line once it has been seen. Step
 * reads only the fields and does not change them, so calls can come in any order.
 */
using UnityEngine;

/*
SensorMaster keeps the latest reading of each of the drone's sensors, as DeviceDrone hands them on
*/

public class SensorMaster
{
    /// <summary>
    /// Stays false until the first GPS reading, and until then Step leaves GPS out of its line.
    /// </summary>
    public bool mGPSValid;
    /// <summary>
    /// Time stamps are stored as they are given. Nothing compares them, so an older reading that
    /// arrives later still replaces a newer one.
    /// </summary>
    public double mGPSTS;
    public double mGPSLat;
    public double mGPSLon;
    public double mGPSAlt;
    public bool mPoseValid;
    public double mPoseTS;
    public double mPoseX;
    public double mPoseY;
    public double mPoseZ;
    /// <summary>
    /// The three angles are kept in the order they arrive. The tests send 0.1, 0.2, 0.3 and expect
    /// "rpy=0.1,0.2,0.3".
    /// </summary>
    public double mPoseRPY0;
    public double mPoseRPY1;
    public double mPoseRPY2;
    public bool mEnvValid;
    public double mEnvTS;
    public double mEnvTemp;
    public double mEnvBattery;

    public void Init(App aApp)
    {
        Debug.Log("SensorMaster.Init");
    }

    public void onGPSChanged(double aTS, double aLat, double aLon, double aAlt)
    {
        mGPSValid = true;
        mGPSTS = aTS;
        mGPSLat = aLat;
        mGPSLon = aLon;
        mGPSAlt = aAlt;
    }

    public void onPoseChanged(double aTS, double aX, double aY, double aZ, double aRPY0, double aRPY1, double aRPY2)
    {
        mPoseValid = true;
        mPoseTS = aTS;
        mPoseX = aX;
        mPoseY = aY;
        mPoseZ = aZ;
        mPoseRPY0 = aRPY0;
        mPoseRPY1 = aRPY1;
        mPoseRPY2 = aRPY2;
    }

    public void onEnvChanged(double aTS, double aTemp, double aBattery)
    {
        mEnvValid = true;
        mEnvTS = aTS;
        mEnvTemp = aTemp;
        mEnvBattery = aBattery;
    }

    //Called once a second: one line with the latest valid readings
    public void Step()
    {
        // Groups are added in the fixed order GPS, Pose, Env. For example, with only Env valid (ts
        // 5, temp 21.5, battery 87) the line is "SensorMaster.Step Env ts=5 temp=21.5 battery=87".
        string s = "SensorMaster.Step";
        if (mGPSValid)
        {
            s += string.Format(" GPS ts={0} lat={1} lon={2} alt={3}", mGPSTS, mGPSLat, mGPSLon, mGPSAlt);
        }
        if (mPoseValid)
        {
            s += string.Format(" Pose ts={0} xyz={1},{2},{3} rpy={4},{5},{6}", mPoseTS, mPoseX, mPoseY, mPoseZ, mPoseRPY0, mPoseRPY1, mPoseRPY2);
        }
        if (mEnvValid)
        {
            s += string.Format(" Env ts={0} temp={1} battery={2}", mEnvTS, mEnvTemp, mEnvBattery);
        }
        Debug.Log(s);
    }
}
