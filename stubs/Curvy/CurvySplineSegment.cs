// Stand-in for the Curvy spline package: a control point of a CurvySpline; not Curvy.
using UnityEngine;

namespace lanrorel
{
    public class CurvySplineSegment : MonoBehaviour
    {
        // Set by CurvySpline.Delete, so a refresh skips it until it is destroyed at the end of the frame.
        internal bool deleted;

        /// <summary>World position of the control point.</summary>
        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }
}
