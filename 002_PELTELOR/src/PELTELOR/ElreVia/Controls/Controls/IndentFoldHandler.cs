/*
 * Uses a line's leading whitespace width as its fold level, raised to at least the previous line's
 * open region count times the tab width.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class IndentFoldHandler : IFoldHandler
	{
		public int GetFoldLevel(Buffer buffer, int nLine)
		{
			string s = buffer.GetLineText(nLine);
			int indent = 0;
			int tab = buffer.Properties.TabSize;
			bool foundText = false;
			int prevOpenRegions = buffer.GetOpenRegions(nLine - 1);
			for(int i=0; i<s.Length; i++)
			{
				switch (s[i])
				{
				case '\t':
					// Tabs jump to the next stop: width 4 turns indent 2 into 4.
					indent += tab - indent % tab;
					break;
				case ' ':
					indent++;
					break;
				default:
					foundText = true;
					break;
				}
				if (foundText)
					break;
			}
			int prevLevel;
			if (nLine == 0)
				prevLevel = 0;
			else
				prevLevel = buffer.GetFoldLevel(nLine - 1);

			// Whitespace-only lines keep the previous level in these cases.
			if (!foundText && prevOpenRegions == 0 && (prevLevel == 0 || prevLevel % tab != 0))
				return prevLevel;

			if (prevOpenRegions * tab > indent)
				indent = prevOpenRegions * tab;

			return indent;
		}
	}
}
