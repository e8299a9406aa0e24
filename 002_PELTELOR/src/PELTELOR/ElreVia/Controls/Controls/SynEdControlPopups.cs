/*
 * The pop-ups of SynEdControl: the completion list (IntelliSenseView), which the editor feeds with
 * its keys where the list's Windows hooks are not available, the quick-tip window that shows
 * QuickTipData at an offset, and printing of the text through SynPrint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public partial class SynEdControl
	{
		private IntelliSenseView _intelliSenseView;
		private QuickTipWindow _quickTip;
		private int _nQuickTipOffset = -1;

		#region IntelliSense

		/// <summary>Whether the completion list is open.</summary>
		[System.ComponentModel.Browsable(false)]
		public bool IntelliSenseVisible
		{
			get { return _intelliSenseView != null; }
		}

		/// <summary>The completion list while it is open, else null.</summary>
		[System.ComponentModel.Browsable(false)]
		public IntelliSenseView IntelliSenseView
		{
			get { return _intelliSenseView; }
		}

		/// <summary>
		/// Opens the completion list below the caret for the word that ends at the caret; the chosen
		/// item replaces that word.
		/// </summary>
		public void ShowIntelliSense(IntelliSenseItem[] items)
		{
			CloseIntelliSense();
			if (items == null || items.Length == 0)
				return;
			int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
			string stLine = _buffer.GetLineText(_nCaretLine);
			int nStart = _nCaret - nLineStart;
			while (nStart > 0 && IsWordChar(stLine[nStart - 1]))
				nStart--;
			_intellisensePosition = nLineStart + nStart;

			ScrollToCaret(false);
			Point ptCaret = OffsetToXY(_intellisensePosition) is Point pt ? pt : Point.Empty;
			Point ptBelow = new Point(_textArea.Left + ptCaret.X, _textArea.Top + ptCaret.Y + _textArea.LineHeight);
			Point ptAbove = new Point(ptBelow.X, _textArea.Top + ptCaret.Y);

			IntelliSenseView view = new IntelliSenseView();
			view.Initialize(this, items);
			view.Done += OnIntelliSenseDone;
			_intelliSenseView = view;
			view.Show(ptBelow, ptAbove, 0);
			view.SetSelection(IntelliSenseTypedText, false);
			_textArea.Focus();
		}

		/// <summary>Closes the completion list without choosing an item.</summary>
		public void CloseIntelliSense()
		{
			if (_intelliSenseView != null)
				_intelliSenseView.Close(true);
		}

		private string IntelliSenseTypedText
		{
			get
			{
				if (_intellisensePosition < 0 || _intellisensePosition > _nCaret)
					return string.Empty;
				return _buffer.GetText(_intellisensePosition, _nCaret - _intellisensePosition);
			}
		}

		private bool IsWordChar(char ch)
		{
			return char.IsLetterOrDigit(ch) || _buffer.TokenMarker.NoWordSep.IndexOf(ch) >= 0;
		}

		private void OnIntelliSenseDone(object sender, IntelliSenseEventArgs e)
		{
			IntelliSenseView view = (IntelliSenseView)sender;
			if (view != _intelliSenseView)
				return;
			_intelliSenseView = null;
			int nStart = _intellisensePosition;
			_intellisensePosition = -1;
			view.Done -= OnIntelliSenseDone;
			if (e.SelectedItem == null || nStart < 0 || nStart > _nCaret || !_buffer.Modifiable)
				return;
			string stText = e.SelectedItem.InsertionText ?? e.SelectedItem.MainText;
			SetSelection(new RangeSelection(nStart, _nCaret));
			if (_nCaret == nStart)
				SelectNone();
			SelectedText = stText;
			OnRegisterRecentIntellisenseComponent(new RegisterRecentIntellisenseComponentEventArgs(stText));
		}

		/// <summary>
		/// Gives a key to the open completion list when its keyboard hook is not installed (off
		/// Windows); true when the list used it.
		/// </summary>
		internal bool ForwardKeyToIntelliSense(Keys keyData)
		{
			return _intelliSenseView != null && _intelliSenseView.HandleForwardedKey(keyData);
		}

		/// <summary>A click in the editor closes the list when its mouse hook is not installed.</summary>
		internal void ForwardMouseDownToIntelliSense()
		{
			if (_intelliSenseView != null && !_intelliSenseView.HooksInstalled)
				CloseIntelliSense();
		}

		/// <summary>Filters the open list by the typed word, or closes it once the caret left the word.</summary>
		internal void UpdateIntelliSense()
		{
			if (_intelliSenseView == null || _buffer.TransactionInProgress)
				return;
			string stTyped = IntelliSenseTypedText;
			if (_nCaret < _intellisensePosition || _buffer.FindLineByOffset(_intellisensePosition) != _nCaretLine
				|| (stTyped.Length > 0 && !IsWordChar(stTyped[stTyped.Length - 1])))
				CloseIntelliSense();
			else
				_intelliSenseView.SetSelection(stTyped, false);
		}

		#endregion

		#region Quick tip

		/// <summary>Shows <paramref name="data"/> in a tip window below the text at <paramref name="nOffset"/>.</summary>
		public void ShowQuickTip(QuickTipData data, int nOffset)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (_quickTip == null || _quickTip.IsDisposed)
				_quickTip = new QuickTipWindow();
			_nQuickTipOffset = Math.Max(0, Math.Min(nOffset, _buffer.Length));
			Form form = FindForm();
			if (form != null && _quickTip.Owner != form)
				_quickTip.Owner = form;
			_quickTip.SetData(data);
			UpdateQuickTip(false);
		}

		[System.ComponentModel.Browsable(false)]
		public bool QuickTipVisible
		{
			get { return _quickTip != null && _nQuickTipOffset >= 0; }
		}

		/// <summary>
		/// Keeps the tip under its offset; a caret that moved before the offset or to another line
		/// closes it, and so does an offset scrolled out of view.
		/// </summary>
		internal void UpdateQuickTip(bool bCaretMoved)
		{
			if (_quickTip == null || _nQuickTipOffset < 0)
				return;
			if (_nQuickTipOffset > _buffer.Length || (bCaretMoved
				&& (_nCaret < _nQuickTipOffset || _buffer.FindLineByOffset(_nQuickTipOffset) != _nCaretLine)))
			{
				CloseQuickTip();
				return;
			}
			object pos = _bIsHandleExisting ? OffsetToXY(_nQuickTipOffset) : null;
			if (!(pos is Point))
			{
				CloseQuickTip();
				return;
			}
			Point pt = (Point)pos;
			_quickTip.Location = _textArea.PointToScreen(new Point(pt.X, pt.Y + _textArea.LineHeight));
			if (!_quickTip.Visible)
			{
				bool bFocused = _textArea.Focused;
				_quickTip.Show();
				// Mono may activate the tip despite ShowWithoutActivation; the editor keeps the keys.
				if (bFocused && !_textArea.Focused)
					_textArea.Focus();
			}
		}

		public void CloseQuickTip()
		{
			_nQuickTipOffset = -1;
			if (_quickTip != null)
			{
				_quickTip.Dispose();
				_quickTip = null;
			}
		}

		/// <summary>
		/// A borderless window that lays out and draws QuickTipData: the header lines one below the
		/// other, then the parameter lines as a table whose columns are as wide as their widest cell.
		/// </summary>
		private class QuickTipWindow : Form
		{
			private const int PADDING = 3;
			private const int CELL_SPACING = 8;
			private QuickTipData _data;

			public QuickTipWindow()
			{
				FormBorderStyle = FormBorderStyle.None;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.Manual;
				BackColor = SystemColors.Info;
				Font = SystemFonts.DefaultFont;
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
			}

			protected override bool ShowWithoutActivation
			{
				get { return true; }
			}

			public QuickTipData Data
			{
				get { return _data; }
			}

			/// <summary>Measures every line and cell, fills their layout fields and sizes the window.</summary>
			public void SetData(QuickTipData data)
			{
				_data = data;
				int y = PADDING;
				int nWidth = 0;
				using (Graphics g = CreateGraphics())
				{
					foreach (QuickTipHeaderLine line in data.HeaderLines)
					{
						Size size = Measure(g, line.Text, line.FontStyle);
						line.X = PADDING;
						line.Y = y;
						line.Width = size.Width;
						line.Height = size.Height;
						y += size.Height;
						nWidth = Math.Max(nWidth, size.Width);
					}
					LList<int> columns = new LList<int>();
					foreach (QuickTipParameterLine line in data.ParameterLines)
					{
						int i = 0;
						foreach (QuickTipParameterCell cell in line.ParameterCells)
						{
							Size size = Measure(g, cell.Text, cell.FontStyle);
							cell.Width = size.Width;
							cell.Height = size.Height;
							if (i == columns.Count)
								columns.Add(0);
							columns[i] = Math.Max(columns[i], size.Width);
							i++;
						}
					}
					foreach (QuickTipParameterLine line in data.ParameterLines)
					{
						int x = PADDING, i = 0, nHeight = 0;
						foreach (QuickTipParameterCell cell in line.ParameterCells)
						{
							cell.X = x;
							cell.Y = y;
							x += columns[i++] + CELL_SPACING;
							nHeight = Math.Max(nHeight, cell.Height);
						}
						nWidth = Math.Max(nWidth, x - CELL_SPACING - PADDING);
						y += nHeight;
					}
				}
				ClientSize = new Size(nWidth + 2 * PADDING, y + PADDING);
				Invalidate();
			}

			private Size Measure(Graphics g, string stText, FontStyle style)
			{
				using (Font font = new Font(Font, style))
					return TextRenderer.MeasureText(g, stText, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				e.Graphics.FillRectangle(SystemBrushes.Info, ClientRectangle);
				e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, Width - 1, Height - 1);
				if (_data == null)
					return;
				foreach (QuickTipHeaderLine line in _data.HeaderLines)
					Draw(e.Graphics, line.Text, line.FontStyle, line.LayoutRectangle);
				foreach (QuickTipParameterLine line in _data.ParameterLines)
					foreach (QuickTipParameterCell cell in line.ParameterCells)
						Draw(e.Graphics, cell.Text, cell.FontStyle, cell.LayoutRectangle);
			}

			private void Draw(Graphics g, string stText, FontStyle style, Rectangle rect)
			{
				using (Font font = new Font(Font, style))
					TextRenderer.DrawText(g, stText, font, rect, SystemColors.InfoText, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
			}
		}

		#endregion

		#region Printing

		/// <summary>
		/// The tokens of the lines as print chunks; every line after the first starts with a line
		/// break chunk. Tabs print as whitespace.
		/// </summary>
		public SynPrintChunk[] CreatePrintChunks(int nFromLine, int nToLine)
		{
			LList<SynPrintChunk> chunks = new LList<SynPrintChunk>();
			DefaultTokenHandler handler = new DefaultTokenHandler();
			for (int nLine = nFromLine; nLine <= nToLine; nLine++)
			{
				if (nLine != nFromLine)
					chunks.Add(new SynPrintChunk("\n", Token.NULL, nLine));
				string stLine = _buffer.GetLineText(nLine);
				handler.Init();
				_buffer.MarkTokens(nLine, handler, null);
				for (Token token = handler.Tokens; token != null; token = token.Next)
				{
					if (token.Id == Token.END || token.Length == 0)
						continue;
					byte id = token.Id == Token.TAB ? Token.WHITESPACE : token.Id;
					chunks.Add(new SynPrintChunk(stLine.Substring(token.Offset, token.Length), id, nLine));
				}
			}
			return chunks.ToArray();
		}

		#endregion
	}
}
