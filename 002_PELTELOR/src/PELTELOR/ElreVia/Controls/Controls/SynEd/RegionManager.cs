/*
 * Tracks, for each line of a text buffer, how many "{region" blocks are open after that line,
 * matching markers case-insensitively. Validate rebuilds the whole per-line table and
 * GetOpenRegions(int) only reads it, so readers see old or zero values until Validate runs again
 * after an edit.
 */
using PELTELOR.ElreVia.Utilities;
using System;

namespace PELTELOR.ElreVia.Controls.Controls.SynEd
{
  public class RegionManager
  {
    #region ctor

    public RegionManager(Buffer buffer)
    {
      if ( buffer == null )
        throw new ArgumentException("buffer");

      _buffer = buffer;
    }

    #endregion ctor

    #region public methods

    public void Clear()
    {
      _lineToRegionCache.Clear();
    }



    /// <summary>
    /// Lines not in the table report 0, and so does every line when no marker was found.
    /// </summary>
    public int GetOpenRegions(int nLine)
    {
      int nResult = 0;
      _lineToRegionCache.TryGetValue(nLine, out nResult);
      return nResult;
    }


    public void Validate(int nLine)
    {
      this.Clear();
      var openRegions = 0;
      var lastLine = _buffer.LineCount - 1;
      //first make a rough check to see if validation is necessary
      var text = _buffer.GetText(0, _buffer.GetLineStartOffset(lastLine));
      // The per-line pass is skipped when no opening marker appears anywhere in the checked text.
      if ( string.IsNullOrEmpty(text) || !text.ToLower().Contains(_stRegionPragma) )
        return;

      for ( int ii = 0; ii < lastLine; ++ii )
      {
        var lineText = _buffer.GetLineText(ii);
        GetOpenRegions(lineText, ref openRegions);
        // Stores the running count after this line. For example, the lines "{region a", "x",
        // "{endregion" give 1, 1, 0.
        _lineToRegionCache[ii] = openRegions;
      }
    }

    /// <summary>
    /// The opening marker is tested first, so a line holding both markers counts as an opening.
    /// "{endregion" never matches "{region", because its brace is followed by "e".
    /// </summary>
    private void GetOpenRegions(string stLine, ref int nResult)
    {
      //we only use fast match, we do not account for
      //considered edge cases
      if ( stLine.ToLower().Contains(_stRegionPragma) )
      {
        ++nResult;
      }
      else if ( stLine.ToLower().Contains(_stEndRegionPragma) )
            {
        --nResult;
      }
    }

    #endregion public methods

    #region private members

    private Buffer _buffer;
    private LDictionary<int, int> _lineToRegionCache = new LDictionary<int, int>();
    private readonly string _stRegionPragma = "{region";
    private readonly string _stEndRegionPragma = "{endregion";
    #endregion private members


  }
}
