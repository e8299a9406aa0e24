/*
 * A split container whose splitter carries two small arrow buttons that collapse one panel or
 * restore the split. Collapsing saves the splitter position as a ratio of the container's length
 * along the split, so restoring still works after resizes. Both minimum panel sizes are zero so a
 * panel can collapse fully. Mouse handlers choose collapse or restore from the arrow clicked and
 * the current state, and paint handlers draw the arrows as hot, normal or disabled. Cursor and
 * focus are adjusted so that arrow clicks act as buttons rather than splitter drags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.ControlsContrib.Common;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class SplitContainerEx : SplitContainer
    {
        private enum ArrowDirection
        {
            Left,
            Up,
            Right,
            Down,
        }

        private enum ArrowState
        {
            Normal,
            Hot,
            Disabled
        }

        /// <summary>
        /// Ratio saved by the last minimize or set through RestoredSplitterRatio; it stays null
        /// until one of those runs.
        /// </summary>
        private double? _restoredSplitterRatio;
        /// <summary>
        /// Set by MinimizePanel2 and refreshed on every splitter move. OnSizeChanged uses it to
        /// keep Panel2 collapsed at the far edge when the control is resized.
        /// </summary>
        private bool _panel2Minimized;
        private bool _inPanel1;
        private bool _inPanel2;
        /// <summary>
        /// The control that had focus when a mouse button went down; it gets focus back on mouse
        /// up.
        /// </summary>
        private Control _restoreFocusAfterSplitterMove;

        public SplitContainerEx()
        {
            Panel1MinSize = 0;
            Panel2MinSize = 0;
            SplitterMoved += OnSplitterMoved;
            Panel1.Enter += OnPanel1Enter;
            Panel2.Enter += OnPanel2Enter;
        }

        public bool Panel1Minimized
        {
            get
            {
                return SplitterDistance <= Panel1MinSize;
            }
        }

        /// <summary>
        /// Example: horizontal, with Height 400, SplitterWidth 4 and Panel2MinSize 0, any distance
        /// from 396 on counts as minimized.
        /// </summary>
        public bool Panel2Minimized
        {
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return SplitterDistance >= Height - Panel2MinSize - SplitterWidth;
                }
                else
                {
                    return SplitterDistance >= Width - Panel2MinSize - SplitterWidth;
                }
            }
        }

        /// <summary>
        /// While a panel is minimized the getter returns the saved ratio. Otherwise, or with none
        /// saved, it returns the current distance over the extent, and 0.3 when the extent is 0.
        /// The setter always stores the ratio but only moves the splitter when neither panel is
        /// minimized; for example, 0.25 on a width of 800 gives 200.
        /// </summary>
        public double RestoredSplitterRatio
        {
            get
            {
                if (Panel1Minimized || Panel2Minimized)
                {
                    if (_restoredSplitterRatio != null)
                    {
                        return _restoredSplitterRatio.Value;
                    }
                }
                if (GetSplitterExtent() > 0)
                {
                    return (double)SplitterDistance / (double)GetSplitterExtent();
                }
                return 0.3;
            }
            set
            {
                _restoredSplitterRatio = value;
                if (!Panel1Minimized && !Panel2Minimized)
                {
                    SplitterDistance = (int)(value * GetSplitterExtent());
                }
            }
        }

        /// <summary>
        /// Without a saved ratio the getter falls back to the current ratio, which leaves the
        /// splitter where it is.
        /// </summary>
        public void RestorePanels()
        {
            if (Panel1Minimized || Panel2Minimized)
            {
                SplitterDistance = (int)(RestoredSplitterRatio * GetSplitterExtent());
            }
        }

        /// <summary>
        /// The length along which the splitter moves: Height for Horizontal orientation (panels
        /// stacked), Width for Vertical.
        /// </summary>
        private int GetSplitterExtent()
        {
            return Orientation == Orientation.Horizontal ? Height : Width;
        }

        public void MinimizePanel1()
        {
            if (GetSplitterExtent() > 0)
            {
                _restoredSplitterRatio = (double)SplitterDistance / (double)GetSplitterExtent();
            }
            SplitterDistance = Panel1MinSize;
        }

        /// <summary>
        /// Unlike MinimizePanel1, this also sets _panel2Minimized, so a later resize keeps Panel2
        /// collapsed.
        /// </summary>
        public void MinimizePanel2()
        {
            if (GetSplitterExtent() > 0)
            {
                _restoredSplitterRatio = (double)SplitterDistance / (double)GetSplitterExtent();
            }
            if (Orientation == Orientation.Horizontal)
            {
                SplitterDistance = Height - Panel2MinSize;
            }
            else
            {
                SplitterDistance = Width - Panel2MinSize;
            }
            _panel2Minimized = true;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            // Fills the whole control with the control colour, then outlines the splitter one
            // pixel inside its rectangle and draws both arrows.
            pevent.Graphics.FillRectangle(SystemBrushes.Control, new Rectangle(0, 0, Width, Height));

            using (Pen outlinePen = new Pen(SystemColors.ControlDark, 0.1f))
            {
                Rectangle splitterRect =
                    new Rectangle(SplitterRectangle.X, SplitterRectangle.Y, SplitterRectangle.Width - 1, SplitterRectangle.Height - 1);
                pevent.Graphics.DrawRectangle(outlinePen, splitterRect);
            }

            DrawArrow(pevent.Graphics, Panel1ArrowDirection, Panel1ArrowPosition, Panel1ArrowState);
            DrawArrow(pevent.Graphics, Panel2ArrowDirection, Panel2ArrowPosition, Panel2ArrowState);
        }

        /// <summary>
        /// Repaints on every move and on leave so the arrow under the mouse switches between Hot
        /// and Normal.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Invalidate();
        }

        /// <summary>
        /// A click on an arrow does not call the base handler, so it starts no splitter drag.
        /// Panel1's arrow restores when Panel2 is collapsed, collapses Panel1 when neither panel is
        /// collapsed, and does nothing when Panel1 is already collapsed. Panel2's arrow mirrors
        /// this.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Remembered before any splitter move so OnMouseUp can return focus there.
            _restoreFocusAfterSplitterMove = UIHelper.GetFirstFocusedUiElement<Control>();
            Point mousePosition = PointToClient(MousePosition);
            if (Panel1ArrowArea.Contains(mousePosition))
            {
                if (Panel2Minimized)
                {
                    RestorePanels();
                }
                else if (!Panel1Minimized)
                {
                    MinimizePanel1();
                }
            }
            else if (Panel2ArrowArea.Contains(mousePosition))
            {
                if (Panel1Minimized)
                {
                    RestorePanels();
                }
                else if (!Panel2Minimized)
                {
                    MinimizePanel2();
                }
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Cleared after use so focus is restored only once per click.
            if (_restoreFocusAfterSplitterMove != null)
            {
                _restoreFocusAfterSplitterMove.Focus();
                _restoreFocusAfterSplitterMove = null;
            }
        }

        /// <summary>
        /// Entering the container moves focus back into whichever panel was entered last, as
        /// tracked by the panels' Enter handlers.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (_inPanel1)
            {
                Panel1.Select();
            }
            else if (_inPanel2)
            {
                Panel2.Select();
            }
        }

        /// <summary>
        /// WM_SETCURSOR (0x20) is handled after the base handler, which may already have set a
        /// split cursor. Over an arrow area that cursor is replaced by the normal arrow, so the
        /// pointer shows no split cursor on the arrows.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            base.WndProc(ref msg);

            const int WM_SETCURSOR = 32;
            if (msg.Msg == WM_SETCURSOR)
            {
                Point mousePosition = PointToClient(Control.MousePosition);
                if (Cursor.Current == Cursors.HSplit || Cursor.Current == Cursors.VSplit)
                {
                    if (Panel1ArrowArea.Contains(mousePosition) || Panel2ArrowArea.Contains(mousePosition))
                    {
                        Cursor.Current = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Two 16-pixel squares across the splitter's thickness: Panel1's ends at the control's
        /// midpoint and Panel2's starts there. Example: horizontal, Width 300, SplitterDistance 100
        /// and SplitterWidth 4 give (134, 100, 16, 4) and (150, 100, 16, 4), with arrow centres at
        /// (142, 102) and (158, 102).
        /// </summary>
        private Rectangle Panel1ArrowArea
        {
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return new Rectangle(Width / 2 - 16, SplitterDistance, 16, SplitterWidth);
                }
                else
                {
                    return new Rectangle(SplitterDistance, Height / 2 - 16, SplitterWidth, 16);
                }
            }
        }

        private Rectangle Panel2ArrowArea
        {
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return new Rectangle(Width / 2, SplitterDistance, 16, SplitterWidth);
                }
                else
                {
                    return new Rectangle(SplitterDistance, Height / 2, SplitterWidth, 16);
                }
            }
        }

        private Point Panel1ArrowPosition
        {
            get
            {
                Rectangle rectArea = Panel1ArrowArea;
                return new Point(rectArea.X + rectArea.Width / 2, rectArea.Top + rectArea.Height / 2);
            }
        }

        private Point Panel2ArrowPosition
        {
            get
            {
                Rectangle rectArea = Panel2ArrowArea;
                return new Point(rectArea.X + rectArea.Width / 2, rectArea.Top + rectArea.Height / 2);
            }
        }

        /// <summary>
        /// An arrow is disabled while its own panel is collapsed, hot while the mouse is over it,
        /// and normal otherwise.
        /// </summary>
        private ArrowState Panel1ArrowState
        {
            get
            {
                if (Panel1Minimized)
                {
                    return ArrowState.Disabled;
                }
                else if (Panel1ArrowArea.Contains(PointToClient(MousePosition)))
                {
                    return ArrowState.Hot;
                }
                return ArrowState.Normal;
            }
        }

        private ArrowState Panel2ArrowState
        {
            get
            {
                if (Panel2Minimized)
                {
                    return ArrowState.Disabled;
                }
                else if (Panel2ArrowArea.Contains(PointToClient(MousePosition)))
                {
                    return ArrowState.Hot;
                }
                return ArrowState.Normal;
            }
        }

        /// <summary>
        /// Arrows point toward the panel they collapse: up or left for Panel1, down or right for
        /// Panel2.
        /// </summary>
        private ArrowDirection Panel1ArrowDirection
        {
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return ArrowDirection.Up;
                }
                return ArrowDirection.Left;
            }
        }

        private ArrowDirection Panel2ArrowDirection
        {
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return ArrowDirection.Down;
                }
                return ArrowDirection.Right;
            }
        }

        /// <summary>
        /// Draws a closed triangle 4 pixels deep and 8 pixels across around position, with the
        /// fourth point repeating the first. It is filled with the back colour and outlined with
        /// the fore colour chosen by state. Hot uses a selection colour from ColorHelper and a
        /// darker shade of it.
        /// </summary>
        private static void DrawArrow(Graphics g, ArrowDirection direction, Point position, ArrowState arrowState)
        {
            Point[] shape = new Point[4];
            switch (direction)
            {
                case ArrowDirection.Left:
                    shape[0] = new Point(position.X - 2, position.Y);
                    shape[1] = new Point(position.X + 2, position.Y - 4);
                    shape[2] = new Point(position.X + 2, position.Y + 4);
                    shape[3] = shape[0];
                    break;
                case ArrowDirection.Up:
                    shape[0] = new Point(position.X, position.Y - 2);
                    shape[1] = new Point(position.X + 4, position.Y + 2);
                    shape[2] = new Point(position.X - 4, position.Y + 2);
                    shape[3] = shape[0];
                    break;
                case ArrowDirection.Right:
                    shape[0] = new Point(position.X + 2, position.Y);
                    shape[1] = new Point(position.X - 2, position.Y - 4);
                    shape[2] = new Point(position.X - 2, position.Y + 4);
                    shape[3] = shape[0];
                    break;
                case ArrowDirection.Down:
                    shape[0] = new Point(position.X, position.Y + 2);
                    shape[1] = new Point(position.X + 4, position.Y - 2);
                    shape[2] = new Point(position.X - 4, position.Y - 2);
                    shape[3] = shape[0];
                    break;
                default:
                    shape[0] = Point.Empty;
                    shape[1] = Point.Empty;
                    shape[2] = Point.Empty;
                    shape[3] = Point.Empty;
                    break;
            }

            Color foreColor, backColor;
            switch (arrowState)
            {
                case ArrowState.Normal:
                    foreColor = SystemColors.ControlDarkDark;
                    backColor = SystemColors.ControlDark;
                    break;
                case ArrowState.Hot:
                    foreColor = ControlPaint.Dark(ColorHelper.GetVSNetSelectionColor());
                    backColor = ColorHelper.GetVSNetSelectionColor();
                    break;
                case ArrowState.Disabled:
                    foreColor = SystemColors.ControlDark;
                    backColor = SystemColors.Control;
                    break;
                default:
                    foreColor = SystemColors.Control;
                    backColor = SystemColors.Control;
                    break;
            }

            using (SolidBrush b = new SolidBrush(backColor))
            using (Pen p = new Pen(foreColor))
            {
                g.FillPolygon(b, shape);
                g.DrawPolygon(p, shape);
            }
        }

        /// <summary>
        /// Keeps _panel2Minimized in line with where the splitter actually ended up, so a Panel2
        /// dragged open is no longer re-collapsed on resize.
        /// </summary>
        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            _panel2Minimized = Panel2Minimized;
        }

        /// <summary>
        /// While Panel2 is flagged as collapsed, the splitter is pinned to the far edge of the new
        /// size before the base handles the resize. Invalidate redraws the arrows, whose positions
        /// depend on the size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (_panel2Minimized && Height > SplitterWidth)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    SplitterDistance = Height - Panel2MinSize;
                }
                else
                {
                    SplitterDistance = Width - Panel2MinSize;
                }
            }
            base.OnSizeChanged(e);
            Invalidate();
        }

        /// <summary>
        /// Records the last entered panel for OnEnter.
        /// </summary>
        void OnPanel1Enter(object sender, EventArgs e)
        {
            _inPanel1 = true;
            _inPanel2 = false;
        }

        void OnPanel2Enter(object sender, EventArgs e)
        {
            _inPanel1 = false;
            _inPanel2 = true;
        }
    }
}
