/*
 * A user control that paints its own Text in ForeColor at the left edge. The text is placed
 * vertically by a left-only alignment plus an extra VerticalOffset in pixels. Setting any
 * alignment other than TopLeft, MiddleLeft or BottomLeft throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class OwnerDrawnLabel : UserControl
    {
        public OwnerDrawnLabel()
        {
            _eTextAlign = ContentAlignment.MiddleLeft;
        }

        public int VerticalOffset { get; set; }

        public ContentAlignment TextAlign
        {
            get { return _eTextAlign; }
            set
            {
                if (ContentAlignment.TopLeft != value
                    && ContentAlignment.MiddleLeft != value
                    && ContentAlignment.BottomLeft != value)
                {
                    throw new ArgumentException("Invalid ContentAlignment value");
                }
                _eTextAlign = value;
            }
        }

        /// <summary>
        /// Example for MiddleLeft: Height 20 and a measured text height of 13.6 truncated to 13
        /// give (20 - 13) / 2 = 3. MiddleLeft goes negative when the text is taller than the
        /// control, while BottomLeft stays at 0 in that case.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            SizeF stringSize = e.Graphics.MeasureString(base.Text, base.Font);
            int topOffset = 0;
            switch (_eTextAlign)
            {
                case ContentAlignment.TopLeft:
                    topOffset = 0;
                    break;
                case ContentAlignment.MiddleLeft:
                    topOffset = (Height - (int)stringSize.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                    if (Height > (int)stringSize.Height)
                    {
                        topOffset = Height - (int)stringSize.Height;
                    }
                    break;
            }

            using (Brush drawingBrush = new SolidBrush(base.ForeColor))
            {
                e.Graphics.DrawString(base.Text, Font, drawingBrush, 0, VerticalOffset + topOffset);
            }
        }

        private ContentAlignment _eTextAlign;
    }
}
