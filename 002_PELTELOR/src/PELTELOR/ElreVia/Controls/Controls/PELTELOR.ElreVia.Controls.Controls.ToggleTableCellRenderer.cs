/*
 * Draws a bool cell as one of two embedded bitmaps, which are loaded once in the constructor. The
 * image is placed according to the column alignment and centred vertically in the cell. The
 * background and focus outline come from the base class helpers, as in the text renderers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.UtilitiesContrib;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ToggleTableCellRenderer : BaseTableCellRenderer
	{
		//=== Constructors ==============================

		#region constructor declarations

		public ToggleTableCellRenderer(HorizontalAlignment alignment)
		{
            _alignment = alignment;
			// The bitmaps come from embedded resources named by full path, and each renderer
			// instance loads its own pair.
			_checkedBitmap = ResourceHelper.LoadBitmap(GetType(), "PELTELOR.ElreVia.Controls.Controls.Checked.bmp", Point.Empty);
			_uncheckedBitmap = ResourceHelper.LoadBitmap(GetType(), "PELTELOR.ElreVia.Controls.Controls.Unchecked.bmp", Point.Empty);
		}

	    #endregion

		//=== Public methods ==============================

		#region public method declarations

		public override void Draw(Graphics g, TableView tableView, int nRow, int nColumn)
		{
			TableCell cell = tableView.Cells[nRow, nColumn];
			Rectangle cellRect = tableView.GetCellBounds(nRow, nColumn);
			// Empty cells draw nothing.
			if (cell == null)
				return;
			
			object value = cell.Value;
            Brush backBrush = GetBackBrush(tableView, nRow, nColumn);
			Pen focusPen = GetFocusPen(tableView, nRow, nColumn);

			g.FillRectangle(backBrush, cellRect);
			// The brush is disposed right after the fill because nothing else uses it.
			backBrush.Dispose();

			if (focusPen != null)
			{
				g.DrawRectangle(
					focusPen, 
					cellRect.X, 
					cellRect.Y, 
					cellRect.Width - 1, 
					cellRect.Height - 1
					);
			}
			
			if (value != null)
			{
				try
				{
                    // A non-bool value fails this cast, and its exception message is drawn in red.
                    Image image = (bool)value ? _checkedBitmap : _uncheckedBitmap;
                    int nWidth = image.Width;
                    int nHeight = image.Height;

                    int nX, nY;
                    // Centres vertically; for example, with Top 20, Bottom 40 and a 13-pixel
                    // image, nY = (20+40-13)/2 = 23 by integer division.
                    nY = (cellRect.Top + cellRect.Bottom - nHeight) / 2;
                    switch (_alignment)
                    {
                        case HorizontalAlignment.Center:
                            // Uses the midpoint; for example, Left 0, Right 100 and width 13 give
                            // (100-13)/2 = 43.
                            nX = (cellRect.Left + cellRect.Right - nWidth) / 2;
                            break;
                        case HorizontalAlignment.Right:
                            // Right and left placement each keep a two-pixel margin from the cell
                            // edge.
                            nX = cellRect.Right - nWidth - 2;
                            break;
                        default:
                            nX = cellRect.Left + 2;
                            break;
                    }
                    // The image is drawn at its own size and is not scaled to fit the cell.
                    g.DrawImageUnscaled(image, nX, nY);
				}
				catch (Exception e)
				{
					// The error text uses the table's font and the default string layout, not the
					// cell font or the text renderers' format.
					g.DrawString(e.Message, tableView.Font, System.Drawing.Brushes.Red, cellRect);
				}
			}
		}
		#endregion

		//=== Private member variables ==============================

        private HorizontalAlignment _alignment;
		/// <summary>
		/// The bitmaps are kept for the renderer's lifetime and reused on every Draw call.
		/// </summary>
		private Bitmap _checkedBitmap;
		private Bitmap _uncheckedBitmap;
	}
}
