// Stand-in for the platform SDK's app services (channel, quit, toast); not the SDK.
using UnityEngine;

public static class TJApp
{
    /// <summary>Store channel of the build ("huawei", "vivo", ...); empty: no channel.</summary>
    public static string channel = "";

    public static void Quit()
    {
        Application.Quit();
    }

    /// <summary>The toast is what the player reads, so it is printed.</summary>
    public static void ShowToast(string text)
    {
        System.Console.WriteLine("toast: " + text);
    }
}
