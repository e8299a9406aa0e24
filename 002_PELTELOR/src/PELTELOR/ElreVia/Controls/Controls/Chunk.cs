/*
 * Chunk is a token that has been measured for display. It records its pixel width, the x position
 * of each character, its style, and an optional inline text box drawn right after its text.
 * Display handlers build a linked list of chunks for one screen line and call Init on each chunk
 * in left-to-right order. The static methods then walk that list from LEFT_OFFSET to paint runs of
 * text, to map a text offset to an x position, and to map an x position back to an offset. All
 * three use the same widths, so painting and hit testing stay in step.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Controls.Draw;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class Chunk : Token
    {
        bool _bVisible;	    // whether or not chunk should be drawn
        /// <summary>
        /// False only for filler chunks made by the width constructor, which painting draws as
        /// empty space and both static lookups step over by width alone.
        /// </summary>
        bool _bAccessible;	    // token offset is valid
        SyntaxStyle _style;
        int _nWidth;	    // width
        int _nInlineTextBoxWidth;
        /// <summary>
        /// Filled only when Init measures a visible chunk; tab chunks leave it null, which is why
        /// both instance lookups test _bVisible before indexing.
        /// </summary>
        int[] _positions;	    // x positions of each character
        IInlineTextBox _inlineTextBox;
        /// <summary>
        /// Pixel margin where every chunk list starts, so x values from the static helpers already
        /// include it.
        /// </summary>
        internal const int LEFT_OFFSET = 5;

        /// <summary>
        /// Filler chunk for soft-wrap indentation: NULL id, zero length, neither visible nor
        /// accessible, with its width given directly instead of measured.
        /// </summary>
        public Chunk(int nWidth, int nOffset) : base(Token.NULL, nOffset, 0)
        {
            _nWidth = nWidth;
        }

        /// <summary>
        /// Text chunk; whether it is visible is decided later by Init.
        /// </summary>
        public Chunk(byte nId, int nOffset, int nLength) : base(nId, nOffset, nLength)
        {
            _bAccessible = true;
        }

        public bool Visible
        {
            get { return _bVisible; }
        }

        public bool Accessible
        {
            get { return _bAccessible; }
        }

        public SyntaxStyle Style
        {
            get { return _style; }
        }

        public int Width
        {
            get { return _nWidth; }
        }

        public IInlineTextBox InlineTextBox
        {
            get { return _inlineTextBox; }
        }

        /// <summary>
        /// nOffset is relative to this chunk's start; a tab chunk reports its left edge for every
        /// offset.
        /// </summary>
        public int OffsetToX(int nOffset)
        {
            if (!_bVisible)
                return 0;
            return _positions[nOffset];
        }

        public int XToOffset(int x, bool bRound, out IInlineTextBox hitInlineTextBox, out int hitInlineTextBoxLeft, out int hitInlineTextBoxWidth)
        {
            return XToOffset(x, -1, bRound, out hitInlineTextBox, out hitInlineTextBoxLeft, out hitInlineTextBoxWidth);
        }

        /// <summary>
        /// x is relative to this chunk's left edge, and nChunkStartX is that edge in line
        /// coordinates (-1 places it at LEFT_OFFSET), used only to place a hit inline box.
        /// </summary>
        public int XToOffset(int x, int nChunkStartX, bool bRound, out IInlineTextBox hitInlineTextBox, out int hitInlineTextBoxLeft, out int hitInlineTextBoxWidth)
        {
            hitInlineTextBox = null;
            hitInlineTextBoxLeft = 0;
            hitInlineTextBoxWidth = 0;

            if (!_bVisible)
            {
                if (bRound)
                {
                    // Picks the nearer edge of a tab: width 20 and x 12 gives 20-12=8<12, so the
                    // offset after the tab.
                    if (_nWidth - x < x)
                        return _nOffset + _nLength;
                    else
                        return _nOffset;
                }
                return _nOffset;
            }
            for (int i = 0; i < _nLength; i++)
            {
                int start = _positions[i];
                // The last character's span runs to _nWidth, which includes any inline box width,
                // so clicks on the box land on the last character.
                int end = (i == (_nLength - 1) ? _nWidth : _positions[i + 1]);
                if (end > x)
                {
                    if (_inlineTextBox != null && x > _nWidth - _nInlineTextBoxWidth)
                    {
                        hitInlineTextBox = _inlineTextBox;
                        if (nChunkStartX > -1)
                            hitInlineTextBoxLeft = nChunkStartX + _nWidth - _nInlineTextBoxWidth;
                        else
                            hitInlineTextBoxLeft = LEFT_OFFSET + _nWidth - _nInlineTextBoxWidth;
                        hitInlineTextBoxWidth = _nInlineTextBoxWidth;
                    }
                    // With rounding, a click past a character's midpoint moves to the next offset:
                    // span 10..18 and x 15 gives 3 > 5 false, so offset i+1.
                    if (!bRound || end - x > x - start)
                        return _nOffset + i;
                    else
                        return _nOffset + i + 1;
                }
            }
            // Reached when x is at or past the chunk's width, or when the chunk has no characters.
            return -1;
        }

        /// <summary>
        /// x is the chunk's pixel position within the line; styles must have an entry at this
        /// chunk's Id.
        /// </summary>
        public void Init(string stText, ITabExpander expander, int x, SyntaxStyle[] styles, Graphics g, IInlineTextBox inlineTextBox)
        {
            this._style = styles[this.Id];
            _inlineTextBox = inlineTextBox;

            // A single tab gets no glyph width; it stretches to the next tab stop, so its width
            // depends on where the chunk starts.
            if (_nLength == 1 && stText[_nOffset] == '\t')
            {
                _bVisible = false;
                _nWidth = expander.GetNextTabStop(x, _nOffset + _nLength) - x;
            }
            else
            {
                _bVisible = true;

                _nWidth = TextRenderer.GetWidth(g, _style.FontHandle, stText.Substring(_nOffset, _nLength), out _positions);
            }
            // The box width is added to the chunk width, so later chunks and both lookups leave
            // room for it.
            if (_inlineTextBox != null)
            {
                _nInlineTextBoxWidth = _inlineTextBox.CalculateWidth(g);
                _nWidth = _nWidth + _nInlineTextBoxWidth;
            }
        }

        /// <summary>
        /// Returns the end x of the list relative to the line, including LEFT_OFFSET but not the x
        /// argument.
        /// </summary>
        public static int PaintChunkList(string stText, Chunk chunks, Graphics gfx, int x, int y, int nHeight, Color backgroundColor)
        {
            int nX = LEFT_OFFSET;

            while (true)
            {
                if (chunks == null)
                    return nX;

                // flatten chunks with same style to avoid unnecessary
                // draw calls.
                Chunk sameStyle = chunks;
                int nChunkWidth = 0;

                int tokenLength = 0;
                // A run stops before a chunk with an inline box and right after it, so such a
                // chunk always forms a run of its own and is the sameStyle checked below.
                while (chunks != null
                   && sameStyle.Style == chunks.Style
                   && sameStyle.Visible == chunks.Visible
                   && sameStyle.Accessible == chunks.Accessible)
                {
                    tokenLength += chunks.Length;
                    nChunkWidth += chunks.Width;
                    if (chunks.InlineTextBox != null)
                    {
                        chunks = (Chunk)chunks.Next;
                        break;
                    }

                    chunks = (Chunk)chunks.Next;

                    if (chunks != null && chunks.InlineTextBox != null)
                        break;
                }

                if (sameStyle.Accessible)
                {
                    // Alpha is ignored; the fill is skipped when the style's colour matches the
                    // line background in RGB.
                    if (sameStyle.Style.BackgroundColor.R != backgroundColor.R
                        || sameStyle.Style.BackgroundColor.G != backgroundColor.G
                        || sameStyle.Style.BackgroundColor.B != backgroundColor.B)
                    {
                        Brush backgroundBrush = sameStyle.Style.BackgroundBrush;
                        gfx.FillRectangle(backgroundBrush, x + nX, y, nChunkWidth, nHeight);
                    }

                    if (sameStyle.Visible)
                    {
                        string chunkText = stText.Substring(sameStyle.Offset, tokenLength);
                        TextRenderer.Draw(gfx, (x + nX), y, Alignment.Left,
                           sameStyle.Style.FontHandle, sameStyle.Style.ForegroundColor, chunkText);
                        if (sameStyle.InlineTextBox != null)
                        {
                            int stringWidth = TextRenderer.GetWidth(gfx, sameStyle.Style.FontHandle, chunkText);
                            sameStyle.InlineTextBox.Paint(gfx, (x + nX + stringWidth), y, nHeight, backgroundColor);
                        }
                    }
                }

                nX += nChunkWidth;
            }
        }

        /// <summary>
        /// nOffset is an absolute text offset; offsets past the last chunk give the line's end x.
        /// </summary>
        public static int OffsetToX(Chunk chunks, int nOffset)
        {
            if (chunks != null && nOffset < chunks.Offset)
                throw new ArgumentOutOfRangeException("nOffset");

            int x = LEFT_OFFSET;

            while (chunks != null)
            {
                if (chunks.Accessible &&
                   nOffset < chunks.Offset + chunks.Length)
                {
                    return (x + chunks.OffsetToX
                       (nOffset - chunks.Offset));
                }

                x += chunks.Width;

                chunks = (Chunk)chunks.Next;
            }

            return x;
        }

        public static int XToOffset(Chunk chunks, int x, bool bRound)
        {
            return XToOffset(chunks, x, bRound, out IInlineTextBox hitInlineTextBox, out int hitInlineTextBoxLeft, out hitInlineTextBoxLeft);
        }

        /// <summary>
        /// Returns -1 when x falls past the last chunk; inaccessible fillers are never hit but
        /// still shift x.
        /// </summary>
        public static int XToOffset(Chunk chunks, int x, bool bRound, out IInlineTextBox hitInlineTextBox, out int hitInlineTextBoxLeft, out int hitInlineTextBoxWidth)
        {
            int width = LEFT_OFFSET;

            while (chunks != null)
            {
                if (chunks.Accessible && x < width + chunks.Width)
                {
                    return chunks.XToOffset(x - width, width, bRound, out hitInlineTextBox, out hitInlineTextBoxLeft, out hitInlineTextBoxWidth);
                }

                width += chunks.Width;

                chunks = (Chunk)chunks.Next;
            }

            hitInlineTextBox = null;
            hitInlineTextBoxLeft = 0;
            hitInlineTextBoxWidth = 0;
            return -1;
        }
    }
}
