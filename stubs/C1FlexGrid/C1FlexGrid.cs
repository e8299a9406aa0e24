// Stand-in for the grid namespace C1.Win.C1FlexGrid that ParaGrid uses: the grid control, on a
// DataGridView. Rows can be tree nodes that collapse, cells take named styles, a row's editor keeps
// to its edit mask or offers its combo list, and edits raise BeforeEdit and AfterEdit.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Util.BaseControls;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control, ISupportInitialize
    {
        internal readonly DataGridView View = new DataGridView();
        private readonly RowCollection rows;
        private readonly ColumnCollection cols = new ColumnCollection();
        private readonly CellStyleCollection styles = new CellStyleCollection();
        private readonly GridTree tree;
        private readonly ComboBox combo = new ComboBox();
        private int initCount;
        private string columnInfo = "";
        private bool editing;
        private bool edited;
        private bool comboArmed;
        private int comboRow, comboCol;
        private Point dragStart = Point.Empty;

        public C1FlexGrid()
        {
            View.Dock = DockStyle.Fill;
            View.AllowUserToAddRows = false;
            View.AllowUserToDeleteRows = false;
            View.AllowUserToResizeRows = false;
            View.RowHeadersWidth = 24;
            View.BackgroundColor = SystemColors.Window;
            View.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            View.CellBeginEdit += View_CellBeginEdit;
            View.CellValidating += View_CellValidating;
            View.CellValueChanged += View_CellValueChanged;
            View.CellEndEdit += View_CellEndEdit;
            View.CellPainting += View_CellPainting;
            View.ColumnStateChanged += (s, e) => ApplyExtendLastCol();
            View.CellMouseClick += View_CellMouseClick;
            View.ColumnWidthChanged += (s, e) => OnAfterResizeColumn(new RowColEventArgs(-1, e.Column.Index));
            View.Scroll += (s, e) => OnAfterScroll(new RangeEventArgs(null, new CellRange(this, TopRow, 0)));
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.MouseDown += (s, e) => dragStart = e.Button == MouseButtons.Left ? e.Location : Point.Empty;
            View.MouseMove += View_MouseMove;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Visible = false;
            combo.SelectedIndexChanged += Combo_SelectedIndexChanged;
            combo.Leave += (s, e) => CloseCombo();
            View.Controls.Add(combo);
            Controls.Add(View);
            rows = new RowCollection(this);
            tree = new GridTree(this);
            SelectionMode = SelectionModeEnum.Default;
        }

        #region Settings
        public AllowDraggingEnum AllowDragging { get; set; }

        public AllowSortingEnum AllowSorting { get; set; }

        public bool AutoClipboard { get; set; }

        public bool AutoGenerateColumns { get; set; }

        public AutoSearchEnum AutoSearch { get; set; }

        public BorderStyleEnum BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                View.BorderStyle = value == BorderStyleEnum.None ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyleEnum.FixedSingle ? System.Windows.Forms.BorderStyle.FixedSingle
                    : System.Windows.Forms.BorderStyle.Fixed3D;
            }
        }
        private BorderStyleEnum borderStyle = BorderStyleEnum.Fixed3D;

        public DragModeEnum DragMode { get; set; }

        /// <summary> The last visible column fills the rest of the width. </summary>
        public bool ExtendLastCol
        {
            get { return extendLastCol; }
            set
            {
                extendLastCol = value;
                ApplyExtendLastCol();
            }
        }
        private bool extendLastCol;

        public HighLightEnum HighLight { get; set; }

        public SelectionModeEnum SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                View.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                View.MultiSelect = value == SelectionModeEnum.ListBox || value == SelectionModeEnum.RowRange || value == SelectionModeEnum.CellRange;
            }
        }
        private SelectionModeEnum selectionMode;

        /// <summary> Shows the row headers, where the current row is marked. </summary>
        public bool ShowCursor
        {
            get { return View.RowHeadersVisible; }
            set { View.RowHeadersVisible = value; }
        }

        public bool ShowErrors { get; set; }

        public bool ShowSort { get; set; }

        /// <summary> The named styles in the form "Name{settings}Name{settings}", see CellStyle. </summary>
        public string StyleInfo
        {
            get { return styles.BuildString(); }
            set { styles.ParseString(value); }
        }

        /// <summary>
        /// The columns as "Name,Width[,Editable];Name,Width;...", in order; setting it makes the
        /// columns anew. The name is also the caption.
        /// </summary>
        public string ColumnInfo
        {
            get { return columnInfo; }
            set
            {
                columnInfo = value ?? "";
                View.Columns.Clear();
                cols.Clear();
                foreach (string entry in columnInfo.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Split(',');
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.Name = col.HeaderText = parts[0].Trim();
                    col.Width = parts.Length > 1 ? int.Parse(parts[1]) : 80;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    View.Columns.Add(col);
                    cols.Add(new Column(col) { AllowEditing = parts.Length > 2 && parts[2].Trim() == "Editable" });
                }
                if (View.Columns.Count > 0)
                    View.Columns[0].Frozen = true;
                ApplyExtendLastCol();
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                View.BackgroundColor = value;
            }
        }
        #endregion

        public RowCollection Rows
        {
            get { return rows; }
        }

        public ColumnCollection Cols
        {
            get { return cols; }
        }

        public CellStyleCollection Styles
        {
            get { return styles; }
        }

        public GridTree Tree
        {
            get { return tree; }
        }

        #region Events
        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler AfterCollapse;
        public event RowColEventHandler AfterResizeColumn;
        public event RangeEventHandler BeforeScroll;
        public event RangeEventHandler AfterScroll;
        public event DragEventHandler StartDrag;

        protected virtual void OnAfterResizeColumn(RowColEventArgs e)
        {
            if (AfterResizeColumn != null)
                AfterResizeColumn(this, e);
        }

        protected virtual void OnAfterScroll(RangeEventArgs e)
        {
            if (AfterScroll != null)
                AfterScroll(this, e);
        }
        #endregion

        #region Rows and cells
        /// <summary> First row in view, or -1 when no row is shown. </summary>
        public int TopRow
        {
            get
            {
                int first = View.FirstDisplayedScrollingRowIndex;
                if (first < 0)
                {
                    if (!IsHandleCreated)
                        for (int i = 0; i < View.Rows.Count; i++)
                            if (View.Rows[i].Visible)
                                return i + 1;
                    return -1;
                }
                return first + 1;
            }
        }

        /// <summary> Last row in view, hidden rows between included, or -1 when no row is shown. </summary>
        public int BottomRow
        {
            get
            {
                int top = TopRow;
                if (top < 0)
                    return -1;
                int shown = IsHandleCreated ? Math.Max(View.DisplayedRowCount(true), 1) : int.MaxValue;
                int last = top;
                for (int i = top - 1; i < View.Rows.Count && shown > 0; i++)
                    if (View.Rows[i].Visible)
                    {
                        last = i + 1;
                        shown--;
                    }
                return last;
            }
        }

        public CellRange GetCellRange(int row, int col)
        {
            return new CellRange(this, row, col);
        }

        internal CellStyle GetCellStyle(int row, int col)
        {
            CellStyle style;
            return rows[row].cellStyles.TryGetValue(col, out style) ? style : null;
        }

        internal void SetCellStyle(int row, int col, CellStyle style)
        {
            Row r = rows[row];
            CellStyle old = GetCellStyle(row, col);
            if (old != null)
                old.Changed -= r.cellStyleHandler(col);
            if (style == null)
                r.cellStyles.Remove(col);
            else
            {
                r.cellStyles[col] = style;
                style.Changed += r.cellStyleHandler(col);
            }
            if (r.gridRow != null)
                r.ApplyCellStyle(col);
        }

        public void RemoveItem(int index)
        {
            rows.RemoveRange(index, 1);
        }

        /// <summary> Rows lower than this show no text. </summary>
        internal int MinRowHeight
        {
            get { return Font.Height + 5; }
        }

        /// <summary> Sizes the row to its content, but not below the height its text needs. </summary>
        public void AutoSizeRow(int row)
        {
            if (row < 1 || row >= rows.Count)
                return;
            View.AutoResizeRow(row - 1, DataGridViewAutoSizeRowMode.AllCells);
            DataGridViewRow r = View.Rows[row - 1];
            if (r.Height < MinRowHeight)
                r.Height = MinRowHeight;
        }

        public void AutoSizeRows()
        {
            for (int i = 1; i < rows.Count; i++)
                AutoSizeRow(i);
        }
        #endregion

        #region Init
        /// <summary> Holds back the tree layout until the matching EndInit. </summary>
        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
                initCount--;
            UpdateRowVisibility();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            EndInit();
        }
        #endregion

        #region Tree
        /// <summary>
        /// A row shows when its own flag is set and no node above it is collapsed; a node whose own
        /// flag is off hides nothing below it, so rows kept by a filter show under a hidden group.
        /// </summary>
        internal void UpdateRowVisibility()
        {
            if (initCount > 0 || rows == null)
                return;
            int[] levels = new int[rows.Count];
            int depth = 0;
            int collapsedAt = -1;
            for (int i = 1; i < rows.Count; i++)
            {
                Row row = rows[i];
                if (row.IsNode)
                {
                    while (depth > 0 && levels[depth - 1] >= row.Node.Level)
                        depth--;
                    if (collapsedAt >= depth)
                        collapsedAt = -1;
                }
                bool hidden = collapsedAt >= 0;
                if (row.IsNode)
                {
                    levels[depth] = row.Node.Level;
                    if (collapsedAt < 0 && row.Node.Collapsed && row.Visible)
                        collapsedAt = depth;
                    depth++;
                }
                bool show = row.Visible && !hidden;
                if (row.gridRow.Visible != show)
                {
                    if (!show && View.CurrentCell != null && View.CurrentCell.RowIndex == row.gridRow.Index)
                        View.CurrentCell = null;
                    row.gridRow.Visible = show;
                }
            }
        }

        internal void InvalidateTreeColumn()
        {
            if (tree.Column < View.Columns.Count)
                View.InvalidateColumn(tree.Column);
        }

        /// <summary> Draws the node glyph of node rows in the tree column, indented by level. </summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != tree.Column)
                return;
            Row row = rows[e.RowIndex + 1];
            if (!row.IsNode)
                return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            e.Handled = true;
            // SimpleLeaf draws no glyph for nodes without children.
            if (tree.Style == TreeStyleFlags.SimpleLeaf && row.Node.Children == 0)
                return;
            Rectangle box = GlyphBounds(e.CellBounds, row);
            Image image = row.Node.Collapsed ? tree.NodeImageCollapsed : tree.NodeImageExpanded;
            if (image != null)
                e.Graphics.DrawImage(image, box.Location);
            else
            {
                e.Graphics.FillRectangle(Brushes.White, box);
                e.Graphics.DrawRectangle(Pens.Gray, box);
                int my = box.Top + box.Height / 2, mx = box.Left + box.Width / 2;
                e.Graphics.DrawLine(Pens.Black, box.Left + 2, my, box.Right - 2, my);
                if (row.Node.Collapsed)
                    e.Graphics.DrawLine(Pens.Black, mx, box.Top + 2, mx, box.Bottom - 2);
            }
        }

        private Rectangle GlyphBounds(Rectangle cell, Row row)
        {
            return new Rectangle(cell.Left + 4 + row.Node.Level * tree.Indent, cell.Top + (cell.Height - 9) / 2, 8, 8);
        }

        /// <summary> A click in the tree column of a node row expands or collapses it. </summary>
        private void View_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != tree.Column || e.Button != MouseButtons.Left)
                return;
            Row row = rows[e.RowIndex + 1];
            if (!row.IsNode)
                return;
            row.Node.Collapsed = !row.Node.Collapsed;
            if (AfterCollapse != null)
                AfterCollapse(this, new RowColEventArgs(row.Index, e.ColumnIndex));
        }
        #endregion

        #region Editing
        private bool CanEdit(int row, int col)
        {
            return rows[row].AllowEditing && cols[col].AllowEditing;
        }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            int row = e.RowIndex + 1;
            if (!CanEdit(row, e.ColumnIndex))
            {
                e.Cancel = true;
                return;
            }
            RowColEventArgs args = new RowColEventArgs(row, e.ColumnIndex);
            if (BeforeEdit != null)
                BeforeEdit(this, args);
            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }
            if (rows[row].ComboList.Length > 0)
            {
                e.Cancel = true;
                OpenCombo(row, e.ColumnIndex);
                return;
            }
            editing = true;
            edited = false;
        }

        /// <summary> Refuses text that does not fit the row's edit mask; the editor stays open. </summary>
        private void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!editing || e.RowIndex < 0)
                return;
            string mask = rows[e.RowIndex + 1].EditMask;
            if (mask.Length > 0 && !FitsMask(Convert.ToString(e.FormattedValue), mask))
                e.Cancel = true;
        }

        private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (editing)
                edited = true;
        }

        private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool raise = editing && edited;
            editing = edited = false;
            if (raise && AfterEdit != null)
                AfterEdit(this, new RowColEventArgs(e.RowIndex + 1, e.ColumnIndex));
        }

        /// <summary>
        /// True when the text fits the mask position by position: '0' a digit, '9' a digit or
        /// nothing, '#' a digit, sign or nothing, 'a' a letter or digit or nothing, 'A' a letter or
        /// digit, '&amp;' any character or nothing, 'L' a letter, '?' a letter or nothing; any other mask
        /// character stands for itself and may be left out at the end. A character that does not fit
        /// a position that may be empty is tried at the next one. Text longer than the mask does
        /// not fit.
        /// </summary>
        private static bool FitsMask(string text, string mask)
        {
            int t = 0;
            for (int m = 0; m < mask.Length; m++)
            {
                char mc = mask[m];
                if (t >= text.Length)
                {
                    if (mc == '0' || mc == 'A' || mc == 'L')
                        return false;
                    continue;
                }
                char c = text[t];
                bool ok;
                switch (mc)
                {
                    case '0': case '9': ok = char.IsDigit(c); break;
                    case '#': ok = char.IsDigit(c) || c == '+' || c == '-' || c == ' '; break;
                    case 'a': case 'A': ok = char.IsLetterOrDigit(c); break;
                    case 'L': case '?': ok = char.IsLetter(c); break;
                    case '&': ok = true; break;
                    default: ok = char.ToLowerInvariant(c) == char.ToLowerInvariant(mc); break;
                }
                if (ok)
                    t++;
                else if (mc != '9' && mc != '#' && mc != 'a' && mc != '?')
                    return false;
            }
            return t == text.Length;
        }

        private void OpenCombo(int row, int col)
        {
            comboArmed = false;
            comboRow = row;
            comboCol = col;
            combo.Items.Clear();
            foreach (string item in rows[row].ComboList.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                combo.Items.Add(item);
            combo.Bounds = View.GetCellDisplayRectangle(col, row - 1, false);
            combo.Visible = true;
            combo.Focus();
            comboArmed = true;
        }

        /// <summary> Choosing an entry writes it into the cell and raises AfterEdit. </summary>
        private void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!comboArmed || combo.SelectedIndex < 0)
                return;
            comboArmed = false;
            rows[comboRow][comboCol] = combo.SelectedItem.ToString();
            CloseCombo();
            if (AfterEdit != null)
                AfterEdit(this, new RowColEventArgs(comboRow, comboCol));
        }

        private void CloseCombo()
        {
            comboArmed = false;
            combo.Visible = false;
        }
        #endregion

        private void ApplyExtendLastCol()
        {
            if (extending)
                return;
            extending = true;
            try
            {
                ExtendLastColumn();
            }
            finally
            {
                extending = false;
            }
        }
        private bool extending;

        private void ExtendLastColumn()
        {
            for (int i = 0; i < View.Columns.Count; i++)
                View.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            if (!extendLastCol)
                return;
            for (int i = View.Columns.Count - 1; i >= 0; i--)
                if (View.Columns[i].Visible)
                {
                    View.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    break;
                }
        }

        /// <summary> Dragging selected rows with the mouse raises StartDrag, then drags what it put in the data. </summary>
        private void View_MouseMove(object sender, MouseEventArgs e)
        {
            if (AllowDragging != AllowDraggingEnum.Rows || DragMode != DragModeEnum.Automatic || dragStart == Point.Empty || e.Button != MouseButtons.Left)
                return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - dragStart.X) < drag.Width && Math.Abs(e.Y - dragStart.Y) < drag.Height)
                return;
            dragStart = Point.Empty;
            DataObject data = new DataObject();
            if (StartDrag != null)
                StartDrag(this, new DragEventArgs(data, 0, e.X, e.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None));
            if (data.GetFormats().Length > 0)
                View.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
        }
    }
}
