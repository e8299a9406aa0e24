/*
 * Renders, and edits in place, tree table cells whose value supplies link label content, by
 * building a LinkLabelControl for the cell. DrawCell builds one, paints it into a bitmap, draws
 * that onto the grid and disposes it. BeginEdit builds one with editor sizing and colouring and
 * returns it live. Cells without such content, without a model node or with an empty label area
 * fall back to the base label renderer. The static Renderer and Editor hand out two separate
 * shared instances.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class MultiLinkLabelTreeTableViewRendererEditor : LabelTreeTableViewRenderer, ITreeTableViewEditor
    {
        public MultiLinkLabelTreeTableViewRendererEditor()
            : base(false)
        {
        }

        /// <summary>
        /// Returns null when the cell value does not provide link content. DrawCell then falls back
        /// to base drawing, while BeginEdit returns the null as is. When bForEditor is true the
        /// width is cut to the CellLabel portion, while the position and height still come from the
        /// Editable portion.
        /// </summary>
        LinkLabelControl CreateLinkLabelControl(TreeTableViewNode node, int nColumnIndex, TreeTableView view, bool bForEditor)
        {
            LinkLabelControl ctrl = null;
            ILinkLabelControlContentProvider contentCell = node.CellValues[nColumnIndex] as ILinkLabelControlContentProvider;
            if (contentCell != null)
            {
                ctrl = new LinkLabelControl();
                ctrl.SetContent(contentCell);

                // VerticalOffset gets the same 2-pixel value that shifts the top of the bounds
                // below.
                ctrl.VerticalOffset = s_iVerticalOffset;
                Rectangle rectBounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
                int iWidth = rectBounds.Width;

                if (bForEditor)
                {
                    iWidth = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel).Width;  // cut off at right border of interface textbox
                }

                rectBounds = new Rectangle(rectBounds.X, rectBounds.Y + s_iVerticalOffset, iWidth, rectBounds.Height);
                ctrl.Bounds = rectBounds;
                // Each later step overrides the earlier one: first selection blue or the view
                // background, then the content's own colour if it also provides a background, then
                // light gray in the editor when this exact cell has focus.
                ctrl.BackColor = node.Selected ? s_colorSelectionBlue : view.BackColor;  // same as text cell

                ILinkLabelControlBackgroundProvider bg = (contentCell as ILinkLabelControlBackgroundProvider);
                if (bg != null)
                {
                    ctrl.BackColor = bg.BackgroundColor;
                }

                if (bForEditor)
                {
                    int iFocusedColumn;
                    if (node.IsFocused(out iFocusedColumn) && iFocusedColumn == nColumnIndex)
                    {
                        ctrl.BackColor = s_colorLightGray;
                    }
                }

                ctrl.Font = view.Font;
                ctrl.TextAlign = ContentAlignment.MiddleLeft;
            }

            return ctrl;
        }



        #region ITreeTableViewEditor Members

        /// <summary>
        /// Ignores the control and returns the boxed integer 0 as the edit result.
        /// </summary>
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            // Do nothing!
            return 0;
        }

        /// <summary>
        /// Throws if the node is null or not attached to a view. The returned control is not
        /// disposed here and stays with the caller.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }
            
            return CreateLinkLabelControl(node, nColumnIndex, view, true);
        }

        /// <summary>
        /// Returns true for every node and column.
        /// </summary>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return true;
        }

        #endregion

        #region ITreeTableViewRenderer Members

        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            if (g == null) { throw new ArgumentNullException("g"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            // Adding 3 to X and then drawing at Left - 3 puts the image back at the label's
            // original X. Width and height are untouched, so the empty-size check below sees the
            // label portion's real size.
            Rectangle rectBounds = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            rectBounds.X += 3; // same space as base == textbox

            ITreeTableNode mNode = view.GetModelNode(node);

            if (mNode != null && 0 < rectBounds.Width && 0 < rectBounds.Height)
            {
                LinkLabelControl ctrl = CreateLinkLabelControl(node, nColumnIndex, view, false);

                if (ctrl != null)
                {
                    // The temporary control and the bitmap are both disposed after one draw, so a
                    // fresh control is built for every paint of the cell.
                    using (ctrl)
                    using (Bitmap foregroundImage = new Bitmap(rectBounds.Width, rectBounds.Height))
                    {
                        // The control is rendered starting 2 pixels down inside a bitmap the size
                        // of the label portion. Anything beyond that size is clipped, even though
                        // the control's own width came from the Editable portion.
                        ctrl.DrawToBitmap(foregroundImage, new Rectangle(0, s_iVerticalOffset, rectBounds.Width, rectBounds.Height));

                        g.DrawImageUnscaled(foregroundImage, rectBounds.Left-3, rectBounds.Top, rectBounds.Width, rectBounds.Height);
                    }
                    return;
                }
                else
                {
                    base.DrawCell(node, nColumnIndex, g);
                    return;
                }
            }
            base.DrawCell(node, nColumnIndex, g);
        }

        /// <summary>
        /// Joins the Text of every token from the content provider with no separators; for example,
        /// tokens "See " and "item 4" give "See item 4". Other values use the base text. The value
        /// is read by model column through the model node, not from the view's CellValues used for
        /// drawing.
        /// </summary>
        public override string GetStringRepresentation(TreeTableViewNode node, int nModelColumnIndex)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            ITreeTableNode mNode = view.GetModelNode(node);
            ILinkLabelControlContentProvider contentCell = mNode.GetValue(nModelColumnIndex) as ILinkLabelControlContentProvider;  // for multi link

            if (contentCell == null)
            {
                return base.GetStringRepresentation(node, nModelColumnIndex);
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                foreach (AttributedString token in contentCell.GetStringTokens())
                {
                    builder.Append(token.Text);
                }
                return builder.ToString();
            }
        }

       
        public static ITreeTableViewRenderer Renderer
        {
            get { return s_renderer; }
        }

        public static ITreeTableViewEditor Editor
        {
            get { return s_editor; }
        }
        #endregion

        /// <summary>
        /// Renderer and Editor each get their own instance of this class.
        /// </summary>
        private static ITreeTableViewRenderer s_renderer = new MultiLinkLabelTreeTableViewRendererEditor();
        private static ITreeTableViewEditor s_editor = new MultiLinkLabelTreeTableViewRendererEditor();

        private static Color s_colorLightGray = Color.FromArgb(240, 240, 240);
        private static Color s_colorSelectionBlue = Color.FromArgb(185, 217, 244);
        private static int s_iVerticalOffset = 2;
    }
}
