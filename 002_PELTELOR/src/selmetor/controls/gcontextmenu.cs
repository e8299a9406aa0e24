/*
 * Extends ContextMenu with an Image property that is only stored and returned, adding no other
 * behavior.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace selmetor.controls
{
	public class GContextMenu : ContextMenu
	{
		private Image image;
		public GContextMenu()
		{
			
		}
		public Image Image
		{
			set
			{
				image = value;
			}
			get
			{
				return image;
			}
		}
	}
}
