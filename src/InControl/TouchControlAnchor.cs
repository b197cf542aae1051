/*
 * Nine anchor points laid out as three columns by three rows.
 */
namespace InControl
{
	// @cond nodoc
	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,

		TopCenter,
		Center,
		BottomCenter,

		TopRight,
		CenterRight,
		BottomRight,
	}
	// @endcond
}
