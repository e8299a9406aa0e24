/*
 * Declares GHeadControl as a class with no members of its own.
 */
namespace selmetor.controls
{
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	public class GHeadControl
	{
	}
}
