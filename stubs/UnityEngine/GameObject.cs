// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfRaw = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares strings; Unity throws
        /// when a tag is set that is not defined in the project, and logs an error when CompareTag
        /// is given one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>A RectTransform among the types replaces the Transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfRaw; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Only active objects are found, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared as a whole, so a name with slashes only matches an object named
            // exactly that; Unity reads slashes as a path through the hierarchy.
            foreach (var go in Host.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            Host.ActiveChanged(this, was);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal void Attach(Component c)
        {
            c.gameObjectRaw = this;
            components.Add(c);
            Host.Register(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Added(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Depth first, this object first; inactive objects only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) return;
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (var child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        /// <summary>Calls the method of that name, private ones included, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Host.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Host.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
