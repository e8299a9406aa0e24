using System.Collections;
using System.Windows.Forms;

namespace Vendor.DriveServiceTool.Controls
{
    /// <summary>
    /// A view that edits the entries of a dictionary, one row per key; DelegateDictionaryEditior
    /// hands it to a callback.
    /// </summary>
    public class DictionaryEditorView : UserControl
    {
        private IDictionary dictionary;
        private readonly DataGridView grid = new DataGridView();

        public DictionaryEditorView()
        {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.Columns.Add("Key", "Key");
            grid.Columns.Add("Value", "Value");
            grid.Columns[0].ReadOnly = true;
            grid.CellEndEdit += (s, e) => dictionary[grid.Rows[e.RowIndex].Cells[0].Value] = grid.Rows[e.RowIndex].Cells[1].Value;
            Controls.Add(grid);
        }

        /// <summary> The dictionary shown; edits of a value are written back to it. </summary>
        public IDictionary Dictionary
        {
            get { return dictionary; }
            set
            {
                dictionary = value;
                grid.Rows.Clear();
                if (value != null)
                    foreach (DictionaryEntry entry in value)
                        grid.Rows.Add(entry.Key, entry.Value);
            }
        }
    }
}
