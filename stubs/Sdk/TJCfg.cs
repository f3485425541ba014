// Stand-in for the platform SDK's online config: there are no online values; not the SDK.
using System;

public static class TJCfg
{
    /// <summary>Online switch for ads; false: no online config.</summary>
    public static bool adOpen;

    public static void WaitForData(Action action)
    {
        action();
    }

    /// <summary>No online values: a new T with its defaults.</summary>
    public static T GetOnlineParam<T>() where T : new()
    {
        return new T();
    }
}
