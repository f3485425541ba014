/*
 * Water render flags: Simple is 0, and Reflective|Refractive is 3.
 */
using System;

namespace LPWAsset
{
    [Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = 1,
        Refractive = 2
    }
}
