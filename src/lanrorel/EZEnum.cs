/*
 * Spline option enums choose how the ends clamp, which interpolation is used, how orientation and
 * swirl are applied, where the initial up vector comes from, and which Unity loop drives updates.
 */
namespace lanrorel
{
    public enum CurvyClamping
    {
        Clamp,
        Loop,
        PingPong
    }
    public enum CurvyInterpolation { 
        Linear,
        CatmulRom,
        TCB,
        Bezier
    }

    public enum CurvyOrientation { 
        None,
        Tangent,
        ControlPoints
    }

    public enum CurvyOrientationSwirl
    {
        None,
        Segment,
        Spline
    }

    public enum CurvyInitialUpDefinition { 
        ControlPoint,
        MinAxis
    }
}

namespace lanrorel.FluffyUnderware.Curvy
{
    public enum CurvyUpdateMethod
    {
        Update,
        LateUpdate,
        FixedUpdate
    }
}
