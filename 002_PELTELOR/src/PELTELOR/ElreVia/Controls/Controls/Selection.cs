/*
 * Models a text selection as buffer offsets Start and End plus the line numbers StartLine and
 * EndLine, leaving the buffer-dependent operations abstract. RangeSelection implements a
 * contiguous selection: GetStart and GetEnd give per-line bounds, and GetText and SetText read and
 * replace the range. Its four CreateRectSelectionByMoving methods turn a one-line range into a
 * RectSelection that is grown or shrunk by one step in the direction the caret moves. Offsets are
 * first turned into columns within the line and then into virtual columns through the Buffer
 * before the rectangle is built.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
  public abstract class Selection : System.ICloneable
  {
    public Selection()
    { }

    /// <summary>
    /// Copies only Start and End; StartLine and EndLine stay at 0 until assigned.
    /// RangeSelection.Clone, by contrast, copies all four values.
    /// </summary>
    public Selection(Selection s)
    {
      _nStart = s.Start;
      _nEnd = s.End;
    }

    public Selection(int nStart, int nEnd)
    {
      _nStart = nStart;
      _nEnd = nEnd;
    }

    public int Start
    {
      get { return _nStart; }
      set { _nStart = value; }
    }

    public int End
    {
      get { return _nEnd; }
      set { _nEnd = value; }
    }

    /// <summary>
    /// Line numbers are not derived from the offsets here, so callers must keep them consistent
    /// with Start and End. GetStart, GetEnd and the rectangle methods all depend on that.
    /// </summary>
    public int StartLine
    {
      get { return _nStartLine; }
      set { _nStartLine = value; }
    }

    public int EndLine
    {
      get { return _nEndLine; }
      set { _nEndLine = value; }
    }

    public abstract int GetStart(Buffer buffer, int nLine);

    public abstract int GetEnd(Buffer buffer, int nLine);

    public abstract void GetText(Buffer buffer, PELTELOR.ElreVia.Utilities.LStringBuilder builder);

    public abstract int SetText(Buffer buffer, string stText, Operation operation);

    public abstract object Clone();

    public abstract RectSelection CreateRectSelectionByMovingLeft(Buffer buffer, int caret, out bool moveCaret);
    public abstract RectSelection CreateRectSelectionByMovingRight(Buffer buffer, int caret, out bool moveCaret);
    public abstract RectSelection CreateRectSelectionByMovingUp(Buffer buffer, int caret, out bool moveCaret);
    public abstract RectSelection CreateRectSelectionByMovingDown(Buffer buffer, int caret, out bool moveCaret);

    /// <summary>
    /// Inclusive at both ends: the result is true if this start or end falls within s, or if this
    /// range encloses s. Touching ranges count, so [5,10] and [10,15] overlap because 10 equals
    /// s.Start. Both ranges are assumed to have Start &lt;= End.
    /// </summary>
    public bool Overlaps(Selection s)
    {
      return _nStart >= s.Start && _nStart <= s.End || _nEnd >= s.Start && _nEnd <= s.End || _nStart <= s.Start && _nEnd >= s.End;
    }

    private int _nStart;
    private int _nEnd;
    private int _nStartLine;
    private int _nEndLine;
  }

  public class RangeSelection : Selection
  {
    public RangeSelection()
    { }

    public RangeSelection(Selection s)
    : base(s)
    { }

    public RangeSelection(int nStart, int nEnd)
    : base(nStart, nEnd)
    { }

    /// <summary>
    /// The first line of the selection begins at Start; any later line begins at its own line start
    /// offset.
    /// </summary>
    public override int GetStart(Buffer buffer, int nLine)
    {
      return (nLine == StartLine ? Start : buffer.GetLineStartOffset(nLine));
    }

    /// <summary>
    /// The last line ends at End; earlier lines end one offset before the value GetLineEndOffset
    /// returns.
    /// </summary>
    public override int GetEnd(Buffer buffer, int nLine)
    {
      return (nLine == EndLine ? End : buffer.GetLineEndOffset(nLine) - 1);
    }

    /// <summary>
    /// Takes End - Start characters beginning at Start, so Start must not exceed End.
    /// </summary>
    public override void GetText(Buffer buffer, PELTELOR.ElreVia.Utilities.LStringBuilder builder)
    {
      builder.Append(buffer.GetText(Start, End - Start));
    }

    /// <summary>
    /// Removes the range, inserts the new text at Start and returns the offset just after it, using
    /// the length Insert reports. For example, Start 10, End 15 and text "abc" with Insert
    /// returning 3 gives 13. Null or empty text only deletes and returns Start.
    /// </summary>
    public override int SetText(Buffer buffer, string stText, Operation operation)
    {
      buffer.Remove(Start, End - Start);
      if (stText != null && stText.Length > 0)
      {
        int nLen = buffer.Insert(Start, stText);
        return Start + nLen;
      }
      return Start;
    }

    /// <summary>
    /// Unlike the copy constructor, this also copies the line numbers.
    /// </summary>
    public override object Clone()
    {
      return new RangeSelection() { Start = this.Start, End = this.End, StartLine = this.StartLine, EndLine = this.EndLine };
    }

    /// <summary>
    /// With the caret at Start, the left edge moves one column left: line start 100, Start 104 and
    /// End 108 give columns 3 and 8 before virtual-column conversion, and null is returned unless
    /// the virtual start column is non-negative. With the caret at End, the right edge moves left,
    /// and null is returned if it would pass the left edge. A caret at neither end gives null, and
    /// moveCaret is always set to true.
    /// </summary>
    public override RectSelection CreateRectSelectionByMovingLeft(Buffer buffer, int caret, out bool moveCaret)
    {
      moveCaret = true;
      if (StartLine != EndLine) //not implemented as the selection rectangle is not in the same line as the caret
        return null;
      if (caret == Start)
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine) - 1;
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine);
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        if (nVirtColumnStart >= 0)
          return new RectSelection(buffer, StartLine, nVirtColumnStart, StartLine, nVirtColumnEnd);
      }
      else if (caret == End)
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine);
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine) - 1;
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        if (nVirtColumnEnd >= nVirtColumnStart)
          return new RectSelection(buffer, StartLine, nVirtColumnStart, StartLine, nVirtColumnEnd);
      }
      return null;
    }
    /// <summary>
    /// Mirrors moving left. With the caret at Start, the left edge moves one column right as long
    /// as it stays at or before the right edge. With the caret at End, the right edge moves one
    /// column right with no upper check here.
    /// </summary>
    public override RectSelection CreateRectSelectionByMovingRight(Buffer buffer, int caret, out bool moveCaret)
    {
      moveCaret = true;
      if (StartLine != EndLine)
        return null;
      if (caret == Start) //move start to right
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine) + 1;
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine);
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        if (nVirtColumnStart <= nVirtColumnEnd)
          return new RectSelection(buffer, StartLine, nVirtColumnStart, StartLine, nVirtColumnEnd);
      }
      else if (caret == End)
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine);
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine) + 1;
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        return new RectSelection(buffer, StartLine, nVirtColumnStart, StartLine, nVirtColumnEnd);
      }
      return null;
    }
    public override RectSelection CreateRectSelectionByMovingUp(Buffer buffer, int caret, out bool moveCaret)
    {
      moveCaret = true;
      if (StartLine != EndLine)
        return null;
      if (StartLine > 0)
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine);
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine);
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        return new RectSelection(buffer, StartLine - 1, nVirtColumnStart, StartLine, nVirtColumnEnd);
      }
      return null;
    }
    /// <summary>
    /// Uses the same columns, spanning the current line and the next one. Returns null when
    /// StartLine is the last line (LineCount - 1).
    /// </summary>
    public override RectSelection CreateRectSelectionByMovingDown(Buffer buffer, int caret, out bool moveCaret)
    {
      moveCaret = true;
      if (StartLine != EndLine)
        return null;
      if (StartLine < buffer.LineCount - 1)
      {
        int nColumnStart = Start - buffer.GetLineStartOffset(StartLine);
        int nColumnEnd = End - buffer.GetLineStartOffset(StartLine);
        int nVirtColumnStart = buffer.GetVirtualColumn(StartLine, nColumnStart);
        int nVirtColumnEnd = buffer.GetVirtualColumn(StartLine, nColumnEnd);
        return new RectSelection(buffer, StartLine, nVirtColumnStart, StartLine + 1, nVirtColumnEnd);
      }
      return null;
    }
  }
}
