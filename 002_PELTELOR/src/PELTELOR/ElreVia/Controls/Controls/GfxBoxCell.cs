/*
 * Paints a selectable, movable, resizable box cell in two layers: a fading drop shadow below, then
 * a filled background, an optional border and a focus rectangle. Both layers take their colours
 * from the selection state. SuppressFrame is read by both paint passes, so setting it hides the
 * shadow and the border but keeps the fill.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class GfxBoxCell : GfxCell
    {
        public GfxBoxCell(GfxCellAttributes attributes)
            : base(attributes)
        {
        }
        /// <summary>
        /// Grows the width and height by SHADOW_WIDTH so the shadow lines drawn past the right and
        /// bottom edges stay inside the displayed area.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(0, 0, Width + SHADOW_WIDTH, Height + SHADOW_WIDTH); }
        }
        public override Size PreferredSize
        {
            get { return Size; }
        }

        public override Size GetPreferredSize(Graphics measurementGraphics)
        {
            return Size;
        }

        public override bool UserCanMove
        {
            get { return true; }
        }

        public override bool UserCanResize
        {
            get { return true; }
        }

        public override bool UserCanSelect
        {
            get { return true; }
        }

        bool _bSuppressFrame;
        /// <summary>
        /// When true, only the background fill and focus rectangle are painted.
        /// </summary>
        public bool SuppressFrame
        {
            get { return _bSuppressFrame; }
            set { _bSuppressFrame = value; }
        }

        protected override void OnPaintBelowCellLayer(PaintEventArgs e)
        {
            base.OnPaintBelowCellLayer(e);

            if (_bSuppressFrame)
                return;

            Color shadowColor;
            if (Selected)
            {
                Color backColor = StdSelectedBackColor;
                shadowColor = StdSelectedForeColor;
            }
            else
            {
                Color backColor = BackColor;
                shadowColor = ModifiedBackColor;
            }
            // Each pass draws one line under the bottom edge and one beside the right edge, moved
            // i pixels out. With SHADOW_WIDTH 4, integer division gives alpha 255, 192, 128 and
            // 64, so the shadow fades outward.
            for (int i = 0; i < SHADOW_WIDTH; i++)
            {
                using (Pen shadowpen = new Pen(Color.FromArgb(255 - 255 * i / SHADOW_WIDTH, shadowColor)))
                {
                    e.Graphics.DrawLine(shadowpen, AbsoluteBounds.Left + i, AbsoluteBounds.Bottom + i,
                        AbsoluteBounds.Right + i, AbsoluteBounds.Bottom + i);
                    e.Graphics.DrawLine(shadowpen, AbsoluteBounds.Right+i, AbsoluteBounds.Top+i,
                        AbsoluteBounds.Right + i, AbsoluteBounds.Bottom +i);
                }
            }
        }

        protected override void OnPaintCellLayer(PaintEventArgs e)
        {
            base.OnPaintCellLayer(e);
            Color backColor, foreColor;
            if (Selected)
            {
                backColor = StdSelectedBackColor;
                foreColor = StdSelectedForeColor;
            }
            else
            {
                backColor = BackColor;
                foreColor = ModifiedBackColor;
            }
            using (Brush backBrush = new SolidBrush(backColor))
            {
                using (Pen borderPen = new Pen(foreColor))
                {
                    e.Graphics.FillRectangle(backBrush, AbsoluteBounds);
                    // The fill is always painted so the cell stays opaque, and only the outline
                    // depends on SuppressFrame.
                    if (!_bSuppressFrame)
                        e.Graphics.DrawRectangle(borderPen, AbsoluteBounds);
                }
            }

            if (Focused)
            {
                Rectangle r = AbsoluteBounds;
                // Shrinks the bounds by 2 pixels per side so the focus rectangle sits inside the
                // border.
                r.Inflate(-2, -2);
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, r , foreColor, backColor);
            }
        }

        /// <summary>
        /// Shadow thickness in pixels, shared by DisplayRectangle and the shadow loop.
        /// </summary>
        static readonly int SHADOW_WIDTH = 4;
    }
}
