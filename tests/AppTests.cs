/*
 * Each test starts the app through Run in a fresh player, on its own ports. It then checks the
 * objects that MakeScene built and App filled in: the layout, the status panel, the options and
 * the shared App reference.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppTests
{
    /// <summary>
    /// The expected scaled heights are the screen height divided by 3.6 and truncated: 1920/3.6
    /// gives 533, and 1080/3.6 is 300.
    /// </summary>
    [Theory]
    [InlineData(1080, 1920, 533, 246)] //portrait: the bottom panel is cut to half the screen
    [InlineData(1920, 1080, 300, 80)] //landscape: the bottom panel is raised to a third
    public void Start_ScalesTheCanvasAndLaysOutTheMainScreen(int aWidth, int aHeight, int aScaledHeight, float aBottom)
    {
        Run run = new Run(aWidth, aHeight);

        Assert.Equal(aScaledHeight, run.mApp.mScaledHeight);
        Assert.Equal(3.6f, GameObject.Find("Canvas").GetComponent<CanvasScaler>().scaleFactor);
        // The bottom panel plus the 20-high status panel fills part of the scaled height. In
        // portrait, 246 + 20 = 266 is half of 533; in landscape, 80 + 20 = 100 is a third of 300.
        Assert.Equal(aBottom, GameObject.Find("MultiScreenBottom").GetComponent<RectTransform>().rect.height);
        Rect camera = GameObject.Find("Main Camera").GetComponent<Camera>().rect;
        // The camera's viewport starts just above the status panel and reaches the top. In
        // portrait, y = 266/533 ≈ 0.499 and height = 1 − y, checked to four decimals.
        Assert.Equal((20 + aBottom) / aScaledHeight, camera.y, 4);
        Assert.Equal(1 - camera.y, camera.height, 4);
        Assert.Same(GameObject.Find("MapBase"), run.mApp.mMap.mMapRoot);
        Assert.Contains("Map.LoadProject new empty project", run.Log());
    }

    [Fact]
    public void SetStatus_StylesTheBarByValueAndClearsItWhenExpired()
    {
        Run run = new Run();
        Image bar = run.mApp.mStatusBar.GetComponent<Image>();
        RectTransform barRect = run.mApp.mStatusBar.GetComponent<RectTransform>();
        Text text = run.mApp.mStatusText;
        // Each tuple is a value, then the bar colour, the bar's width scale and the text colour.
        // Only 50 scales the bar, to half, and -10 is the toast style.
        var styles = new[] {
            (-10, MyGraphUtils.COLOR_WHITE, 1f, MyGraphUtils.COLOR_RED),
            (-1, MyGraphUtils.COLOR_RED, 1f, MyGraphUtils.COLOR_WHITE),
            (0, MyGraphUtils.COLOR_WHITE, 1f, MyGraphUtils.COLOR_BLACK),
            (50, MyGraphUtils.COLOR_BLUE, 0.5f, MyGraphUtils.COLOR_BLACK),
            (100, MyGraphUtils.COLOR_GREEN, 1f, MyGraphUtils.COLOR_BLACK) };

        foreach (var style in styles)
        {
            run.mApp.setStatus("status " + style.Item1, style.Item1, 1f);
            Assert.Equal("status " + style.Item1, text.text);
            Assert.Equal(style.Item2, bar.color);
            Assert.Equal(style.Item3, barRect.localScale.x);
            Assert.Equal(style.Item4, text.color);
        }
        // The last status was set at about 2/60 s with a 1 s lifetime. After 30 more frames (0.5
        // s) it still shows; after 70 (about 1.17 s) the text is empty and the bar's width scale
        // is 0.
        run.Frames(30);
        Assert.Equal("status 100", text.text);
        run.Frames(40);
        Assert.Equal("", text.text);
        Assert.Equal(0f, barRect.localScale.x);
    }

    [Fact]
    public void Options_ReadsTheNetworkSettingsFromPlayerPrefsOrTheirDefaults()
    {
        Run run = new Run();
        Options options = run.mApp.mOptions;
        Assert.Equal(run.mReceivePort, options.pref_network_receivePort);
        Assert.Equal("127.0.0.1", options.pref_network_broadcastIP);
        Assert.Equal(run.mCommandPort, options.pref_network_broadcastPort);

        // Reset empties PlayerPrefs, so calling Init again on the same Options object reads only
        // the defaults.
        Engine.Reset();
        options.Init(run.mApp);
        Assert.Equal(9000, options.pref_network_receivePort);
        Assert.Equal("255.255.255.255", options.pref_network_broadcastIP);
        Assert.Equal(9001, options.pref_network_broadcastPort);
    }

    [Fact]
    public void Data_FindsTheRunningApp()
    {
        Run run = new Run();
        Assert.Same(run.mApp, Data.mApp);
    }
}
