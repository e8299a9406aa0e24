/*
 * Draws string cells of a tree-table view. Multi-line text shows only its first line, clipped with
 * an ellipsis to the space left beside a right-aligned line-break icon. The text used for
 * measuring, drawing and tooltips all comes from GetStringRepresentation, which converts the cell
 * value. Preferred-width code measures only the first line and then adds room for the icon.
 * Drawing cuts the whole text at the first line break, then clips that first line to
 * the cell width minus the icon width. The icon bitmap and one shared renderer instance are
 * created once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.UtilitiesContrib;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class MultilineTextTreeTableViewRenderer : LabelTreeTableViewRenderer, ITreeTableViewRenderer2
    {
        /// <summary>
        /// "\r\n" is searched before "\n" so that a Windows line break is cut as a whole; searching
        /// "\n" first in "a\r\nb" would leave "a\r" as the first line.
        /// </summary>
        private const string LINEFEED1 = "\r\n";
        private const string LINEFEED2 = "\n";
        /// <summary>
        /// Loaded once for the type; the cached width is used both to widen preferred widths and to
        /// shrink the room left for the first line.
        /// </summary>
        private static readonly Bitmap LINEFEED_BITMAP;
        private static readonly int LINEFEED_BITMAP_WIDTH;
        private static ITreeTableViewRenderer s_multilineString;

        public MultilineTextTreeTableViewRenderer()
            : base(true)
        {
        }
        static MultilineTextTreeTableViewRenderer()
        {
            s_multilineString = new MultilineTextTreeTableViewRenderer();
            LINEFEED_BITMAP = ResourceHelper.LoadBitmap(typeof(TreeTableView),
                "PELTELOR.ElreVia.Controls.Controls.Linefeed.png", Point.Empty);
            LINEFEED_BITMAP_WIDTH = LINEFEED_BITMAP.Size.Width;
        }

        /// <summary>
        /// Returns only the text before the first line break, so the column is sized for the
        /// visible first line; text without a break, or a null representation, falls through to the
        /// base representation.
        /// </summary>
        protected override string GetStringForPreferredWidth(TreeTableViewNode node, int nColumnIndex)
        {
            string stText = GetStringRepresentation(node, nColumnIndex);
            if (stText != null)
            {
                int iIndex = stText.IndexOf(LINEFEED1);
                if (iIndex == -1)
                {
                    iIndex = stText.IndexOf(LINEFEED2);
                }
                if (0 <= iIndex)
                {
                    return stText.Substring(0, iIndex);
                }
            }
            return base.GetStringRepresentation(node, nColumnIndex);
        }

        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            string stText = GetStringRepresentation(node, nColumnIndex);
            if (stText != null && stText.Contains(LINEFEED2))
            {
                // "\n" also matches "\r\n", so every multi-line value gets room for the icon plus
                // a 4 px gap.
                return base.GetPreferredWidth(node, nColumnIndex, g) + LINEFEED_BITMAP_WIDTH + 4;
            }
            return base.GetPreferredWidth(node, nColumnIndex, g);
        }
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (null != node &&
                null != g)
            {
                TreeTableView view = node.View;
                if (null != view)
                {
                    // Only string cell values are drawn; for any other value this renderer paints
                    // nothing.
                    if (node.CellValues[nColumnIndex] is string)
                    {
                        StringFormat format = GetStringFormat(view, nColumnIndex);
                        Rectangle cellRect = node.GetBounds(nColumnIndex,
                            CellBoundsPortion.CellLabel);
                        using (Brush br = GetForeColorBrush(node, nColumnIndex))
                        {
                            // The line break is looked for in the full value, so the first line
                            // is cut before any clipping.
                            string stText = GetStringRepresentation(node, nColumnIndex);
                            int iIndex = -1;
                            if (!string.IsNullOrEmpty(stText))
                            {
                                iIndex = stText.IndexOf(LINEFEED1);
                                if (iIndex == -1)
                                {
                                    iIndex = stText.IndexOf(LINEFEED2);
                                }
                            }
                            if (0 > iIndex)
                            {
                                stText = GetTruncatedText(view, node, nColumnIndex, cellRect.Width,
                                    stText);
                                g.DrawString(stText, view.Font, br, cellRect, format);
                            }
                            else
                            {
                                stText = stText.Substring(0, iIndex);
                                // The first line gets the cell width minus the icon width, so the
                                // clipped text and its ellipsis end before the icon.
                                int nRestWidth = cellRect.Width - LINEFEED_BITMAP_WIDTH;
                                stText = GetTruncatedText(view, node, nColumnIndex, nRestWidth,
                                    stText);
                                g.DrawString(stText, view.Font, br, cellRect, format);
                                DrawIconRightJustified(LINEFEED_BITMAP, node, nColumnIndex, g);
                            }
                        }
                    }
                }
            }
        }

        public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            object obj = node.CellValues[nColumnIndex];
            if (obj == null)
            {
                return base.GetStringRepresentation(node, nColumnIndex);
            }
            return ConvertToString(obj);
        }
        /// <summary>
        /// A tooltip is requested for every multi-line value, since the cell only ever shows its
        /// first line.
        /// </summary>
        public bool NeedsTooltip(TreeTableViewNode node, int nColumnIndex)
        {
            string stText = GetStringRepresentation(node, nColumnIndex);
            return stText.Contains(LINEFEED2);
        }

        private void DrawIconRightJustified(Bitmap bitmap, TreeTableViewNode node,
            int nModelColumnIndex, Graphics g)
        {
            Rectangle rcCell = node.GetBounds(nModelColumnIndex, CellBoundsPortion.CellLabel);
            // Places the icon 2 px from the right and 1 px below the top of the label area; with
            // Left 100, Width 200 and a 16 px bitmap it is drawn at x 282.
            g.DrawImage(bitmap, rcCell.Left + rcCell.Width - bitmap.Width - 2, rcCell.Top + 1,
                bitmap.Size.Width, bitmap.Size.Height);
        }

        private string GetTruncatedText(TreeTableView view, TreeTableViewNode node,
            int nColumnIndex, int iColWidth)
        {
            string stText = GetStringRepresentation(node, nColumnIndex);
            return GetTruncatedText(view, node, nColumnIndex, iColWidth, stText);
        }
        private string GetTruncatedText(TreeTableView view, TreeTableViewNode node,
            int nColumnIndex, int iColWidth, string stText)
        {
            // The measuring font takes the cell's own style, so bold or italic cells are clipped
            // by their real width; it is disposed right after measuring.
            using (Font font = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
            {
                stText = GetTruncatedText(stText, iColWidth, font);
            }
            return stText;
        }

        /// <summary>
        /// Clips text so that it plus a trailing "..." fits iColWidth, and returns it unchanged
        /// when it already fits without the dots.
        /// </summary>
        private static string GetTruncatedText(string stText, int iColWidth, Font font)
        {
            int nStringWidth = TextRenderer.MeasureText(stText, font).Width;
            if (nStringWidth <= iColWidth)
            {
                return stText;
            }

            LStringBuilder lsb = new LStringBuilder();
            string stTextOrg = stText;
            lsb.Append(stText).Append("...");

            // Coarse pass: iIndex marks the last kept original character; while the text is too
            // wide, the 20 characters ending at iIndex are cut, or one at a time once fewer than
            // 21 remain.
            int iIndex = stText.Length - 1;
            while ((nStringWidth > iColWidth) &&
                (iIndex >= 0))
            {
                if (iIndex - 19 > 0)
                {
                    lsb.Remove(iIndex - 19, 20);
                }
                else
                {
                    lsb.Remove(iIndex, 1);
                }
                stText = lsb.ToString();
                nStringWidth = TextRenderer.MeasureText(stText, font).Width;
                if (iIndex - 19 > 0)
                {
                    iIndex -= 20;
                }
                else
                {
                    iIndex--;
                }
            }

            // Fine pass: iIndex becomes the number of kept characters, and up to 20 cut characters
            // are restored one by one, undoing one coarse step; e.g. 50 characters with room for
            // 35 plus dots: coarse cuts 30..49, fine restores 30..34, adds 35, finds it too wide
            // and removes it, giving 35 characters and "...".
            iIndex++;
            const int iSkipCount = 20;
            for (int i = 0; i < iSkipCount; i++)
            {
                if (iIndex >= stTextOrg.Length)
                {
                    stText = lsb.ToString();
                    break;
                }

                lsb.Insert(iIndex, stTextOrg[iIndex]);
                stText = lsb.ToString();
                nStringWidth = TextRenderer.MeasureText(stText, font).Width;
                iIndex++;
                if (nStringWidth > iColWidth)
                {
                    lsb.Remove(iIndex - 1, 1);
                    stText = lsb.ToString();
                    break;
                }
            }

            return stText;
        }

        /// <summary>
        /// Returns the single instance built in the static constructor, so all callers share one
        /// renderer.
        /// </summary>
        public static ITreeTableViewRenderer MultilineString
        {
            get { return s_multilineString; }
        }
    }
}
