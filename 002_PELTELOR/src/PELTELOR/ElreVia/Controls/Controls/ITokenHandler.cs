/*
 * Token handlers receive the tokens of one line through HandleToken. The default handler links
 * them into a doubly linked list. The display handler also measures each token as a Chunk, keeping
 * a running x so that tabs expand from their real position, and it drops END tokens. The soft-wrap
 * handler splits that list into screen lines and appends the head of each one to a caller's list.
 * Each Init resets the shared list state and must be called before a new line is fed.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class DummyTokenHandler : ITokenHandler
    {
        public void HandleToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
        {
        }
    }


    public class DefaultTokenHandler : ITokenHandler
    {
        protected Chunk _firstToken;
        protected Token _lastToken;

        public void Init()
        {
            _firstToken = null;
            _lastToken = null;
        }

        public Token Tokens
        {
            get { return _firstToken; }
        }

        public virtual void HandleToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
        {
            Chunk chunk = CreateToken(nId, nOffset, nLength, g, inlineTextBox);
            if (chunk != null)
                AddToken(chunk);
        }

        protected virtual Chunk CreateToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
        {
            return new Chunk(nId, nOffset, nLength);
        }

        /// <summary>
        /// The first chunk starts the list; each later one is linked after _lastToken in both
        /// directions and becomes the new tail.
        /// </summary>
        protected void AddToken(Chunk token)
        {
            if (_firstToken == null)
            {
                _firstToken = token;
                _lastToken = token;
                return;
            }
            _lastToken.Next = token;
            if (token != null)
                token.Prev = _lastToken;
            _lastToken = _lastToken.Next;
        }
    }


    public class DisplayTokenHandler : DefaultTokenHandler
    {
        protected string _stText;
        protected SyntaxStyle[] _styles;
        protected ITabExpander _expander;
        protected int _x;

        public void Init(string stText, SyntaxStyle[] styles, ITabExpander expander)
        {
            Init();

            _x = 0;

            this._styles = styles;
            this._stText = stText;
            this._expander = expander;
        }

        public Chunk Chunks
        {
            get { return _firstToken; }
        }

        /// <summary>
        /// Init runs here, in arrival order, so each chunk knows its start x.
        /// </summary>
        protected override Chunk CreateToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
        {
            if (nId == Token.END)
                return null;

            Chunk token = new Chunk(nId, nOffset, nLength);
            token.Init(_stText, _expander, _x, _styles, g, inlineTextBox);

            // After this, _x is the right edge of the newest chunk; SoftWrapTokenHandler reads it
            // to decide when to break.
            _x += token.Width;

            return token;
        }
    }


    public class SoftWrapTokenHandler : DisplayTokenHandler
    {
        IList<Chunk> _listToFill;
        int _nWrapMargin;
        int _nEndX;
        Token _end;
        /// <summary>
        /// True once any token other than whitespace or tab has arrived on the line.
        /// </summary>
        bool _bSeenNonWhitespace;
        /// <summary>
        /// The value of _bSeenNonWhitespace before the current token, so no break happens while the
        /// line is still in its leading indentation.
        /// </summary>
        bool _bAddedNonWhitespace;
        // End of the whitespace. Set only when '_bSeenNonWhitespace' is false.
        int _nEndOfWhitespace;
        int _nInitialSize;

        public void Init(string stText, SyntaxStyle[] styles, ITabExpander expander, IList<Chunk> listToFill, int nWrapMargin)
        {
            Init(stText, styles, expander);
            this._nWrapMargin = nWrapMargin;
            this._listToFill = listToFill;
            this._nInitialSize = listToFill.Count;
            this._bSeenNonWhitespace = false;
            this._bAddedNonWhitespace = false;
            this._nEndX = 0;
            this._nEndOfWhitespace = 0;
            this._end = null;
        }

        public IList<Chunk> ChunkList
        {
            get { return _listToFill; }
        }

        /// <summary>
        /// Chunks are linked as usual; whitespace and tab chunks mark possible break points, and a
        /// later non-whitespace chunk that ends past the wrap margin triggers a break at the last
        /// such point.
        /// </summary>
        public override void HandleToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
        {
            Chunk chunk = CreateToken(nId, nOffset, nLength, g, inlineTextBox);
            if (chunk != null)
            {
                AddToken(chunk);

                if (nId == Token.WHITESPACE || nId == Token.TAB)
                {
                    // Only leading whitespace sets this, so it holds the pixel width of the line's
                    // indentation.
                    if (!_bSeenNonWhitespace)
                        _nEndOfWhitespace = _x;
                }
                else
                    _bSeenNonWhitespace = true;
                // The first chunk of the line becomes the head of the first screen line.
                if (_listToFill.Count == _nInitialSize)
                    _listToFill.Add(_firstToken);
                else if ((nId == Token.WHITESPACE || nId == Token.TAB))
                {
                    if (_listToFill.Count != _nInitialSize)
                    {
                        // Remembers the latest whitespace chunk and its right edge as the break
                        // point.
                        _end = _lastToken;
                        _nEndX = _x;
                    }
                }
                else if (_x > _nWrapMargin && _end != null && _bAddedNonWhitespace)
                {
                    // Example: indentation 20, break point at x 300, _x 330. A filler of width 20
                    // is spliced in after the break chunk and the list is cut there, so the filler
                    // heads the new screen line and _x becomes 330+20-300=50.
                    Chunk tmp = new Chunk(_nEndOfWhitespace, _end.Offset + _end.Length);
                    tmp.Next = _end.Next;
                    tmp.Next.Prev = tmp;
                    _end.Next = null;
                    _x += _nEndOfWhitespace - _nEndX;

                    _listToFill.Add(tmp);
                    _end = null;
                    _nEndX = _x;
                }
                _bAddedNonWhitespace = _bSeenNonWhitespace;
            }
        }
    }
}
