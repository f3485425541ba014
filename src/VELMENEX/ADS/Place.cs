/*
 * Placement positions with explicit, non-sequential integer values instead of 0–4.
 */
namespace VELMENEX.ADS
{
	public enum Place
	{
		LEFT = 3, RIGHT = 5, CENTER = 17, TOP = 48, BOTTOM = 80
	}
}
