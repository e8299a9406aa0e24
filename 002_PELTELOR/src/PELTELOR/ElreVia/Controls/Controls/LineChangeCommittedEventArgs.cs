/*
 * Carries a single line number fixed at construction; ContentInsertedEventArgs derives from it to
 * add a line count.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class LineChangeCommittedEventArgs : System.EventArgs
    {
        private int _nLine;

        public LineChangeCommittedEventArgs(int nLine)
        {
            _nLine = nLine;
        }

        public int Line
        {
            get
            {
                return _nLine;
            }
        }
    }
}
