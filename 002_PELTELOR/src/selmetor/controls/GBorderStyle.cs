/*
 * Declares BorderInfo, a mutable struct with one integer per side, and GBorderStyle, which lists
 * line patterns plus Null and Default.
 */
namespace selmetor.controls
{
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Drawing.Design;

	/// <summary>
	/// BorderInfo 
	/// </summary>
	public struct BorderInfo
	{
		public int BorderLeft;
		public int BorderRight;
		public int BorderTop;
		public int BorderBottom;
	}

	public enum GBorderStyle
	{
		Null,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Default
	}
}
