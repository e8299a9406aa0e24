/*
 * Holds the editor control's settings. Each setter validates its value, stores it only when it
 * differs from the current one, and then asks the owning SynEdControl to react, but only if a
 * control is attached and its window handle exists. The instance also owns 256 SyntaxStyle
 * objects, indexed by token value, plus a separate fold-line style. These styles cache GDI font
 * handles built from Font and ZoomedFontSize, so changing the font, its size or the zoom factor
 * deletes those handles, and each style rebuilds its handle on next use. Disposing the instance
 * disposes every owned style.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
  public class Properties : System.IDisposable
  {
    #region Construction and destruction

    /// <summary>
    /// Back-reference to the control that uses these settings. While it is null, the zoomed sizes
    /// equal the unzoomed ones, and setters store values without notifying anything.
    /// </summary>
    internal SynEdControl SynEdControl
    {
      get { return _synEdControl; }
      set { _synEdControl = value; }
    }

    /// <summary>
    /// Field initializers run before this body, so the 256 default styles already pick up the
    /// default foreground and background colors (black on white), while the fold-line style gets
    /// its own bold colors. Every array slot is filled, which InvalidateFontHandles and Dispose
    /// rely on because they call into each element.
    /// </summary>
    public Properties()
    {
      _foldLineStyle = new SyntaxStyle(this, System.Drawing.Color.FromArgb(0, 153, 153), System.Drawing.Color.FromArgb(238, 238, 238), System.Drawing.FontStyle.Bold);
      _syntaxStyles = new SyntaxStyle[256];
      for (int i = 0; i < _syntaxStyles.Length; ++i)
        _syntaxStyles[i] = new SyntaxStyle(this, _foregroundColor, _backgroundColor, System.Drawing.FontStyle.Regular);
    }

    #endregion

    #region General properties

    /// <summary>
    /// The value must be at least 1, otherwise ArgumentOutOfRangeException is thrown. Assigning the
    /// current value fires no notification, and every setter below follows the same
    /// check-then-notify pattern.
    /// </summary>
    public int TabSize
    {
      get { return _nTabSize; }
      set
      {
        if (value < 1)
          throw new System.ArgumentOutOfRangeException();
        if (value != _nTabSize)
        {
          _nTabSize = value;
          this.FirePropertyChanged(Property.TabSize);
        }
      }
    }

    /// <summary>
    /// Validated like TabSize, with the same lower bound of 1 and the same default of 4.
    /// </summary>
    public int IndentSize
    {
      get { return _nIndentSize; }
      set
      {
        if (value < 1)
          throw new System.ArgumentOutOfRangeException();
        if (value != _nIndentSize)
        {
          _nIndentSize = value;
          this.FirePropertyChanged(Property.IndentSize);
        }
      }
    }

    public bool NoTabs
    {
      get { return _bNoTabs; }
      set
      {
        if (value != _bNoTabs)
        {
          _bNoTabs = value;
          this.FirePropertyChanged(Property.NoTabs);
        }
      }
    }

    /// <summary>
    /// Rejects values below 1; the field default is 100.
    /// </summary>
    public int UndoCount
    {
      get { return _nUndoCount; }
      set
      {
        if (value < 1)
          throw new System.ArgumentOutOfRangeException();
        if (value != _nUndoCount)
        {
          _nUndoCount = value;
          this.FirePropertyChanged(Property.UndoCount);
        }
      }
    }

    /// <summary>
    /// The default is the enum's default value, while Folding below defaults to Indent.
    /// </summary>
    public Wrap Wrap
    {
      get { return _wrap; }
      set
      {
        if (value != _wrap)
        {
          _wrap = value;
          this.FirePropertyChanged(Property.Wrap);
        }
      }
    }

    /// <summary>
    /// Zero is accepted here, unlike TabSize; only negative values throw. The default is 0.
    /// </summary>
    public int MaxLineLength
    {
      get { return _nMaxLineLength; }
      set
      {
        if (value < 0)
          throw new System.ArgumentOutOfRangeException();
        if (value != _nMaxLineLength)
        {
          _nMaxLineLength = value;
          this.FirePropertyChanged(Property.MaxLineLength);
        }
      }
    }

    public Folding Folding
    {
      get { return _folding; }
      set
      {
        if (value != _folding)
        {
          _folding = value;
          this.FirePropertyChanged(Property.Folding);
        }
      }
    }

    /// <summary>
    /// Null throws. A change first releases the cached font handle of every style and then
    /// notifies, so the next FontHandle request builds a font with the new family.
    /// </summary>
    public string Font
    {
      get { return _stFont; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException();
        if (value != _stFont)
        {
          _stFont = value;
          this.InvalidateFontHandles();
          this.FirePropertyChanged(Property.Font);
        }
      }
    }

    /// <summary>
    /// Zero passes the check; only negative sizes throw. As with Font, a change discards the cached
    /// font handles so the styles rebuild them at the new size.
    /// </summary>
    public float FontSize
    {
      get { return _fFontSize; }
      set
      {
        if (value < 0)
          throw new System.ArgumentOutOfRangeException();
        if (value != _fFontSize)
        {
          _fFontSize = value;
          this.InvalidateFontHandles();
          this.FirePropertyChanged(Property.FontSize);
        }
      }
    }

    /// <summary>
    /// ZoomedFontSize depends on the control's zoom factor, so this must be called after that
    /// factor changes. Otherwise the styles keep drawing with handles built at the old size. No
    /// property-change notification is fired.
    /// </summary>
    public void HandleZoomFactorChanged()
    {
      this.InvalidateFontHandles();
    }

    /// <summary>
    /// The base size scaled by the control's zoom factor: 8.25 at a factor of 1.5 gives 12.375.
    /// With no control attached, it returns the base size unchanged.
    /// </summary>
    public float ZoomedFontSize
    {
      get { return _synEdControl != null ? (_fFontSize * (float)_synEdControl.ZoomFactor) : _fFontSize; }
    }

    /// <summary>
    /// SyntaxStyle colors cannot be changed after construction. The NULL, TAB and WHITESPACE token
    /// styles are therefore disposed and replaced by new regular-weight styles that use the current
    /// foreground color and the new background. All other token styles keep their own background.
    /// </summary>
    public System.Drawing.Color BackgroundColor
    {
      get { return _backgroundColor; }
      set
      {
        if (value != _backgroundColor)
        {
          _backgroundColor = value;
          // Each old style is disposed before its slot is overwritten, because this array slot is
          // the reference Properties uses to release that style's font handle and brush.
          _syntaxStyles[(int)Token.NULL].Dispose();
          _syntaxStyles[(int)Token.NULL] = new SyntaxStyle(this, _foregroundColor, _backgroundColor, System.Drawing.FontStyle.Regular);
          _syntaxStyles[(int)Token.TAB].Dispose();
          _syntaxStyles[(int)Token.TAB] = new SyntaxStyle(this, _foregroundColor, _backgroundColor, System.Drawing.FontStyle.Regular);
          _syntaxStyles[(int)Token.WHITESPACE].Dispose();
          _syntaxStyles[(int)Token.WHITESPACE] = new SyntaxStyle(this, _foregroundColor, _backgroundColor, System.Drawing.FontStyle.Regular);
          this.FirePropertyChanged(Property.BackgroundColor);
        }
      }
    }

    public bool LineHighlight
    {
      get { return _bLineHighlight; }
      set
      {
        if (value != _bLineHighlight)
        {
          _bLineHighlight = value;
          this.FirePropertyChanged(Property.LineHighlight);
        }
      }
    }

    public System.Drawing.Color LineHighlightColor
    {
      get { return _lineHighlightColor; }
      set
      {
        if (value != _lineHighlightColor)
        {
          _lineHighlightColor = value;
          this.FirePropertyChanged(Property.LineHighlightColor);
        }
      }
    }

    public bool BracketHighlight
    {
      get { return _bBracketHighlight; }
      set
      {
        if (value != _bBracketHighlight)
        {
          _bBracketHighlight = value;
          this.FirePropertyChanged(Property.BracketHighlight);
        }
      }
    }

    public System.Drawing.Color BracketHighlightColor
    {
      get { return _bracketHighlightColor; }
      set
      {
        if (value != _bracketHighlightColor)
        {
          _bracketHighlightColor = value;
          this.FirePropertyChanged(Property.BracketHighlightColor);
        }
      }
    }

    public bool EolMarkers
    {
      get { return _bEolMarkers; }
      set
      {
        if (value != _bEolMarkers)
        {
          _bEolMarkers = value;
          this.FirePropertyChanged(Property.EolMarkers);
        }
      }
    }

    public System.Drawing.Color EolMarkerColor
    {
      get { return _eolMarkerColor; }
      set
      {
        if (value != _eolMarkerColor)
        {
          _eolMarkerColor = value;
          this.FirePropertyChanged(Property.EolMarkerColor);
        }
      }
    }

    public bool WrapGuide
    {
      get { return _bWrapGuide; }
      set
      {
        if (value != _bWrapGuide)
        {
          _bWrapGuide = value;
          this.FirePropertyChanged(Property.WrapGuide);
        }
      }
    }

    public System.Drawing.Color WrapGuideColor
    {
      get { return _wrapGuideColor; }
      set
      {
        if (value != _wrapGuideColor)
        {
          _wrapGuideColor = value;
          this.FirePropertyChanged(Property.WrapGuideColor);
        }
      }
    }

    public System.Drawing.Color CaretColor
    {
      get { return _caretColor; }
      set
      {
        if (value != _caretColor)
        {
          _caretColor = value;
          this.FirePropertyChanged(Property.CaretColor);
        }
      }
    }

    public System.Drawing.Color SelectionColor
    {
      get { return _selectionColor; }
      set
      {
        if (value != _selectionColor)
        {
          _selectionColor = value;
          this.FirePropertyChanged(Property.SelectionColor);
        }
      }
    }

    public System.Drawing.Color InactiveSelectionColor
    {
      get { return _inactiveSelectionColor; }
      set
      {
        if (value != _inactiveSelectionColor)
        {
          _inactiveSelectionColor = value;
          this.FirePropertyChanged(Property.InactiveSelectionColor);
        }
      }
    }

    public bool CaretBlink
    {
      get { return _bCaretBlink; }
      set
      {
        if (value != _bCaretBlink)
        {
          _bCaretBlink = value;
          this.FirePropertyChanged(Property.CaretBlink);
        }
      }
    }

    public bool BlockCaret
    {
      get { return _bBlockCaret; }
      set
      {
        if (value != _bBlockCaret)
        {
          _bBlockCaret = value;
          this.FirePropertyChanged(Property.BlockCaret);
        }
      }
    }

    /// <summary>
    /// Only negative values throw; zero, the default, is accepted.
    /// </summary>
    public int ElectricBorders
    {
      get { return _nElectricBorders; }
      set
      {
        if (value < 0)
          throw new System.ArgumentOutOfRangeException();
        if (value != _nElectricBorders)
        {
          _nElectricBorders = value;
          this.FirePropertyChanged(Property.ElectricBorders);
        }
      }
    }

    public System.Drawing.Color MarginBackgroundColor
    {
      get { return _marginBackgroundColor; }
      set
      {
        if (value != _marginBackgroundColor)
        {
          _marginBackgroundColor = value;
          this.FirePropertyChanged(Property.MarginBackgroundColor);
        }
      }
    }

    public System.Drawing.Color MarginForegroundColor
    {
      get { return _marginForegroundColor; }
      set
      {
        if (value != _marginForegroundColor)
        {
          _marginForegroundColor = value;
          this.FirePropertyChanged(Property.MarginForegroundColor);
        }
      }
    }

    public System.Drawing.Color MarginHighlightColor
    {
      get { return _marginHighlightColor; }
      set
      {
        if (value != _marginHighlightColor)
        {
          _marginHighlightColor = value;
          this.FirePropertyChanged(Property.MarginHighlightColor);
        }
      }
    }

    public bool MarginBracketHighlight
    {
      get { return _bMarginBracketHighlight; }
      set
      {
        if (value != _bMarginBracketHighlight)
        {
          _bMarginBracketHighlight = value;
          this.FirePropertyChanged(Property.MarginBracketHighlight);
        }
      }
    }

    public System.Drawing.Color MarginBracketHighlightColor
    {
      get { return _marginBracketHighlightColor; }
      set
      {
        if (value != _marginBracketHighlightColor)
        {
          _marginBracketHighlightColor = value;
          this.FirePropertyChanged(Property.MarginBracketHighlightColor);
        }
      }
    }

    public System.Drawing.Color MarginFocusBorderColor
    {
      get { return _marginFocusBorderColor; }
      set
      {
        if (value != _marginFocusBorderColor)
        {
          _marginFocusBorderColor = value;
          this.FirePropertyChanged(Property.MarginFocusBorderColor);
        }
      }
    }

    public System.Drawing.Color MarginNoFocusBorderColor
    {
      get { return _marginNoFocusBorderColor; }
      set
      {
        if (value != _marginNoFocusBorderColor)
        {
          _marginNoFocusBorderColor = value;
          this.FirePropertyChanged(Property.MarginNoFocusBorderColor);
        }
      }
    }

    public System.Drawing.Color SingleLineCueTextColor
    {
      get { return _singleLineCueTextColor; }
      set
      {
        if (value != _singleLineCueTextColor)
        {
          _singleLineCueTextColor = value;
          this.FirePropertyChanged(Property.SingleLineCueTextColor);
        }
      }
    }

    /// <summary>
    /// Null throws. Unlike Font, no style handles are invalidated, because SyntaxStyle builds its
    /// handles only from Font and ZoomedFontSize.
    /// </summary>
    public string MarginFont
    {
      get { return _stMarginFont; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException();
        if (value != _stMarginFont)
        {
          _stMarginFont = value;
          this.FirePropertyChanged(Property.MarginFont);
        }
      }
    }

    /// <summary>
    /// Zero is accepted; only negative sizes throw.
    /// </summary>
    public float MarginFontSize
    {
      get { return _fMarginFontSize; }
      set
      {
        if (value < 0)
          throw new System.ArgumentOutOfRangeException();
        if (value != _fMarginFontSize)
        {
          _fMarginFontSize = value;
          this.FirePropertyChanged(Property.MarginFontSize);
        }
      }
    }

    /// <summary>
    /// Applies the same zoom scaling as ZoomedFontSize, but to MarginFontSize.
    /// </summary>
    public float ZoomedMarginFontSize
    {
      get { return _synEdControl != null ? (_fMarginFontSize * (float)_synEdControl.ZoomFactor) : _fMarginFontSize; }
    }

    public System.Drawing.FontStyle MarginFontStyle
    {
      get { return _marginFontStyle; }
      set
      {
        if (value != _marginFontStyle)
        {
          _marginFontStyle = value;
          this.FirePropertyChanged(Property.MarginFontStyle);
        }
      }
    }

    public bool MarginLineNumbers
    {
      get { return _bMarginLineNumbers; }
      set
      {
        if (value != _bMarginLineNumbers)
        {
          _bMarginLineNumbers = value;
          this.FirePropertyChanged(Property.MarginLineNumbers);
        }
      }
    }

    public bool MarginHighlightCurrentLine
    {
      get { return _bMarginHighlightCurrentLine; }
      set
      {
        if (value != _bMarginHighlightCurrentLine)
        {
          _bMarginHighlightCurrentLine = value;
          this.FirePropertyChanged(Property.MarginHighlightCurrentLine);
        }
      }
    }

    /// <summary>
    /// Field defaults: a plain click is ToggleFold, Shift is SelectFold, Control is
    /// ToggleFoldFully, and Alt is the enum's default value.
    /// </summary>
    public ClickAction MarginClickAction
    {
      get { return _marginClickAction; }
      set
      {
        if (value != _marginClickAction)
        {
          _marginClickAction = value;
          this.FirePropertyChanged(Property.MarginClickAction);
        }
      }
    }

    public ClickAction MarginShiftClickAction
    {
      get { return _marginShiftClickAction; }
      set
      {
        if (value != _marginShiftClickAction)
        {
          _marginShiftClickAction = value;
          this.FirePropertyChanged(Property.MarginShiftClickAction);
        }
      }
    }

    public ClickAction MarginControlClickAction
    {
      get { return _marginControlClickAction; }
      set
      {
        if (value != _marginControlClickAction)
        {
          _marginControlClickAction = value;
          this.FirePropertyChanged(Property.MarginControlClickAction);
        }
      }
    }

    public ClickAction MarginAltClickAction
    {
      get { return _marginAltClickAction; }
      set
      {
        if (value != _marginAltClickAction)
        {
          _marginAltClickAction = value;
          this.FirePropertyChanged(Property.MarginAltClickAction);
        }
      }
    }

    /// <summary>
    /// Null throws. The comparison is by reference, so assigning the same object does nothing,
    /// while an equal but distinct style is stored and announced. From then on,
    /// InvalidateFontHandles and Dispose act on the assigned style.
    /// </summary>
    public SyntaxStyle FoldLineStyle
    {
      get { return _foldLineStyle; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException();
        if (value != _foldLineStyle)
        {
          _foldLineStyle = value;
          this.FirePropertyChanged(Property.FoldLineStyle);
        }
      }
    }

    /// <summary>
    /// The array must be non-null and hold exactly 256 entries, one per token index as used by the
    /// Token casts in BackgroundColor. Each entry must also be non-null, since
    /// InvalidateFontHandles and Dispose call into every element. The check is by reference, so
    /// changing entries of the returned array in place fires nothing.
    /// </summary>
    public SyntaxStyle[] SyntaxStyles
    {
      get { return _syntaxStyles; }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException();
        if (value.Length != 256)
          throw new System.ArgumentException("Syntax style array must have a length of 256 elements.");
        if (value != _syntaxStyles)
        {
          _syntaxStyles = value;
          this.FirePropertyChanged(Property.SyntaxStyles);
        }
      }
    }

    public bool ViewWhitespace
    {
      get { return _viewWhitespace; }
      set
      {
        if (value != _viewWhitespace)
        {
          _viewWhitespace = value;
          this.FirePropertyChanged(Property.ViewWhitespace);
        }
      }
    }

    public bool ViewIndentationGuides
    {
      get { return _viewIndentationGuides; }
      set
      {
        if (value != _viewIndentationGuides)
        {
          _viewIndentationGuides = value;
          this.FirePropertyChanged(Property.ViewIndentationGuides);
        }
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Deletes the cached GDI font of each of the 256 token styles and of the fold-line style. Each
    /// style rebuilds its font lazily on the next FontHandle read, using the Font and
    /// ZoomedFontSize current at that moment.
    /// </summary>
    private void InvalidateFontHandles()
    {
      foreach (SyntaxStyle style in _syntaxStyles)
        style.InvalidateFontHandle();
      _foldLineStyle.InvalidateFontHandle();
    }

    /// <summary>
    /// Notification needs both an attached control and a created window handle. Before the handle
    /// exists, changed values are only stored.
    /// </summary>
    private void FirePropertyChanged(Property property)
    {
      if (this.SynEdControl != null && this.SynEdControl.IsHandleCreated)
        this.SynEdControl.PropertiesChanged();
    }

    /// <summary>
    /// Disposes the owned styles and suppresses the finalizer. Calling it again disposes the styles
    /// a second time, which SyntaxStyle ignores through its own disposed flag.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
    /// <summary>
    /// On the finalizer path (false) nothing is touched, since the styles are separate managed
    /// objects with their own finalizers. Only an explicit Dispose walks the array and the
    /// fold-line style.
    /// </summary>
    void Dispose(bool bDisposing)
    {
      if (!bDisposing)
        return;
      foreach (SyntaxStyle style in _syntaxStyles)
        style.Dispose();
      _foldLineStyle.Dispose();
    }

    #endregion

    #region Private fields

    private SynEdControl _synEdControl;

    private int _nTabSize = 4;
    private int _nIndentSize = 4;
    private bool _bNoTabs;
    private int _nUndoCount = 100;
    private Wrap _wrap;
    private int _nMaxLineLength;
    private Folding _folding = Folding.Indent;
    /// <summary>
    /// The editor font and the margin font both default to the name of the generic monospace
    /// family.
    /// </summary>
    private string _stFont = System.Drawing.FontFamily.GenericMonospace.Name;
    private float _fFontSize = 8.25f;
    private System.Drawing.Color _backgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
    private System.Drawing.Color _foregroundColor = System.Drawing.Color.FromArgb(0, 0, 0);
    private bool _bLineHighlight = true;
    private System.Drawing.Color _lineHighlightColor = System.Drawing.Color.FromArgb(255, 255, 224);
    private bool _bBracketHighlight = true;
    private System.Drawing.Color _bracketHighlightColor = System.Drawing.Color.FromArgb(0, 0, 0);
    private bool _bEolMarkers;
    private System.Drawing.Color _eolMarkerColor = System.Drawing.Color.FromArgb(0, 153, 153);
    private bool _bWrapGuide = true;
    private System.Drawing.Color _wrapGuideColor = System.Drawing.Color.FromArgb(128, 128, 255);
    private System.Drawing.Color _caretColor = System.Drawing.Color.FromArgb(0, 0, 0);
    private System.Drawing.Color _selectionColor = System.Drawing.Color.FromArgb(204, 204, 255);
    /// <summary>
    /// Computed once, when the instance is created, from two system colors through
    /// ColorHelper.CalculateColor. The field keeps that result even if system colors change later.
    /// </summary>
    private System.Drawing.Color _inactiveSelectionColor = PELTELOR.ElreVia.ControlsContrib.Common.ColorHelper.CalculateColor(System.Drawing.SystemColors.Control, System.Drawing.SystemColors.Window, 255);
    private bool _bCaretBlink = true;
    private bool _bBlockCaret;
    private int _nElectricBorders;
    private System.Drawing.Color _marginBackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
    private System.Drawing.Color _marginForegroundColor = System.Drawing.Color.FromArgb(0, 160, 160);
    private System.Drawing.Color _marginHighlightColor = System.Drawing.Color.FromArgb(0, 0, 102);
    private System.Drawing.Color _marginHighlightIntervalColor = System.Drawing.Color.FromArgb(0, 0, 153);
    private System.Drawing.Color _marginCurrentLineColor = System.Drawing.Color.FromArgb(208, 64, 64);
    private bool _bMarginBracketHighlight = true;
    private System.Drawing.Color _marginBracketHighlightColor = System.Drawing.Color.FromArgb(102, 102, 153);
    private System.Drawing.Color _marginFocusBorderColor = System.Drawing.Color.FromArgb(0, 160, 160);
    private System.Drawing.Color _marginNoFocusBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
    private System.Drawing.Color _marginFoldColor = System.Drawing.Color.FromArgb(102, 102, 153);
    private System.Drawing.Color _singleLineCueTextColor = System.Drawing.Color.Gray;
    private string _stMarginFont = System.Drawing.FontFamily.GenericMonospace.Name;
    private float _fMarginFontSize = 8.25f;
    private System.Drawing.FontStyle _marginFontStyle;
    private bool _bMarginLineNumbers = true;
    private bool _bMarginHighlightCurrentLine = true;
    private ClickAction _marginClickAction = ClickAction.ToggleFold;
    private ClickAction _marginShiftClickAction = ClickAction.SelectFold;
    private ClickAction _marginControlClickAction = ClickAction.ToggleFoldFully;
    private ClickAction _marginAltClickAction;
    private string _stWordBreakChars = string.Empty;
    private SyntaxStyle _foldLineStyle;
    private SyntaxStyle[] _syntaxStyles;
    private bool _viewWhitespace;
    private bool _viewIndentationGuides;

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// The finalizer passes false, so it releases nothing itself.
    /// </summary>
    ~Properties()
    {
      Dispose(false);
    }
    #endregion
  }
}
