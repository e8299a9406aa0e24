/*
 * Pairs an image with a label for one tree-table cell and orders such cells by their labels alone,
 * so sorting ignores the image.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	using System;
	using System.Drawing;

	public class IconLabelTreeTableViewCellData
		: IComparable
	{
		public IconLabelTreeTableViewCellData(Image image, object label)
		{
			_image = image;
			_label = label;
		}

		public Image Image
		{
			get
			{
				return _image;
			}
		}

		public object Label
		{
			get
			{
				return _label;
			}
		}

		/// <summary>
		/// Uses the labels' own IComparable when both labels implement it, and otherwise compares
		/// their ToString texts. The argument must be another instance of this class, or the cast
		/// throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			
			object curOriginal = _label;
			object curOther = ((IconLabelTreeTableViewCellData)obj)._label;

			if(curOriginal is IComparable && curOther is IComparable)
			{
				#region IComparable
				
				return ((IComparable)curOriginal).CompareTo(curOther);

				#endregion
			}
			else
			{
				return curOriginal.ToString().CompareTo(curOther.ToString());
			}
		}

		#region attributes

		private readonly Image _image;
		private readonly object _label;

		#endregion
	}
}
