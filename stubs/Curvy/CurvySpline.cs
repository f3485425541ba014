// Stand-in for the Curvy spline package: a curve of straight lines through its control points; not Curvy.
using System.Collections.Generic;
using UnityEngine;

namespace lanrorel
{
    /// <summary>
    /// The control points are the CurvySplineSegment children in sibling order, read again by
    /// Refresh. A fraction (TF) is a fraction of the length, from the first point to the last.
    /// </summary>
    public class CurvySpline : MonoBehaviour
    {
        private List<CurvySplineSegment> points;

        private List<CurvySplineSegment> ControlPoints
        {
            get
            {
                if (points == null)
                {
                    Refresh();
                }
                return points;
            }
        }

        public float Length
        {
            get
            {
                float length = 0;
                for (int i = 1; i < ControlPoints.Count; i++)
                {
                    length += Vector3.Distance(points[i - 1].Position, points[i].Position);
                }
                return length;
            }
        }

        /// <summary>The point at fraction tf (clamped to 0–1) of the length; BallMove passes no radius or angle.</summary>
        public Vector3 GetExtrusionPoint(float tf, float radius, float angle)
        {
            List<CurvySplineSegment> p = ControlPoints;
            if (p.Count < 2)
            {
                return p.Count == 0 ? transform.position : p[0].Position;
            }
            float d = Mathf.Clamp01(tf) * Length;
            int i = 1;
            for (; i < p.Count - 1; i++)
            {
                float seg = Vector3.Distance(p[i - 1].Position, p[i].Position);
                if (d <= seg)
                {
                    break;
                }
                d -= seg;
            }
            Vector3 a = p[i - 1].Position, b = p[i].Position;
            float s = Vector3.Distance(a, b);
            return s > 0 ? Vector3.Lerp(a, b, d / s) : b;
        }

        /// <summary>Points along the curve, first to last: for straight lines, the control points.</summary>
        public Vector3[] GetApproximation()
        {
            return ControlPoints.ConvertAll(c => c.Position).ToArray();
        }

        /// <summary>Adds a control point at the end (BallMove passes null) and returns it.</summary>
        public CurvySplineSegment Add(CurvySplineSegment insertAfter)
        {
            List<CurvySplineSegment> p = ControlPoints;
            GameObject go = new GameObject("CP" + p.Count);
            go.transform.SetParent(transform, false);
            CurvySplineSegment cp = go.AddComponent<CurvySplineSegment>();
            cp.Position = p.Count > 0 ? p[p.Count - 1].Position : transform.position;
            p.Add(cp);
            return cp;
        }

        /// <summary>Removes the control point and destroys its GameObject.</summary>
        public void Delete(CurvySplineSegment item, bool refresh = true)
        {
            item.deleted = true;
            ControlPoints.Remove(item);
            Destroy(item.gameObject);
            if (refresh)
            {
                Refresh();
            }
        }

        /// <summary>Reads the control points again from the children.</summary>
        public void Refresh()
        {
            points = new List<CurvySplineSegment>();
            foreach (Transform child in transform)
            {
                CurvySplineSegment cp = child.GetComponent<CurvySplineSegment>();
                if (cp != null && !cp.deleted)
                {
                    points.Add(cp);
                }
            }
        }
    }
}
