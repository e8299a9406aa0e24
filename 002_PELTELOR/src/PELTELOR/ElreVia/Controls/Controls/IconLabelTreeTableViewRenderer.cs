/*
 * Draws cells that hold an icon-and-label value: a small system-sized image at the left, then the
 * label text in the remaining space. It reuses the base renderer's formats, brushes and font
 * hooks, and overrides ConvertToString so inherited width measuring and text lookups read the
 * label. The icon column is system small-icon width plus a few pixels. That margin is added to the
 * preferred width and subtracted from the editable and drawn text areas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// The value in each cell is expected to be an IconLabelTreeTableViewCellData; other values
    /// draw nothing and count as empty text.
    /// </summary>
    public class IconLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        /// <summary>
        /// These shared instances are the icon variants of the base class's four combinations.
        /// </summary>
        private static ITreeTableViewRenderer s_normalStringWithReadOnly =
            new IconLabelTreeTableViewRenderer(false, true);

        private static ITreeTableViewRenderer s_pathStringWithReadOnly =
            new IconLabelTreeTableViewRenderer(true, true);

        private static ITreeTableViewRenderer s_normalString =
            new IconLabelTreeTableViewRenderer(false);

        private static ITreeTableViewRenderer s_pathString =
            new IconLabelTreeTableViewRenderer(true);


        public IconLabelTreeTableViewRenderer(bool bPathEllipses) : 
            base(bPathEllipses)
        {
        }


        public IconLabelTreeTableViewRenderer(bool bPathEllipses, bool bConsiderReadOnly) : 
            base(bPathEllipses, bConsiderReadOnly)
        {
        }



        /// <summary>
        /// Repeats the base drawing sequence with an icon drawn first and the text area shifted
        /// past it, so changes to base text drawing must be mirrored here.
        /// </summary>
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            // test taken over from base class

            #region common code

            if (node == null)
                throw new ArgumentNullException("node");

            if (g == null)
                throw new ArgumentNullException("g");

            // node drawing requires the association with a TreeTable as we have to query things from it
            TreeTableView view = node.View;
            if (view == null)
                throw new ArgumentException("The node is not associated with a view.");

            #endregion


            // A non-icon cell value makes data null, and the method returns before drawing
            // anything.
            IconLabelTreeTableViewCellData data = node.CellValues[nColumnIndex] as IconLabelTreeTableViewCellData;

            Rectangle rcLabel = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);

            // value of cell that we draw
            if (data == null)
                return;


            // Uses the same read-only rule as the base DrawCell.
            bool bReadOnly = IsColumnReadOnly(node, nColumnIndex);

            // first part of drawing: draw icon
            if (data.Image != null)
            {
                // we draw the node only if it's complete
                if (rcLabel.Width > SystemInformation.SmallIconSize.Width + 4)
                {
                    // The icon is only drawn when the cell is wider than icon width plus 4, e.g.
                    // over 20 pixels for a 16-pixel icon; it is inset 2 pixels and centred
                    // vertically, so a 20-pixel-high cell places it 2 pixels below the top.
                    g.DrawImageUnscaled(data.Image,
                        rcLabel.Left + 2,
                        rcLabel.Top + (rcLabel.Height - SystemInformation.SmallIconSize.Height) / 2,
                        SystemInformation.SmallIconSize.Width,
                        SystemInformation.SmallIconSize.Height);
                }
            }


            // second part of drawing: draw label 
            string strText = ConvertToString(data);

            // The text starts icon width plus 6 past the label's left edge: with a 16-pixel icon,
            // X moves right by 22 and the width shrinks by 22.
            rcLabel.X = rcLabel.X + (SystemInformation.SmallIconSize.Width + 6);
            rcLabel.Width = rcLabel.Width - (SystemInformation.SmallIconSize.Width + 6);

            // do we have text to draw?
            if (strText == null || rcLabel.Width <= 0)
                return;


            // Same CRLF-first replacement as the base class, so line breaks become two spaces
            // each.
            strText = strText.Replace("\r\n", "  ");
            strText = strText.Replace("\r", "  ");
            strText = strText.Replace("\n", "  ");

            // we draw only the label part of the node and we have to consider the format of the colum to do that
            // in the next lines we use a StringFormat
            StringFormat format = GetStringFormat(view, nColumnIndex);


            const int MAX_STRING_LENGTH = 4096;

            // The background is filled only behind the text area, not behind the icon.
            using (Brush brushBackGround = GetBackColorBrush(node, nColumnIndex))
            {
                g.FillRectangle(brushBackGround, rcLabel);
            }

            using (Brush brushText = bReadOnly ? GetReadOnlyForeColorBrush(node, nColumnIndex) : GetForeColorBrush(node, nColumnIndex))
            {
                using (Font font = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
                {
                    // if the text is too long to fit into the window, then draw only a substring
                    if (strText.Length > MAX_STRING_LENGTH)
                    {
                        strText = strText.Substring(0, MAX_STRING_LENGTH);
                    }
                    if (brushText is SolidBrush)
                    {
                        // This calls this class's own static GetTextFormatFlags, since the base
                        // one is private.
                        TextFormatFlags flags = GetTextFormatFlags(format);
                        TextRenderer.DrawText(g, strText, font, rcLabel, ((SolidBrush)brushText).Color, Color.Transparent, flags);
                    }
                    else
                        g.DrawString(strText, font, brushText, rcLabel, format);
                }
            }
        }


        /// <summary>
        /// The editable area starts after icon width plus 4, 2 pixels less than the drawn text
        /// offset.
        /// </summary>
        public override Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            Rectangle rcEdit = base.GetEditableArea(node, nColumnIndex, g);

            rcEdit.X = rcEdit.X + (SystemInformation.SmallIconSize.Width + 4);
            rcEdit.Width = rcEdit.Width - (SystemInformation.SmallIconSize.Width + 4);


            return rcEdit;
        }


        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            // Adds icon width plus 4 to the base width, which measures the label through the
            // overridden ConvertToString: 50 pixels of text with a 16-pixel icon gives 50 + 2 + 16
            // + 4 = 72.
            return base.GetPreferredWidth(node, nColumnIndex, g) + SystemInformation.SmallIconSize.Width + 4;
        }


        /// <summary>
        /// Non-icon values give an empty string instead of null, so GetPreferredWidth measures them
        /// as empty; the label itself is converted with the base rules and may still be null.
        /// </summary>
        protected override string ConvertToString(object value)
        {
            IconLabelTreeTableViewCellData data = value as IconLabelTreeTableViewCellData;

            if (data == null)
                return string.Empty;

            return base.ConvertToString(data.Label);
        }


        /// <summary>
        /// These hide the base static properties, so the class named in the call decides whether an
        /// icon or plain label renderer comes back.
        /// </summary>
        public static new ITreeTableViewRenderer NormalString
        {
            get { return s_normalString; }
        }


        public static new ITreeTableViewRenderer PathString
        {
            get { return s_pathString; }
        }

        public static new ITreeTableViewRenderer NormalStringWithReadOnly
        {
            get { return s_normalStringWithReadOnly; }
        }


        public static new ITreeTableViewRenderer PathStringWithReadOnly
        {
            get { return s_pathStringWithReadOnly; }
        }


        // renderer-specific methods and members

        private bool IsColumnReadOnly(TreeTableViewNode node, int nColumnIndex)
        {
        	// drawing considers the readonly state
            bool bReadOnly = false;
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
        	
        	return bReadOnly;
        }
        
        
        /// <summary>
        /// Reads path ellipsis from the format's trimming instead of the field; for the formats
        /// built by the constructor this gives the same flags as the base version.
        /// </summary>
        private static TextFormatFlags GetTextFormatFlags(StringFormat format)
        {
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
            if ((format.Trimming & StringTrimming.EllipsisPath) == StringTrimming.EllipsisPath)
            {
                flags |= TextFormatFlags.PathEllipsis;
            }
            switch (format.Alignment)
            {
                case StringAlignment.Near:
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
