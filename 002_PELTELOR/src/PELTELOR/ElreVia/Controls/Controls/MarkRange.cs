/*
 * Keeps a character range in a buffer and shifts or resizes it as text is inserted or removed, so
 * the mark stays on the same text. It holds the brush used to draw it, which is light coral unless
 * changed.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Markierungsbereich, der zur dynamischen Markierung von Syntax - Fehlern dient
	/// </summary>
	public class MarkRange
	{
		Buffer			_buffer;
		int				_nOffset;
		int				_nLength;
		Brush			_brush = Brushes.LightCoral;

		internal MarkRange(Buffer buffer, int nOffset, int nLength)
		{
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}
			if (nOffset < 0)
			{
				throw new ArgumentOutOfRangeException("nOffset");
			}
			if (nLength < 0)
			{
				throw new ArgumentOutOfRangeException("nLength");
			}

			_buffer = buffer;
			_nOffset = nOffset;
			_nLength = nLength;
		}

		internal void ContentInserted(int nOffset, int nLength)
		{
			// Inserting before the start shifts the range, and inserting at the start or inside it
			// makes it longer; at or after the end nothing changes. For range 10 length 5: 3 chars
			// inserted at 5 move it to 13, inserted at 12 give length 8, inserted at 15 leave it
			// unchanged.
			if (nOffset < _nOffset)
			{
				_nOffset += nLength;
			}
			else if (nOffset < _nOffset + _nLength)
			{
				_nLength += nLength;
			}
		}

		internal void ContentRemoved(int nOffset, int nLength)
		{
			int nNewOffset = _nOffset;
			int nNewLength = _nLength;
			
			// When the removal starts at or before the range start, the offset moves back by the
			// removed part before the range, and the length loses the overlap. For range 10 length
			// 5, 4 chars removed at 8 give offset 8 and length 3.
			if (_nOffset >= nOffset)
			{
				nNewOffset -= Math.Min(nLength, _nOffset - nOffset);
				nNewLength += Math.Min(0, _nOffset - nOffset - nLength);
			}
			else
			{
				nNewOffset = _nOffset;
				// When the removal starts inside or after the range, the length loses the removed
				// part that lies before the range end. Removing 2 at 12 leaves length 3.
				nNewLength -= Math.Min(nLength, Math.Max(0, _nOffset - nOffset + _nLength));
			}
			nNewLength = Math.Max(0, nNewLength);
			_nOffset = nNewOffset;
			_nLength = nNewLength;
		}

        /// <summary>
        /// Buffer, in dem markiert wird
        /// </summary>
        public Buffer Buffer
        {
            get { return _buffer; }
        }
        /// <summary>
        /// Offset des Bereich - Beginns
        /// </summary>
		public int Offset
		{
			get { return _nOffset; }
		}

        /// <summary>
        /// Länge des Bereichs
        /// </summary>
        public int Length
        {
            get { return _nLength; }
        }

        /// <summary>
        /// Brush beim Zeichnen des Bereichs
        /// </summary>
        public Brush Brush
        {
            get { return _brush; }
            set { _brush = value; }
        }
	}
}
