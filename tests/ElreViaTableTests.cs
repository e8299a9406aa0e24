using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using Xunit;

namespace Tests
{
    public class ElreViaTableTests : IDisposable
    {
        static readonly string[] Kinds = { "Apple", "Pear", "Plum" };
        readonly Form _form = new Form { Width = 800, Height = 400 };
        readonly TableView _table = new TableView { Dock = DockStyle.Fill };

        public ElreViaTableTests()
        {
            _table.Columns.Add(new TableColumnHeader { Text = "Name", Width = 80 });
            _table.Columns.Add(new TableColumnHeader { Text = "Amount", Width = 80,
                Renderer = new NumericTableCellRenderer("0.00", HorizontalAlignment.Left),
                Editor = new NumericTableCellEditor(0, 1000, 1, 2, false) });
            _table.Columns.Add(new TableColumnHeader { Text = "Kind", Width = 80,
                Renderer = new FixedChoiceTableCellRenderer(Kinds, HorizontalAlignment.Left),
                Editor = new FixedChoiceTableCellEditor(Kinds) });
            _table.Columns.Add(new TableColumnHeader { Text = "Done", Width = 60,
                Renderer = new ToggleTableCellRenderer(HorizontalAlignment.Center), Editor = new ToggleTableCellEditor() });
            AddRow("first", 12.5m, 0, true);
            AddRow("second", 7m, 2, false);
            _form.Controls.Add(_table);
            _form.Show();
        }

        public void Dispose()
        {
            _form.Close();
            _form.Dispose();
        }

        void AddRow(string name, decimal amount, int kind, bool done)
        {
            int row = _table.Cells.AddRow();
            object[] values = { name, amount, kind, done };
            for (int c = 0; c < values.Length; c++)
                _table.Cells[row, c] = new TableCell { Value = values[c] };
        }

        ListView List => (ListView)_table.Controls[0];

        T EditControl<T>() where T : Control =>
            (T)typeof(TableView).GetField("_editControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_table);

        void Click(int row, int column)
        {
            Rectangle bounds = _table.GetCellBounds(row, column);
            Call(List, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0));
        }

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>The cell drawn by the renderer, cut out of the list's coordinates.</summary>
        Bitmap Render(int row, int column, ITableCellRenderer renderer)
        {
            Rectangle bounds = _table.GetCellBounds(row, column);
            var bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.TranslateTransform(-bounds.X, -bounds.Y);
                renderer.Draw(g, _table, row, column);
            }
            return bitmap;
        }

        static bool SamePixels(Bitmap a, Bitmap b)
        {
            if (a.Size != b.Size)
                return false;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        [Fact]
        public void Renderers_DrawTheValueAsText()
        {
            // A formatted number and a chosen item draw like a string cell holding their text.
            var text = new StringTableCellRenderer(HorizontalAlignment.Left);
            _table.Cells[1, 0].Value = "7.00";
            Assert.True(SamePixels(Render(1, 0, text), Render(1, 1, _table.Columns[1].Renderer)));
            _table.Cells[1, 0].Value = "Plum";
            Assert.True(SamePixels(Render(1, 0, text), Render(1, 2, _table.Columns[2].Renderer)));
            Assert.False(SamePixels(Render(1, 0, text), Render(0, 0, text)));
        }

        [Fact]
        public void ToggleRenderer_DrawsCheckedAndUncheckedApart()
        {
            var renderer = new ToggleTableCellRenderer(HorizontalAlignment.Center);
            Bitmap on = Render(0, 3, renderer);
            Assert.False(SamePixels(on, Render(1, 3, renderer)));
            _table.Cells[1, 3].Value = true;
            Assert.True(SamePixels(on, Render(1, 3, renderer)));
        }

        [Fact]
        public void StringEditor_WritesTypedTextBack()
        {
            Assert.True(_table.BeginEdit(0, 0));
            EditControl<TextBox>().Text = "renamed";
            _table.EndEdit(false);
            Assert.Equal("renamed", _table.Cells[0, 0].Value);
            Assert.Null(EditControl<Control>());
        }

        [Fact]
        public void Edit_EndsWhenTheFocusGoesElsewhere()
        {
            var other = new TextBox();
            _form.Controls.Add(other);
            Assert.True(_table.BeginEdit(0, 0));
            EditControl<TextBox>().Text = "left";
            other.Focus();
            Application.DoEvents();
            Assert.Equal("left", _table.Cells[0, 0].Value);
            Assert.Null(EditControl<Control>());
            Assert.True(other.Focused);
        }

        [Fact]
        public void NumericEditor_WritesNumberAndRefusesNonNumber()
        {
            Assert.True(_table.BeginEdit(0, 1));
            EditControl<NumericUpDown>().Value = 42m;
            _table.EndEdit(false);
            Assert.Equal(42m, _table.Cells[0, 1].Value);

            Assert.True(_table.BeginEdit(0, 1));
            EditControl<NumericUpDown>().Text = "abc";
            _table.EndEdit(false);
            Assert.Equal(42m, _table.Cells[0, 1].Value);

            _table.Cells[1, 1].Value = "abc";
            Assert.False(_table.BeginEdit(1, 1));
            Assert.Null(EditControl<Control>());
        }

        [Fact]
        public void FixedChoiceEditor_WritesChosenIndex()
        {
            Assert.True(_table.BeginEdit(0, 2));
            var combo = EditControl<ComboBox>();
            Assert.Equal(ComboBoxStyle.DropDownList, combo.DropDownStyle);
            Assert.Equal(0, combo.SelectedIndex);
            combo.SelectedIndex = 2;
            _table.EndEdit(false);
            Assert.Equal(2, _table.Cells[0, 2].Value);
        }

        [Fact]
        public void EditableChoiceEditor_OffersSortedChoicesAndTakesAnyText()
        {
            _table.Cells[0, 0].Editor = new EditableChoiceTableCellEditor(new[] { "red", "green" }, true);
            Assert.True(_table.BeginEdit(0, 0));
            var combo = EditControl<ComboBox>();
            Assert.Equal(new object[] { "green", "red" }, combo.Items.Cast<object>().ToArray());
            combo.Text = "purple";
            _table.EndEdit(false);
            Assert.Equal("purple", _table.Cells[0, 0].Value);
        }

        [Fact]
        public void ToggleEditor_OneClickFlipsTheValue()
        {
            Click(1, 3);
            Assert.Equal(true, _table.Cells[1, 3].Value);
            Assert.Null(EditControl<Control>());
            Call(List, "OnKeyDown", new KeyEventArgs(Keys.Space));
            Assert.Equal(false, _table.Cells[1, 3].Value);
        }

        [Fact]
        public void FileDialogEditor_WritesTheChosenFileBack()
        {
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "elrevia-table-test")).FullName;
            _table.Cells[0, 0].Value = System.IO.Path.Combine(folder, "a.txt");
            _table.Cells[0, 0].Editor = new FileDialogTableCellEditor(new OpenFileDialog { CheckFileExists = false });
            Assert.True(_table.BeginEdit(0, 0));
            var control = EditControl<TextBoxWithButton>();
            string seen = null;
            int ticks = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // The dialog lists its folder on another thread first: answer once that is done.
                if (dialog == null || ++ticks < 4)
                    return;
                timer.Stop();
                var name = Descendants(dialog).OfType<ComboBox>().FirstOrDefault(c => c.Text == "a.txt");
                if (name == null)
                {
                    dialog.Close();
                    return;
                }
                seen = name.Text;
                name.Text = "picked.txt";
                Descendants(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
            control.Button.PerformClick();
            timer.Dispose();
            Assert.Equal("a.txt", seen);
            Assert.Equal(System.IO.Path.Combine(folder, "picked.txt"), control.TextBox.Text);
            _table.EndEdit(false);
            Assert.Equal(System.IO.Path.Combine(folder, "picked.txt"), _table.Cells[0, 0].Value);
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        [Fact]
        public void Selection_FollowsMouseAndKeys()
        {
            Click(1, 2);
            Assert.Equal(new[] { 1 }, _table.SelectedRows);
            Assert.Same(_table.Cells[1, 2], _table.FocusedCell);
            Assert.True(_table.Cells[1, 2].Focused && _table.Cells[1, 0].Selected && !_table.Cells[0, 0].Selected);
            Call(List, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Same(_table.Cells[1, 1], _table.FocusedCell);
            Call(List, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Call(List, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Same(_table.Cells[1, 0], _table.FocusedCell);
            Call(List, "OnKeyDown", new KeyEventArgs(Keys.F2));
            Assert.IsType<TextBox>(EditControl<Control>());
            _table.EndEdit(true);

            // SelectedIndexChanged sees the focus on the newly selected row.
            TableCell focusSeen = null;
            _table.SelectedIndexChanged += (s, e) => focusSeen = _table.FocusedCell;
            _table.SelectedRows = new[] { 0, 1 };
            Assert.Equal(new[] { 0, 1 }, _table.SelectedRows);
            Assert.True(_table.IsSelected(0, 3) && _table.IsFocused(0, 0));
            Assert.Same(_table.Cells[0, 0], focusSeen);
        }

        [Fact]
        public void PropertyChanges_RepaintCellAndColumn()
        {
            var invalidated = new List<Rectangle>();
            List.Invalidated += (s, e) => invalidated.Add(e.InvalidRect);
            _table.Cells[1, 2].BackColor = Color.Khaki;
            Assert.Contains(_table.GetCellBounds(1, 2), invalidated);

            invalidated.Clear();
            _table.Columns[0].Text = "Title";
            Assert.Equal("Title", List.Columns[0].Text);
            Assert.Contains(invalidated, r => r.Contains(_table.GetCellBounds(1, 0)));
        }

        [Fact]
        public void Matrix_KeepsCellsInPlaceWhenRowsOrColumnsChange()
        {
            TableCell a = _table.Cells[0, 1], b = _table.Cells[1, 2];
            _table.Cells.InsertRow(1);
            Assert.Same(a, _table.Cells[0, 1]);
            Assert.Same(b, _table.Cells[2, 2]);
            Assert.Null(_table.Cells[1, 2]);
            // An empty slot cannot be edited.
            Assert.False(_table.BeginEdit(1, 2));
            Assert.Equal(3, List.Items.Count);
            Assert.Equal(2, b.Row);

            _table.Columns.Insert(0, new TableColumnHeader { Text = "Note" });
            Assert.Equal(5, List.Columns.Count);
            Assert.Equal("Note", List.Columns[0].Text);
            Assert.Same(a, _table.Cells[0, 2]);
            Assert.Same(b, _table.Cells[2, 3]);
            Assert.Equal(3, b.Column);
            Assert.Null(_table.Cells[0, 0]);

            _table.Columns.RemoveAt(0);
            _table.Cells.RemoveRow(1);
            Assert.Equal(2, List.Items.Count);
            Assert.Equal(4, List.Columns.Count);
            Assert.Same(a, _table.Cells[0, 1]);
            Assert.Same(b, _table.Cells[1, 2]);

            // A cell goes with its row or column and no longer belongs to the view.
            TableCell name = _table.Cells[1, 0];
            _table.Columns.RemoveAt(0);
            Assert.Null(name.TableView);
            Assert.Equal(-1, name.Row);
            Assert.Same(b, _table.Cells[1, 1]);
        }

        [Fact]
        public void ClosingTheForm_ReleasesTheMessageFilter()
        {
            var filters = (System.Collections.IList)typeof(Application).GetField("message_filters", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Contains(_table, filters.Cast<object>());
            // Hidden and shown again, the view still filters Return and Escape.
            _form.Hide();
            _form.Show();
            Assert.Contains(_table, filters.Cast<object>());
            _form.Close();
            _form.Dispose();
            Assert.DoesNotContain(_table, filters.Cast<object>());
        }

        [Fact]
        public void Editing_CanBeVetoedOrCancelled()
        {
            TableView.BeforeCellEditHandler veto = (s, e) => e.CancelEdit = true;
            _table.BeforeCellEdit += veto;
            Assert.False(_table.BeginEdit(0, 0));
            _table.BeforeCellEdit -= veto;

            TableView.AfterCellEditHandler keep = (s, e) => e.CancelEdit = true;
            _table.AfterCellEdit += keep;
            Assert.True(_table.BeginEdit(0, 0));
            EditControl<TextBox>().Text = "vetoed";
            _table.EndEdit(false);
            Assert.Equal("first", _table.Cells[0, 0].Value);
            _table.AfterCellEdit -= keep;

            Assert.True(_table.BeginEdit(0, 0));
            EditControl<TextBox>().Text = "cancelled";
            _table.EndEdit(true);
            Assert.Equal("first", _table.Cells[0, 0].Value);

            _table.Columns[0].NoEdit = true;
            Assert.False(_table.BeginEdit(0, 0));
        }
    }
}
