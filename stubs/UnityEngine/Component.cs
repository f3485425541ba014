// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRaw;

        public GameObject gameObject { get { return gameObjectRaw; } }
        public Transform transform { get { return gameObjectRaw.transform; } }
        public override string name { get { return gameObjectRaw.name; } set { gameObjectRaw.name = value; } }
        public string tag { get { return gameObjectRaw.tag; } set { gameObjectRaw.tag = value; } }

        public Component GetComponent(Type type) { return gameObjectRaw.GetComponent(type); }
        public T GetComponent<T>() { return gameObjectRaw.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRaw.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectRaw.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectRaw.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return gameObjectRaw.CompareTag(t); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectRaw.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledRaw = true;
        [NonSerialized] internal bool awoken, started;

        /// <summary>Enabling or disabling an active, awoken script calls its OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value) return;
                enabledRaw = value;
                if (awoken && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabledRaw && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        /// <summary>Calls the method of that name after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitFor;
        internal int waitFrame;
        internal double waitUntil;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity, where WaitForSecondsRealtime is a CustomYieldInstruction, here it derives from
    /// YieldInstruction and holds only its seconds.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
