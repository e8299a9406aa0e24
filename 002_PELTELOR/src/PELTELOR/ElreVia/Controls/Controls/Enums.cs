/*
 * Defines drawing layer values and line-box folding modes.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Can be used e.g. to draw items in the middle of a box (e.g. a comment line)
	/// or so thick that they are visible (or used for mouse hits).
	/// Items on upper layers are drawn on top of items on lower layers.
	/// See also <see cref="GfxItem.TopMargin" />.
	/// </summary>
	public enum DefaultLayer: byte
	{
		Lowest = 0,
		/// <summary>
		/// The named layers are spaced 0x40 apart within a byte, which leaves unnamed values
		/// between them for finer ordering.
		/// </summary>
		BelowBox = 0x40,
		Box = 0x80,
		AboveBox = 0xC0,
		Highest = 0xFF
	}

	/// <summary>
	/// The type of folding to perform in a <see cref="GfxLineBox">line box</see>
	/// containing <see cref="GfxLine">GfxLine</see> items
	/// and <see cref="GfxLineBox">GfxLineBox</see> items.
	/// </summary>
	public enum Folding
	{
		None,      // no folding enabled
		Indent,    // based on the level of indentation, i.e. based on the
		           // nesting of GfxLineBoxes within GfxLineBoxes.
		Explicit // based on manual addition of fold strings to lines
	}
}
