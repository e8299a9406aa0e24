/*
 * Base for typed cell data that reports its kind and sorts through CompareTo.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	public abstract class GenericCellTreeTableViewCellData
        : System.IComparable
	{
		public abstract GenericCellDataType Type { get; }

        public abstract int CompareTo(object obj);

	}
}
