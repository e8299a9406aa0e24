using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A data structure describing QuickTip content.
	/// </summary>
	public class QuickTipData
	{
		LList<QuickTipHeaderLine> _headerLines = new LList<QuickTipHeaderLine>();
		LList<QuickTipParameterLine> _parameterLines = new LList<QuickTipParameterLine>();

		/// <summary>
		/// Add a header line.
		/// </summary>
		/// <param name="headerLine"></param>
		public void AddHeaderLine(QuickTipHeaderLine headerLine)
		{
			if (headerLine == null)
				throw new ArgumentNullException("headerLine");
			_headerLines.Add(headerLine);
		}

		/// <summary>
		/// Returns the number of QuickTipHeaderLine objects added to this data structure.
		/// </summary>
		public int HeaderLineCount
		{
			get
			{
				return _headerLines.Count;
			}
		}

		/// <summary>
		/// Returns a QuickTipHeaderLine object.
		/// </summary>
		public QuickTipHeaderLine GetHeaderLine(int index)
		{
			return _headerLines[index];
		}

		/// <summary>
		/// Returns all QuickTipHeaderLine objects.
		/// </summary>
		internal IEnumerable<QuickTipHeaderLine> HeaderLines
		{
			get
			{
				return _headerLines;
			}
		}

		/// <summary>
		/// Add a parameter line.
		/// </summary>
		/// <param name="parameterLine"></param>
		public void AddParameterLine(QuickTipParameterLine parameterLine)
		{
			if (parameterLine == null)
				throw new ArgumentNullException("parameterLine");
			_parameterLines.Add(parameterLine);
		}

		/// <summary>
		/// Returns the number of QuickTipParameterLine objects added to this data structure.
		/// </summary>
		public int ParameterLineCount
		{
			get
			{
				return _parameterLines.Count;
			}
		}

		/// <summary>
		/// Returns a QuickTipParameterLine object.
		/// </summary>
		public QuickTipParameterLine GetParameterLine(int index)
		{
			return _parameterLines[index];
		}

		/// <summary>
		/// Returns all QuickTipParameterLine objects.
		/// </summary>
		internal IEnumerable<QuickTipParameterLine> ParameterLines
		{
			get
			{
				return _parameterLines;
			}
		}

		/// <summary>
		/// Check for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as QuickTipData;
			if (other == null)
				return false;
			if (_headerLines.Count != other._headerLines.Count)
				return false;
			for (int i = 0; i < _headerLines.Count; i++)
			{
				if (!_headerLines[i].Equals(other._headerLines[i]))
					return false;
			}
			if (_parameterLines.Count != other._parameterLines.Count)
				return false;
			for (int i = 0; i < _parameterLines.Count; i++)
			{
				if (!_parameterLines[i].Equals(other._parameterLines[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Usually used by HashSet and Dictionary.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = this.GetType().GetHashCode();
			foreach(var item in _headerLines)
			{
				hashCode ^= item.GetHashCode();
			}
			foreach(var item in _parameterLines)
			{
				hashCode ^= item.GetHashCode();
			}
			return hashCode;
		}
	} // class QuickTipData

	/// <summary>
	/// Represents a header line in a QuickTip.
	/// </summary>
	public class QuickTipHeaderLine
	{
		/// <summary>
		/// Initializes a header line.
		/// </summary>
		/// <param name="text">A text to be displayed in a QuickTip window header.</param>
		/// <param name="fontStyle">Defines font style used to display this line.</param>
		public QuickTipHeaderLine(string text, FontStyle fontStyle)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			this.Text = text;
			this.FontStyle = fontStyle;
		}

		/// <summary>
		/// Returns a text to be displayed in a QuickTip window header.
		/// </summary>
		public string Text
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns the font style used to display a Text.
		/// </summary>
		public FontStyle FontStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Horizontal coordinate of a header line text within a QuickTip header area.
		/// </summary>
		internal int X
		{
			get;
			set;
		}

		/// <summary>
		/// Vertical coordinate of a header line text within a QuickTip header area.
		/// </summary>
		internal int Y
		{
			get;
			set;
		}

		/// <summary>
		/// Width of a header line text within a QuickTip header area.
		/// </summary>
		internal int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Height of a header line text within a QuickTip header area.
		/// </summary>
		internal int Height
		{
			get;
			set;
		}

		internal Rectangle LayoutRectangle
		{
			get
			{
				return new Rectangle(X, Y, Width, Height);
			}
		}

		/// <summary>
		/// Check for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as QuickTipHeaderLine;
			if (other == null)
				return false;
			if (this.Text != other.Text)
				return false;
			if (this.FontStyle != other.FontStyle)
				return false;
			return true;
		}

		/// <summary>
		/// Usually used by HashSet and Dictionary.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Text.GetHashCode() ^ this.FontStyle.GetHashCode();
		}
	} // class QuickTipHeaderLine

	/// <summary>
	/// Represents a parameter line in a QuickTip.
	/// </summary>
	public class QuickTipParameterLine
	{
		LList<QuickTipParameterCell> _parameterCells = new LList<QuickTipParameterCell>();

		/// <summary>
		/// Add a parameter cell.
		/// </summary>
		/// <param name="parameterCell"></param>
		public void AddParameterCell(QuickTipParameterCell parameterCell)
		{
			if (parameterCell == null)
				throw new ArgumentNullException("parameterCell");
			_parameterCells.Add(parameterCell);
		}

		/// <summary>
		/// Returns the number of QuickTipParameterCell objects added to this data structure.
		/// </summary>
		public int ParameterCellCount
		{
			get
			{
				return _parameterCells.Count;
			}
		}

		/// <summary>
		/// Returns a QuickTipParameterCell object.
		/// </summary>
		public QuickTipParameterCell GetParameterCell(int index)
		{
			return _parameterCells[index];
		}

		/// <summary>
		/// Returns all QuickTipParameterCell objects.
		/// </summary>
		internal IEnumerable<QuickTipParameterCell> ParameterCells
		{
			get
			{
				return _parameterCells;
			}
		}

		/// <summary>
		/// Check for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as QuickTipParameterLine;
			if (other == null)
				return false;
			if (_parameterCells.Count != other._parameterCells.Count)
				return false;
			for (int i = 0; i < _parameterCells.Count; i++)
			{
				if (!_parameterCells[i].Equals(other._parameterCells[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Usually used by HashSet and Dictionary.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = this.GetType().GetHashCode();
			foreach (var item in _parameterCells)
			{
				hashCode ^= item.GetHashCode();
			}
			return hashCode;
		}
	} // class QuickTipParameterLine

	/// <summary>
	/// Represents a parameter cell in a parameter line in a QuickTip.
	/// </summary>
	public class QuickTipParameterCell
	{
		/// <summary>
		/// Initializes a parameter cell.
		/// </summary>
		/// <param name="text">A text to be displayed in a QuickTip</param>
		/// <param name="fontStyle">Defines font style used to display this parameter cell.</param>
		public QuickTipParameterCell(string text, FontStyle fontStyle)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			this.Text = text;
			this.FontStyle = fontStyle;
		}

		/// <summary>
		/// Returns a text to be displayed in a parameter cell.
		/// </summary>
		public string Text
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns the font style used to display a parameter cell..
		/// </summary>
		public FontStyle FontStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Horizontal coordinate of a parameter cell within a QuickTip body area.
		/// </summary>
		internal int X
		{
			get;
			set;
		}

		/// <summary>
		/// Vertical coordinate of a parameter cell within a QuickTip body area.
		/// </summary>
		internal int Y
		{
			get;
			set;
		}

		/// <summary>
		/// Width of a parameter cell within a QuickTip body area.
		/// </summary>
		internal int Width
		{
			get;
			set;
		}

		/// <summary>
		/// Height of a parameter cell within a QuickTip body area.
		/// </summary>
		internal int Height
		{
			get;
			set;
		}

		internal Rectangle LayoutRectangle
		{
			get
			{
				return new Rectangle(X, Y, Width, Height);
			}
		}

		/// <summary>
		/// Check for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as QuickTipParameterCell;
			if (other == null)
				return false;
			if (this.Text != other.Text)
				return false;
			if (this.FontStyle != other.FontStyle)
				return false;
			return true;
		}

		/// <summary>
		/// Usually used by HashSet and Dictionary.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Text.GetHashCode() ^ this.FontStyle.GetHashCode();
		}
	} // class QuickTipParameterCell
} //namespace PELTELOR.ElreVia.Controls
