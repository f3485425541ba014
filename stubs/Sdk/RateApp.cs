// Stand-in for the platform SDK's rating: the store page cannot open here; not the SDK.
public static class RateApp
{
    public static void RateGame()
    {
        System.Console.WriteLine("rate: the store page cannot open here");
    }
}
