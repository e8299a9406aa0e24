using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.MessageBoxes
{
	/// <summary>
	/// Shows the library's messages to the user.
	/// </summary>
	public static class DisplayMessage
	{
		/// <summary>Shows a warning with an OK button.</summary>
		public static void Warning(string stMessage)
		{
			MessageBox.Show(stMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}
}
