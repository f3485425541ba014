// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>
    /// Position, rotation and scale relative to the parent; world values go through the parent chain.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRaw;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPositionRaw;
        [NonSerialized] internal Quaternion localRotationRaw = Quaternion.identity;
        [NonSerialized] internal Vector3 localScaleRaw = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            localPositionRaw = t.localPositionRaw;
            localRotationRaw = t.localRotationRaw;
            localScaleRaw = t.localScaleRaw;
        }

        public Vector3 localPosition { get { return localPositionRaw; } set { localPositionRaw = value; } }
        public Quaternion localRotation { get { return localRotationRaw; } set { localRotationRaw = value; } }
        public Vector3 localScale { get { return localScaleRaw; } set { localScaleRaw = value; } }
        public Vector3 localEulerAngles { get { return localRotationRaw.eulerAngles; } set { localRotationRaw = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentRaw == null ? localPositionRaw : parentRaw.TransformPoint(localPositionRaw); }
            set { localPositionRaw = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRaw == null ? localRotationRaw : parentRaw.rotation * localRotationRaw; }
            set { localRotationRaw = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return parentRaw == null ? localScaleRaw : Vector3.Scale(parentRaw.lossyScale, localScaleRaw); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPositionRaw + localRotationRaw * Vector3.Scale(localScaleRaw, p);
            return parentRaw == null ? local : parentRaw.TransformPoint(local);
        }

        /// <summary>A zero scale maps to zero instead of dividing by it.</summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotationRaw) * ((parentRaw == null ? p : parentRaw.InverseTransformPoint(p)) - localPositionRaw);
            return new Vector3(Div(q.x, localScaleRaw.x), Div(q.y, localScaleRaw.y), Div(q.z, localScaleRaw.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform parent { get { return parentRaw; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moving under an inactive or active parent disables or enables the scripts below.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRaw) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentRaw != null) parentRaw.children.Remove(this);
            parentRaw = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScaleRaw = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Host.ActiveChanged(gameObject, was);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Finds a direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            // A root transform stays where it is here; Unity moves it to the end of the scene's
            // root objects.
            if (parentRaw == null) return;
            parentRaw.children.Remove(this);
            parentRaw.children.Add(this);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotationRaw = localRotationRaw * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        /// <summary>
        /// Walks a copy of the child list taken when the loop starts, so reparenting children
        /// inside a foreach still visits each of them; Unity's enumerator reads the live children
        /// by index, where that skips some.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    /// <summary>UI transform: anchoredPosition is the local x and y (anchors are not modelled).</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
