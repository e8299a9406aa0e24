using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Draws one cell of a <see cref="TableView"/> into its bounds (<see cref="TableView.GetCellBounds"/>).
	/// </summary>
	public interface ITableCellRenderer
	{
		void Draw(Graphics g, TableView tableView, int nRow, int nColumn);
	}
}
