/*
 * Event data for tree-table model changes that extends the base parent, child index and child with
 * an extra start and end index pair, both fixed at construction.
 */
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TreeTableModelEventArgs2 : TreeTableModelEventArgs
	{
		private int _iIndexStart;
		private int _iIndexEnd;

		public TreeTableModelEventArgs2(ITreeTableNode parent, int nChildIndex, ITreeTableNode child, int iIndexStart, int iIndexEnd)
			: base(parent, nChildIndex, child)
		{
			_iIndexStart = iIndexStart;
			_iIndexEnd = iIndexEnd;
		}
		
		public int IndexStart
		{
			get { return _iIndexStart; }
		}
		public int IndexEnd
		{
			get { return _iIndexEnd; }
		}
	}
}
