using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// 文字の大きさを表示枠の高さに合わせるLabel。
    /// </summary>
    public class VariableFontLabel : Label
    {
        private static readonly float s_fontSizeRatio = 0.8f;

        private float m_textRow1 = 10.0f;
        private float m_textRow2 = 80.0f;
        private float m_textRow3 = 10.0f;
        private float m_column1 = 0.0f;
        private float m_column2 = 100.0f;
        private float m_column3 = 0.0f;
        private int m_rowCount = 1;

        /// <summary>
        /// テキスト行の1行目（上余白）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float TextRow1
        {
            get { return m_textRow1; }
            set { m_textRow1 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// テキスト行の2行目（文字）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "80")]
        public float TextRow2
        {
            get { return m_textRow2; }
            set { m_textRow2 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// テキスト行の3行目（下余白）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "10")]
        public float TextRow3
        {
            get { return m_textRow3; }
            set { m_textRow3 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// 列1（左余白）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "0")]
        public float Column1
        {
            get { return m_column1; }
            set { m_column1 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// 列2（文字）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "100")]
        public float Column2
        {
            get { return m_column2; }
            set { m_column2 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// 列3（右余白）のサイズ（%）。
        /// </summary>
        [DefaultValue(typeof(float), "0")]
        public float Column3
        {
            get { return m_column3; }
            set { m_column3 = Math.Min(100.0f, value); this.Invalidate(); }
        }

        /// <summary>
        /// 文字枠に収める行数。文字の高さは文字枠の高さを行数で割った大きさになる。
        /// </summary>
        [DefaultValue(1)]
        public int RowCount
        {
            get { return m_rowCount; }
            set { m_rowCount = Math.Max(1, value); this.Invalidate(); }
        }

        /// <summary>
        /// テキストを描画します。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Text.Length == 0 || this.TextRow1 >= 100.0f || this.Column1 >= 100.0f ||
                this.TextRow2 <= 0.0f || this.Column2 <= 0.0f)
            {
                return;
            }
            RectangleF drawArea = new RectangleF(
                this.Column1 * this.ClientRectangle.Width / 100.0f,
                this.TextRow1 * this.ClientRectangle.Height / 100.0f,
                this.Column2 * this.ClientRectangle.Width / 100.0f,
                this.TextRow2 * this.ClientRectangle.Height / 100.0f);
            float fontSize = drawArea.Height / m_rowCount * s_fontSizeRatio;
            using (Font drawFont = new Font(this.Font.FontFamily, fontSize, this.Font.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush drawBrush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
            using (StringFormat stringFormat = new StringFormat())
            {
                int align = (int)this.TextAlign;
                // ContentAlignment は 上段 0x001-0x004、中段 0x010-0x040、下段 0x100-0x400 の並び
                stringFormat.LineAlignment = (align & 0x00F) != 0 ? StringAlignment.Near : (align & 0x0F0) != 0 ? StringAlignment.Center : StringAlignment.Far;
                stringFormat.Alignment = (align & 0x111) != 0 ? StringAlignment.Near : (align & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                if (m_rowCount == 1)
                {
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                }
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                e.Graphics.TextRenderingHint = MiscHelper.Instance.TextRenderingHint;
                e.Graphics.DrawString(this.Text, drawFont, drawBrush, drawArea, stringFormat);
            }
        }
    }
}
