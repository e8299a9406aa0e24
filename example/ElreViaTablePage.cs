using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

namespace Example
{
    /// <summary>The ElreVia TableView: a few rows with each renderer and editor, and buttons that change it.</summary>
    static class ElreViaTablePage
    {
        static readonly string[] Kinds = { "Apple", "Pear", "Plum" };
        static readonly string[] Colors = { "red", "green", "yellow" };

        public static TabPage Create()
        {
            var page = new TabPage("ElreVia table");
            var table = new TableView { Location = new Point(10, 10), Size = new Size(760, 300), GridLines = true, Name = "table" };
            var log = new Label { Location = new Point(10, 320), Size = new Size(760, 40), Name = "log" };
            table.Columns.Add(new TableColumnHeader { Text = "Name", Width = 110 });
            table.Columns.Add(new TableColumnHeader { Text = "Amount", Width = 90, TextAlign = HorizontalAlignment.Right,
                Renderer = new NumericTableCellRenderer("0.00", HorizontalAlignment.Right),
                Editor = new NumericTableCellEditor(0, 1000, 1, 2, false) });
            table.Columns.Add(new TableColumnHeader { Text = "Kind", Width = 90,
                Renderer = new FixedChoiceTableCellRenderer(Kinds, HorizontalAlignment.Left),
                Editor = new FixedChoiceTableCellEditor(Kinds) });
            table.Columns.Add(new TableColumnHeader { Text = "Colour", Width = 90, Editor = new EditableChoiceTableCellEditor(Colors, true) });
            table.Columns.Add(new TableColumnHeader { Text = "Done", Width = 60,
                Renderer = new ToggleTableCellRenderer(HorizontalAlignment.Center), Editor = new ToggleTableCellEditor() });
            table.Columns.Add(new TableColumnHeader { Text = "File", Width = 200,
                Editor = new FileDialogTableCellEditor(new OpenFileDialog { CheckFileExists = false }) });
            AddRow(table, "first", 12.5m, 0, "red", true, "/tmp/a.txt");
            AddRow(table, "second", 7m, 2, "green", false, "/tmp/b.txt");
            AddRow(table, "third", 99.99m, 1, "blue", true, "");

            table.CellValueChanged += (s, e) => log.Text = "Changed row " + e.Cell.Row + ", column " + e.Cell.Column + ": " + e.Cell.Value;
            table.SelectedIndexChanged += (s, e) => log.Text = "Selected rows: " + string.Join(",", table.SelectedRows)
                + (table.FocusedCell != null ? "  focus: " + table.FocusedCell.Row + "," + table.FocusedCell.Column : "");

            int next = 4;
            var buttons = new FlowLayoutPanel { Location = new Point(10, 370), Size = new Size(760, 70) };
            buttons.Controls.Add(Button("Add row", () => AddRow(table, "row " + next++, next, 0, "red", false, "")));
            buttons.Controls.Add(Button("Remove row", () =>
            {
                int[] rows = table.SelectedRows;
                table.Cells.RemoveRow(rows.Length > 0 ? rows[0] : table.Cells.RowCount - 1);
            }));
            buttons.Controls.Add(Button("Insert column", () =>
            {
                table.Columns.Insert(1, new TableColumnHeader { Text = "Note", Width = 80 });
                for (int r = 0; r < table.Cells.RowCount; r++)
                    table.Cells[r, 1] = new TableCell { Value = "note " + r };
            }));
            buttons.Controls.Add(Button("Remove column", () => { if (table.Columns.Count > 0) table.Columns.RemoveAt(table.Columns.Count - 1); }));
            buttons.Controls.Add(Button("Colour cell", () =>
            {
                TableCell cell = table.FocusedCell ?? table.Cells[0, 0];
                if (cell != null) cell.BackColor = cell.BackColor == Color.Khaki ? SystemColors.Window : Color.Khaki;
            }));
            buttons.Controls.Add(Button("Rename header", () => table.Columns[0].Text = table.Columns[0].Text == "Name" ? "Title" : "Name"));
            buttons.Controls.Add(Button("Select row 2", () => table.SelectRow(1)));
            page.Controls.AddRange(new Control[] { table, log, buttons });
            return page;
        }

        static void AddRow(TableView table, string name, decimal amount, int kind, string colour, bool done, string file)
        {
            string[] names = { "Name", "Amount", "Kind", "Colour", "Done", "File" };
            object[] values = { name, amount, kind, colour, done, file };
            int row = table.Cells.AddRow();
            for (int c = 0; c < table.Columns.Count; c++)
            {
                int i = System.Array.IndexOf(names, table.Columns[c].Text);
                table.Cells[row, c] = new TableCell { Value = i >= 0 ? values[i] : "" };
            }
        }

        static Button Button(string text, System.Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            return button;
        }
    }
}
