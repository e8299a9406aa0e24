/*
 * Adds a line count to the committed-line event data, passing the line to the base class; both
 * values are fixed at construction.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ContentInsertedEventArgs:LineChangeCommittedEventArgs
    {
        private int _nLineCount;
        public ContentInsertedEventArgs(int nLine,int nLineCount):base(nLine)
        {
            _nLineCount=nLineCount;
        }
        public int LineCount
        {
            get{ return _nLineCount; }
        }
    }
}
