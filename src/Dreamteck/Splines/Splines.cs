/*
 * Declares two void, parameterless delegate types for spline events.
 */
using UnityEngine;

namespace Dreamteck.Splines
{
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}
