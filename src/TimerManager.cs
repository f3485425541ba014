using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named one-shot delay timers on scaled time, run by a runner object created on first use.
/// </summary>
public class TimerManager : MonoBehaviour
{
    private class Timer
    {
        public string name;
        public float time;
        public int frame;
        public Action<object[]> callback;
    }

    private static TimerManager _ins;

    private readonly List<Timer> timers = new List<Timer>();

    /// <summary>
    /// Runs callback once after seconds of game time; at or below zero it runs on the next frame.
    /// </summary>
    public static void AddDelayTimer(string name, float seconds, Action<object[]> callback)
    {
        if (_ins == null)
        {
            _ins = new GameObject("TimerManager").AddComponent<TimerManager>();
        }
        _ins.timers.Add(new Timer { name = name, time = seconds, frame = Time.frameCount, callback = callback });
    }

    private void Update()
    {
        // A copy, so timers added by a callback wait for the next frame.
        foreach (Timer timer in timers.ToArray())
        {
            if (timer.frame == Time.frameCount)
            {
                continue;
            }
            timer.time -= Time.deltaTime;
            if (timer.time <= 0)
            {
                timers.Remove(timer);
                timer.callback(new object[] { timer.name });
            }
        }
    }
}
