/*
 * A two-valued unit choice: a percentage or a count of pixels.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
