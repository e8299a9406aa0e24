/*
 * Lays out a flat sequence of chunks onto pages, one page per PrintPage call, with line numbers in
 * a left margin. The chunk index, the next line number and whether a new source line has begun
 * live in fields, so each call resumes where the previous page stopped. Chunks outside the line
 * range are skipped, long rows wrap at the right edge, and a chunk that does not fit waits for the
 * next page.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using SysColor = System.Drawing.Color;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Manages printing.
	/// </summary>
	public class SynPrint
	{
		private SynPrintChunk[] _chunks;
		private Properties _properties;
		private int _nFromLine;
		private int _nToLine;
		private int _nLineNumber;
		private int _nChunk;
		/// <summary>
		/// True when the next drawn chunk begins a source line and needs a margin number; wrapped
		/// continuation rows get none.
		/// </summary>
		private bool _bPhysicalLineStarted;

		private static StringFormat SF_MARGIN;

		static SynPrint()
		{
			SF_MARGIN = new StringFormat(StringFormat.GenericTypographic);
			SF_MARGIN.Alignment = StringAlignment.Far;

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SynPrint"/> class.
		/// </summary>
		/// <param name="chunks">Chunks to be printed.</param>
		/// <param name="properties">Properties to be used in print.</param>
		/// <param name="nFromLine">First line to be printed.</param>
		/// <param name="nToLine">Last line to be printed.</param>
		public SynPrint(SynPrintChunk[] chunks, Properties properties, int nFromLine, int nToLine)
		{

			if(chunks == null)
			{
				throw new ArgumentNullException("chunks");
			}

			if(properties == null)
			{
				throw new ArgumentNullException("properties");
			}

			_chunks = chunks;
			_properties = properties;
			_nFromLine = nFromLine;
			_nToLine = nToLine;
			// _nLineNumber is pre-incremented when drawn, so the first number printed is
			// _nFromLine + 1.
			_nLineNumber = _nFromLine;
			_nChunk = 0;
			_bPhysicalLineStarted = true;
		}

		/// <summary>
		/// Prints one page with the specified graphics and print area.
		/// </summary>
		/// <param name="g">Graphics of the page.</param>
		/// <param name="pageRect">Print area of the page.</param>
		/// <param name="nConsumedHeight">Consumed height of the page.</param>
		/// <returns><c>true</c> if more pages shall be printed.</returns>
		public bool PrintPage(Graphics g, Rectangle pageRect, out int nConsumedHeight)
		{
			if (g == null)
			{
				throw new ArgumentNullException("g");
			}

			int nLineHight = 0;
			int nMarginWidth = 0;
			int nCharWidth = 0;
			int nTabWidth = 0;

			// Line height and average character width come from measuring one sample string, the
			// width by integer division by its length; tab width is that times TabSize.
			using (Font font = new Font(_properties.Font, _properties.ZoomedFontSize))
			{
				string stChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_";
				Size charWh = g.MeasureString(stChars, font).ToSize();
				nLineHight = charWh.Height + 1;
				nCharWidth = charWh.Width / stChars.Length;
				nTabWidth = nCharWidth * _properties.TabSize;
			}
			using (Font font = new Font(_properties.MarginFont, _properties.ZoomedMarginFontSize))
			{
				nMarginWidth = g.MeasureString("99999", font).ToSize().Width;
			}
			// The text area starts 100 units right of a margin sized to five digits, and numbers
			// are drawn right-aligned at pointLine's X.
			Rectangle textRect = new Rectangle(pageRect.X + nMarginWidth + 100,
				pageRect.Y, pageRect.Width - nMarginWidth - 100, pageRect.Height);
			Point pointLine = new Point(pageRect.X + nMarginWidth, pageRect.Y);
			Point pointText = textRect.Location;

			while (_nChunk < _chunks.Length)
			{
				SynPrintChunk theChunk = _chunks[_nChunk++];

				// Chunks before _nFromLine are consumed without drawing; the first chunk past
				// _nToLine ends printing with no further pages.
				if (theChunk.Line >= _nFromLine)
				{
					if (theChunk.Line > _nToLine)
					{
						nConsumedHeight = pointText.Y - textRect.Top;
						return false;
					}

					using (Font fontToken = new Font(_properties.Font, _properties.ZoomedFontSize,
											_properties.SyntaxStyles[theChunk.Id].FontStyle))
					{
						using (Brush bForeColor = new SolidBrush(
								   _properties.SyntaxStyles[theChunk.Id].ForegroundColor))
						{
							using (Brush bBackColor = new SolidBrush(
									   _properties.SyntaxStyles[theChunk.Id].BackgroundColor))
							{
								int nWidth = 0;
								// A line-break chunk only moves to the next row and marks a new
								// source line; its width stays 0.
								if (theChunk.Text == "\r" || theChunk.Text == "\n" || theChunk.Text == "\r\n")
								{
									pointText.X = textRect.X;
									pointText.Y += nLineHight;
									pointLine.Y += nLineHight;
									_bPhysicalLineStarted = true;
								}
								else
								{
									// Whitespace is measured with tab stops relative to the text
									// area's left edge; other text uses the token's styled font.
									if (theChunk.Id == Token.WHITESPACE)
									{
										nWidth = GetWhitespaceWidth(theChunk.Text,
											pointText.X - textRect.X, nCharWidth, nTabWidth);
									}
									else
									{
										nWidth = g.MeasureString(theChunk.Text, fontToken).ToSize().Width;
									}
									// A chunk passing the right edge wraps to a new row, which
									// gets no number.
									if (pointText.X + nWidth > textRect.Right)
									{
										pointText.X = textRect.X;
										pointText.Y += nLineHight;
										pointLine.Y += nLineHight;
									}
								}
								// If the row does not fit, the page ends. An ordinary chunk is
								// un-consumed so it is drawn at the top of the next page; a line
								// break stays consumed, and _bPhysicalLineStarted remains true so
								// the next page opens with a numbered line.
								if (pointText.Y + nLineHight > textRect.Bottom)
								{
									nConsumedHeight = pointText.Y - textRect.Top;
									if (theChunk.Text != "\r" && theChunk.Text != "\n" && theChunk.Text != "\r\n")
									{
										_nChunk--;
									}
									return true;
								}
								// Margin background and number are drawn once per source line, on
								// the row where its first chunk lands.
								if (_bPhysicalLineStarted)
								{
									using (Font fontMargin = new Font(_properties.MarginFont, _properties.ZoomedMarginFontSize))
									{
										using (Brush bMarginForeColor = new SolidBrush(
												   _properties.MarginForegroundColor))
										{
											using (Brush bMarginBackColor = new SolidBrush(
													   _properties.MarginBackgroundColor))
											{
												g.FillRectangle(bMarginBackColor, pageRect.X, pointLine.Y,
													nMarginWidth, nLineHight);
												g.DrawString((++_nLineNumber).ToString(), fontMargin,
													bMarginForeColor, pointLine, SF_MARGIN);
											}
										}
									}
									_bPhysicalLineStarted = false;
								}
								g.FillRectangle(bBackColor, pointText.X, pointText.Y, nWidth, nLineHight);
								g.DrawString(theChunk.Text, fontToken, bForeColor, pointText.X, pointText.Y);
								pointText.X += nWidth;
							}
						}
					}
				}
			}
			nConsumedHeight = pointText.Y - textRect.Top;
			return false;
		}

		/// <summary>
		/// Returns the advance of a whitespace run starting at x: a tab jumps to the next multiple
		/// of nTabWidth, any other character adds nCharWidth. Example with nCharWidth 8, nTabWidth
		/// 32, x 10 and tab then space: the tab reaches 32, the space 40, returning 30.
		/// </summary>
		private static int GetWhitespaceWidth(string stWhitespace, int x,
			int nCharWidth, int nTabWidth)
		{
			int xOld = x;
			foreach(char ch in stWhitespace)
			{
				if(ch == '\t')
				{
					x = (x / nTabWidth + 1) * nTabWidth;
				}
				else
				{
					x += nCharWidth;
				}
			}
			return x - xOld;
		}
	}
}
