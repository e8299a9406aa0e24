using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Represents a chunk of text that is printed with one token id and line.
	/// </summary>
	public class SynPrintChunk
	{
		/// <summary>
		/// Text of this chunk.
		/// </summary>
		public readonly string Text;
		/// <summary>
		/// Token id of this chunk.
		/// </summary>
		public readonly byte Id;
		/// <summary>
		/// Line of this chunk.
		/// </summary>
		public readonly int Line;
 
		/// <summary>
		/// Initializes a new instance of the <see cref="SynPrintChunk"/> class.
		/// </summary>
		/// <param name="stText">Text of this chunk.</param>
		/// <param name="id">Token id of this chunk.</param>
		/// <param name="nLine">Line of this chunk.</param>
		public SynPrintChunk(string stText, byte id, int nLine)
		{
			if(stText == null)
			{
				throw new ArgumentNullException("stText");
			}

			Text = stText;
			Id = id;
			this.Line = nLine;
		}
	}
}
