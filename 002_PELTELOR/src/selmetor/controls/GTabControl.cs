/*
 * A tab control whose pages are child controls of one inner panel, while the control paints the
 * headers itself in a strip along one edge. The inner panel fills the rest of the client area, and
 * its layout is recomputed whenever the size, header size or alignment changes. The page
 * collection keeps no list of its own and reads and writes the inner panel's Controls, so page
 * indexes are Controls indexes. Each paint draws every header in a state taken from selection,
 * hover and mouse capture. A click maps the cursor to a header and sets SelectedIndex, which hides
 * the old page, shows the new one and raises SelectedIndexChanged.
 */
namespace selmetor.controls
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using selmetor.common;

    public class GTabControl : GPanel
    {
        private GTabPageCollection _GTabPages;
        /// <summary>
        /// Holds every page; the collection's Count and indexers read its Controls, so any other
        /// child added here would be counted and cast as a page.
        /// </summary>
        private GPanel _MainPanle;
        private GImage _ItemBackGround;

        public GImage ItemBackGround
        {
            get { return _ItemBackGround; }
            set { _ItemBackGround = value; }
        }
        /// <summary>
        /// Size of one header cell; the strip is as deep as the width for Left and Right alignment
        /// and as the height for Top and Bottom.
        /// </summary>
        private Size _ItemSize = new Size(32, 32);
        private GAlignment _Alignment = GAlignment.Left;

        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// Starts at 0 to match Add, which leaves only the first page added visible.
        /// </summary>
        private int _SelectedIndex = 0;
        public GTabControl()
            : base()
        {

            // Double-buffered user painting, since every mouse move and button change invalidates
            // and repaints all headers.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            _GTabPages = new GTabPageCollection(this);
            _MainPanle = new GPanel();
            _ItemBackGround = new GImage();
            _MainPanle.IsRound = false;
            _MainPanle.BorderColor.NormalColor = Color.Transparent;
            _MainPanle.BorderColor.ActiveColor = Color.Transparent;
            _MainPanle.BorderColor.PressedColor = Color.Transparent;
            _MainPanle.BackColor = Color.Transparent;
            // The inner panel is added before SettingAll sizes it against this control.
            Controls.Add(_MainPanle);
            SettingAll();
            IsRound = true;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SettingAll();
        }
        /// <summary>
        /// Places the inner panel over the client area minus the header strip on the aligned edge.
        /// Example: a 200 by 150 control with 32 by 32 items under Top alignment gives a panel at
        /// (0, 32) sized 200 by 118; under the default Left alignment it sits at (32, 0) sized 168
        /// by 150.
        /// </summary>
        public void SettingAll()
        {
            _MainPanle.SuspendLayout();
            switch (_Alignment)
            {
                case GAlignment.Top:
                    _MainPanle.Location = new Point(0, _ItemSize.Height);
                    _MainPanle.Width = this.Width;
                    _MainPanle.Height = this.Height - _ItemSize.Height;
                    break;
                case GAlignment.Right:
                    _MainPanle.Location = new Point(0, 0);
                    _MainPanle.Width = this.Width - _ItemSize.Width;
                    _MainPanle.Height = this.Height;
                    break;
                case GAlignment.Bottom:
                    _MainPanle.Location = new Point(0, 0);
                    _MainPanle.Width = this.Width;
                    _MainPanle.Height = this.Height - _ItemSize.Height;
                    break;
                // Left and any alignment value not listed above put the strip on the left edge.
                default:
                    _MainPanle.Location = new Point(_ItemSize.Width, 0);
                    _MainPanle.Width = this.Width - _ItemSize.Width;
                    _MainPanle.Height = this.Height;
                    break;
            }
            _MainPanle.ResumeLayout();
        }
        public GTabPageCollection GTabPages
        {
            get { return _GTabPages; }
        }
        public Size ItemSize
        {
            get { return _ItemSize; }
            set
            {
                // Relays out the panel but does not invalidate, so the headers take the new size
                // on the next repaint.
                _ItemSize = value;
                SettingAll();
            }
        }
        public GAlignment Alignment
        {
            get { return _Alignment; }
            set
            {
                // Only a real change triggers layout and a repaint.
                if (_Alignment != value)
                {
                    _Alignment = value;
                    SettingAll();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Headers lie end to end along the strip with no spacing or wrapping. Example: with 32 by
        /// 32 items, index 2 under Top alignment is (64, 0, 32, 32); under Right alignment on a
        /// 200-wide control it is (168, 64, 32, 32). The index is not checked against Count, so any
        /// integer yields a rectangle.
        /// </summary>
        public Rectangle GetTabRect(int index)
        {
            Rectangle rec = new Rectangle(0, 0, _ItemSize.Width, _ItemSize.Height);
            switch (_Alignment)
            {
                case GAlignment.Top:
                    rec.X = ItemSize.Width * index;
                    break;
                case GAlignment.Right:
                    rec.Y = ItemSize.Height * index;
                    rec.X = this.Width - _ItemSize.Width;
                    break;
                case GAlignment.Bottom:
                    rec.X = ItemSize.Width * index;
                    rec.Y = this.Height - _ItemSize.Height;
                    break;
                default:
                    rec.Y = ItemSize.Height * index;
                    break;
            }
            return rec;
        }
        /// <summary>
        /// The shared header background image for the state is stretched over the cell first. Then
        /// the page's own state image is drawn at natural size, 5 pixels in from the top-left
        /// corner, or the page text is drawn when that image is null.
        /// </summary>
        private void OnDrawItem(Graphics g, int index)
        {

            GTabPage gtp = GTabPages[index];
            Rectangle r = GetTabRect(index);

            State state = State.Normal;
            Image image = null;
            Image bg = null;
            StringFormat sf;
            // The selected header is always drawn Pressed, whatever the mouse is doing.
            if (this.SelectedIndex == index)
            {
                state = State.Pressed;
            }
            else if (r.Contains(this.PointToClient(MousePosition)))
            {
                // Capture is held while a button is down over the control, so a hovered header
                // shows Pressed during a press and Active otherwise.
                state = Capture ? State.Pressed : State.Active;
            }
            //draw bg
            image = gtp.GImage.GetImageByState(state);
            bg = _ItemBackGround.GetImageByState(state);
            if (bg != null)
            {
                g.DrawImage(bg, r);
            }
            //draw Image
            if (image != null)
            {
                g.DrawImage(image, r.X + 5, r.Y + 5);
            }
            else
            {
                // Text is centred horizontally on the cell's bottom edge and cut with an ellipsis
                // when it does not fit.
                sf = new StringFormat();
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.LineAlignment = StringAlignment.Far;
                sf.Alignment = StringAlignment.Center;
                //draw text
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    g.DrawString(gtp.Text, Font, brush, r, sf);
                }
                sf.Dispose();
            }

        }
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            // A value equal to the current one or outside 0 to Count - 1 is ignored and raises no
            // event. The headers are not invalidated here; OnClick does that after setting this.
            set
            {
                if (_SelectedIndex != value && value > -1 && value < GTabPages.Count)
                {
                    // The old page is found by the stored index and is hidden only when that
                    // index still names a page.
                    if (_SelectedIndex < GTabPages.Count) GTabPages[_SelectedIndex].Hide();
                    GTabPages[value].Show();
                    _SelectedIndex = value;
                    if (SelectedIndexChanged != null) SelectedIndexChanged(this, new EventArgs());
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            //draw items
            for (int i = 0; i < GTabPages.Count; i++)
            {
                OnDrawItem(g, i);
            }
            // Headers are drawn before the base paint, on every paint, for all pages.
            base.OnPaint(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Repainting on each move lets the hover state of the headers follow the cursor.
            Invalidate();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Tests the cursor position at the time of the click, not the event's coordinates,
            // against each header in order. The first header that contains it is selected, and a
            // click outside every header only repaints.
            for (int i = 0; i < GTabPages.Count; i++)
            {
                Rectangle rec = GetTabRect(i);
                Point p = PointToClient(Control.MousePosition);
                if (rec.Contains(p))
                {
                    SelectedIndex = i;
                    Invalidate();
                    break;
                }
            }
            Invalidate();
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Invalidate();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Press and release repaint so that a hovered header switches between Active and
            // Pressed.
            Invalidate();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Invalidate();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }
        #region class GTabPageCollection
        /// <summary>
        /// Every call goes straight to the inner panel's Controls, so Remove, RemoveAt and Clear
        /// take the page controls off the panel.
        /// </summary>
        public class GTabPageCollection : IList
        {
            GTabControl c;
            public GTabPageCollection(GTabControl owner)
            {
                this.c = owner;
            }
            #region ICollection 成员

            public bool IsSynchronized
            {
                get { return false; }
            }

            public int Count
            {
                get { return c._MainPanle.Controls.Count; }
            }

            public void CopyTo(Array array, int index)
            {
                c._MainPanle.Controls.CopyTo(array, index);
            }

            public object SyncRoot
            {
                get { return c._MainPanle.Controls; }
            }

            #endregion

            #region IEnumerable 成员

            public IEnumerator GetEnumerator()
            {
                try
                {
                    return c._MainPanle.Controls.GetEnumerator();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.StackTrace);
                    return null;
                }
            }

            #endregion

            #region IList 成员

            public bool IsReadOnly
            {
                get { return false; }
            }

            object IList.this[int index]
            {
                get
                {
                    return c._MainPanle.Controls[index];
                }
                set
                {
                }
            }

            public void RemoveAt(int index)
            {
                c._MainPanle.Controls.RemoveAt(index);

            }

            public void Insert(int index, object value)
            {
            }

            public void Remove(object value)
            {
                // The cast throws InvalidCastException for a value that is not a GTabPage; IndexOf
                // and Add(object) cast the same way.
                c._MainPanle.Controls.Remove((GTabPage)value);
            }

            public bool Contains(object value)
            {
                return IndexOf(value) != -1;
            }

            public void Clear()
            {
                c._MainPanle.Controls.Clear();
            }

            public int IndexOf(object value)
            {
                return c._MainPanle.Controls.IndexOf((GTabPage)value);
            }

            public int Add(object value)
            {
                return Add((GTabPage)value);
            }

            #endregion

            #region IList 成员


            public bool IsFixedSize
            {
                get { return false; }
            }

            #endregion

            #region GTabPage 成员

            public GTabPage this[int index]
            {
                get
                {
                    return (GTabPage)c._MainPanle.Controls[index];
                }
                set
                {
                }
            }

            public void Insert(int index, GTabPage value)
            {
            }

            public void Remove(GTabPage value)
            {
                c._MainPanle.Controls.Remove(value);
            }

            public bool Contains(GTabPage value)
            {
                return IndexOf(value) != -1;
            }

            public int IndexOf(GTabPage value)
            {
                return c._MainPanle.Controls.IndexOf(value);
            }

            public int Add(GTabPage value)
            {
                // Every page except the first one added is hidden, so only the first starts
                // visible, in line with the initial selection of 0.
                if (Count != 0) value.Hide();
                c._MainPanle.Controls.Add(value);
                // The new page is appended, so its index is the last slot.
                return c._MainPanle.Controls.Count - 1;
            }
            public void AddRange(GTabPage[] pages)
            {
                // A null array throws before anything is added. Pages are added in array order,
                // and pages added before a failing Add stay in the collection.
                if (pages == null)
                {
                    throw new ArgumentNullException("pages");
                }
                foreach (GTabPage page in pages)
                {
                    Add(page);
                }
            }
            #endregion
        }
        #endregion
    }
}
