// Stand-in for the platform SDK's callback holder (cbi): the SDK's answers keyed by event type; not the SDK.
using System;
using System.Collections.Generic;
using EventType = VELMENEX.DevKit.EventType;

public class TJCallbacks
{
    private readonly Dictionary<EventType, Delegate> callbacks = new Dictionary<EventType, Delegate>();

    public void Add(EventType type, Action action)
    {
        Put(type, action);
    }

    public void Add<T>(EventType type, Action<T> action)
    {
        Put(type, action);
    }

    /// <summary>Runs the callbacks added for type, if any.</summary>
    internal void Invoke(EventType type)
    {
        if (callbacks.TryGetValue(type, out Delegate d))
        {
            ((Action)d)();
        }
    }

    internal void Invoke<T>(EventType type, T arg)
    {
        if (callbacks.TryGetValue(type, out Delegate d))
        {
            ((Action<T>)d)(arg);
        }
    }

    private void Put(EventType type, Delegate action)
    {
        callbacks.TryGetValue(type, out Delegate d);
        callbacks[type] = Delegate.Combine(d, action);
    }
}
