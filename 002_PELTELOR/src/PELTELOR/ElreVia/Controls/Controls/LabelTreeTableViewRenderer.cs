/*
 * Paints tree-table cells as single-line text. Each cell value becomes a string, line breaks
 * become spaces, and the text is clipped to 4096 characters. It is then drawn over a background
 * into the cell's label bounds, aligned to its column and trimmed with an ellipsis. DrawCell,
 * GetPreferredWidth and GetStringRepresentation all get their text from the virtual
 * ConvertToString, and the brushes, font style and format come from virtual hooks, so a derived
 * renderer can change the data it reads without repeating the layout code. Four shared instances
 * cover the path-ellipsis and read-only greying combinations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Renders a cell's value as aligned, trimmed text; instances only hold formats and two flags
    /// set at construction, so one instance can serve many cells and views.
    /// </summary>
    public class LabelTreeTableViewRenderer : ITreeTableViewRenderer
    {
        /// <summary>
        /// When true, all three formats use path trimming, so the middle of the text is replaced by
        /// an ellipsis rather than its end.
        /// </summary>
        private readonly bool _bPathEllipses;

        // repeatedly used string formats
        protected StringFormat _leftFormat;
        /// <summary>
        /// The three formats differ only in horizontal alignment; GetStringFormat picks one per
        /// column, and DrawCell maps it to TextRenderer flags when the brush is solid.
        /// </summary>
        protected StringFormat _centerFormat;
        protected StringFormat _rightFormat;

        // indicates whether the cells in the readonly columns shall be drawn in a grayed manner
        protected bool _bConsiderReadOnly;


        /// <summary>
        /// Shared instances for each combination of path ellipses and read-only greying, exposed
        /// through the static properties further down.
        /// </summary>
        private static ITreeTableViewRenderer s_normalStringWithReadOnly =
            new LabelTreeTableViewRenderer(false, true);

        private static ITreeTableViewRenderer s_pathStringWithReadOnly =
            new LabelTreeTableViewRenderer(true, true);

        private static ITreeTableViewRenderer s_normalString =
            new LabelTreeTableViewRenderer(false);

        private static ITreeTableViewRenderer s_pathString =
            new LabelTreeTableViewRenderer(true);

        /// <summary>
        /// With this constructor _bConsiderReadOnly stays false, so read-only cells are drawn in
        /// the normal fore colour.
        /// </summary>
        public LabelTreeTableViewRenderer(bool bPathEllipses)
        {
            _bPathEllipses = bPathEllipses;

            _leftFormat = new StringFormat(StringFormat.GenericDefault);
            _leftFormat.Alignment = StringAlignment.Near;
            // NoWrap keeps the label on one line, and trailing spaces count when the text is
            // measured.
            _leftFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoWrap;
            // With no hotkey prefix an ampersand in a value is drawn literally instead of
            // underlining the next character.
            _leftFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            _leftFormat.LineAlignment = StringAlignment.Center;
            // The trimming only matters for the GDI+ DrawString path; the TextRenderer path gets
            // its ellipsis from GetTextFormatFlags.
            _leftFormat.Trimming = _bPathEllipses ? StringTrimming.EllipsisPath : StringTrimming.EllipsisCharacter;


            _centerFormat = new StringFormat(StringFormat.GenericDefault);
            _centerFormat.Alignment = StringAlignment.Center;
            _centerFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoWrap;
            _centerFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            _centerFormat.LineAlignment = StringAlignment.Center;
            _centerFormat.Trimming = _bPathEllipses ? StringTrimming.EllipsisPath : StringTrimming.EllipsisCharacter;


            _rightFormat = new StringFormat(StringFormat.GenericDefault);
            _rightFormat.Alignment = StringAlignment.Far;
            _rightFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoWrap;
            _rightFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            _rightFormat.LineAlignment = StringAlignment.Center;
            _rightFormat.Trimming = _bPathEllipses ? StringTrimming.EllipsisPath : StringTrimming.EllipsisCharacter;
        }


        public LabelTreeTableViewRenderer(bool bPathEllipses, bool bConsiderReadOnly) :
            this(bPathEllipses)
        {
            _bConsiderReadOnly = bConsiderReadOnly;
        }


        /// <summary>
        /// Fills the label area with the background brush, then draws the text in the fore or
        /// read-only colour; a value that converts to null draws nothing, not even the background.
        /// </summary>
        virtual public void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            if (g == null)
                throw new ArgumentNullException("g");

            // node drawing requires the association with a TreeTable as we have to query things from it
            TreeTableView view = node.View;
            if (view == null)
                throw new ArgumentException("The node is not associated with a view.");

            // value of cell that we draw
            string strText = ConvertToString(node.CellValues[nColumnIndex]);

            if (strText == null)
                return;

            // drawing considers the readonly state
            bool bReadOnly = false;
            // The cell counts as read-only when the whole view is read-only or when the model node
            // reports this column as not editable; a missing model node leaves only the view flag.
            if (_bConsiderReadOnly)
            {
                bReadOnly = node.View.ReadOnly;
                if (!bReadOnly && node.View != null)
                {
                    ITreeTableNode modelNode = node.View.GetModelNode(node);
                    if (modelNode != null)
                    {
                        bReadOnly |= !modelNode.IsEditable(nColumnIndex);
                    }
                }
            }
            
            // CRLF must be replaced first: "a\r\nb" becomes "a  b", while replacing "\r" first
            // would leave four spaces between the letters.
            strText = strText.Replace("\r\n", "  ");
            strText = strText.Replace("\r", "  ");
            strText = strText.Replace("\n", "  ");


            // we draw only the label part of the node and we have to consider the format of the colum to do that
            // in the next lines we use a StringFormat
            StringFormat format = GetStringFormat(view, nColumnIndex);

            // the bounds could be overridden by a derived node, thus we always have to go through the node
            Rectangle rcLabel = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            // Shifting the left edge by 2 and narrowing by 2 leaves a small gap from the cell
            // border; GetPreferredWidth adds the same 2 pixels.
            rcLabel.X += 2;
            rcLabel.Width -= 2;

            const int MAX_STRING_LENGTH = 4096;

            // Every brush hook returns a new brush that is disposed here, so overrides must not
            // hand out a shared brush.
            using (Brush brushBackGround = GetBackColorBrush(node, nColumnIndex))
            {
                g.FillRectangle(brushBackGround, rcLabel);
            }

            // The font is rebuilt from the view's font with the hook's style on every call and
            // disposed after drawing.
            using (Brush brushText = bReadOnly ? GetReadOnlyForeColorBrush(node, nColumnIndex) : GetForeColorBrush(node, nColumnIndex))
            {
                using (Font font = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
                {
                    // if the text is too long to fit into the window, then draw only a substring
                    if (strText.Length > MAX_STRING_LENGTH)
                    {
                        strText = strText.Substring(0, MAX_STRING_LENGTH);
                    }
                    // A solid brush is drawn with GDI TextRenderer using only its colour; any
                    // other brush falls back to GDI+ DrawString with the StringFormat.
                    if (brushText is SolidBrush)
                    {
                        TextFormatFlags flags = GetTextFormatFlags(format);
                        TextRenderer.DrawText(g, strText, font, rcLabel, ((SolidBrush)brushText).Color, Color.Transparent, flags);
                    }
                    else
                        g.DrawString(strText, font, brushText, rcLabel, format);
                }
            }
        }


        /// <summary>
        /// Editing uses the whole label bounds, without the 2-pixel text inset applied when
        /// drawing.
        /// </summary>
        virtual public Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            return node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
        }


        /// <summary>
        /// Measures the converted text with TextRenderer in the cell's font and adds the 2-pixel
        /// inset; a null or empty string gives 2.
        /// </summary>
        virtual public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            if (g == null)
                throw new ArgumentNullException("g");

            // node drawing requires the association with a TreeTable as we have to query things from it
            TreeTableView view = node.View;
            if (view == null)
                throw new ArgumentException("The node is not associated with a view.");


            string strText = GetStringForPreferredWidth(node, nColumnIndex);

            int nWidth = 0;
            if (!string.IsNullOrEmpty(strText))
            {
                using (Font fnt = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
                {
                    nWidth = TextRenderer.MeasureText(strText, fnt).Width;
                }
                // For example, text measured at 50 pixels gives a preferred width of 52.
                nWidth += 2;
            }
            else
            {
                nWidth = 2;
            }

            return nWidth;
        }


        /// <summary>
        /// Applies the same newline-to-spaces rule as DrawCell, so the measured string matches the
        /// one that is drawn; it does not apply the 4096-character clip.
        /// </summary>
        protected virtual string GetStringForPreferredWidth(TreeTableViewNode node, int nColumnIndex)
        {
            string strText = ConvertToString(node.CellValues[nColumnIndex]);

            if (string.IsNullOrEmpty(strText))
                return strText;

            strText = strText.Replace("\r\n", "  ");
            strText = strText.Replace("\r", "  ");
            strText = strText.Replace("\n", "  ");

            return strText;
        }


        /// <summary>
        /// Returns the converted value unchanged, so line breaks are kept, and null is returned for
        /// a value with no string conversion.
        /// </summary>
        virtual public string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            return ConvertToString(node.CellValues[nColumnIndex]);
        }


        /// <summary>
        /// The four static properties return the shared instances and never create new ones.
        /// </summary>
        public static ITreeTableViewRenderer NormalStringWithReadOnly
        {
            get { return s_normalStringWithReadOnly; }
        }


        public static ITreeTableViewRenderer PathStringWithReadOnly
        {
            get { return s_pathStringWithReadOnly; }
        }


        public static ITreeTableViewRenderer NormalString
        {
            get { return s_normalString; }
        }


        public static ITreeTableViewRenderer PathString
        {
            get { return s_pathString; }
        }


        /// <summary>
        /// Strings are returned unchanged; any other value goes through its TypeDescriptor
        /// converter, and null or an unconvertible value gives null, which DrawCell treats as
        /// nothing to draw.
        /// </summary>
        protected virtual string ConvertToString(object value)
        {
            if (value is string)
                return (string)value;

            if (value != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(value);
                if (converter != null && converter.CanConvertTo(typeof(string)))
                    return converter.ConvertToString(value);
            }

            return null;
        }


        /// <summary>
        /// Looks up the column's TextAlign; any value other than Left, Center or Right falls back
        /// to the left format.
        /// </summary>
        protected virtual StringFormat GetStringFormat(TreeTableView view, int nModelColumnIndex)
        {
            if (view == null)
                throw new ArgumentNullException("view");

            switch (view.Columns2[nModelColumnIndex].TextAlign)
            {
                case HorizontalAlignment.Left:
                    return _leftFormat;
                case HorizontalAlignment.Center:
                    return _centerFormat;
                case HorizontalAlignment.Right:
                    return _rightFormat;
            }

            return _leftFormat;
        }


        protected virtual FontStyle GetFontStyle(TreeTableViewNode node, int nColumnIndex)
        {
            return FontStyle.Regular;
        }


        protected virtual Brush GetForeColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            return new SolidBrush(node.View.ForeColor);
        }


        protected virtual Brush GetReadOnlyForeColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            return new SolidBrush(SystemColors.GrayText);
        }


        protected virtual Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            // The default background is transparent, so the fill leaves the existing cell
            // background visible until an override returns a real colour.
            return new SolidBrush(Color.Transparent);
		}
		/// <summary>
		/// Translates the chosen StringFormat into TextRenderer flags: always single line with no
		/// prefix, vertically centred and end-ellipsis, plus path ellipsis when this renderer was
		/// built with it.
		/// </summary>
		private TextFormatFlags GetTextFormatFlags(StringFormat format) {
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
            if (_bPathEllipses) { 
                flags |= TextFormatFlags.PathEllipsis;
            }
            switch (format.Alignment) {
            case StringAlignment.Near:
                // Default has no bits set, so near alignment keeps TextRenderer's left alignment.
                flags |= TextFormatFlags.Default;
                break;
            case StringAlignment.Center:
                flags |= TextFormatFlags.HorizontalCenter;
                break;
            case StringAlignment.Far:
                flags |= TextFormatFlags.Right;
                break;                
            }
            return flags;
        }
	}
}
