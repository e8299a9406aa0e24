// Stand-in for the grid namespace C1.Win.C1FlexGrid that ParaGrid uses: rows, tree nodes and columns
// on top of DataGridView rows and columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A row. Row 0 is the header and has no DataGridView row; row i is DataGridView row i - 1.
    /// Values are read and written by column name.
    /// </summary>
    public class Row
    {
        private readonly C1FlexGrid grid;
        internal readonly DataGridViewRow gridRow;
        internal readonly Dictionary<int, CellStyle> cellStyles = new Dictionary<int, CellStyle>();
        private bool visible = true;
        private bool isNode;
        private Node node;
        private CellStyle style;
        private TextAlignEnum textAlign = TextAlignEnum.GeneralCenter;

        internal Row(C1FlexGrid grid, DataGridViewRow gridRow)
        {
            this.grid = grid;
            this.gridRow = gridRow;
            AllowEditing = true;
            ComboList = "";
            EditMask = "";
            if (gridRow != null)
                gridRow.Tag = this;
        }

        public int Index
        {
            get { return gridRow == null ? 0 : gridRow.Index + 1; }
        }

        public object UserData { get; set; }
        public bool AllowEditing { get; set; }
        /// <summary> Choices for the row's editor, each after a '|'; empty for a text editor. </summary>
        public string ComboList { get; set; }
        /// <summary> Mask the edited text must fit (see C1FlexGrid.FitsMask); empty for none. </summary>
        public string EditMask { get; set; }

        public object this[string colName]
        {
            get { return this[grid.Cols[colName].Index]; }
            set { this[grid.Cols[colName].Index] = value; }
        }

        public object this[int col]
        {
            get { return gridRow == null ? grid.Cols[col].Caption : gridRow.Cells[col].Value; }
            set
            {
                if (gridRow == null)
                    grid.Cols[col].Caption = Convert.ToString(value);
                else
                    gridRow.Cells[col].Value = value;
            }
        }

        /// <summary> The row's own flag; rows below a shown, collapsed node are hidden as well, but keep this flag. </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                grid.UpdateRowVisibility();
            }
        }

        public bool IsNode
        {
            get { return isNode; }
            set
            {
                isNode = value;
                if (value && node == null)
                    node = new Node(grid, this);
                grid.UpdateRowVisibility();
            }
        }

        /// <summary> The node of a node row, else null. </summary>
        public Node Node
        {
            get { return isNode ? node : null; }
        }

        public CellStyle Style
        {
            get { return style; }
            set
            {
                if (style != null)
                    style.Changed -= StyleChanged;
                style = value;
                if (style != null)
                    style.Changed += StyleChanged;
                StyleChanged(null, null);
            }
        }

        public TextAlignEnum TextAlign
        {
            get { return textAlign; }
            set
            {
                textAlign = value;
                if (gridRow != null)
                    gridRow.DefaultCellStyle.Alignment = CellStyle.ToAlignment(value);
            }
        }

        private void StyleChanged(object sender, EventArgs e)
        {
            if (gridRow == null)
                return;
            if (style == null)
                gridRow.DefaultCellStyle = new DataGridViewCellStyle();
            else
                style.ApplyTo(gridRow.DefaultCellStyle, grid.Font);
            gridRow.DefaultCellStyle.Alignment = CellStyle.ToAlignment(textAlign);
        }

        private readonly Dictionary<int, EventHandler> cellHandlers = new Dictionary<int, EventHandler>();

        /// <summary> The handler that applies a changed style of the cell in the column again. </summary>
        internal EventHandler cellStyleHandler(int col)
        {
            EventHandler h;
            if (!cellHandlers.TryGetValue(col, out h))
                cellHandlers[col] = h = (s, e) => ApplyCellStyle(col);
            return h;
        }

        internal void ApplyCellStyle(int col)
        {
            if (gridRow == null)
                return;
            CellStyle cs;
            if (cellStyles.TryGetValue(col, out cs))
                cs.ApplyTo(gridRow.Cells[col].Style, grid.Font);
            else
                gridRow.Cells[col].Style = new DataGridViewCellStyle();
        }
    }

    /// <summary>
    /// The tree side of a node row. Its children are the rows after it up to the next node of the
    /// same or a lower level; collapsing it hides them.
    /// </summary>
    public class Node
    {
        private readonly C1FlexGrid grid;
        private int level;
        private bool collapsed;

        internal Node(C1FlexGrid grid, Row row)
        {
            this.grid = grid;
            Row = row;
        }

        internal Row Row { get; private set; }

        public int Level
        {
            get { return level; }
            set
            {
                level = value;
                grid.UpdateRowVisibility();
            }
        }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (collapsed == value)
                    return;
                collapsed = value;
                grid.UpdateRowVisibility();
                grid.InvalidateTreeColumn();
            }
        }

        /// <summary> Number of direct children: node rows one level deeper, and plain rows, up to the next node of this level or lower. </summary>
        public int Children
        {
            get
            {
                int count = 0;
                int childLevel = int.MaxValue;
                for (int i = Row.Index + 1; i < grid.Rows.Count; i++)
                {
                    Row r = grid.Rows[i];
                    if (r.IsNode)
                    {
                        if (r.Node.Level <= level)
                            break;
                        if (r.Node.Level > childLevel)
                            continue;
                        childLevel = r.Node.Level;
                        count++;
                    }
                    else if (childLevel == int.MaxValue)
                        count++;
                }
                return count;
            }
        }
    }

    /// <summary> All rows, the header row 0 included. </summary>
    public class RowCollection : IEnumerable
    {
        private readonly C1FlexGrid grid;
        private readonly List<Row> rows = new List<Row>();

        internal RowCollection(C1FlexGrid grid)
        {
            this.grid = grid;
            rows.Add(new Row(grid, null));
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        /// <summary> Setting it adds empty rows or removes rows from the end. </summary>
        public int Count
        {
            get { return rows.Count; }
            set
            {
                while (rows.Count < value)
                    Add();
                if (rows.Count > value)
                    RemoveRange(value, rows.Count - value);
            }
        }

        /// <summary> Height of new rows in pixels, at least the height their text needs. </summary>
        public int DefaultSize
        {
            get { return grid.View.RowTemplate.Height; }
            set { grid.View.RowTemplate.Height = Math.Max(value, grid.MinRowHeight); }
        }

        /// <summary> The selected rows, in grid order; a copy, so rows can be removed while going through it. </summary>
        public List<Row> Selected
        {
            get
            {
                List<Row> list = new List<Row>();
                foreach (Row row in rows)
                    if (row.gridRow != null && row.gridRow.Selected)
                        list.Add(row);
                return list;
            }
        }

        public Row Add()
        {
            int i = grid.View.Rows.Add();
            Row row = new Row(grid, grid.View.Rows[i]);
            rows.Add(row);
            grid.UpdateRowVisibility();
            return row;
        }

        public void Remove(Row row)
        {
            RemoveRange(row.Index, 1);
        }

        public void RemoveRange(int index, int count)
        {
            if (index < 1)
                throw new ArgumentOutOfRangeException("index", "The header row cannot be removed");
            for (int i = index + count - 1; i >= index; i--)
            {
                if (grid.View.CurrentCell != null && grid.View.CurrentCell.RowIndex == rows[i].gridRow.Index)
                    grid.View.CurrentCell = null;
                grid.View.Rows.Remove(rows[i].gridRow);
                rows.RemoveAt(i);
            }
            grid.UpdateRowVisibility();
        }

        /// <summary> Goes through a copy, so the loop may remove rows and stop. </summary>
        public IEnumerator GetEnumerator()
        {
            return rows.ToArray().GetEnumerator();
        }
    }

    public class Column
    {
        private readonly DataGridViewColumn column;

        internal Column(DataGridViewColumn column)
        {
            this.column = column;
        }

        internal string Name
        {
            get { return column.Name; }
        }

        internal string Caption
        {
            get { return column.HeaderText; }
            set { column.HeaderText = value; }
        }

        public int Index
        {
            get { return column.Index; }
        }

        public bool Visible
        {
            get { return column.Visible; }
            set { column.Visible = value; }
        }

        public int Width
        {
            get { return column.Width; }
            set { column.Width = value; }
        }

        /// <summary> Only cells of columns that allow editing can be edited. </summary>
        internal bool AllowEditing { get; set; }
    }

    /// <summary> The columns, found by index or by name. </summary>
    public class ColumnCollection
    {
        private readonly List<Column> cols = new List<Column>();

        internal void Add(Column col)
        {
            cols.Add(col);
        }

        internal void Clear()
        {
            cols.Clear();
        }

        public Column this[int index]
        {
            get { return cols[index]; }
        }

        public Column this[string name]
        {
            get
            {
                foreach (Column col in cols)
                    if (col.Name == name)
                        return col;
                throw new ArgumentException("No column " + name);
            }
        }
    }
}
