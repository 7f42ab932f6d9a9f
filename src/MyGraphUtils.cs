/*
 * Opaque colours, alpha 1, that the tests compare against the colours of the status bar and its
 * text.
 */
using UnityEngine;

public static class MyGraphUtils
{
    public static Color COLOR_WHITE = new Color(1f, 1f, 1f);
    public static Color COLOR_BLACK = new Color(0f, 0f, 0f);
    public static Color COLOR_RED = new Color(1f, 0f, 0f);
    public static Color COLOR_GREEN = new Color(0f, 1f, 0f);
    public static Color COLOR_BLUE = new Color(0f, 0f, 1f);
}
