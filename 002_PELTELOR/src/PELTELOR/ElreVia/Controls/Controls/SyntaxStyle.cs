/*
 * Describes how one kind of token is drawn: fixed foreground and background colors and a font
 * style, plus a lazily created background brush and GDI font handle. The font handle combines the
 * owning Properties' Font and ZoomedFontSize with this style's FontStyle. It stays cached until
 * InvalidateFontHandle deletes it, and the next FontHandle read then rebuilds it.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
  public class SyntaxStyle : System.IDisposable
  {
    #region Construction and destruction

    public SyntaxStyle(Properties properties, System.Drawing.Color foregroundColor, System.Drawing.Color backgroundColor, System.Drawing.FontStyle fontStyle)
    {
      _properties = properties;
      _foregroundColor = foregroundColor;
      _backgroundColor = backgroundColor;
      _fontStyle = fontStyle;
    }

    #endregion

    #region Properties

    public System.Drawing.Color ForegroundColor
    {
      get { return _foregroundColor; }
    }

    public System.Drawing.Color BackgroundColor
    {
      get { return _backgroundColor; }
    }

    public System.Drawing.FontStyle FontStyle
    {
      get { return _fontStyle; }
    }

    /// <summary>
    /// The brush is created on first use and reused afterwards; only Dispose releases it.
    /// </summary>
    internal System.Drawing.Brush BackgroundBrush
    {
      get
      {
        if (_backgroundBrush == null)
          _backgroundBrush = new System.Drawing.SolidBrush(_backgroundColor);
        return _backgroundBrush;
      }
    }

    /// <summary>
    /// Zero means no handle exists yet. The first read creates one at the current zoomed size, and
    /// later reads reuse it until it is invalidated.
    /// </summary>
    internal System.IntPtr FontHandle
    {
      get
      {
        if (_fontHandle == System.IntPtr.Zero)
        {
          System.Drawing.Font font = new System.Drawing.Font(_properties.Font, _properties.ZoomedFontSize, _fontStyle);
          _fontHandle = PELTELOR.ElreVia.Controls.Draw.TextRenderer.ToHfont(font);
        }
        return _fontHandle;
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Deletes the GDI object and resets the field to zero, so repeated calls do nothing and the
    /// next FontHandle read creates a new handle.
    /// </summary>
    internal void InvalidateFontHandle()
    {
      if (_fontHandle != System.IntPtr.Zero)
      {
        PELTELOR.ElreVia.PInvoke.Gdi32.DeleteObject(_fontHandle);
        _fontHandle = System.IntPtr.Zero;
      }
    }
    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
    ~SyntaxStyle()
    {
      Dispose(false);
    }

    /// <summary>
    /// Runs at most once because of _bDisposed, on both the explicit and finalizer paths, since
    /// bDisposing is not checked. It releases the font handle and the brush.
    /// </summary>
    private void Dispose(bool bDisposing)
    {
      if (!_bDisposed)
      {
        InvalidateFontHandle();
        if (_backgroundBrush != null)
        {
          _backgroundBrush.Dispose();
          _backgroundBrush = null;
        }
      }
      _bDisposed = true;
    }

    #endregion

    #region Private fields

    private Properties _properties;
    private System.Drawing.Color _foregroundColor;
    private System.Drawing.Color _backgroundColor;
    private System.Drawing.FontStyle _fontStyle;
    private System.Drawing.Brush _backgroundBrush;
    private System.IntPtr _fontHandle = System.IntPtr.Zero;
    private bool _bDisposed;

    #endregion
  }
}
