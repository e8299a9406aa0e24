/*
 * A radio-style button drawn from images the caller supplies. OnPaint picks one of ten state
 * images from Checked, Enabled, focus and the pushed and hover flags that the mouse handlers keep,
 * stretches it over the client area, then draws Button.Image, the text and an optional sliding
 * overlay on top. Row and column percentages of the client size, read at paint time, place the
 * icon and the text. Checking a button, by Click or the Checked property, unchecks every
 * StateImageRadioButton in the same parent and raises CheckedChanged. Focus images appear only
 * after SetInternalFocusedImage copies them into internal fields, which HideFocuse, reached
 * through FocuseManager on mouse leave, clears again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// 画像のみを使用したRadioButton。
    /// </summary>
    [ToolboxBitmap(typeof(StateImageRadioButton))]
    public class StateImageRadioButton : Button, IMoveAnimationControl, ISynchronizeInvoke, IFocuseManagedControl
    {
        #region フィールド
        /// <summary>
        /// The font's pixel height is this fraction of the text area height: a 32 px text row gives
        /// a 25.6 px font.
        /// </summary>
        private static readonly float s_fontSizeRatio = 0.8f;

        /// <summary>
        /// Backing field for Checked, written only in SetChecked, which also raises CheckedChanged
        /// and repaints.
        /// </summary>
        private bool m_checked;
        /// <summary>
        /// Delegate behind the explicit CheckedChanged accessors; it is null while nobody
        /// subscribes.
        /// </summary>
        private EventHandler m_checkedChanged;

        /// <summary>
        /// Text colour while disabled; in OnPaint it takes precedence over CheckedForeColor.
        /// </summary>
        private Color m_disableTextColor = SystemColors.GrayText;

        #region 画像

        /// <summary>
        /// Dispose disposes all ten state images, so an instance assigned here must not also be
        /// used by something that outlives this control.
        /// </summary>
        private Image m_normalImage;            // 通常状態の画像
        private Image m_pushImage;              // 押下げ状態の画像
        private Image m_mouseOnImage;           // マウスオーバー状態の画像
        private Image m_focusedImage;           // フォーカスを持っている状態の画像
        private Image m_disabledImage;          // 無効状態の画像
        private Image m_selectedImage;          // 選択状態の画像
        private Image m_selectedPushImage;      // 選択状態で押下げ状態の画像
        private Image m_selectedMouseOnImage;   // 選択状態でマウスオーバー状態の画像
        private Image m_selectedFocusedImage;   // 選択状態でフォーカスを持っている状態の画像
        private Image m_selectedDisabledImage;  // 選択状態で無効状態の画像

        #endregion

        #region Button枠

        /// <summary>
        /// Layout values are percentages of the client size: ImageRow1 and ImageRow2 give the
        /// icon's top offset and height, and Column1 and Column2 give its left offset and width.
        /// </summary>
        private float m_imageRow1 = 10.0f;
        private float m_imageRow2 = 80.0f;
        private float m_imageRow3 = 10.0f;
        /// <summary>
        /// TextRow1 and TextRow2 give the text's top offset and height; the text starts after
        /// Column1+Column2+Column3 and is Column4 wide, so with the defaults the icon spans 10-45%
        /// and the text 55-90% of the width.
        /// </summary>
        private float m_textRow1 = 10.0f;
        private float m_textRow2 = 80.0f;
        private float m_textRow3 = 10.0f;
        private float m_column1 = 10.0f;
        private float m_column2 = 35.0f;
        private float m_column3 = 10.0f;
        private float m_column4 = 35.0f;
        private float m_column5 = 10.0f;

        #endregion

        /// <summary>
        /// Text colour used while the button is checked and enabled.
        /// </summary>
        private Color m_checkedForeColor = Color.Black;

        /// <summary>
        /// Checked状態、Image指定した場合のImage。
        /// </summary>
        public Image m_imageOnChecked;

        #region IMoveAnimationControl メンバ

        /// <summary>
        /// 移動時アニメーション時の画像。
        /// </summary>
        public Bitmap m_moveAnimationImage;

        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public StateImageRadioButton()
        {
        }

        #endregion

        #region オーバーライド：オブジェクトのフック

        /// <summary>
        /// ハンドルが作成された時に発生します。
        /// </summary>
        /// <param name="e">イベント情報。</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The registration result is kept so that WndProc unregisters on WM_DESTROY only a
            // handle that was registered; this runs again each time the handle is recreated.
            m_canTouch = MultiTouch.RegisterMultiTouchWindow(this.Handle);
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// 使用されているリソースを破棄します。
        /// </summary>
        /// <param name="disposing">破棄する場合はtrue、それ以外はfalseを指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Each field is set to null after it is disposed, so a repeated Dispose call skips it.
            if (m_normalImage != null)
            {
                m_normalImage.Dispose();
                m_normalImage = null;
            }
            if (m_mouseOnImage != null)
            {
                m_mouseOnImage.Dispose();
                m_mouseOnImage = null;
            }
            if (m_pushImage != null)
            {
                m_pushImage.Dispose();
                m_pushImage = null;
            }
            if (m_focusedImage != null)
            {
                m_focusedImage.Dispose();
                m_focusedImage = null;
            }
            if (m_disabledImage != null)
            {
                m_disabledImage.Dispose();
                m_disabledImage = null;
            }
            if (m_selectedImage != null)
            {
                m_selectedImage.Dispose();
                m_selectedImage = null;
            }
            if (m_selectedPushImage != null)
            {
                m_selectedPushImage.Dispose();
                m_selectedPushImage = null;
            }
            if (m_selectedMouseOnImage != null)
            {
                m_selectedMouseOnImage.Dispose();
                m_selectedMouseOnImage = null;
            }
            if (m_selectedFocusedImage != null)
            {
                m_selectedFocusedImage.Dispose();
                m_selectedFocusedImage = null;
            }
            if (m_selectedDisabledImage != null)
            {
                m_selectedDisabledImage.Dispose();
                m_selectedDisabledImage = null;
            }
            // The checked icon and the animation overlay are released here the same way as the
            // state images.
            if (m_imageOnChecked != null)
            {
                m_imageOnChecked.Dispose();
                m_imageOnChecked = null;
            }
            if (m_moveAnimationImage != null)
            {
                m_moveAnimationImage.Dispose();
                m_moveAnimationImage = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// RadioButtonのチェック状態に関連付けられた値を取得または設定します。
        /// </summary>
        public bool Checked
        {
            get
            {
                return m_checked;
            }
            set
            {
                // The setter goes through SetChecked, so code and the designer get the same
                // sibling handling as a click.
                this.SetChecked(value);
            }
        }

        /// <summary>
        /// チェック状態を設定します。
        /// </summary>
        /// <param name="checkState">チェック状態。</param>
        private void SetChecked(bool checkState)
        {
            // An unchanged value returns early, with no event and no repaint.
            if (m_checked == checkState)
            {
                return;
            }
            if (this.Parent != null)
            {
                // 自分が選択になったら兄弟をすべて未選択にする
                if (checkState)
                {
                    // Parent.Controls includes this button, and its own Checked=false call hits
                    // the early return because m_checked is still false here; a previously checked
                    // sibling raises its CheckedChanged before this button does.
                    foreach (Control control in this.Parent.Controls)
                    {
                        StateImageRadioButton button = control as StateImageRadioButton;
                        if (button != null)
                        {
                            button.Checked = false;
                        }
                    }
                }
            }
            // The field is set after the siblings, so handlers of this button's CheckedChanged
            // already see the other buttons in the parent unchecked.
            m_checked = checkState;

            // イベント発行
            OnCheckedChanged(EventArgs.Empty);

            // Invalidate followed by Update repaints synchronously, so the new state is on screen
            // before the setter returns; the same pair follows most state changes in this class.
            this.Invalidate();
            this.Update();
        }

        #region イベント発行

        /// <summary>
        /// CheckedChangedイベントが発生した時に発生します。
        /// </summary>
        public event EventHandler CheckedChanged
        {
            // The explicit accessors store handlers in m_checkedChanged, which OnCheckedChanged
            // invokes.
            add
            {
                m_checkedChanged += value;
            }
            remove
            {
                m_checkedChanged -= value;
            }
        }

        /// <summary>
        /// Checkedが変更された時に発生します。
        /// </summary>
        /// <param name="e">Checkedのイベント情報。</param>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            // This is raised after m_checked is updated, so handlers read the new Checked value.
            if (m_checkedChanged != null)
            {
                m_checkedChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// 無効時のテキスト色。
        /// </summary>
        public Color DisableTextColor
        {
            get
            {
                return m_disableTextColor;
            }
            // Setting the colour does not repaint; it takes effect at the next paint.
            set
            {
                m_disableTextColor = value;
            }
        }

        #region イメージ

        /// <summary>
        /// 通常状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image NormalImage
        {
            get
            {
                return m_normalImage;
            }
            set
            {
                // It repaints only when the unchecked, enabled, idle state shows this image. While
                // it is null, OnPaint draws only the parent background, and the checked state
                // falls back to it when no selected image is set.
                m_normalImage = value;
                if (!Checked && this.Enabled && !m_mouseOn && !this.Focused && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 押下げ状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image PushImage
        {
            get
            {
                return m_pushImage;
            }
            set
            {
                // It repaints only while the unchecked button is held down.
                m_pushImage = value;
                if (!Checked && this.Enabled && m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// マウスオーバー状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image MouseOnImage
        {
            get
            {
                return m_mouseOnImage;
            }
            set
            {
                m_mouseOnImage = value;
                // It repaints only while the unchecked button is hovered and not held.
                if (!Checked && this.Enabled && m_mouseOn && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// フォーカスを持っている状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image FocusedImage
        {
            get
            {
                return m_focusedImage;
            }
            set
            {
                m_focusedImage = value;
                // OnPaint draws the copy that SetInternalFocusedImage makes, not this field, so a
                // new image set here is not shown until a focus gain or mouse entry copies it
                // again.
                if (!Checked && this.Enabled && !m_mouseOn && this.Focused && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 無効状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image DisabledImage
        {
            get
            {
                return m_disabledImage;
            }
            set
            {
                m_disabledImage = value;
                // It repaints only while the unchecked button is disabled.
                if (!Checked && !this.Enabled)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 選択状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image SelectedImage
        {
            get
            {
                return m_selectedImage;
            }
            set
            {
                m_selectedImage = value;
                // It repaints only when the checked, enabled, idle state shows this image.
                if (Checked && this.Enabled && !m_mouseOn && !this.Focused && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 選択状態で押下げ状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image SelectedPushImage
        {
            get
            {
                return m_selectedPushImage;
            }
            set
            {
                m_selectedPushImage = value;
                // It repaints only while the checked button is held down.
                if (Checked && this.Enabled && m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 選択状態でマウスオーバー状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image SelectedMouseOnImage
        {
            get
            {
                return m_selectedMouseOnImage;
            }
            set
            {
                m_selectedMouseOnImage = value;
                // It repaints only while the checked button is hovered and not held.
                if (Checked && this.Enabled && m_mouseOn && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 選択状態でフォーカスを持っている状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image SelectedFocusedImage
        {
            get
            {
                return m_selectedFocusedImage;
            }
            set
            {
                m_selectedFocusedImage = value;
                // As with FocusedImage, OnPaint uses the internal copy, so a new value is not
                // shown until SetInternalFocusedImage runs again.
                if (Checked && this.Enabled && !m_mouseOn && this.Focused && !m_pushed)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        /// <summary>
        /// 選択状態で無効状態の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image SelectedDisabledImage
        {
            get
            {
                return m_selectedDisabledImage;
            }
            set
            {
                m_selectedDisabledImage = value;
                // It repaints only while the checked button is disabled.
                if (Checked && !this.Enabled)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }

        #endregion

        #region Button枠

        /// <summary>
        /// 画像行の1行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float ImageRow1
        {
            get
            {
                return m_imageRow1;
            }
            set
            {
                // Values are capped at 100 with no lower bound, and nothing is repainted here;
                // every layout setter below behaves the same way.
                m_imageRow1 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 画像行の2行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "80")]
        public float ImageRow2
        {
            get
            {
                return m_imageRow2;
            }
            set
            {
                m_imageRow2 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 画像行の3行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float ImageRow3
        {
            get
            {
                return m_imageRow3;
            }
            set
            {
                m_imageRow3 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// テキスト行の1行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float TextRow1
        {
            get
            {
                return m_textRow1;
            }
            set
            {
                m_textRow1 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// テキスト行の2行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "80")]
        public float TextRow2
        {
            get
            {
                return m_textRow2;
            }
            set
            {
                m_textRow2 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// テキスト行の3行目のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float TextRow3
        {
            get
            {
                return m_textRow3;
            }
            set
            {
                m_textRow3 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 列1のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float Column1
        {
            get
            {
                return m_column1;
            }
            set
            {
                m_column1 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 列2のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "35")]
        public float Column2
        {
            get
            {
                return m_column2;
            }
            set
            {
                m_column2 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 列3のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float Column3
        {
            get
            {
                return m_column3;
            }
            set
            {
                m_column3 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 列4のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "35")]
        public float Column4
        {
            get
            {
                return m_column4;
            }
            set
            {
                m_column4 = Math.Min(100.0f, value);
            }
        }

        /// <summary>
        /// 列5のサイズ。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float Column5
        {
            get
            {
                return m_column5;
            }
            set
            {
                m_column5 = Math.Min(100.0f, value);
            }
        }
        #endregion

        /// <summary>
        /// チェック状態の前景色。
        /// </summary>
        [DefaultValue(typeof(Color), "255,0,0,0")]
        public Color CheckedForeColor
        {
            get
            {
                return m_checkedForeColor;
            }
            set
            {
                m_checkedForeColor = value;
            }
        }

        /// <summary>
        /// Checked状態、Imageを指定した場合のImage。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Image ImageOnChecked
        {
            get
            {
                return m_imageOnChecked;
            }
            set
            {
                // DrawIconImage uses this image instead of Button.Image while the button is
                // checked; setting it does not repaint.
                m_imageOnChecked = value;
            }
        }

        /// <summary>
        /// 移動時アニメーション時の画像。
        /// </summary>
        [DefaultValue(typeof(Image), "0")]
        public Bitmap MoveAnimationImage
        {
            get
            {
                return m_moveAnimationImage;
            }
            set
            {
                // OnPaint draws this overlay while the button is checked and AnimationPosition is
                // in 0..1, deriving its width from the image's aspect ratio.
                m_moveAnimationImage = value;
            }
        }
        #endregion

        #region オーバーライド：オブジェクトの描画

        /// <summary>
        /// コントロールを描画します。
        /// </summary>
        /// <param name="paintArg">描画に関するイベント情報。</param>
        protected override void OnPaint(PaintEventArgs paintArg)
        {
            // Without a normal image nothing of the button is drawn, not even its text; a
            // transparent back colour still gets the parent painted behind it.
            if (m_normalImage == null)
            {
                // ARGB values are compared because Color equality also compares names, so a
                // transparent colour built from ARGB values would not equal Color.Transparent.
                if (this.BackColor.ToArgb() == Color.Transparent.ToArgb())
                {
                    PaintParent(this.Parent, paintArg);
                }
                return;
            }

            Graphics g = paintArg.Graphics;
            if (this.BackColor.ToArgb() == Color.Transparent.ToArgb())
            {
                PaintParent(this.Parent, paintArg);
            }

            #region Button枠

            // 描画する画像を決定する
            Image image = default(Image);
            // Order when checked: the disabled image first, then, if not pushed, hover before
            // focus, or, if pushed, the push image. Each step applies only if its image exists;
            // otherwise the selected image stays, or the normal image when no selected image is
            // set. A disabled button with no disabled image can still show hover or push images.
            if (Checked)
            {
                image = m_selectedImage ?? m_normalImage;
                if (!this.Enabled && m_selectedDisabledImage != null)
                {
                    image = m_selectedDisabledImage;
                }
                else if (!m_pushed)
                {
                    if (m_mouseOn && m_selectedMouseOnImage != null)
                    {
                        image = m_selectedMouseOnImage;
                    }
                    else if (this.Focused && m_internalSelectedFocusedImage != null)
                    {
                        image = m_internalSelectedFocusedImage;
                    }
                }
                else if (m_pushed && m_selectedPushImage != null)
                {
                    image = m_selectedPushImage;
                }
            }
            else
            {
                // The unchecked branch uses the same order with the unchecked images and falls
                // back to the normal image.
                image = m_normalImage;
                if (!this.Enabled && m_disabledImage != null)
                {
                    image = m_disabledImage;
                }
                else if (!m_pushed)
                {
                    if (m_mouseOn && m_mouseOnImage != null)
                    {
                        image = m_mouseOnImage;
                    }
                    else if (this.Focused && m_internalFocusedImage != null)
                    {
                        image = m_internalFocusedImage;
                    }
                }
                else if (m_pushed && m_pushImage != null)
                {
                    image = m_pushImage;
                }
            }

            // 画像の描画
            g.DrawImage(image, this.ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            // Button.Image is drawn after the stretched state image so it sits on top; the text
            // comes next.
            DrawIconImage(g);
            #endregion

            #region テキストの描画

            // Text is skipped when its area would start at or beyond the right or bottom edge, or
            // would have no height or width.
            if ((this.Text.Length > 0) &&
                (this.TextRow1 < 100.0f) &&
                ((this.Column1 + this.Column2 + this.Column3) < 100.0f) &&
                (this.TextRow2 > 0.0f) &&
                (this.Column4 > 0.0f))
            {
                // With the defaults on a 200x40 client: x = 55*200/100 = 110, y = 10*40/100 = 4,
                // width = 35*200/100 = 70, height = 80*40/100 = 32.
                RectangleF drawArea = new RectangleF(
                    (this.Column1 + this.Column2 + this.Column3) * this.ClientRectangle.Width / 100.0f,
                    this.TextRow1 * this.ClientRectangle.Height / 100.0f,
                    this.Column4 * this.ClientRectangle.Width / 100.0f,
                    this.TextRow2 * this.ClientRectangle.Height / 100.0f);
                StringFormat stringFormat = GetTextAligment();

                Font origFont = this.Font;
                Font drawFont;
                // Only bold is carried over from the control's font, and the size comes from the
                // area height, so italic, underline and the font's own size are not used.
                if (this.Font.Bold)
                {
                    drawFont = new Font(origFont.FontFamily, (drawArea.Height) * s_fontSizeRatio, FontStyle.Bold, GraphicsUnit.Pixel);
                }
                else
                {
                    drawFont = new Font(origFont.FontFamily, (drawArea.Height) * s_fontSizeRatio, FontStyle.Regular, GraphicsUnit.Pixel);
                }
                // 描画ブラシは無効時とそれ以外で色を変える
                Brush drawBrush;
                // Disabled is checked before checked, so a checked disabled button is drawn in
                // DisableTextColor.
                if (!this.Enabled)
                {
                    drawBrush = new SolidBrush(DisableTextColor);
                }
                else if (Checked)
                {
                    drawBrush = new SolidBrush(m_checkedForeColor);
                }
                else
                {
                    drawBrush = new SolidBrush(this.ForeColor);
                }

                g.TextRenderingHint = MiscHelper.Instance.TextRenderingHint;
                g.DrawString(this.Text, drawFont, drawBrush, drawArea, stringFormat);
                // The font, format and brush are created on each paint and disposed right after
                // drawing.
                drawFont.Dispose();
                stringFormat.Dispose();
                drawBrush.Dispose();
            }
            #endregion

            #region アニメーションする画像の描画

            // The overlay is drawn only for a checked button with AnimationPosition in 0..1; the
            // default of -1 turns it off.
            if (0.0d <= m_animationPos && m_animationPos <= 1.0d &&
                m_moveAnimationImage != null && Checked)
            {
                // 描画するサイズを決める
                Rectangle drawBounds = new Rectangle(0, 0, this.Width, this.Height);
                // The width keeps the image's aspect ratio at full control height: a 50x100 image
                // on a 40 px high control gets a width of 20.
                drawBounds.Width = (int)((double)(m_moveAnimationImage.Width * this.Height) / (double)m_moveAnimationImage.Height);
                // The overlay slides linearly from the left edge at 0 to the right edge at 1: on a
                // 200 px wide control with width 20, position 0.5 gives X = 90.
                drawBounds.X = (int)((this.Width - drawBounds.Width) * m_animationPos);

                // 透過度を調節
                ColorMatrix colorMatrix = new ColorMatrix();
                // The colour diagonal stays at 1, so only the alpha entry changes how the image
                // looks.
                colorMatrix.Matrix00 = 1.0f;
                colorMatrix.Matrix11 = 1.0f;
                colorMatrix.Matrix22 = 1.0f;
                // Alpha rises from 0.2 at the ends to 1.0 at the middle: position 0 gives
                // (1.6*0+20)/100 = 0.2, position 0.25 gives (1.6*25+20)/100 = 0.6, and position
                // 0.5 gives (1.6*50+20)/100 = 1.0.
                colorMatrix.Matrix33 = (float)(((2.0 / 1.25 * -(Math.Abs(m_animationPos * 100.0d - 50.0d) - 50.0d)) + 20.0d) / 100.0d);
                colorMatrix.Matrix44 = 1.0f;
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorMatrix(colorMatrix);

                // 画像の描画
                g.DrawImage(
                    m_moveAnimationImage, drawBounds,
                    0, 0, m_moveAnimationImage.Width, m_moveAnimationImage.Height, GraphicsUnit.Pixel,
                    imageAttributes);
                // The attributes are created on each paint and disposed after the draw.
                imageAttributes.Dispose();
            }
            #endregion
        }

        /// <summary>
        /// Button.Imageを描画します。
        /// </summary>
        /// <param name="pGraph">描画に使用するGraphicsオブジェクト。</param>
        protected virtual void DrawIconImage(Graphics pGraph)
        {
            // Button.Image is the default icon; ImageOnChecked replaces it only while the button
            // is checked and the image is set.
            Image image = this.Image;
            if (Checked && m_imageOnChecked != null)
            {
                image = m_imageOnChecked;
            }
            // Nothing is drawn when there is no icon, or when the icon box starts at the far edge
            // or has no width or height.
            if ((image != null) && (ImageRow1 < 100.0f) && (Column1 < 100.0f) && (ImageRow2 > 0.0f) && (Column2 > 0.0f))
            {
                // The target box in client pixels is truncated to whole numbers; on a 200x40
                // client with the defaults it is at x 20, y 4, 70 wide and 32 high.
                Rectangle bounds = new Rectangle(
                    (int)(Column1 * this.ClientRectangle.Width / 100.0f),
                    (int)(ImageRow1 * this.ClientRectangle.Height / 100.0f),
                    (int)(Column2 * this.ClientRectangle.Width / 100.0f),
                    (int)(ImageRow2 * this.ClientRectangle.Height / 100.0f));
                Rectangle imageBounds = new Rectangle(
                    0, 0, image.Width, image.Height);
                // The smaller scale factor wins, so the image fits in the box without distortion
                // and is centred along the other axis. For a 16x16 icon in the 70x32 box, xRatio
                // is 4.375 and yRatio is 2, so the width becomes 32 and X moves to 20 + (70-32)/2
                // = 39.
                double xRatio = (double)bounds.Width / (double)imageBounds.Width;
                double yRatio = (double)bounds.Height / (double)imageBounds.Height;
                if (xRatio < yRatio)
                {
                    int repSize = (int)(imageBounds.Height * xRatio);
                    bounds.Y = bounds.Y + ((bounds.Height - repSize) / 2);
                    bounds.Height = repSize;
                }
                else
                {
                    int repSize = (int)(imageBounds.Width * yRatio);
                    bounds.X = bounds.X + ((bounds.Width - repSize) / 2);
                    bounds.Width = repSize;
                }
                pGraph.DrawImage(image, bounds, imageBounds, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// コントロールにカーソルが入った際に発生します。
        /// </summary>
        /// <param name="eventargs">コントロールにカーソルが入った際のイベント情報。</param>
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            // This hover flag selects the hover images in OnPaint.
            m_mouseOn = true;
            // マウス入ったとき必ずフォーカスを奪う
            this.Focus();
            // This copies the focus images into the fields OnPaint uses, undoing an earlier
            // HideFocuse; the GotFocus caused by Focus may do the same copy again.
            SetInternalFocusedImage();

            base.OnMouseEnter(eventargs);
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// マウスのボタンが押された際に発生します。
        /// </summary>
        /// <param name="mouseEventArg">マウスイベント情報。</param>
        protected override void OnMouseDown(MouseEventArgs mouseEventArg)
        {
            if ((mouseEventArg.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Only the left button sets the pushed look; capture keeps MouseMove and MouseUp
                // arriving after the cursor leaves the control.
                m_pushed = true;
                this.Capture = true;
            }
            base.OnMouseDown(mouseEventArg);
        }

        /// <summary>
        /// マウスカーソルが移動した際に発生します。
        /// </summary>
        /// <param name="mouseEventArg">マウスイベント情報。</param>
        protected override void OnMouseMove(MouseEventArgs mouseEventArg)
        {
            Point cursorPoint = new Point(mouseEventArg.X, mouseEventArg.Y);
            // While the left button drags, the pushed and hover looks follow whether the cursor is
            // inside the client area, so sliding off shows the unpushed image and sliding back
            // shows the push image.
            if (this.Capture && ((mouseEventArg.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                bool pushed;
                if (this.ClientRectangle.Contains(cursorPoint))
                {
                    pushed = true;
                }
                else
                {
                    pushed = false;
                }
                // It repaints only when the state changes, not on every move.
                if (pushed != m_pushed)
                {
                    m_pushed = pushed;
                    m_mouseOn = m_pushed;
                    this.Invalidate();
                    this.Update();
                }
            }
            base.OnMouseMove(mouseEventArg);
        }

        /// <summary>
        /// コントロールからカーソルが出た際に発生します。
        /// </summary>
        /// <param name="eventArg">コントロールからカーソルが出た際のイベント情報。</param>
        protected override void OnMouseLeave(EventArgs eventArg)
        {
            m_mouseOn = false;
            // This hides the focus images of whichever control FocuseManager last recorded in
            // OnGotFocus, which may be this button or another one.
            FocuseManager.Instance.FocusedControl.HideFocuse();
            base.OnMouseLeave(eventArg);
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// マウスのボタンが離された際に発生します。
        /// </summary>
        /// <param name="mouseEventArg">マウスイベント情報。</param>
        protected override void OnMouseUp(MouseEventArgs mouseEventArg)
        {
            // Any button release clears the pushed look, and it is repainted before the base
            // handler, which may raise Click.
            m_pushed = false;
            this.Invalidate();
            this.Update();
            // Capture is released after the base handler, which raises Click only while the
            // capture is still held under Mono.
            base.OnMouseUp(mouseEventArg);
            this.Capture = false;
        }

        /// <summary>
        /// コントロールが入力フォーカスを得ると発生します。
        /// </summary>
        /// <param name="e">コントロールフォーカスのイベント情報。</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // This records the button as the control whose focus images a later mouse leave hides.
            FocuseManager.Instance.FocusedControl = this;
            SetInternalFocusedImage();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカス時の画像をセットする
        /// </summary>
        private void SetInternalFocusedImage()
        {
            // OnPaint reads these copies, not m_focusedImage and m_selectedFocusedImage, so focus
            // images show only from this call until HideFocuse clears them; no repaint is
            // requested here.
            m_internalFocusedImage = m_focusedImage;
            m_internalSelectedFocusedImage = m_selectedFocusedImage;
            // FocuseShown is raised on every call, even when the focus images are already showing.
            OnFocuseFocuseShown(EventArgs.Empty);
        }

        /// <summary>
        /// フォーカス枠を非表示にする。
        /// </summary>
        public virtual void HideFocuse()
        {
            // Clearing the copies makes OnPaint fall back to the normal or selected image even
            // though the control keeps keyboard focus.
            m_internalFocusedImage = null;
            m_internalSelectedFocusedImage = null;
            this.Invalidate();
            this.Update();
            // The event is raised after the synchronous repaint, so handlers run with the focus
            // images already gone from the screen.
            OnFocuseHidden(EventArgs.Empty);
        }

        #region IFocuseManagedControl メンバ

        /// <summary>
        /// フォーカスが表示される時に発生する。
        /// </summary>
        public event EventHandler FocuseShown;

        /// <summary>
        /// フォーカスが解除される時に発生する。
        /// </summary>
        public event EventHandler FocuseHidden;

        /// <summary>
        /// FocuseShown発生をオーバーライドで処理できるようにif文化したイベント。
        /// </summary>
        /// <param name="e">イベント情報。</param>
        protected virtual void OnFocuseFocuseShown(EventArgs e)
        {
            // Copying to a local means a handler that unsubscribes between the null check and the
            // call cannot cause a null invocation.
            EventHandler del = FocuseShown;
            if (del != null)
                del(this, e);
        }

        /// <summary>
        /// FocuseHidden発生をオーバーライドで処理できるようにif文化したイベント。
        /// </summary>
        /// <param name="e">イベント情報。</param>
        protected virtual void OnFocuseHidden(EventArgs e)
        {
            EventHandler del = FocuseHidden;
            if (del != null)
                del(this, e);
        }
        #endregion

        #endregion

        #region オーバーライド：独自処理

        /// <summary>
        /// Clickイベントを発生させます。
        /// </summary>
        /// <param name="e">イベント情報。</param>
        protected override void OnClick(EventArgs e)
        {
            // Checked is set before the base raises Click, so Click handlers see this button
            // checked and its siblings unchecked; clicking a button that is already checked raises
            // Click but not CheckedChanged.
            this.Checked = true;
            base.OnClick(e);
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 親コントロールをpevent.Graphics上に描画します。
        /// </summary>
        /// <param name="control">親コントロール。</param>
        /// <param name="pevent">描画するイベントの引数。</param>
        private void PaintParent(Control control, PaintEventArgs pevent)
        {
            // The recursion climbs to the topmost ancestor and paints only that one, so the
            // drawing of containers in between does not show through.
            if (control.Parent != null)
            {
                PaintParent(control.Parent, pevent);
                return;
            }

            // Location is in the parent's client coordinates; converting through screen
            // coordinates gives this button's offset inside the topmost ancestor's client area.
            Point thisScreenPoint = this.Parent.PointToScreen(this.Location);
            Point ctlScreenPoint = control.PointToClient(thisScreenPoint);
            // Shifting the origin back by that offset puts the ancestor's pixels that lie under
            // this button at this button's (0,0).
            pevent.Graphics.TranslateTransform(-ctlScreenPoint.X, -ctlScreenPoint.Y);
            if (control.Parent == null)
            {
                // The ancestor's background and then its foreground are painted into this button's
                // Graphics.
                this.InvokePaintBackground(control, pevent);
            }
            this.InvokePaint(control, pevent);
            // Undoing the shift lets the rest of OnPaint draw in the button's own coordinates.
            pevent.Graphics.TranslateTransform(ctlScreenPoint.X, ctlScreenPoint.Y);
        }

        /// <summary>
        /// ContentAlignment値に合わせた、文字列書式上のテキスト配置を返します。
        /// </summary>
        /// <returns>文字列の書式設定オブジェクト。</returns>
        private StringFormat GetTextAligment()
        {
            // It starts from GenericDefault, so a value not matched below keeps the default
            // alignment; the caller disposes the result.
            StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
            switch (this.TextAlign)
            {
                case ContentAlignment.BottomCenter:
                    // LineAlignment sets the vertical position and Alignment the horizontal one.
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomRight:
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleRight:
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopCenter:
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
            }
            // NoWrap keeps the text on one line; this assignment replaces any flags GenericDefault
            // carried.
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            return stringFormat;
        }
        #endregion

        #region インターフェース実装：IMoveAnimationControl
        #region メンバ

        /// <summary>
        /// アニメーション状態 0-1：-1ではアニメーションはしない
        /// </summary>
        private double m_animationPos = -1d;

        /// <summary>
        /// アニメーション状態
        /// </summary>
        [DefaultValue(-1d)]
        public virtual double AnimationPosition
        {
            get
            {
                return m_animationPos;
            }
            set
            {
                // There is no range check: any value is stored, and values outside 0..1 just draw
                // no overlay. Each assignment repaints synchronously, so whatever drives the
                // animation gets one frame per set.
                m_animationPos = value;
                this.Invalidate();
                this.Update();
            }
        }
        #endregion
        #endregion

        #region メンバ

        /// <summary>
        /// タッチ操作対象かどうか
        /// </summary>
        private bool m_canTouch = false;

        /// <summary>
        /// 押下状態
        /// </summary>
        private bool m_pushed;

        /// <summary>
        /// マウスオンの状態
        /// </summary>
        private bool m_mouseOn;

        /// <summary>
        /// フォーカス状態で描画する際に使用する Bitmap
        /// </summary>
        private Image m_internalFocusedImage;

        /// <summary>
        /// フォーカス＆選択状態で描画する際に使用する Bitmap
        /// </summary>
        private Image m_internalSelectedFocusedImage;
        #endregion

        #region オーバーライド

        #region メソッド
        /// <summary>
        /// メッセージをハンドルします。
        /// </summary>
        /// <param name="m">ウィンドウメッセージ。</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 0x0240:    // WM_TOUCH
                    // MultiTouch decodes the touch input, and a null result raises nothing; in
                    // both cases the message returns without reaching base.WndProc.
                    RecvMultiTouchMessageEventArgs e = MultiTouch.DecodeTouchInput(ref m);
                    if (e != null)
                    {
                        OnRecvMultiTouchMessage(e);
                    }
                    return;
                case MultiTouch.WM_DESTROY:
                    // It unregisters only if registration in OnHandleCreated succeeded, and the
                    // message still goes on to the base so the window is destroyed normally.
                    if (this.IsHandleCreated && m_canTouch)
                    {
                        MultiTouch.UnregisterTouchWindow(this.Handle, 0UL);
                    }
                    break;
                case 0x02CC:    // WM_TABLET_QUERYSYSTEMGESTURESTATUS
                    // The query is answered with a fixed result and base processing is skipped.
                    m.Result = new System.IntPtr(0x01010000);
                    return;
                default:
                    break;

            }

            // Every other message, and WM_DESTROY, gets the default button handling.
            base.WndProc(ref m);
        }
        #endregion

        #region イベント

        /// <summary>
        /// タッチメッセージを受信した際に発生
        /// </summary>
        public event EventHandler<RecvMultiTouchMessageEventArgs> RecvMultiTouchMessage;

        /// <summary>
        /// OnRecvMultiTouchMessage発生
        /// </summary>
        /// <param name="e">タッチメッセージのイベント情報。</param>
        protected void OnRecvMultiTouchMessage(RecvMultiTouchMessageEventArgs e)
        {
            // A local copy guards against the handler list changing between the check and the
            // call; the method is protected, so only this class and subclasses raise the event.
            EventHandler<RecvMultiTouchMessageEventArgs> del = RecvMultiTouchMessage;
            if (del != null)
                del(this, e);
        }
        #endregion

        #endregion
    }
}
