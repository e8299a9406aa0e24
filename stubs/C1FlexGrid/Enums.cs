// Stand-in for the grid namespace C1.Win.C1FlexGrid that ParaGrid uses: the enums, event arguments
// and the tree settings it calls.
using System;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowSortingEnum { None, Free }
    public enum AutoSearchEnum { None, FromTop, FromCursor }
    public enum DragModeEnum { Manual, Automatic }
    public enum HighLightEnum { Never, Always, WithFocus }
    /// <summary> ListBox selects whole rows, several at a time; the others select single rows. </summary>
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, ListBox }
    public enum TreeStyleFlags { None, Simple, SimpleLeaf, Complete }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    /// <summary> Built-in styles; each is found in Styles under its own name. </summary>
    public enum CellStyleEnum { Normal, Fixed, Frozen }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool Cancel { get; set; }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange)
        {
            OldRange = oldRange;
            NewRange = newRange;
        }

        public CellRange OldRange { get; private set; }
        public CellRange NewRange { get; private set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    /// <summary> How node rows are drawn: in which column, how far each level is indented, with which images. </summary>
    public class GridTree
    {
        private readonly C1FlexGrid grid;

        internal GridTree(C1FlexGrid grid)
        {
            this.grid = grid;
            Indent = 16;
        }

        public int Column { get; set; }
        public int Indent { get; set; }
        public Image NodeImageCollapsed { get; set; }
        public Image NodeImageExpanded { get; set; }
        public TreeStyleFlags Style { get; set; }

        /// <summary> Expands the nodes above the level and collapses those at or below it. </summary>
        public void Show(int level)
        {
            grid.BeginInit();
            try
            {
                foreach (Row row in grid.Rows)
                    if (row.IsNode)
                        row.Node.Collapsed = row.Node.Level >= level;
            }
            finally
            {
                grid.EndInit();
            }
        }
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D }
}
