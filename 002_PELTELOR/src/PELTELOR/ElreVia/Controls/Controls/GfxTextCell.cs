/*
 * Implements a cell that paints one text string and can be edited in place through a temporary
 * TextBox. A StringFormat is created lazily and shared by painting, the Wrap and Alignment
 * properties and subclasses. Editing runs BeginEdit, which raises a cancellable BeforeEdit and
 * overlays the TextBox, then EndEdit, triggered by Return, Escape or the control's focus change,
 * which on commit raises a cancellable AfterEdit, tears the box down and writes the new text back.
 * Handlers live in WeakMulticastDelegate fields and are raised with sender and args packed into an
 * object array.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class GfxTextCell : GfxCell
    {
        static GfxTextCell()
        {
            // Registers defaults for the two text-cell attribute keys, read back through
            // SelectedTextForeColor and InlineDefaultBackColor.
            DEFAULT_ATTRIBUTES.Define(TextCellAttributes.SELECTED_TEXT_COLOR, Color.Blue);
            DEFAULT_ATTRIBUTES.Define(TextCellAttributes.INLINE_BACK_COLOR, Color.White);
        }

        public GfxTextCell(GfxCellAttributes attributes)
            : base(attributes)
        {
        }

        public bool Editable
        {
            get
            {
                return _bEditable;
            }
            set
            {
                // The change event fires only when the value actually changes.
                if (value != _bEditable)
                {
                    _bEditable = value;
                    OnEditableChanged(EventArgs.Empty);
                }
            }
        }
        public bool Wrap
        {
            get
            {
                // Wrap is stored as the absence of the NoWrap flag on the shared format, so
                // reading or writing it creates the format first.
                InitFormat();
                return ((_format.FormatFlags & StringFormatFlags.NoWrap) == 0);
            }
            set
            {
                InitFormat();
                if (value == true)
                {
                    _format.FormatFlags &= ~StringFormatFlags.NoWrap;
                }
                else
                {
                    _format.FormatFlags |= StringFormatFlags.NoWrap;
                }
            }
        }

        protected virtual void OnEditableChanged(EventArgs e)
        {
            if (_ehEditableChanged != null)
            {
                _ehEditableChanged.Invoke(new object[] { this, e });
            }
        }

        public event EventHandler EditableChanged
        {
            add
            {
                // Subscriptions go through CombineUnique and Remove on the WeakMulticastDelegate
                // field rather than a plain delegate.
                _ehEditableChanged = WeakMulticastDelegate.CombineUnique(_ehEditableChanged, value);
            }
            remove
            {
                _ehEditableChanged = WeakMulticastDelegate.Remove(_ehEditableChanged, value);
            }
        }

        public StringAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (value != _alignment)
                {
                    _alignment = value;
                    // An existing format is kept in step here; otherwise InitFormat copies
                    // _alignment when it creates one.
                    if (_format != null)
                    {
                        _format.Alignment = value;
                    }
                    OnAlignmentChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnAlignmentChanged(EventArgs e)
        {
            if (_ehAlignmentChanged != null)
            {
                _ehAlignmentChanged.Invoke(new object[] { this, e });
            }
        }

        public event EventHandler AlignmentChanged
        {
            add
            {
                _ehAlignmentChanged = WeakMulticastDelegate.CombineUnique(_ehAlignmentChanged, value);
            }
            remove
            {
                _ehAlignmentChanged = WeakMulticastDelegate.Remove(_ehAlignmentChanged, value);
            }
        }

        #region Overwrites

        /// <summary>
        /// Text cells report that the user can never move or resize them but can always select
        /// them.
        /// </summary>
        public override bool UserCanMove
        {
            get
            {
                return false;
            }
        }

        public override bool UserCanResize
        {
            get
            {
                return false;
            }
        }

        public override bool UserCanSelect
        {
            get
            {
                return true;
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                // The display rectangle sits at the cell's own origin, not at its position in the
                // parent.
                return new Rectangle(new Point(0, 0), Size);
            }
        }

        public override Size PreferredSize
        {
            get
            {
                // Measures on a Graphics created from the owning control and disposed after use,
                // so Control must be set.
                using (Graphics g = Control.CreateGraphics())
                {
                    SizeF size = g.MeasureString(Text, Font, -1);
                    return size.ToSize();
                }
            }
        }

        public override Size GetPreferredSize(Graphics measurementGraphics)
        {
            if (measurementGraphics == null)
            {
                throw new ArgumentNullException(nameof(measurementGraphics));
            }
            // Unlike PreferredSize, this measures on the Graphics passed in and creates none of
            // its own.
            SizeF size = measurementGraphics.MeasureString(Text, Font);
            return size.ToSize();
        }

        protected override void OnPaintCellLayer(PaintEventArgs e)
        {
            base.OnPaintCellLayer(e);

            // Selected cells draw their text in SelectedTextForeColor, blue by default.
            Color textColor = ((Selected == true) ? SelectedTextForeColor : ForeColor);

            InitFormat();
            using (Brush brush = new SolidBrush(textColor))
            {
                using (Brush clearBrush = new SolidBrush(BackColor))
                {
                    // Clearing the bounds with BackColor hides whatever the base layer drew before
                    // the text is drawn.
                    e.Graphics.FillRectangle(clearBrush, AbsoluteBounds);
                }

                Rectangle rcBounds = AbsoluteBounds;
                rcBounds.Width += 5;	// Workaround for GDI+ bug: It does not pad every character.
                e.Graphics.DrawString(Text, Font, brush, rcBounds, _format);
            }

            if (Focused == true)
            {
                Rectangle rcBounds = AbsoluteBounds;
                // Inflating by one pixel puts the focus rectangle just outside the cell's bounds.
                rcBounds.Inflate(1, 1);
                ControlPaint.DrawFocusRectangle(e.Graphics, rcBounds, textColor, BackColor);
            }
        }

        #endregion

        #region Inline Edit Support

        protected void InitFormat()
        {
            // Created once, centered vertically with ellipsis trimming; later calls keep the
            // existing format, so Wrap and Alignment changes made on it persist.
            if (_format == null)
            {
                _format = new StringFormat(StringFormat.GenericDefault);
                _format.Alignment = _alignment;
                _format.LineAlignment = StringAlignment.Center;
                _format.Trimming = StringTrimming.EllipsisCharacter;
            }
        }

        public virtual bool BeginEdit()
        {
            // Any edit already open is committed first; if AfterEdit vetoes that commit, the new
            // edit does not start.
            if (!EndEdit(false))
            {
                return false;
            }

            if (Editable == true)
            {
                CancelEventArgs eArgs = new CancelEventArgs();
                OnBeforeEdit(eArgs);
                if (eArgs.Cancel == true)
                {
                    return false;
                }

                // Without a hosting control there is nowhere to place the TextBox, so the call
                // returns false even though BeforeEdit was already raised.
                if (Control != null)
                {
                    _inlineTextBox = new TextBox();
                    _inlineTextBox.BorderStyle = BorderStyle.None;
                    _inlineTextBox.Bounds = Control.RectangleToControl(AbsoluteBounds);
                    _inlineTextBox.Font = Font;
                    _inlineTextBox.ForeColor = ForeColor;
                    // A transparent cell background falls back to InlineDefaultBackColor, white by
                    // default.
                    _inlineTextBox.BackColor = ((BackColor == Color.Transparent) ? InlineDefaultBackColor : BackColor);
                    _inlineTextBox.Text = Text;

                    Control.Controls.Add(_inlineTextBox);
                    _inlineTextBox.SelectAll();
                    _inlineTextBox.Focus();

                    // Handlers are attached only after the box is shown and focused; EndEdit
                    // detaches both before removing it.
                    _inlineTextBox.KeyDown += OnInlineTextBoxKeyDown;
                    Control.FocusChanged += OnControlFocusChanged;

                    return true;
                }
            }

            return false;
        }

        public virtual bool EndEdit(bool bCancel)
        {
            string newTextAfterEdit = null;
            // With no open box this falls through to returning true, so calling EndEdit with
            // nothing being edited just returns true.
            if (_inlineTextBox != null && Control != null)
            {
                if (bCancel == false)
                {
                    CancelEventArgs eArgs = new CancelEventArgs();
                    // A cancelled AfterEdit returns false and leaves the box open with its
                    // handlers still attached.
                    OnAfterEdit(eArgs);
                    if (eArgs.Cancel == true)
                    {
                        return false;
                    }
                    // The text is captured before the box is disposed; on cancel it stays null, so
                    // Text is left unchanged.
                    newTextAfterEdit = _inlineTextBox.Text;
                }

                _inlineTextBox.KeyDown -= OnInlineTextBoxKeyDown;
                Control.FocusChanged -= OnControlFocusChanged;

                Control.Controls.Remove(_inlineTextBox);
                Control.Focus();
                _inlineTextBox.Dispose();
                _inlineTextBox = null;
            }

            if (newTextAfterEdit != null)
            {
                Text = newTextAfterEdit;
            }

            return true;
        }

        public Control InlineTextBox => _inlineTextBox;

        protected virtual void OnBeforeEdit(CancelEventArgs e)
        {
            if (_ehBeforeEdit != null)
            {
                _ehBeforeEdit.Invoke(new object[] { this, e });
            }
        }

        protected virtual void OnAfterEdit(CancelEventArgs e)
        {
            if (_ehAfterEdit != null)
            {
                _ehAfterEdit.Invoke(new object[] { this, e });
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // A click starts editing only when the cell is focused after the base click handling.
            if (Focused == true)
            {
                BeginEdit();
            }
        }

        public event CancelEventHandler BeforeEdit
        {
            add
            {
                _ehBeforeEdit = WeakMulticastDelegate.CombineUnique(_ehBeforeEdit, value);
            }
            remove
            {
                _ehBeforeEdit = WeakMulticastDelegate.Remove(_ehBeforeEdit, value);
            }
        }

        public event CancelEventHandler AfterEdit
        {
            add
            {
                _ehAfterEdit = WeakMulticastDelegate.CombineUnique(_ehAfterEdit, value);
            }
            remove
            {
                _ehAfterEdit = WeakMulticastDelegate.Remove(_ehAfterEdit, value);
            }
        }

        private void OnInlineTextBoxLostFocus(object sender, EventArgs e)
        {
            EndEdit(false);
        }

        private void OnControlFocusChanged(object sender, EventArgs e)
        {
            // Any focus change that leaves this cell unfocused commits the open edit, subject to
            // AfterEdit.
            if (!Focused)
            {
                EndEdit(false);
            }
        }

        private void OnInlineTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Return commits and Escape cancels; a vetoed commit keeps the box open.
            if (e.KeyCode == Keys.Return)
            {
                EndEdit(false);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                EndEdit(true);
            }
        }

        #endregion

        /// <summary>
        /// Shared with subclasses and null until InitFormat or a subclass creates it.
        /// </summary>
        protected StringFormat _format;

        protected StringAlignment _alignment = StringAlignment.Center;

        private bool _bEditable = true;

        /// <summary>
        /// Non-null only while an inline edit is open.
        /// </summary>
        private TextBox _inlineTextBox;

        private WeakMulticastDelegate _ehEditableChanged;

        private WeakMulticastDelegate _ehAlignmentChanged;

        private WeakMulticastDelegate _ehBeforeEdit;

        private WeakMulticastDelegate _ehAfterEdit;

        /// <summary>
        /// Both colors are read from Attributes by key and cast to Color on every access.
        /// </summary>
        protected Color InlineDefaultBackColor => (Color)Attributes[TextCellAttributes.INLINE_BACK_COLOR];

        protected Color SelectedTextForeColor => (Color)Attributes[TextCellAttributes.SELECTED_TEXT_COLOR];
    }
}
