/*
 * Paints a full-width background band behind each editor line as the text area draws it. Covered
 * lines get light coral, collapsed fold headers get the fold style, and other lines keep the
 * normal background. Each paint call records whether the line is a collapsed fold header and which
 * colour applies, and the CollapsedFold and BackgroundColor properties expose these until the next
 * line is painted. Two solid brushes are cached, rebuilt on construction and on property changes,
 * and released by Dispose or the finalizer.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Text area extension class for painting the background of the lines that are covered.
	/// </summary>
	public class CodeCoverage : TextAreaExtension, IDisposable
	{
		/// <summary>Indicates whether this instance was already disposed.</summary>
		private bool _bDisposed;
		/// <summary>Indicates that the current line belongs to a collapsed fold start.</summary>
		private bool _bCollapsedFold;
		/// <summary>Background color of the current line.</summary>
		private Color _backgroundColor;
		/// <summary>The text area object of the painted control.</summary>
		private TextArea _textArea;
		/// <summary>The painted control.</summary>
		private SynEdControl _control;
		/// <summary>Brush for filling the background of covered lines.</summary>
		private Brush	_lineHighlightBrush;
		/// <summary>Brush for filling the background of the text area.</summary>
		private Brush	_backgroundBrush;
		//----------------------------------------------------------------------------------------------------
		#region Initialization

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="textArea">The text area to paint the code coverage.</param>
		public CodeCoverage(TextArea textArea)
		{
			_textArea = textArea;
			// The owner supplies the buffer, fold manager, covered lines and styles that painting
			// reads, so it must be set before the brushes are built.
			_control = _textArea.Owner;
			UpdateCachedGraphicObjects();
		}

		#endregion

		//----------------------------------------------------------------------------------------------------
		#region Define TextAreaExtension Veriables and Methods

		/// <summary>
		/// Paints the background of the current line if the line is covered.
		/// </summary>
		/// <param name="g">The graphical device object to paint.</param>
		/// <param name="nScreenLine">The screen line to paint.</param>
		/// <param name="nPhysicalLine">The physical line to paint.</param>
		/// <param name="nStart">The start position of the visible part of the line.</param>
		/// <param name="nEnd">The end position of the visible part of the line.</param>
		/// <param name="y">The y coordinate of the current line.</param>
		public override void PaintValidLine(Graphics g, int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
		{
			Buffer buffer = _control.Buffer;
			_bCollapsedFold = (nPhysicalLine < buffer.LineCount - 1) &&
								buffer.IsFoldStart(nPhysicalLine) && !_control.FoldVisibilityManager.IsLineVisible(nPhysicalLine + 1);

			bool bCoveredLine = _control.CoveredLines.Contains(nPhysicalLine);
			Brush actBrush;
			// Coverage wins: a covered line that is also a collapsed fold header is shaded light
			// coral, while _bCollapsedFold still reports true.
			if (bCoveredLine)
			{
				_backgroundColor = Color.LightCoral;
				actBrush = _lineHighlightBrush;
			}
			else if (_bCollapsedFold)
			{
				_backgroundColor = _control.Properties.FoldLineStyle.BackgroundColor;
				actBrush = _control.Properties.FoldLineStyle.BackgroundBrush;
			}
			else
			{
				// The style at index Token.NULL gives the plain background colour, which is the
				// colour of the cached background brush.
				_backgroundColor = _control.Properties.SyntaxStyles[(int)Token.NULL].BackgroundColor;
				actBrush = _backgroundBrush;
			}
			// Plain lines are not filled, so the text area's own background shows; only their
			// colour is recorded.
			if (bCoveredLine || _bCollapsedFold)
			{
				// The band spans the full text area width and one line height from y.
				g.FillRectangle(actBrush, 0, y, _textArea.Width, _textArea.LineHeight);
			}
		}

		/// <summary>
		/// Called when a property of the text area is changed.
		/// </summary>
		public override void PropertiesChanged()
		{
			UpdateCachedGraphicObjects();
		}

		/// <summary>
		/// Gets true if the current line belongs to a collapsed fold start.
		/// </summary>
		public Boolean CollapsedFold
		{
			get
			{
				// Holds the value for the line painted most recently.
				return _bCollapsedFold;
			}
		}

		/// <summary>
		/// Gets the background color of the current line.
		/// </summary>
		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
		}

		/// <summary>
		/// Discards the cached graphic objects and creates new ones.
		/// </summary>
		private void UpdateCachedGraphicObjects()
		{
			// Old brushes are disposed before being replaced, so repeated property changes do not
			// pile up GDI objects.
			if (_lineHighlightBrush != null)
			{
				_lineHighlightBrush.Dispose();
				_lineHighlightBrush = null;
			}
			if (_backgroundBrush != null)
			{
				_backgroundBrush.Dispose();
				_backgroundBrush = null;
			}
			_lineHighlightBrush = new SolidBrush(Color.LightCoral);
			// The colour is read at rebuild time, so a style change reaches this brush only after
			// PropertiesChanged.
			_backgroundBrush = new SolidBrush(_control.Properties.SyntaxStyles[(int)Token.NULL].BackgroundColor);
		}
		#endregion

		#region IDisposable interface implementation

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalizer of this class.
		/// </summary>
		~CodeCoverage()
		{
			Dispose(false);
		}

		/// <summary>
		/// Method that this class can be too used without IDisposable. This method should not be used by user,
		/// but it is only for necessary administrative purpose. Please use <c>Dispose()</c> method for disposing
		/// the class.
		/// </summary>
		/// <param name="bDisposing">Must be <c>true</c> if explicit from <c>Dispose()</c> method,
		/// <c>false</c> if from the finalizer.</param>
		protected virtual void Dispose (bool bDisposing)
		{
			// The flag makes repeated calls harmless.
			if (!_bDisposed)
			{
				if (_lineHighlightBrush != null)
				{
					_lineHighlightBrush.Dispose();
					_lineHighlightBrush = null;
				}
				if (_backgroundBrush != null)
				{
					_backgroundBrush.Dispose();
					_backgroundBrush = null;
				}
			}
			_bDisposed = true;
		}
		#endregion
	}
}
