// Stand-in for the Unity engine's events: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent listeners are the ones a scene wires (copied with the object, their target mapped to the
    /// copy); runtime listeners come from AddListener.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal List<(Object target, MethodInfo method, object[] args)> persistent = new List<(Object, MethodInfo, object[])>();
        protected List<Delegate> runtime = new List<Delegate>();

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                copy.persistent.Add((map.TryGetValue(p.target, out var t) ? (Object)t : p.target, p.method, p.args));
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            try
            {
                foreach (var p in persistent.ToArray())
                    if (p.target != null) p.method.Invoke(p.target, p.method.GetParameters().Length == 0 ? null : p.args ?? args);
                foreach (var d in runtime.ToArray()) d.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        public void RemoveAllListeners() { runtime.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>How a scene is wired in the editor: calls of a script's method kept with the event.</summary>
    public static class UnityEventTools
    {
        static void Add(UnityEventBase ev, Delegate call, object[] args)
        {
            if (!(call.Target is UnityEngine.Object target)) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not an Object");
            ev.persistent.Add((target, call.Method, args));
        }

        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Add(unityEvent, call, null); }
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { Add(unityEvent, call, null); }
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { Add(unityEvent, call, new object[] { argument }); }
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) { Add(unityEvent, call, new object[] { argument }); }
    }
}
