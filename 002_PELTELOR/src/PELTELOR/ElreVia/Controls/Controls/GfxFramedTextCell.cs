/*
 * Draws a text cell with a one-pixel border in the modified back color around its absolute bounds.
 * Painting runs the whole text-cell layer first, then fills the bounds with the back color,
 * strokes the border and draws the text again with the shared format.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class GfxFramedTextCell : GfxTextCell
    {
        public GfxFramedTextCell(GfxCellAttributes attributes)
            : base(attributes)
        {
        }

        protected override void OnPaintCellLayer(PaintEventArgs e)
        {
            base.OnPaintCellLayer(e);

            // Selected cells use the selected text color, all others the fore color.
            Color textColor = ((Selected == true) ? SelectedTextForeColor : ForeColor);
            Color borderColor = ModifiedBackColor;

            if (_format == null)
            {
                _format = new StringFormat(StringFormat.GenericDefault);
                _format.Alignment = _alignment;
                _format.LineAlignment = StringAlignment.Center;
            }
            using (Brush brush = new SolidBrush(textColor))
            {
                using (Brush clearBrush = new SolidBrush(BackColor))
                {
                    // This fill covers what the base layer just drew inside the bounds before the
                    // border and text go on top.
                    e.Graphics.FillRectangle(clearBrush, AbsoluteBounds);
                }
                using (Pen border = new Pen(borderColor))
                {
                    e.Graphics.DrawRectangle(border, AbsoluteBounds);
                }

                Rectangle bounds = AbsoluteBounds;
                bounds.Width += 5;	// Workaround for GDI+ bug: It does not pad every character.
                e.Graphics.DrawString(Text, Font, brush, bounds, _format);
            }
        }
    }
}
