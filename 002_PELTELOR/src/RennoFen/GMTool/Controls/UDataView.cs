using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{
    /// <summary>
    /// Read-only grid whose columns are added one by one before binding a table.
    /// </summary>
    public class UDataView : DataGridView
    {
        public UDataView()
        {
            AutoGenerateColumns = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = Color.White;
        }

        public void AddColumn(string header, string dataProperty, int index)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = dataProperty;
            col.HeaderText = header;
            col.DataPropertyName = dataProperty;
            Columns.Insert(System.Math.Min(index, Columns.Count), col);
        }

        public void Bind(DataTable dt)
        {
            DataSource = dt;
        }
    }
}
