/*
 * Owner-drawn list box that draws each entry with an optional icon at its left and its text beside
 * it, and grays both when the control is disabled. Item heights come from FixedItemHeight through
 * the measure event. Entries that are not IconListboxItem are shown by their ToString text, and
 * IconListboxItem derives its text from its tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Summary description for IconListBox.
	/// </summary>
	public class IconListBox : ListBox
	{
		/// <summary>
		/// Height in pixels given to each item, 16 by default. It is applied in OnMeasureItem, so
		/// it only affects items as they are measured.
		/// </summary>
		int _iItemHeight = 16;

		public IconListBox()
		{
			// OwnerDrawVariable is the draw mode under which the list box raises MeasureItem,
			// which is how FixedItemHeight takes effect.
			DrawMode = DrawMode.OwnerDrawVariable;
			DrawItem += new DrawItemEventHandler(OnDrawItem);
			MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int FixedItemHeight
		{
			get { return _iItemHeight; }
			set { _iItemHeight = value; }
		}

		void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			// Skips drawing when the list is empty or the index is -1.
			if (0 < Items.Count && 0 <= e.Index)
			{
                using (SolidBrush backBrush = new SolidBrush(e.BackColor))
                    e.Graphics.FillRectangle(backBrush, e.Bounds);
                e.DrawFocusRectangle();

                object item = Items[e.Index];
				string text = null;
				IconListboxItem listboxItem = item as IconListboxItem;
				Icon icon = null;
				if (listboxItem == null)
				{
					text = item.ToString();
				}
				else
				{
					text = listboxItem.TextToDisplay;
				    icon = listboxItem.Icon;
				}

				Rectangle textRectangle = e.Bounds;
                if (icon != null)
                {
                    Rectangle rect = e.Bounds;
                    // The icon is drawn at its own size in the item's top-left corner and is not
                    // scaled to the item height.
                    rect.Width = icon.Width;
                    rect.Height = icon.Height;
                    if (Enabled)
						e.Graphics.DrawIcon(icon, rect);
					else
					{
						// When disabled, the icon is converted to a temporary bitmap, drawn grayed
						// by ControlPaint, and the bitmap is disposed right after.
						Bitmap iconb = icon.ToBitmap();
						ControlPaint.DrawImageDisabled(e.Graphics, iconb, rect.X, rect.Y, e.BackColor);
						iconb.Dispose();
					}
					// With a 16-pixel icon, the text starts 18 pixels in and loses 18 pixels of
					// width, leaving a 2-pixel gap.
					textRectangle.X += icon.Width + 2;
                    textRectangle.Width -= icon.Width + 2;
                }
                Brush brush = null;
                // Disabled text uses the shared system gray-text brush instead of the item's fore
                // color.
                if (Enabled)
                    brush = new SolidBrush(e.ForeColor);
                else
                    brush = SystemBrushes.GrayText;
                e.Graphics.DrawString(text, this.Font, brush, textRectangle);
                if (Enabled)
                    brush.Dispose();
            }
		}

		void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = _iItemHeight;
		}
	}

	public class IconListboxItem
	{
		object _tag;
		Icon _icon;

		public IconListboxItem(object tag, Icon icon)
		{
			_tag = tag;
			_icon = icon;
		}

		public object Tag
		{
			get { return _tag; }
		}

		public Icon Icon
		{
			get { return _icon; }
		}

		/// <summary>
		/// Virtual so derived items can show different text. A null tag shows "(null)".
		/// </summary>
		public virtual string TextToDisplay
		{
			get
			{
				if (_tag == null)
					return "(null)";
				
				return _tag.ToString();
			}
		}
	}
}
