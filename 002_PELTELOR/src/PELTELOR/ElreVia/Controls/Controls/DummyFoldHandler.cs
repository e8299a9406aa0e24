/*
 * Reports fold level zero for every line, so nothing ever folds.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class DummyFoldHandler : IFoldHandler
	{
		public int GetFoldLevel(Buffer buffer, int nLine)
		{
			return 0;
		}
	}
}
