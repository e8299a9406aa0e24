using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Edits one cell of a <see cref="TableView"/>: BeginEdit gives the control the view lays over
	/// the cell (null when the cell cannot be edited) and may set bEditComplete when the edit is
	/// done at once; AcceptEdit reads the new value out of that control and throws when it is not
	/// valid. OneClickEdit tells whether a single click starts the edit.
	/// </summary>
	public interface ITableCellEditor
	{
		Control BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete);

		object AcceptEdit(TableView tableView, int nRow, int nColumn, Control control);

		bool OneClickEdit { get; }
	}
}
