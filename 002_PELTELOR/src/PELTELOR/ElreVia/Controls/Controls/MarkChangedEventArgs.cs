/*
 * Carries the offset and length of a changed mark; both are fixed in the constructor and exposed
 * read-only, with no range checks applied.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    using System;

    public class MarkChangedEventArgs : System.EventArgs
    {
        private int _nOffset;
        private int _nLength;

        public MarkChangedEventArgs(int nOffset,int nLength)
        {
            _nOffset=nOffset;
            _nLength=nLength;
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
