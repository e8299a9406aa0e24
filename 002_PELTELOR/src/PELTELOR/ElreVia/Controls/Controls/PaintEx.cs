using System;
using System.Drawing;


namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// This class is the base class for all extensions in the text area
	/// </summary>
	public abstract class TextAreaExtension
	{
		/// <summary>
		/// Paints the given line (must be in the visible line
		/// range of <see cref="TextArea.FirstVisibleLine"/>
		/// to <see cref="TextArea.LastVisibleLine"/>)
		/// </summary>
		public virtual void PaintValidLine(Graphics g, 
			int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
		{
		}

		/// <summary>
		/// Paints the invalid line at the specified virtual line
		/// </summary>
		public virtual void PaintInvalidLine(Graphics g, int nScreenLine, int y)
		{
		}
		/// <summary>
		/// Gets the tooltip text for the given location
		/// (or null if there is no tooltip at the location)
		/// </summary>
		public virtual string GetToolTipText(int x, int y)
		{
			return null;
		}
		/// <summary>
		/// Called when the text area properties (<see cref="TextAreaProperties"/>
		/// object) or associated colors changed.
		/// </summary>
		public virtual void PropertiesChanged()
		{
			// Do Nothing by Default
		}
	}

	/// <summary>
	/// This class colorizes the background of the highlighted line and of collapsed folds
	/// </summary>
	public class LineBackground : TextAreaExtension, IDisposable
	{
		private bool _bDisposed = false;
		private bool _bCollapsedFold;
		private System.Drawing.Color _backgroundColor;
		private TextArea _textArea;
		private SynEdControl _control;
		private Brush _lineHighlightBrush, _backgroundBrush;

		/// <summary>
		/// Creates a new LineBackground instance
		/// </summary>
		public LineBackground(TextArea textArea)
		{
			_textArea = textArea;
			_control = _textArea.Owner;
			UpdateCachedGraphicObjects();
		}

		/// <summary>
		/// Paints the background of the specified line (must be in the visible line
		/// range, see <see cref="TextArea.FirstVisibleLine"/>
		/// and <see cref="TextArea.LastVisibleLine"/>)
		/// </summary>
		public override void PaintValidLine(Graphics g, int nScreenLine, int nPhysicalLine, int nStart,
			int nEnd, int y)
		{
			Buffer buf = _control.Buffer;

			_bCollapsedFold = nPhysicalLine < buf.LineCount - 1 && buf.IsFoldStart(nPhysicalLine) && !_control.FoldVisibilityManager.IsLineVisible(nPhysicalLine + 1);

			int nCaret = _control.CaretPosition;
			bool bLineHighlight = _control.Properties.LineHighlight
				&& nCaret >= nStart && nCaret < nEnd
				&& _control.Selection.Length == 0
				&& _control.ContainsFocus;

			Brush brush;
			if (bLineHighlight)
			{
				_backgroundColor = _control.Properties.LineHighlightColor;
				brush = _lineHighlightBrush;
			}
			else if (_bCollapsedFold)
			{
				_backgroundColor = _control.Properties.FoldLineStyle.BackgroundColor;
				brush = _control.Properties.FoldLineStyle.BackgroundBrush;
			}
			else
			{
				_backgroundColor = _control.Properties.SyntaxStyles[(int)Token.NULL].BackgroundColor;
				brush = _backgroundBrush;
			}
			if(bLineHighlight || _bCollapsedFold)
				g.FillRectangle(brush, 0, y, _textArea.Width, _textArea.LineHeight);
		}

		/// <summary>
		/// Implementation of <see cref="TextAreaExtension.PropertiesChanged"/>
		/// </summary>
		public override void PropertiesChanged()
		{
			UpdateCachedGraphicObjects();
		}

		public bool CollapsedFold
		{
			get { return _bCollapsedFold; }
		}

		public System.Drawing.Color BackgroundColor
		{
			get { return _backgroundColor; }
		}

		private void UpdateCachedGraphicObjects()
		{
			if (_lineHighlightBrush != null)
			{
				_lineHighlightBrush.Dispose(); _lineHighlightBrush = null;
			}
			if (_backgroundBrush != null)
			{
				_backgroundBrush.Dispose(); _backgroundBrush = null;
			}

			_lineHighlightBrush = new SolidBrush(_control.Properties.LineHighlightColor);
			_backgroundBrush = new SolidBrush(_control.Properties.SyntaxStyles[(int)Token.NULL].BackgroundColor);
		}

		#region IDisposable Member

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		~LineBackground()
		{			
			Dispose(false);
		}

		protected virtual void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{				
				if (_lineHighlightBrush != null)
				{
					_lineHighlightBrush.Dispose(); _lineHighlightBrush = null;
				}
				if (_backgroundBrush != null)
				{
					_backgroundBrush.Dispose(); _backgroundBrush = null;
				}
			}
			_bDisposed = true;
		}
		#endregion
	}
	/// <summary>
	/// This class paints the selection in the text area
	/// </summary>
	public class PaintSelection : TextAreaExtension, IDisposable
	{
		private bool _bDisposed = false;
		private TextArea _textArea;
		private SynEdControl _control;
		private Brush _selectionBrush, _inactiveSelectionBrush;

		/// <summary>
		/// Creates a new PaintSelection instance
		/// </summary>
		public PaintSelection(TextArea textArea)
		{
			_textArea = textArea;
			_control = _textArea.Owner;			
			_selectionBrush = new SolidBrush(_control.Properties.SelectionColor);
			_inactiveSelectionBrush = new SolidBrush(_control.Properties.InactiveSelectionColor);
		}

		/// <summary>
		/// Paints the background of the specified line (must be in the visible line
		/// range, see <see cref="TextArea.FirstVisibleLine"/>
		/// and <see cref="TextArea.LastVisibleLine"/>)
		/// </summary>
		public override void PaintValidLine(Graphics g, int nScreenLine,int nPhysicalLine, int nStart,
			int nEnd, int y)
		{
			if (_control.Selection.Length == 0) return; // nix slektiert => nix zu malen

			for (int i = _control.Selection.Length - 1; i >= 0; --i)			
				Paint(g, nScreenLine, nPhysicalLine, nStart, nEnd, y, _control.Selection[i]);
		}

		/// <summary>
		/// Implementation of <see cref="TextAreaExtension.PropertiesChanged"/>
		/// </summary>
		public override void PropertiesChanged()
		{
			if (_selectionBrush != null)
			{
				_selectionBrush.Dispose(); _selectionBrush = null;
			}
			if (_inactiveSelectionBrush != null)
			{
				_inactiveSelectionBrush.Dispose(); _inactiveSelectionBrush = null;
			}

			_selectionBrush = new SolidBrush(_control.Properties.SelectionColor);
			_inactiveSelectionBrush = new SolidBrush(_control.Properties.InactiveSelectionColor);
		}

		private void Paint(Graphics g, int nScreenLine, int nPhysicalLine, int nStart,
			int nEnd, int y, PELTELOR.ElreVia.Controls.Controls.Selection s)
		{
			if (nEnd <= s.Start || nStart > s.End) return; // no selection in this line

			int nStartScreenLine = _control.FindScreenLineByOffset(s.Start);
			int nEndScreenLine = _control.FindScreenLineByOffset(s.End);

			Buffer buf = _control.Buffer;			
			int nOffStart = buf.GetLineStartOffset(nPhysicalLine);

			int x1, x2;
			if (s is PELTELOR.ElreVia.Controls.Controls.RectSelection)
			{
				nStart -= nOffStart; nEnd -= nOffStart;

				PELTELOR.ElreVia.Controls.Controls.RectSelection rs =
					(PELTELOR.ElreVia.Controls.Controls.RectSelection)s;
				int nStartCol = rs.GetStartColumn(buf);
				int nEndCol = rs.GetEndColumn(buf);
				int nMaxLen = buf.GetLineLength(nPhysicalLine);

				int dummy;
				int nOff = buf.FindOffsetByVirtualColumn(nPhysicalLine, nStartCol, out dummy);
				if (nOff == -1)
				{
					x1 = (nStartCol - dummy) * _control.CharWidth;
					nOff = nMaxLen;
				}
				else
				{
					x1 = 0;
				}

				int nOffEnd = buf.FindOffsetByVirtualColumn(nPhysicalLine, nEndCol, out dummy);
				if (nOffEnd == -1)
				{
					x2 = (nEndCol - dummy) * _control.CharWidth;
					nOffEnd = nMaxLen;
				}
				else
				{
					x2 = 0;
				}

				if (nEnd <= nOff || nStart > nOffEnd) return; // no selection to be painted

				x1 = nOff < nStart ? 0 : x1 + ((Point)_control.OffsetToXY(nPhysicalLine, nOff)).X;
				x2 = nOffEnd > nEnd ? _textArea.Width : x2 + ((Point)_control.OffsetToXY(nPhysicalLine, nOffEnd)).X;
			}
			else
			{
                if (nStartScreenLine == nEndScreenLine && nStartScreenLine != -1)
				{
					x1 = ((Point)_control.OffsetToXY(nPhysicalLine, s.Start - nOffStart)).X;
					x2 = ((Point)_control.OffsetToXY(nPhysicalLine, s.End - nOffStart)).X;
				}
				else if (nScreenLine == nStartScreenLine)
				{
					x1 = ((Point)_control.OffsetToXY(nPhysicalLine, s.Start - nOffStart)).X;
					x2 = _textArea.Width;
				}
				else if (nScreenLine == nEndScreenLine)
				{
					x1 = ((Point)_control.OffsetToXY(nPhysicalLine, 0)).X;
					x2 = ((Point)_control.OffsetToXY(nPhysicalLine, s.End - nOffStart)).X;
				}
				else
				{
					x1 = ((Point)_control.OffsetToXY(nPhysicalLine, 0)).X;
					x2 = _textArea.Width;
				}
			}
			if (x1 < 0) x1 = 0;
			if (x2 < 0) x2 = 0;
			if (s is PELTELOR.ElreVia.Controls.Controls.RectSelection && x1 == x2) ++x2;
			g.FillRectangle(_control.ContainsFocus ?
				_selectionBrush : _inactiveSelectionBrush, x1, y, x2 - x1, _textArea.LineHeight);
		}

		#region IDisposable Member

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		~PaintSelection()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{
				if (_selectionBrush != null)
				{
					_selectionBrush.Dispose(); _selectionBrush = null;
				}
				if (_inactiveSelectionBrush != null)
				{
					_inactiveSelectionBrush.Dispose(); _inactiveSelectionBrush = null;
				}
			}
			_bDisposed = true;
		}
		#endregion
	}
	/// <summary>
	/// This class paints the wrap guide in the text area
	/// </summary>
	public class WrapGuide : TextAreaExtension, IDisposable
	{
		private bool _bDisposed = false;
		private TextArea _textArea;
		private SynEdControl _control;
		private System.Drawing.Pen _wrapGuidePen;

		/// <summary>
		/// Creates a new WrapGuide instance
		/// </summary>
		public WrapGuide(TextArea textArea)
		{
			_textArea = textArea;
			_control = _textArea.Owner;			
			_wrapGuidePen = new Pen(_control.Properties.WrapGuideColor);
		}

		/// <summary> Implementation of <see cref="TextAreaExtension.PaintValidLine"/> </summary>
		public override void PaintValidLine(Graphics g, int nScreenLine, int nPhysicalLine, int nStart,
			int nEnd, int y)
		{
			PaintInvalidLine(g, nScreenLine, y);
		}
		/// <summary> Implementation of <see cref="TextAreaExtension.PaintInvalidLine"/> </summary>
		public override void PaintInvalidLine(Graphics g, int nScreenLine, int y)
		{
			if (!_control.WrapToWidth && _control.WrapMargin != 0 && _control.Properties.WrapGuide)
			{
				int x = _control.HorizontalOffset + _control.WrapMargin;
				g.DrawLine(_wrapGuidePen, x, y, x, y + _textArea.LineHeight);
			}
		}

		/// <summary> Implementation of <see cref="TextAreaExtension.GetToolTipText"/> </summary>
		public override string GetToolTipText(int x, int y)
		{
			if (!_control.WrapToWidth && _control.WrapMargin != 0 && _control.Properties.WrapGuide)
			{
				int nMarginX = _control.HorizontalOffset + _control.WrapMargin;
				if (Math.Abs(x - nMarginX) < 5)
				{
					return _control.Properties.MaxLineLength.ToString();
				}
			}
			return null;
		}
		/// <summary> Implementation of <see cref="TextAreaExtension.PropertiesChanged"/> </summary>
		public override void PropertiesChanged()
		{
			if (_wrapGuidePen != null)
			{
				_wrapGuidePen.Dispose(); _wrapGuidePen = null;
			}
			_wrapGuidePen = new Pen(_control.Properties.WrapGuideColor);
		}

		#region IDisposable Member
		///<summary> Implementation of IDisposable </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		///<summary> Destructor of the class </summary>
		~WrapGuide()
		{
			Dispose(false);
		}
		///<summary> Dispose graphic objects if not yet disposed </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{
				if (_wrapGuidePen != null)
				{
					_wrapGuidePen.Dispose(); _wrapGuidePen = null;
				}
			}
			_bDisposed = true;
		}
		#endregion
	}
	/// <summary>
	/// Used for painting whitespace markers if property is set.
	/// </summary>
	public class WhitespaceExtension : TextAreaExtension, IDisposable
	{
		private TextArea _textArea;
		private SynEdControl _control;
		private bool _disposed;

		private Brush _brush;
		private Font _font;
		private StringFormat _stringFormat;

		/// <summary>
		/// Creates a new WhitespaceExtension instance
		/// </summary>
		public WhitespaceExtension(TextArea textArea)
		{
			_textArea = textArea;
			_control = _textArea.Owner;
			_brush = new SolidBrush(_control.Properties.MarginFocusBorderColor);
			_font = new Font(System.Drawing.FontFamily.GenericMonospace, _control.Properties.ZoomedFontSize);
			_stringFormat = new StringFormat();
			_stringFormat.Alignment = StringAlignment.Center;
			_stringFormat.LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Called when the text area properties (<see cref="TextAreaProperties"/>
		/// object) or associated colors changed.
		/// </summary>
		public override void PropertiesChanged()
		{
			if (_brush != null) { _brush.Dispose(); _brush = null; }
			if (_font != null) { _font.Dispose(); _font = null; }

			_brush = new SolidBrush(_control.Properties.MarginFocusBorderColor);
			_font = new Font(System.Drawing.FontFamily.GenericMonospace, _control.Properties.ZoomedFontSize);
		}

		/// <summary>
		/// Paints the given line (must be in the visible line
		/// range of <see cref="TextArea.FirstVisibleLine"/>
		/// to <see cref="TextArea.LastVisibleLine"/>)
		/// </summary>
		public override void PaintValidLine(Graphics g,
			int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
		{
			if (!_control.Properties.ViewWhitespace) return;
			string text = _control.Buffer.GetLineText(nPhysicalLine);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\t' || c == ' ')
				{
					var pointBegin = _control.OffsetToXY(nPhysicalLine, i);
					var pointEnd = _control.OffsetToXY(nPhysicalLine, i+1);
                    if (!(pointBegin is Point) || !(pointEnd is Point))
                        continue;
					int begin_x = ((Point)pointBegin).X;
					int begin_y = ((Point)pointBegin).Y;
					int end_x = ((Point)pointEnd).X;
					int end_y = ((Point)pointEnd).Y;
					var whitespaceGlyph = text[i] == '\t' ? "→" : "•";
					g.DrawString(
						whitespaceGlyph,
						_font,
						_brush,
						new RectangleF(begin_x, begin_y, end_x - begin_x, _textArea.LineHeight),
						_stringFormat);
				}
			}
		}
		/// <summary> Implementation of IDisposable</summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		///<summary> Destructor of the class </summary>
		~WhitespaceExtension()
		{
			Dispose(false);
		}

		///<summary> Dispose graphic objects if not yet disposed </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!_disposed)
			{
				if (_brush != null)
				{
					_brush.Dispose(); _brush = null;
				}
				if (_font != null)
				{
					_font.Dispose(); _font = null;
				}
				if (_stringFormat != null)
				{
					_stringFormat.Dispose(); _stringFormat = null;
				}
			}
			_disposed = true;
		}
	}
}
