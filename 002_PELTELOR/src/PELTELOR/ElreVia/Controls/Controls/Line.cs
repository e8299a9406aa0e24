namespace PELTELOR.ElreVia.Controls.Controls
{
	public class Line
	{
		/// <summary>The offset in the corresponding buffer to the beginning of this line.</summary>
		public int LineStart {
			get;
		}

		/// <summary>The length of the text of this line</summary>
		public int LineLength {
			get;
		}

		/// <summary>The offset of RectStart relative to LineStart.</summary>
		public int RectStart {
			get;
		}

		/// <summary>The offset of RectEnd relative to the LineStart</summary>
		public int RectEnd {
			get;
		}

		/// <summary>Extra whitespace calculated from a tab expansion (containing half tabs), that will be added as whitespace at the beginning of a line</summary>
		public int StartWhitespace {
			get;
		}

		/// <summary>Extra whitespace that will be added at the end of the line containing the rectangular text.</summary>
		public int EndWhitespace {
			get;
			set;
		}

		public Line(int nLineStart, int nLineLength, int nRectStart, int nRectEnd, int nStartWhitespace)
		{
			LineStart = nLineStart;
			LineLength = nLineLength;
			RectStart = nRectStart;
			RectEnd = nRectEnd;
			StartWhitespace = nStartWhitespace;
		}
	}
}
