/*
 * Supplies the drawing helpers shared by the table cell renderers. Subclasses implement Draw and
 * call GetBackBrush and GetFocusPen to get the cell background and the focus outline from the
 * TableView's selection and focus state. The background brush is new on each call and belongs to
 * the caller. The focus pen is a shared system pen, or null.
 */
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ControlsContrib.Common;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Draw is left abstract; both renderers in this document fill the background with GetBackBrush
    /// first and then outline it with GetFocusPen.
    /// </summary>
    public abstract class BaseTableCellRenderer : ITableCellRenderer
    {
        //=== Public methods ==============================

        #region public method declarations

        public abstract void Draw(Graphics g, TableView tableView, int nRow, int nColumn);

        
        #endregion

        //=== Protected methods ==============================

        #region protected method declarations

        protected Brush GetBackBrush(TableView tableView, int nRow, int nColumn)
        {   
            TableCell cell = tableView.Cells[nRow, nColumn];
            bool bSelected = tableView.IsSelected(nRow, nColumn);
            // When the view lacks focus and HideSelection is set, a selected cell is painted as
            // unselected, so it gets the cell's own BackColor.
            if ((tableView.ContainsFocus == false) && 
                tableView.HideSelection)
            {
                bSelected = false;
            }

            Color color;
            // Selected cells get a color from ColorHelper.CalculateColor against Window with
            // SELECTED_INTENSITY: from Highlight when the view has focus, and from InactiveCaption
            // when it does not.
            if (bSelected)
            {
                if (tableView.ContainsFocus)
                {
                    color = ColorHelper.CalculateColor(
                        SystemColors.Highlight,
                        SystemColors.Window,
                        SELECTED_INTENSITY
                        );
                }
                else
                {
                    color = ColorHelper.CalculateColor(
                        SystemColors.InactiveCaption,
                        SystemColors.Window,
                        SELECTED_INTENSITY
                        );
                }
            }
            else
            {
                // This path reads cell.BackColor, so callers check the cell for null first, as
                // both Draw methods here do.
                color = cell.BackColor;
            }
            
            // A new brush is returned on every call, and the caller must dispose it.
            return new SolidBrush(color);
        }

        /// <summary>
        /// Only the focused cell gets a pen, and it is a shared SystemPens pen, so callers must not
        /// dispose it; every other cell gets null.
        /// </summary>
        protected Pen GetFocusPen(TableView tableView, int nRow, int nColumn)
        {   
            if (tableView.IsFocused(nRow, nColumn))
            {
                if (tableView.ContainsFocus)
                {
                    return SystemPens.Highlight;
                }
                else
                {
                    return SystemPens.InactiveCaption;
                }
            }

            return null;
        }
        
        #endregion

        //=== Private constants ==============================

        private const int SELECTED_INTENSITY = 70;
    }
}
