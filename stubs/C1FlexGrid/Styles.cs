// Stand-in for the grid namespace C1.Win.C1FlexGrid that ParaGrid uses: cell styles, kept by name,
// written and read as text, and applied to the DataGridView cells that use them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A style: colors, font style and alignment. Its text form is "BackColor:Yellow;ForeColor:Red;
    /// FontStyle:Bold;TextAlign:CenterCenter;" with only the settings it has.
    /// </summary>
    public class CellStyle
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private FontStyle? fontStyle;
        private TextAlignEnum? textAlign;

        internal CellStyle(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal event EventHandler Changed;

        public string BuildString()
        {
            StringBuilder sb = new StringBuilder();
            if (!backColor.IsEmpty)
                sb.Append("BackColor:").Append(ColorTranslator.ToHtml(backColor)).Append(';');
            if (!foreColor.IsEmpty)
                sb.Append("ForeColor:").Append(ColorTranslator.ToHtml(foreColor)).Append(';');
            if (fontStyle.HasValue)
                sb.Append("FontStyle:").Append(fontStyle.Value).Append(';');
            if (textAlign.HasValue)
                sb.Append("TextAlign:").Append(textAlign.Value).Append(';');
            return sb.ToString();
        }

        /// <summary> Takes over the settings the text names; settings it does not name are kept. </summary>
        public void ParseString(string text)
        {
            foreach (string part in text.Split(';'))
            {
                int colon = part.IndexOf(':');
                if (colon < 0)
                    continue;
                string key = part.Substring(0, colon).Trim();
                string value = part.Substring(colon + 1).Trim();
                switch (key)
                {
                    case "BackColor": backColor = ColorTranslator.FromHtml(value); break;
                    case "ForeColor": foreColor = ColorTranslator.FromHtml(value); break;
                    case "FontStyle": fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), value); break;
                    case "TextAlign": textAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value); break;
                    default: throw new ArgumentException("Unknown style setting " + key);
                }
            }
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        internal void ApplyTo(DataGridViewCellStyle style, Font baseFont)
        {
            style.BackColor = backColor;
            style.ForeColor = foreColor;
            style.Font = fontStyle.HasValue && baseFont != null ? new Font(baseFont, fontStyle.Value) : null;
            if (textAlign.HasValue)
                style.Alignment = ToAlignment(textAlign.Value);
        }

        internal static DataGridViewContentAlignment ToAlignment(TextAlignEnum align)
        {
            switch (align)
            {
                case TextAlignEnum.CenterTop: return DataGridViewContentAlignment.TopCenter;
                case TextAlignEnum.CenterCenter: return DataGridViewContentAlignment.MiddleCenter;
                case TextAlignEnum.CenterBottom: return DataGridViewContentAlignment.BottomCenter;
                case TextAlignEnum.RightTop: return DataGridViewContentAlignment.TopRight;
                case TextAlignEnum.RightCenter: return DataGridViewContentAlignment.MiddleRight;
                case TextAlignEnum.RightBottom: return DataGridViewContentAlignment.BottomRight;
                case TextAlignEnum.LeftTop:
                case TextAlignEnum.GeneralTop: return DataGridViewContentAlignment.TopLeft;
                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.GeneralBottom: return DataGridViewContentAlignment.BottomLeft;
                default: return DataGridViewContentAlignment.MiddleLeft;
            }
        }
    }

    /// <summary> The grid's named styles; the built-in ones always exist. </summary>
    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();

        internal CellStyleCollection()
        {
            foreach (string name in Enum.GetNames(typeof(CellStyleEnum)))
                styles[name] = new CellStyle(name);
            this[CellStyleEnum.Frozen].ParseString("BackColor:#F0F0F0;FontStyle:Bold;");
        }

        public CellStyle this[string name]
        {
            get
            {
                CellStyle style;
                if (!styles.TryGetValue(name, out style))
                    styles[name] = style = new CellStyle(name);
                return style;
            }
        }

        public CellStyle this[CellStyleEnum style]
        {
            get { return this[style.ToString()]; }
        }

        /// <summary> Styles as "Name{settings}Name{settings}", the text form of each style in braces. </summary>
        internal string BuildString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CellStyle style in styles.Values)
                sb.Append(style.Name).Append('{').Append(style.BuildString()).Append('}');
            return sb.ToString();
        }

        internal void ParseString(string text)
        {
            foreach (Match m in Regex.Matches(text ?? "", @"(\w+)\s*\{([^}]*)\}"))
                this[m.Groups[1].Value].ParseString(m.Groups[2].Value);
        }
    }

    /// <summary> One cell of the grid; its own style, if it has one, is kept by the grid. </summary>
    public class CellRange
    {
        private readonly C1FlexGrid grid;

        internal CellRange(C1FlexGrid grid, int row, int col)
        {
            this.grid = grid;
            r1 = row;
            c1 = col;
        }

        internal int r1 { get; private set; }
        internal int c1 { get; private set; }

        public CellStyle Style
        {
            get { return grid.GetCellStyle(r1, c1); }
            set { grid.SetCellStyle(r1, c1, value); }
        }

        /// <summary> The cell's own style, made on first use. </summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle style = Style;
                if (style == null)
                {
                    style = new CellStyle("");
                    Style = style;
                }
                return style;
            }
        }
    }
}
