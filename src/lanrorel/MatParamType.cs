/*
 * Material parameter value kinds: int, float, color or Vector4.
 */
using UnityEngine;
using lanrorel.FluffyUnderware.Curvy;

namespace lanrorel
{
	public enum MatParamType
	{
		Type_Int,
		Type_Float,
		Type_Color,
		Type_Vector4
    }
}
