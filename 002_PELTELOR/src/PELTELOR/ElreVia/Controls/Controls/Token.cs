/*
 * Token is one node of a doubly linked list of text ranges, each given by an id, an offset into
 * the line text and a length. The list is built and relinked through the settable Next and Prev by
 * the token handlers.
 */
namespace PELTELOR.ElreVia.Controls.Controls {
    public class Token {

        /// <summary>
        /// Ids 0, 253, 254 and 255 are reserved; the handlers and chunks test for them to treat
        /// whitespace, tabs and the list end differently from styled tokens.
        /// </summary>
        public static readonly byte NULL = 0; // no coloring
        public static readonly byte WHITESPACE = 253; // whitespace
        public static readonly byte TAB = 254; // tab
        public static readonly byte END = 255; // end of token list

        protected int _nOffset;
        protected int _nLength;
        private byte _nId;
        private Token _next;
        private Token _prev;

        public Token(byte nId, int nOffset, int nLength) {
            _nId = nId;
            _nOffset = nOffset;
            _nLength = nLength;
        }

        public byte Id {
            get { return _nId; }
        }

        public int Offset {
            get { return _nOffset; }
        }

        public int Length {
            get { return _nLength; }
        }

        public Token Next {
            get { return _next; }
            set { _next = value; }
        }

        public Token Prev {
            get { return _prev; }
            set { _prev = value; }
        }
    }
}
