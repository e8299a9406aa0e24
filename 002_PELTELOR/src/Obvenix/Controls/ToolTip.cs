/*
 * A control that serves as an extender provider, adding a TipText property to the supported input
 * controls and drawing a side panel whose left strip holds an arrow pointing towards the focused
 * control. Tip texts live in tipTextCache, per-control error messages in tipErrorCache, and keyed
 * error messages tied to no control in tipStaticErrorCache. Every change to these caches or to the
 * active control, which the Enter and Leave handlers hooked in SetTipTextAndEvent keep up to date,
 * leads to RefreshToolTipRectangles. That method measures each message into stacked rectangles,
 * resizes the panel, shows or hides it, and calls RefreshLocation to move it level with the active
 * control. OnPaint then draws the strings into those rectangles and adds the arrow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obvenix.Controls
{
    /// <summary>
    /// Together with GetTipText and SetTipText, this exposes TipText on each control for which
    /// CanExtend returns true.
    /// </summary>
    [ProvideProperty("TipText", typeof(Control))]
    [Docking(DockingBehavior.Never)]
    public class ToolTip : Control, IExtenderProvider
    {
        /// <summary>
        /// Converts a client point of the given window to screen coordinates in place;
        /// RefreshLocation passes (0,0) to get a window's screen origin.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ClientToScreen(IntPtr hwnd, ref Point lpPoint);

        private Container components;
        /// <summary>
        /// Holds only controls registered through SetTipTextAndEvent, and each of them also has the
        /// Enter, Leave and LocationChanged handlers attached.
        /// </summary>
        private Dictionary<Control, string> tipTextCache;
        /// <summary>
        /// A control's message here is laid out and drawn only while that control is active.
        /// </summary>
        private Dictionary<Control, string> tipErrorCache;
        /// <summary>
        /// Keyed messages here are shown whether or not any control has focus, and they keep the
        /// panel visible.
        /// </summary>
        private Dictionary<string, string> tipStaticErrorCache;
        /// <summary>
        /// Layout rectangles; Empty means the text is not shown, and OnPaint tests for that before
        /// drawing.
        /// </summary>
        private RectangleF rectCurrentTip = RectangleF.Empty;
        private RectangleF rectCurrentErrorTip = RectangleF.Empty;
        private Dictionary<Control, RectangleF> rectAbbreviatedErrorTipList;
        private Dictionary<string, RectangleF> rectStaticErrorTipList;
        private int arrowWidth = 10;
        /// <summary>
        /// -1 means no arrow is drawn; any other value is a vertical offset within the panel, which
        /// OnPaint then adjusts.
        /// </summary>
        private int arrowTop = -1;
        private Color errorForeColor;
        /// <summary>
        /// Set by OnControlEnter and cleared by OnControlLeave; null means no registered control
        /// has focus.
        /// </summary>
        private Control activeControl;

        [Browsable(true)]
        [Category("ToolTip")]
        public int ArrowWdith
        {
            get 
            {
                return arrowWidth; 
            }
            set 
            {
                arrowWidth = value;
                this.Invalidate();
            }
        }

        [Browsable(true)]
        [Category("ToolTip")]
        public Color ErrorForeColor
        {
            get { return errorForeColor; }
            set
            {
                errorForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Replaces any earlier message for the control. The tint goes to TextBackColor for the
        /// three label wrappers and to BackColor for anything else, using the same colour as the
        /// default errorForeColor. The type check is an exact match, so subclasses of the wrappers
        /// fall to the BackColor branch.
        /// </summary>
        public void AddErrorTip(Control control, string  errorTip)
        {
            if(tipErrorCache.ContainsKey(control))
            {
                tipErrorCache[control] = errorTip;
            }
            else
            {
                tipErrorCache.Add(control, errorTip);
            }
            if (control.GetType() == typeof(LabelTextBox))
            {
                ((LabelTextBox)control).TextBackColor = Color.FromArgb(255, 102, 102);
            }
            else if (control.GetType() == typeof(LabelDropDown))
            {
                ((LabelDropDown)control).TextBackColor = Color.FromArgb(255, 102, 102);
            }
            else if (control.GetType() == typeof(LabelPasswordTextBox))
            {
                ((LabelPasswordTextBox)control).TextBackColor = Color.FromArgb(255, 102, 102);
            }
            else
            {
                control.BackColor = Color.FromArgb(255, 102, 102);
            }
            RefreshToolTipRectangles();
        }

        /// <summary>
        /// Picks the error control with the lowest TabIndex, so with TabIndex 3 and 1 the second
        /// wins. On a tie, the control met first while enumerating the dictionary is kept.
        /// </summary>
        public void FocusFistErrorControl()
        {
            if (tipErrorCache.Count > 0)
            {
                Control firstControl = null;
                foreach (Control contorl in tipErrorCache.Keys)
                {
                    if (firstControl == null)
                    {
                        firstControl = contorl;
                    }
                    else if (contorl.TabIndex < firstControl.TabIndex)
                    {
                        firstControl = contorl;
                    }
                }
                // The label wrappers get TextFocus; other types get Focus in the else branch, and
                // Focus is then also called on the chosen control in every case.
                if (firstControl.GetType() == typeof(LabelTextBox))
                {
                    ((LabelTextBox)firstControl).TextFocus();
                }
                else if (firstControl.GetType() == typeof(LabelDropDown) )
                {
                    ((LabelDropDown)firstControl).TextFocus();
                }
                else
                {
                    firstControl.Focus();
                }

                firstControl.Focus();
            }
        }

        /// <summary>
        /// Drops only the message and lays out again; the control's error tint is left in place,
        /// and ClearControlErrorTips is what restores it.
        /// </summary>
        public void RemoveErrorTip(Control control)
        {
            if(tipErrorCache.ContainsKey(control))
            {
                tipErrorCache.Remove(control);
                RefreshToolTipRectangles();
            }
        }

        public void AddStaticErrorTip(string key, string errorTip)
        {

             if (tipStaticErrorCache.ContainsKey(key))
             {
                 tipStaticErrorCache[key] = errorTip;
             }
             else
             {
                 tipStaticErrorCache.Add(key, errorTip);
             }
             RefreshToolTipRectangles();
        }

        /// <summary>
        /// Lays out again even when the key was absent.
        /// </summary>
        public void  RemoveStaticErrorTip(string  key)
        {
             if (tipStaticErrorCache.ContainsKey(key))
             {
                 tipStaticErrorCache.Remove(key);
             }
             RefreshToolTipRectangles();
        }

        /// <summary>
        /// Passes false so the dictionary is not changed while it is enumerated, which would throw
        /// InvalidOperationException. Both caches are then cleared together.
        /// </summary>
        public void   ClearErrorTip() 
        {
            foreach (KeyValuePair<Control, string> keyValue in tipErrorCache)
            {
                ClearControlErrorTips(keyValue.Key, false);
            }
            tipErrorCache.Clear();
            tipStaticErrorCache.Clear();
            RefreshToolTipRectangles();
        }

        /// <summary>
        /// Resets the tint to opaque white, and does nothing at all if the control has no error
        /// entry.
        /// </summary>
        public void ClearControlErrorTips(Control c, bool isClearTipsErrorCacheAndInvalidate)
        {
            if (tipErrorCache.ContainsKey(c))
            {
                if (c.GetType() == typeof(LabelTextBox))
                {
                    ((LabelTextBox)c).TextBackColor = Color.FromArgb(255, 255, 255, 255);
                }
                else if (c.GetType() == typeof(LabelDropDown))
                {
                    ((LabelDropDown)c).TextBackColor = Color.FromArgb(255, 255, 255, 255);
                }
                else if (c.GetType() == typeof(LabelPasswordTextBox))
                {
                    ((LabelPasswordTextBox)c).TextBackColor = Color.FromArgb(255, 255, 255, 255);
                }
                else
                {
                    c.BackColor = Color.FromArgb(255, 255, 255, 255);
                }
            }
            else
            {
                return;
            }

            // With true, the entry is removed and the panel repainted without a new layout, so
            // rectCurrentErrorTip is left as it was. OnPaint still draws nothing for it because it
            // checks tipErrorCache first.
            if (isClearTipsErrorCacheAndInvalidate)
            {
                tipErrorCache.Remove(c);
                Invalidate();
            }
        }

        public ToolTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates every cache and collection before any public method can use them. The panel
        /// starts hidden, and RefreshToolTipRectangles toggles Visible from then on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tipTextCache = new Dictionary<Control, string>();
            this.tipErrorCache = new Dictionary<Control, string>();
            this.tipStaticErrorCache = new Dictionary<string, string>();
            this.rectCurrentTip = RectangleF.Empty;
            this.rectCurrentErrorTip = RectangleF.Empty;
            this.rectAbbreviatedErrorTipList = new Dictionary<Control, RectangleF>();
            this.rectStaticErrorTipList = new Dictionary<string, RectangleF>();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SuspendLayout();
            this.Padding = new Padding(5);
            this.TabStop = false;
            this.Font = new System.Drawing.Font("Microsoft YaHei", 8.5F);
            this.Dock = DockStyle.None;
            this.Visible = false;
            this.errorForeColor = Color.FromArgb(255, 102, 102);
            this.ResumeLayout(false);

        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected string Text { get; set; }

        /// <summary>
        /// Hidden from the designer; at design time OnPaint forces Fill so the placeholder covers
        /// the parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        /// <summary>
        /// Iterates over a copy of the keys because ClearTipTextAndEvent removes entries from
        /// tipTextCache during the loop. Handlers are unhooked but error tints are not reset here.
        /// </summary>
        public new void Clear()
        {
            foreach (Control control in new List<Control>(tipTextCache.Keys))
                ClearTipTextAndEvent(control);
            tipTextCache.Clear();
            tipErrorCache.Clear();
            tipStaticErrorCache.Clear();
            RefreshToolTipRectangles();
        }

        /// <summary>
        /// Position and size come from OnParentChanged, RefreshLocation and
        /// RefreshToolTipRectangles, so these are kept out of the property grid.
        /// </summary>
        [Browsable(false)]
        public Point Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        [Browsable(false)]
        public int Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        [Browsable(false)]
        public int Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        [Browsable(false)]
        public new int Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        [Browsable(false)]
        public new int Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        /// <summary>
        /// Five wrapper types are accepted. The inner boxes that SetTipText reaches by recursion
        /// are registered through that method, not through this check.
        /// </summary>
        public bool CanExtend(object  extendee)
        {
            return extendee is LabelTextBox || extendee is LabelDropDown || extendee is LabelPasswordTextBox || extendee is SmartPasswordBox || extendee is SmartTextBox;
        }

        /// <summary>
        /// Returns an empty string for a control that has no entry.
        /// </summary>
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("TextBox")]
        [Browsable(true)]
        public string GetTipText(Control control)
        {
            string tipText;
            if((tipTextCache.TryGetValue(control as Control, out tipText)))
            {
                return tipText;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Handlers are attached only when the control is first added, so setting the text again
        /// does not subscribe them twice. The control must implement ITipControl, and it receives
        /// this instance as its Tip.
        /// </summary>
        private void SetTipTextAndEvent(Control control, string tipText)
        {
            if (tipTextCache.ContainsKey(control))
            {
                tipTextCache[control] = tipText;
            }
            else
            {
                tipTextCache.Add(control, tipText);
                control.Enter += new EventHandler(OnControlEnter);
                control.Leave += new EventHandler(OnControlLeave);
                control.LocationChanged += new EventHandler(OnControlLocationChanged);
                ((ITipControl)control).Tip = this;
            }
        }

        /// <summary>
        /// Removing a handler that was never added has no effect on standard events, so this is
        /// harmless for unregistered controls. The error message is dropped too, but no new layout
        /// happens here.
        /// </summary>
        private void ClearTipTextAndEvent(Control control)
        {
            control.Enter -= new EventHandler(OnControlEnter);
            control.Leave -= new EventHandler(OnControlLeave);
            control.LocationChanged -= new EventHandler(OnControlLocationChanged);
            if (tipTextCache.ContainsKey(control))
            {
                tipTextCache.Remove(control);
            }
            if (tipErrorCache.ContainsKey(control))
            {
                tipErrorCache.Remove(control);
            }
        }

        /// <summary>
        /// LabelTextBox and LabelDropDown are stored directly, while the composite types recurse
        /// into their inner boxes. An empty or null text unregisters the control.
        /// </summary>
        public void SetTipText(Control control, string tipText)
        {
            if (control is LabelTextBox || control is LabelDropDown)
            {
                if (string.IsNullOrEmpty(tipText))
                {
                    this.ClearTipTextAndEvent(control);
                }
                else
                {
                    this.SetTipTextAndEvent(control, tipText);
                }
            }
            else if (control is SmartTextBox)
            {
                // For SmartTextBox the tipText argument is not used: the main box's own TipText
                // decides whether every inner box is registered or cleared, and each item supplies
                // its own text.
                SmartTextBox sTextBox = control as SmartTextBox;
                if (string.IsNullOrEmpty(sTextBox.MainTextBox.TipText))
                {
                    this.SetTipText(sTextBox.MainTextBox, string.Empty);
                    foreach (SmartTextBoxItem item in sTextBox.Items)
                    {
                        this.SetTipText(item.TextBox, string.Empty);
                    }
                    sTextBox.Tip = null;
                }
                else
                {
                    this.SetTipText(sTextBox.MainTextBox, sTextBox.MainTextBox.TipText);
                    foreach (SmartTextBoxItem item in sTextBox.Items)
                    {
                        this.SetTipText(item.TextBox, item.TipText);
                    }
                    sTextBox.Tip = this;
                }
            }
            else if (control is LabelPasswordTextBox)
            {
                // The given text goes to the password box, while the confirm box keeps its own
                // TipText.
                LabelPasswordTextBox passwordTextBox = control as LabelPasswordTextBox;
                if (string.IsNullOrEmpty(tipText))
                {
                    SetTipText(passwordTextBox.PasswordTextBox, string.Empty);
                    SetTipText(passwordTextBox.ConfirmPasswordTextBox, string.Empty);
                    passwordTextBox.Tip = null;
                }
                else
                {
                    SetTipText(passwordTextBox.PasswordTextBox, tipText);
                    SetTipText(passwordTextBox.ConfirmPasswordTextBox, passwordTextBox.ConfirmPasswordTextBox.TipText);
                    passwordTextBox.Tip = this;
                }
            }
            else if (control is SmartPasswordBox)
            {
                // Same scheme as SmartTextBox: the main box's TipText decides, and the tipText
                // argument is not used.
                SmartPasswordBox sTextBox = control as SmartPasswordBox;
                if (string.IsNullOrEmpty(sTextBox.MainTextBox.TipText))
                {
                    SetTipText(sTextBox.MainTextBox, string.Empty);
                    foreach (SmartPasswordBoxItem item in sTextBox.Items)
                    {
                        SetTipText(item.TextBox, string.Empty);
                    }
                    sTextBox.Tip = null;
                }
                else
                {
                    SetTipText(sTextBox.MainTextBox, sTextBox.MainTextBox.TipText);
                    foreach (SmartPasswordBoxItem item in sTextBox.Items)
                    {
                        SetTipText(item.TextBox, item.TipText);
                    }
                    sTextBox.Tip = this;
                }
            }
            else
            {
                // Any other type is rejected with an ArgumentException naming the control
                // parameter.
                throw new ArgumentException("control 类型不为ToolTip所支持。", "control");
            }
        }

        /// <summary>
        /// When the active control moves, the panel follows it. This
        /// is skipped in the designer, where no handles are laid out for real.
        /// </summary>
        private void OnControlLocationChanged(object sender, EventArgs e)
        {
            if (!DesignMode && sender == activeControl)
            {
                RefreshLocation();
            }
        }

        private void OnControlLeave(object sender, EventArgs e)
        {
            // The check on the sender stops a Leave from a control that is no longer active from
            // clearing the control that gained focus.
            if (sender == activeControl)
            {
                activeControl = null;
                RefreshToolTipRectangles();
            }
        }

        private void OnControlEnter(object sender, EventArgs e)
        {
            activeControl = sender as Control;
            RefreshToolTipRectangles();
        }

        /// <summary>
        /// Callers reach the else branch only with an active control, because
        /// RefreshToolTipRectangles returns before calling this when nothing is active and no
        /// errors exist. The local arrowTop shadows the field and is compared with it at the end.
        /// </summary>
        private void RefreshLocation()
        {
            int arrowTop = 0;
            // No focused control but errors present: the panel sits at the top with no arrow.
            if (activeControl == null && (tipErrorCache.Count > 0 || tipStaticErrorCache.Count > 0))
            {
                Top = 0;
                this.arrowTop = -1;
            }
            else
            {
                Point location = Point.Empty;
                Point parentLocation = Point.Empty;
                // user32 is absent under Mono; there the managed call gives the same screen points.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    ClientToScreen(activeControl.Handle, ref location);
                    ClientToScreen(Parent.Handle, ref parentLocation);
                }
                else
                {
                    location = activeControl.PointToScreen(location);
                    parentLocation = Parent.PointToScreen(parentLocation);
                }
                // Worked example with the parent at screen y 100 and height 400, and the panel 60
                // high. A control at y 150 and 20 high fits, so Top becomes 50 with arrowTop 0. A
                // control at y 470 passes the second test (490 is not past 500) but fails the
                // third (530 is past 500), so Top becomes 340 and arrowTop 370.
                if (location.Y < parentLocation.Y)
                {
                    this.Top = 0;
                    arrowTop = 0;
                }
                else if (location.Y + activeControl.Height > parentLocation.Y + Parent.Height)
                {
                    // The control extends below the parent, so the panel is aligned to the bottom.
                    // arrowTop is set to Height, which OnPaint moves to Height - 10.
                    this.Top = Parent.Height - this.Height;
                    arrowTop = this.Height;
                }
                else if (location.Y + this.Height > parentLocation.Y + Parent.Height)
                {
                    this.Top = Parent.Height - this.Height;
                    arrowTop = location.Y - parentLocation.Y;
                }
                else
                {
                    this.Top = location.Y - parentLocation.Y;
                    arrowTop = 0;
                }
            }
            // Only the arrow strip is invalidated, and only when the arrow position has changed.
            if (arrowTop != this.arrowTop)
            {
                this.arrowTop = arrowTop;
                this.Invalidate(new Rectangle(0, 0, arrowWidth - 1, Height - 1));
            }
        }

        /// <summary>
        /// Rebuilds every layout rectangle from scratch, top to bottom: the active control's error,
        /// then its tip, then each static error in dictionary order. Each rectangle gets the
        /// measured height of its wrapped text plus 3, rounded up when stacking.
        /// </summary>
        private void RefreshToolTipRectangles()
        {
            rectCurrentTip = RectangleF.Empty;
            rectCurrentErrorTip = RectangleF.Empty;
            rectStaticErrorTipList.Clear();
            rectAbbreviatedErrorTipList.Clear();

            // With nothing to show, the panel hides and the rectangles stay Empty, so nothing is
            // drawn.
            if (activeControl == null && tipErrorCache.Count == 0 && tipStaticErrorCache.Count == 0)
            {
                this.Visible = false;
                return;
            }
            else
            {
                this.Visible = true;
            }

            int height = 0;
            Point locationPoint = new Point(arrowWidth + Padding.Left, Padding.Top);
            // Example: Width 300, arrowWidth 10 and Padding 5 on each side give 300 - 10 - 10 - 30
            // = 250, with text starting at (15, 5).
            int contentWidth = Width - arrowWidth - Padding.Horizontal - 30;

            using (Graphics g = this.CreateGraphics())
            {
                if (activeControl != null && tipErrorCache.ContainsKey(activeControl))
                {
                    rectCurrentErrorTip = new RectangleF(locationPoint, new SizeF(contentWidth, g.MeasureString(tipErrorCache[activeControl], Font, contentWidth).Height + 3f));
                    // Measured heights of 17.2 and 34.5 become 20.2 and 37.5, rounded up to 21 and
                    // 38, for a height of 59 and a panel of 69 with padding.
                    int rectHeight = (int)Math.Ceiling(rectCurrentErrorTip.Height);
                    height += rectHeight;
                    locationPoint.Offset(0, rectHeight);
                }

                if (activeControl != null && tipTextCache.ContainsKey(activeControl))
                {
                    rectCurrentTip = new RectangleF(locationPoint, new SizeF(contentWidth, g.MeasureString(tipTextCache[activeControl], Font, contentWidth).Height + 3f));
                    int rectHeight = (int)Math.Ceiling(rectCurrentTip.Height);
                    height += rectHeight;
                    locationPoint.Offset(0, rectHeight);
                }

                if (tipStaticErrorCache.Count > 0)
                {
                    foreach (string key in tipStaticErrorCache.Keys)
                    {
                        RectangleF r = new RectangleF(locationPoint, new SizeF(contentWidth, g.MeasureString(tipStaticErrorCache[key], Font, contentWidth).Height + 3f));
                        rectStaticErrorTipList.Add(key, r);
                        int rectHeight = (int)Math.Ceiling(r.Height);
                        height += rectHeight;
                        locationPoint.Offset(0, rectHeight);
                    }
                }
            }

            // Height must be set before RefreshLocation, which uses it to fit the panel inside the
            // parent.
            this.Height = height + Padding.Vertical;
            RefreshLocation();
            this.Invalidate();
        }

        /// <summary>
        /// Wraps the label in a fixed message format with a leading middle dot.
        /// </summary>
        protected string CreateErrorLabel(string label)
        {
            return string.Format(" · {0} 输入有误", label);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // At design time a red crossed box with a caption marks where the tip will appear.
            if (DesignMode)
            {
                if (Dock != DockStyle.Fill)
                {
                    Dock = DockStyle.Fill;
                }
                g.DrawRectangle(Pens.Red, new Rectangle(0, 0, Width - 1, Height - 1));
                g.DrawLine(Pens.Red, 0, 0, Width - 1, Height - 1);
                g.DrawLine(Pens.Red, 0, Height - 1, Width - 1, 0);
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                g.DrawString("Tip Show Area.", this.Font, new SolidBrush(Color.Red), new RectangleF(0, 0, Width - 1, Height - 1), sf);
            }
            else
            {
                // Text is skipped only when the clip is exactly arrowWidth wide; otherwise the
                // grey bar right of the arrow strip and all the messages are drawn.
                if (e.ClipRectangle.Width != arrowWidth)
                {
                    Rectangle clipRect = new Rectangle(arrowWidth, 0, 3, Height - 1);
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(223, 223, 223)))
                    {
                        g.FillRectangle(sb, clipRect);
                    }
                    // Each string is drawn only if its rectangle is set and its cache entry still
                    // exists, which covers entries removed without a new layout.
                    if (RectangleF.Empty != rectCurrentTip && tipTextCache.ContainsKey(activeControl))
                    {
                        using (SolidBrush sb = new SolidBrush(ForeColor))
                        {
                            g.DrawString(tipTextCache[activeControl], Font, sb, rectCurrentTip);
                        }
                    }
                    if (Rectangle.Empty != rectCurrentErrorTip || 0 < rectStaticErrorTipList.Count || 0 < rectAbbreviatedErrorTipList.Count)
                    {
                        using (SolidBrush sb = new SolidBrush(errorForeColor))
                        {
                            if (RectangleF.Empty != rectCurrentErrorTip && tipErrorCache.ContainsKey(activeControl))
                            {
                                g.DrawString(tipErrorCache[activeControl], Font, sb, rectCurrentErrorTip);
                            }
                            foreach (string key in rectStaticErrorTipList.Keys)
                            {
                                if (tipStaticErrorCache.ContainsKey(key))
                                {
                                    g.DrawString(tipStaticErrorCache[key], Font, sb, rectStaticErrorTipList[key]);
                                }
                            }
                        }
                    }
                }

                // Worked example with Height 69: an arrowTop of 0 becomes 8, while 60 reaches the
                // threshold of 49 and becomes 59. The arrow is a horizontal shaft with two short
                // strokes meeting near its right end.
                if (-1 != this.arrowTop)
                {
                    int arrowTop = this.arrowTop;
                    if (arrowTop >= Height - 20)
                    {
                        arrowTop = Height - 10;
                    }
                    else
                    {
                        arrowTop += 8;
                    }
                    using (Pen pen = new Pen(Color.FromArgb(51, 51, 102)))
                    {
                        g.DrawLine(pen, 0, arrowTop, arrowWidth - 2, arrowTop);
                        g.DrawLine(pen, arrowWidth - 5, arrowTop - 3, arrowWidth - 3, arrowTop - 1);
                        g.DrawLine(pen, arrowWidth - 5, arrowTop + 3, arrowWidth - 3, arrowTop + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The panel spans the parent's full width from x 0, and that Width sets contentWidth in
        /// the next layout.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged (e);
            if (Parent != null)
            {
                Width = Parent.Width;
                Left = 0;
            }
        }
    }
}
