/*
 * Owner-drawn combo box that paints each entry as an optional icon followed by its text. An
 * IconComboBoxItem supplies both icon and text, while any other object is drawn by its ToString
 * text. The item class just carries the text, the icon and a caller-defined tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Summary description for IconComboBox.
	/// </summary>
	public class IconComboBox : ComboBox
	{
		public IconComboBox()
		{
			// OwnerDrawFixed routes all item painting to OnDrawItem below, with every item the
			// same height.
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		protected override void OnDrawItem(DrawItemEventArgs ea)
		{
			// The background is only painted while enabled, and the focus rectangle is drawn
			// either way.
			if (Enabled) ea.DrawBackground();
			ea.DrawFocusRectangle();
			Rectangle rect = ea.Bounds;
			SolidBrush brush = new SolidBrush(ea.ForeColor);
			
			// An index of -1 occurs while painting the edit portion with no selected item. In that
			// case the control's current Text is drawn.
			if (ea.Index == -1)	// list box itemsource is empty so draw the editbox part
				ea.Graphics.DrawString(Text, ea.Font, brush, rect.Left, rect.Top);
			else
			{
				IconComboBoxItem item = Items[ea.Index] as IconComboBoxItem;
				if (item == null)
					ea.Graphics.DrawString(Items[ea.Index].ToString(), ea.Font, brush, rect.Left, rect.Top);
				else
				{
                    if (item.Icon == null)
						ea.Graphics.DrawString(item.Text, ea.Font, brush, rect.Left, rect.Top);
					else
					{
						Size iconSize = item.Icon.Size;
						ea.Graphics.DrawIcon(item.Icon, rect.Left, rect.Top);
						// The text is shifted right by the icon's width. With a 16-pixel icon, the
						// text starts 16 pixels from the item's left edge, with no gap.
						ea.Graphics.DrawString(item.Text, ea.Font, brush, rect.Left + item.Icon.Size.Width, rect.Top);
					}
				}
			}
			brush.Dispose();
			base.OnDrawItem(ea);
		}
	}

	public class IconComboBoxItem
	{
		string _stText;
		Icon _icon;
		object _tag;

		public string Text
		{
			get { return _stText; }
			set { _stText = value; }
		}

		public Icon Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public IconComboBoxItem()
			: this(string.Empty)
		{
		}

		public IconComboBoxItem(string stText)
			: this(stText, null, null)
		{
		}

		public IconComboBoxItem(string stText, Icon icon, object tag)
		{
			_stText = stText;
			_icon = icon;
			_tag = tag;
		}

		public override string ToString()
		{
			// The combo box takes its own item text from ToString, so it matches the caption drawn
			// in OnDrawItem.
			return _stText;
		}
	}
}
