/*
 * Enumerates the four sides Top, Left, Right and Bottom as alignment choices.
 */
namespace selmetor.controls
{
	public enum GAlignment
	{
		Top,
		Left,
		Right,
		Bottom
	}
}
