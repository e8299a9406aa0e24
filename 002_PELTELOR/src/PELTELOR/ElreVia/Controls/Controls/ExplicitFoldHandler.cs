/*
 * Derives each line's fold level from the previous line's level, shifted by runs of three
 * consecutive braces on that previous line.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ExplicitFoldHandler : IFoldHandler
	{
		public int GetFoldLevel(Buffer buffer, int nLine)
		{
			if (nLine == 0) return 0;
			int fl = buffer.GetFoldLevel(nLine - 1);
			string s = buffer.GetLineText(nLine - 1);
			int no = 0, nc = 0;
			for(int i=0; i<s.Length; i++)
			{
				switch (s[i])
				{
				case '{':
					no++;
					nc = 0;
					if (no == 3)
					{
						fl += buffer.Properties.TabSize;
						no = 0;
					}
					break;
				case '}':
					no = 0;
					nc++;
					if (nc == 3)
					{
						// Lowering is skipped below one tab width, so the level never goes
						// negative.
						if (fl >= buffer.Properties.TabSize) fl -= buffer.Properties.TabSize;
						nc = 0;
					}
					break;
				default:
					no = 0;
					nc = 0;
					break;
				}
			}
			return fl;
		}
	}
}
