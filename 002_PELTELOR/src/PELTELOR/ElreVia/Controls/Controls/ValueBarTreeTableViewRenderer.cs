/*
 * Draws a cell as a set of horizontal bars, one per fraction in a list held by the cell, and hands
 * string values to a plain label renderer. All bars start at the same left edge, so later entries
 * paint over earlier ones, each in a lighter blue. The renderer reports a fixed preferred width
 * and an empty text form.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ValueBarTreeTableViewRenderer : ITreeTableViewRenderer
    {
        private static readonly ITreeTableViewRenderer s_bar = new ValueBarTreeTableViewRenderer();
        private static readonly LabelTreeTableViewRenderer s_label = new LabelTreeTableViewRenderer(false);

        private const int _preferredWidth = 150;

        private const int _startIntensity = 200;

        private static readonly Brush blackBrush = new SolidBrush(Color.Black);
        public virtual void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            Object o = node.CellValues[nColumnIndex];
            if (o is string)
            {
                s_label.DrawCell(node, nColumnIndex, g);
                return;
            }        
            // A value that is neither a string nor a non-empty object list draws nothing.
            LList<object> list = o as LList<object>;
            if (list == null || list.Count <= 0)
            {
                return;
            }
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            int nColorInt = _startIntensity;
            // The shade step spreads up to 55 intensity levels over the entries. With 3 entries
            // the step is 18, and the bars use 200, 218 and 236 for red and green.
            int nDelta = 55 / list.Count;
            for (int nx = 0; nx < list.Count; ++nx)
            {
                double lfBarWidth = 0;
                // Entries that are neither float nor double count as 0 and get the 1-pixel minimum
                // bar. Values below 0 or above 1 are skipped without advancing the shade.
                if (list[nx] is float)
                    lfBarWidth = (float)list[nx];
                else if (list[nx] is double )
                    lfBarWidth = (double)list[nx];
                if (lfBarWidth < 0)
                    continue;
                if (lfBarWidth > 1)
                    continue;
                // Bar width is the fraction of the label width minus 8 pixels, e.g. 0.5 of 150
                // gives 67. Results under 1 are raised to 1.
                int nBarWidth = (int)(lfBarWidth * rect.Width) - 8;
                if (nBarWidth < 1)
                {
                    nBarWidth = 1;
                }
                using (Brush colorBrush = new SolidBrush(
                  Color.FromArgb(nColorInt, nColorInt, 255)))
                {
                    g.FillRectangle(blackBrush,
                      rect.X + 4, rect.Y + 4, nBarWidth + 2, rect.Height - 7);
                    g.FillRectangle(colorBrush,
                      rect.X + 5, rect.Y + 5, nBarWidth, rect.Height - 9);
                }
                nColorInt += nDelta;
            }
        }

        public virtual Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            return node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
        }

        public virtual int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            return _preferredWidth;
        }

        public virtual string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            return String.Empty;
        }

        public static ITreeTableViewRenderer ValueBar
        {
            get { return s_bar; }
        }
    }
}
