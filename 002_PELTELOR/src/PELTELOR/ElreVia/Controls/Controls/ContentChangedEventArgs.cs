/*
 * Carries the extent of a content change as a start line with a line count and a character offset
 * with a length; all four are set once in the constructor and can only be read afterwards.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    using System;

    public class ContentChangedEventArgs : System.EventArgs
    {
        private int _nStartLine;
        private int _nLineCount;
        private int _nOffset;
        private int _nLength;

        /// <summary>
        /// Values are stored exactly as given, without range checks.
        /// </summary>
        public ContentChangedEventArgs(int nStartLine, int nLineCount, int nOffset, int nLength)
        {
            _nStartLine = nStartLine;
            _nLineCount = nLineCount;
            _nOffset = nOffset;
            _nLength = nLength;
        }

        public int StartLine
        {
            get
            {
                return _nStartLine;
            }
        }

        public int LineCount
        {
            get
            {
                return _nLineCount;
            }
        }

        public int Offset
        {
            get
            {
                return _nOffset;
            }
        }

        public int Length
        {
            get
            {
                return _nLength;
            }
        }
    }
}
