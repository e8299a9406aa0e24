using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// 画像のみを使用したButton。StateImageRadioButtonと同じ枠割りで、チェック状態を持たない。
    /// </summary>
    [ToolboxBitmap(typeof(StateImageButton))]
    public class StateImageButton : Button, IFocuseManagedControl
    {
        private static readonly float s_fontSizeRatio = 0.8f;

        private Image m_normalImage;            // 通常状態の画像
        private Image m_pushImage;              // 押下げ状態の画像
        private Image m_focusedImage;           // フォーカスを持っている状態の画像

        private float m_imageRow1 = 10.0f;
        private float m_imageRow2 = 80.0f;
        private float m_imageRow3 = 10.0f;
        private float m_textRow1 = 10.0f;
        private float m_textRow2 = 80.0f;
        private float m_textRow3 = 10.0f;
        private float m_column1 = 10.0f;
        private float m_column2 = 35.0f;
        private float m_column3 = 10.0f;
        private float m_column4 = 35.0f;
        private float m_column5 = 10.0f;

        private bool m_pushed;                  // 押下状態
        private bool m_focuseShown;             // フォーカス画像を表示するか

        protected override void Dispose(bool disposing)
        {
            // 割り当てられた画像はこのコントロールが破棄する
            foreach (Image image in new Image[] { m_normalImage, m_pushImage, m_focusedImage })
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            m_normalImage = m_pushImage = m_focusedImage = null;
            base.Dispose(disposing);
        }

        /// <summary>通常状態の画像。</summary>
        [DefaultValue(typeof(Image), "0")]
        public Image NormalImage
        {
            get { return m_normalImage; }
            set { m_normalImage = value; this.Invalidate(); }
        }

        /// <summary>押下げ状態の画像。</summary>
        [DefaultValue(typeof(Image), "0")]
        public Image PushImage
        {
            get { return m_pushImage; }
            set { m_pushImage = value; this.Invalidate(); }
        }

        /// <summary>フォーカスを持っている状態の画像。</summary>
        [DefaultValue(typeof(Image), "0")]
        public Image FocusedImage
        {
            get { return m_focusedImage; }
            set { m_focusedImage = value; this.Invalidate(); }
        }

        [DefaultValue(typeof(float), "10")]
        public float ImageRow1 { get { return m_imageRow1; } set { m_imageRow1 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "80")]
        public float ImageRow2 { get { return m_imageRow2; } set { m_imageRow2 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float ImageRow3 { get { return m_imageRow3; } set { m_imageRow3 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float TextRow1 { get { return m_textRow1; } set { m_textRow1 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "80")]
        public float TextRow2 { get { return m_textRow2; } set { m_textRow2 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float TextRow3 { get { return m_textRow3; } set { m_textRow3 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float Column1 { get { return m_column1; } set { m_column1 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "35")]
        public float Column2 { get { return m_column2; } set { m_column2 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float Column3 { get { return m_column3; } set { m_column3 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "35")]
        public float Column4 { get { return m_column4; } set { m_column4 = Math.Min(100.0f, value); } }
        [DefaultValue(typeof(float), "10")]
        public float Column5 { get { return m_column5; } set { m_column5 = Math.Min(100.0f, value); } }

        /// <summary>
        /// コントロールを描画します。通常状態の画像が無い場合は普通のButtonとして描画します。
        /// </summary>
        protected override void OnPaint(PaintEventArgs paintArg)
        {
            if (m_normalImage == null)
            {
                base.OnPaint(paintArg);
                return;
            }
            Graphics g = paintArg.Graphics;
            // 押下げ、フォーカス、通常の順に優先。画像が無い状態は通常の画像
            Image image = m_normalImage;
            if (m_pushed && m_pushImage != null)
            {
                image = m_pushImage;
            }
            else if (!m_pushed && this.Focused && m_focuseShown && m_focusedImage != null)
            {
                image = m_focusedImage;
            }
            g.DrawImage(image, this.ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

            if ((this.Text.Length > 0) && (this.TextRow1 < 100.0f) &&
                ((this.Column1 + this.Column2 + this.Column3) < 100.0f) &&
                (this.TextRow2 > 0.0f) && (this.Column4 > 0.0f))
            {
                RectangleF drawArea = new RectangleF(
                    (this.Column1 + this.Column2 + this.Column3) * this.ClientRectangle.Width / 100.0f,
                    this.TextRow1 * this.ClientRectangle.Height / 100.0f,
                    this.Column4 * this.ClientRectangle.Width / 100.0f,
                    this.TextRow2 * this.ClientRectangle.Height / 100.0f);
                using (Font drawFont = new Font(this.Font.FontFamily, drawArea.Height * s_fontSizeRatio, this.Font.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
                using (Brush drawBrush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
                using (StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault))
                {
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    g.TextRenderingHint = MiscHelper.Instance.TextRenderingHint;
                    g.DrawString(this.Text, drawFont, drawBrush, drawArea, stringFormat);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // マウスが入ったらフォーカスを奪う
            this.Focus();
            ShowFocuse();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (FocuseManager.Instance.FocusedControl != null)
            {
                FocuseManager.Instance.FocusedControl.HideFocuse();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                m_pushed = true;
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Capture && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                bool pushed = this.ClientRectangle.Contains(e.Location);
                if (pushed != m_pushed)
                {
                    m_pushed = pushed;
                    this.Invalidate();
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_pushed = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            FocuseManager.Instance.FocusedControl = this;
            ShowFocuse();
            base.OnGotFocus(e);
        }

        private void ShowFocuse()
        {
            m_focuseShown = true;
            this.Invalidate();
            EventHandler del = FocuseShown;
            if (del != null)
                del(this, EventArgs.Empty);
        }

        /// <summary>
        /// フォーカス枠を非表示にする。
        /// </summary>
        public virtual void HideFocuse()
        {
            m_focuseShown = false;
            this.Invalidate();
            EventHandler del = FocuseHidden;
            if (del != null)
                del(this, EventArgs.Empty);
        }

        /// <summary>フォーカスが表示される時に発生する。</summary>
        public event EventHandler FocuseShown;

        /// <summary>フォーカスが解除される時に発生する。</summary>
        public event EventHandler FocuseHidden;
    }
}
