// Stand-in for the platform SDK's billing: purchases answer unpaid; not the SDK.
using System;
using System.Collections.Generic;
using EventType = VELMENEX.DevKit.EventType;

public static class TJIap
{
    public class Product
    {
        public float price;
        public string name;
        public string description;
    }

    public class Param
    {
        public Product product = new Product();
        public TJCallbacks cbi = new TJCallbacks();
    }

    /// <summary>Set only by tests: purchases are paid.</summary>
    public static bool paid;

    /// <summary>Unpaid: runs 不发奖励. With paid it runs 发放奖励.</summary>
    public static void Purchase(Param p)
    {
        Console.WriteLine("billing: " + (paid ? "paid " : "unpaid ") + p.product.name);
        p.cbi.Invoke(paid ? EventType.发放奖励 : EventType.不发奖励);
    }

    /// <summary>No purchase to restore: 结束 gets an empty list.</summary>
    public static void QueryAll(Param p)
    {
        Console.WriteLine("billing: no purchase to restore");
        p.cbi.Invoke(EventType.结束, new List<Param>());
    }

    public static void Consume(Param p)
    {
        Console.WriteLine("billing: consumed " + p.product.name);
    }
}
