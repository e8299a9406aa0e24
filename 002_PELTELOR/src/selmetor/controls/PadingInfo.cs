/*
 * Declares PadingInfo, a mutable value type holding four integer padding amounts, one per side.
 */
namespace selmetor.controls
{
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Drawing.Design;

	
	/// <summary>
	/// PadingInfo
	/// </summary>
	public struct PadingInfo
	{
		public int PadLeft;
		public int PadRight;
		public int PadTop;
		public int PadBottom;
	}

}
