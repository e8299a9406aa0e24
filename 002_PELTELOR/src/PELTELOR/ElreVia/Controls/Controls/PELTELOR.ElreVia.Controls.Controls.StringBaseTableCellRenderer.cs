/*
 * Draws a cell as text. Draw fills the background, outlines the focused cell, converts the value
 * with the subclass's ConvertValue, and draws the result with a StringFormat built once from the
 * column alignment. Subclasses supply only the conversion. Exceptions from conversion or drawing
 * are caught and shown as the exception message in red inside the cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public abstract class StringBaseTableCellRenderer : BaseTableCellRenderer
	{
		//=== Constructors ==============================

		#region constructor declarations

		public StringBaseTableCellRenderer(
			HorizontalAlignment alignment)
		{
			// Center maps to Center, Right to Far, and Left or any other value to Near.
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					_format.Alignment = StringAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					_format.Alignment = StringAlignment.Far;
					break;
				default:
					_format.Alignment = StringAlignment.Near;
					break;
			}
			// Ampersands are drawn literally, text is vertically centred, and text too long for
			// the cell ends in an ellipsis.
			_format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			_format.LineAlignment = StringAlignment.Center;
			_format.Trimming = StringTrimming.EllipsisCharacter;
		}

		#endregion
		
		//=== Public methods ==============================

		#region public method declarations

		public override void Draw(Graphics g, TableView tableView, int nRow, int nColumn)
		{ 
			TableCell cell = tableView.Cells[nRow, nColumn];
			Rectangle cellRect = tableView.GetCellBounds(nRow, nColumn);
			// Empty cells draw nothing, not even a background.
			if (cell == null)
				return;
			
			object value = cell.Value;
			Font font = cell.Font;
			Brush foreBrush = new SolidBrush(cell.ForeColor);
			Brush backBrush = GetBackBrush(tableView, nRow, nColumn);
			Pen focusPen = GetFocusPen(tableView, nRow, nColumn);
			
			if (font == null)
				font = tableView.Font;
			
			// The background is filled before the outline and the text so that neither is covered
			// by it.
			g.FillRectangle(backBrush, cellRect);
			
			if (focusPen != null)
			{
				// Width and height are reduced by one so the one-pixel outline's right and bottom
				// edges stay inside the cell rectangle.
				g.DrawRectangle(
					focusPen, 
					cellRect.X, 
					cellRect.Y, 
					cellRect.Width - 1, 
					cellRect.Height - 1
					);
			}
			
			// A null value leaves only the background and the focus outline.
			if (value != null)
			{
				try
				{
					string text = ConvertValue(value);
					g.DrawString(text, font, foreBrush, cellRect, _format);
				}
				catch (Exception e)
				{
					g.DrawString(
						e.Message, 
						font, 
						System.Drawing.Brushes.Red, 
						cellRect, 
						_format
						);
				}
			}
			// Only the two brushes created here are disposed; the focus pen is a shared system
			// pen.
			foreBrush.Dispose();
			backBrush.Dispose();
		}

		#endregion

		//=== Protected methods ==============================

		#region protected method declarations

		protected abstract string ConvertValue(object value);
		
		#endregion

		//=== Private member variables ==============================

        private StringFormat _format = new StringFormat(StringFormat.GenericTypographic);
	}
}
