/*
 * A ListViewItem that carries a settable Image along with its text and Tag. The Image may start
 * null, and ZoomableImageListView then asks an on-demand provider to load it while drawing.
 */
using System.Windows.Forms;
using System.Drawing;


namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ZoomableImageListViewItem : ListViewItem
	{
		object _tag = null;
		string _text = null;
		Image _image = null;
		

		public ZoomableImageListViewItem(object tag, string text, Image image) : base(text)
		{
			_tag = tag;
			_text = text;
			_image = image;
			Tag = tag;
		}

		public Image Image 
		{
			set
			{
				_image = value;				
			}
			get
			{
				return _image;
			}
		}
	}
}
