/*
 * Presses and releases the left button through the Input stub, advances frames at 60 per second,
 * and reads the action DevicePointer recognized and its position.
 */
using UnityEngine;
using Xunit;

public class DevicePointerTests
{
    [Fact]
    public void Step_TurnsAShortPressIntoATapAndAHalfSecondPressIntoALongTap()
    {
        Run run = new Run();
        DevicePointer pointer = run.mApp.mDevicePointer;
        Input.SetMouseButton(true, new Vector3(10, 20, 0));
        // A press held 11 frames (about 0.18 s) is under half a second. The release gives a tap at
        // the release position (11, 21), not at the press position.
        run.Frames(11);
        Input.SetMouseButton(false, new Vector3(11, 21, 0));
        run.Frames(1);
        Assert.Equal(new[] { DevicePointer.ACTION_TAP, 11f, 21f }, new[] { pointer.mAction, pointer.mActionx, pointer.mActiony });

        Input.SetMouseButton(true, new Vector3(30, 40, 0));
        int frames = 0;
        do
        {
            run.Frames(1);
            frames++;
        } while (pointer.mAction == DevicePointer.ACTION_NONE && frames < 60);
        // The long tap fires while the button is still held, once just over 30 frames (half a
        // second) have passed. It reports the press position (30, 40).
        Assert.InRange(frames, 31, 32);
        Assert.Equal(new[] { DevicePointer.ACTION_LONGTAP, 30f, 40f }, new[] { pointer.mAction, pointer.mActionx, pointer.mActiony });
    }
}
