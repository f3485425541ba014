// Stand-in for the platform SDK's analytics: events are recorded and printed, not sent; not the SDK.
using System;
using System.Collections.Generic;
using System.Linq;

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    /// <summary>Every reported event, in order (Event, LevelStart and LevelFinish alike).</summary>
    public static List<Param> events = new List<Param>();

    public static void Event(Param p)
    {
        Record(p);
    }

    public static void LevelStart(Param p)
    {
        Record(p);
    }

    public static void LevelFinish(Param p)
    {
        Record(p);
    }

    private static void Record(Param p)
    {
        events.Add(p);
        Console.WriteLine("event: " + p.id + string.Concat(p.dic.Select(kv => " " + kv.Key + "=" + kv.Value)));
    }
}
