/*
 * Prints a control's cell tree page by page by moving a page-sized window across the union of all
 * visible cell bounds, found by a recursive walk. GetPageCount estimates page counts from that
 * union. PrintPage, called repeatedly, paints the window, then shifts it right along the current
 * row and, once a row is exhausted, down to the next row at the left edge of the bounds. The
 * bounds and window persist in fields between calls, and nothing in the class resets them after a
 * run returns false.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class GfxEdPrint
    {
        public GfxEdPrint(GfxEdControl control)
        {
            if (control == null)
            {
                throw new System.ArgumentNullException(nameof(control));
            }
            _control = control;
        }

        public void GetPageCount(
            Rectangle firstPageRect,	// The rectangle of the first page.
            Rectangle subsequentPageRect,   // The rectangle of subsequent pages.
            out int nHorzPages,	// Number of horizontal pages.
            out int nVertPages  // Number of vertical pages.
            )
        {
            Point ptLeftTop = new Point(int.MaxValue, int.MaxValue);
            Point ptRightBottom = new Point(int.MinValue, int.MinValue);
            CalculateBounds(_control.Cells, ref ptLeftTop, ref ptRightBottom);
            // Horizontal count is the union width divided by the first page width, plus one: a
            // 1000-wide union on 400-wide pages gives 2 + 1 = 3.
            nHorzPages = ((ptRightBottom.X - ptLeftTop.X) / firstPageRect.Width) + 1;
            // Vertical count is one first page plus the ceiling of the remaining height over
            // subsequent pages: height 1000, first 300, subsequent 400 gives (700 + 399) / 400 =
            // 2, so 3 pages; a union no taller than the first page gives 1.
            nVertPages = (Math.Max(0, ptRightBottom.Y - ptLeftTop.Y - firstPageRect.Height + subsequentPageRect.Height - 1) / subsequentPageRect.Height) + 1;
        }

        public bool PrintPage(Graphics g, Rectangle pageRect, out int consumedHeight)
        {
            return PrintPage(g, pageRect, 1, out consumedHeight);
        }

        public bool PrintPage(Graphics g, Rectangle pageRect, float scaleFactor, out int nConsumedHeight)
        {
            // Bounds are computed on the first call and stay cached for later pages.
            if (_bounds == Rectangle.Empty)
            {
                InitializeMembers(pageRect.Width);
            }

            if (_walkingRect == Rectangle.Empty)
            {
                // The first window starts at the control origin (0,0), not at the corner of the
                // bounds.
                _walkingRect = new Rectangle(0, 0, pageRect.Width, pageRect.Height);
            }
            else if (_walkingRect.Height < 0)
            {
                _walkingRect.Height = pageRect.Height;
            }

            // set translation matrix to move the origin of events to the left upper corner of pageRect
            g.TranslateTransform(pageRect.X - _walkingRect.X, pageRect.Y - _walkingRect.Y);
            // The clip uses the window in control coordinates through the translation, and scaling
            // is applied only afterwards; pageRect at (50,50) with the window at (800,0) gives a
            // translation of (-750, 50).
            g.SetClip(_walkingRect);
            g.ScaleTransform(scaleFactor, scaleFactor);

            PaintEventArgs ev = new PaintEventArgs(g, _walkingRect);
            _control.Print(ev);

            // Advance one page width to the right, keeping the row's top and height.
            _walkingRect = new Rectangle(_walkingRect.Right, _walkingRect.Top, pageRect.Width, _walkingRect.Height);

            if (_bounds.IntersectsWith(_walkingRect))
            {
                nConsumedHeight = pageRect.Height;
                return true;
            }

            // Row exhausted: probe a strip 200 high just below the finished row, starting from the
            // left edge of the bounds.
            _walkingRect = new Rectangle(_bounds.X, _walkingRect.Bottom, pageRect.Width, 200);

            if (_bounds.IntersectsWith(_walkingRect))
            {
                // Height -1 tells the next call to restore the full page height before painting
                // this new row.
                _walkingRect.Height = -1;
                nConsumedHeight = pageRect.Height;
                return true;
            }

            // Nothing remains to the right or below, so printing is finished.
            nConsumedHeight = pageRect.Height;
            return false;
        }

        // Initializes members that are related to print output.
        // This is supposed to be called first time when PrintPage() is called.
        private void InitializeMembers(int nPageWidth)
        {
            Point ptLeftTop = new Point(int.MaxValue, int.MaxValue);
            Point ptRightBottom = new Point(int.MinValue, int.MinValue);
            CalculateBounds(_control.Cells, ref ptLeftTop, ref ptRightBottom);
            _bounds = new Rectangle(ptLeftTop.X, ptLeftTop.Y, ptRightBottom.X - ptLeftTop.X, ptRightBottom.Y - ptLeftTop.Y);

            _nColumnPages = (_bounds.Width / nPageWidth) + 1;
        }

        private static void CalculateBounds(GfxCellCollection cells, ref Point ptLeftTop, ref Point ptRightBottom)
        {
            System.Diagnostics.Debug.Assert(cells != null);
            foreach (GfxCell cell in cells)
            {
                if (!cell.Visible)
                {
                    continue;
                }
                Rectangle rect = cell.AbsoluteBounds;
                ptLeftTop.X = Math.Min(ptLeftTop.X, rect.Left);
                ptLeftTop.Y = Math.Min(ptLeftTop.Y, rect.Top);
                ptRightBottom.X = Math.Max(ptRightBottom.X, rect.Right);
                ptRightBottom.Y = Math.Max(ptRightBottom.Y, rect.Bottom);

                CalculateBounds(cell.Cells, ref ptLeftTop, ref ptRightBottom);
            }
        }

        private GfxEdControl _control;
        private Rectangle _walkingRect = Rectangle.Empty;
        private Rectangle _bounds = Rectangle.Empty;
        private int _nColumnPages = -1;
    }
}
