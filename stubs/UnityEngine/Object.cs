// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        string _name = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return o != null; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>Keeps the original's local position, rotation and scale under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // A Material or any other Object that is neither a GameObject nor a Component throws
            // here with the null message, unlike Unity, which clones any Object.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            GameObject copy;
            Host.loading++;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                foreach (var pair in map) if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            finally { Host.loading--; }
            Host.Activate(copy);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Instantiate(original, parent);
            var t = copy is Component c ? c.transform : ((GameObject)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Removes the object at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null) Host.ScheduleDestroy(obj, t);
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfRaw = source.activeSelf;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var comp in source.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                var c = (Component)Activator.CreateInstance(comp.GetType(), true);
                copy.Attach(c);
                map[comp] = c;
            }
            var st = source.transform;
            foreach (var child in st.children)
            {
                if (child.destroyed) continue;
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: engine components copy their state, scripts their public and
        /// [SerializeField] fields; references into the copied tree point at the copies.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform) return;
            bool engine = (from.GetType().Namespace ?? "").StartsWith("UnityEngine");
            for (var type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                if (type == typeof(Behaviour) || type == typeof(MonoBehaviour)) continue;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabledRaw = b.enabled;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is UnityEventBase ev) return ev.CloneFor(map);
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other value, including an instance of a [Serializable] class, is handed over as
            // the same reference, so the original and the clone share it; Unity copies such a
            // class by value and gives the clone its own.
            return value;
        }
    }
}
