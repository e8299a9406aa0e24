/*
 * Supplies the standard keys for looking up cell display values, one unique object per setting,
 * with the expected value type noted beside each; being abstract with a protected constructor, the
 * class serves only as a holder of these keys.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Represents the standard attributes of a cell. Contains for example the fore and 
	/// background color or the font of a cell of a grid control.
	/// </summary>
	public abstract class StandardCellAttributes
	{
		protected StandardCellAttributes()
		{
		}

		/// <summary>
		/// Keys match by object identity, so only these exact instances find values stored under
		/// them.
		/// </summary>
		public static readonly object FORE_COLOR = new object();                // Color
		public static readonly object BACK_COLOR = new object();                // Color
		public static readonly object STD_SELECTED_BACK_COLOR = new object();   // Color
		public static readonly object STD_SELECTED_FORE_COLOR = new object();   // Color
		public static readonly object MODIFIED_BACK_COLOR = new object();       // Color
		public static readonly object FONT = new object();                      // Font
		public static readonly object CURSOR = new object();                    // Cursor
	}
}
