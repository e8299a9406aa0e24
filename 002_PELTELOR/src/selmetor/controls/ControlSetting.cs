/*
 * Holds process-wide defaults for colors, menu image size, item offset, banner width and border
 * color. They are public static mutable fields, so any change is seen by all later readers.
 */
namespace selmetor.controls
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public class ControlSetting
	{
		public static Color BackColor = Color.White;
		public static Color SelectedBackColor = Color.LightBlue;
		public static Color ForeColor = Color.Black;
		public static Color SelectedForeColor = Color.DarkGreen;

		public static int MenuItemImageWidth = 16;
		public static int MenuItemImageHeight = 16;
		public static int ItemOffset = 4;

		public static int ContextMenuBannerWidth = 22;
	
		public static Color BorderColor = Color.Blue;
	}
}
