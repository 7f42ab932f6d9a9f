public static class MyToast
{
    //A toast is shown on the status panel in the white bar, red text style
    public static void Show(App aApp, string aText)
    {
        UnityEngine.Debug.Log("MyToast.Show " + aText);
        aApp.setStatus(aText, -10, 3f);
    }
}
