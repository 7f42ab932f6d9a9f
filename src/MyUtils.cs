/*
 * A fractional Unix time from the system clock, which the tests use to bound packet time stamps.
 */
using System;

public static class MyUtils
{
    //Seconds since 1970-01-01 UTC
    public static double timestamp
    {
        get { return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
    }
}
