/*
 * Carries the start and end line of a fold-level change; both are set only in the constructor,
 * exposed read-only, and no order between them is enforced here.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class FoldLevelChangedEventArgs : System.EventArgs
    {
        private int _nStartLine;
        private int _nEndLine;

        public FoldLevelChangedEventArgs(int nStartLine, int nEndLine)
        {
            _nStartLine = nStartLine;
            _nEndLine = nEndLine;
        }

        public int StartLine
        {
            get
            {
                return _nStartLine;
            }
        }

        public int EndLine
        {
            get
            {
                return _nEndLine;
            }
        }
    }
}
