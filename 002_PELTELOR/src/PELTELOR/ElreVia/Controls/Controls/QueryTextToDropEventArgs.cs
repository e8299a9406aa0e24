using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// describes the QueryTextToDrop event arguments
    /// </summary>
    public class QueryTextToDropEventArgs : EventArgs
    {
        private string _textToDrop;
        private int _offset;

        /// <summary>
        /// constructor of QueryTextToDropEventArgs class
        /// </summary>
        /// <param name="textToDrop">The about to drop text.</param>
        /// <param name="offset">The offset of the drop position in the document.</param>
        public QueryTextToDropEventArgs(string textToDrop, int offset) : base()
        {
            _textToDrop = textToDrop;
            _offset = offset;
        }

        /// <summary>
        /// the  dropped text to be modified
        /// </summary>
        public string TextToDrop
        {
            get
            {
                return _textToDrop;
            }
            set
            {
                _textToDrop = value;
            }
        }

        /// <summary>
        /// the offset of the text to be dropped
        /// </summary>
        public int Offset
        {
            get
            {
                return _offset;
            }
        }
    }

    /// <summary>
    /// describes the QueryTextToDrop event arguments, including the drag-and-drop data object
    /// </summary>
    public class QueryTextToDropEventArgs2 : QueryTextToDropEventArgs
    {
        /// <summary>
        /// The default (text) data object used to initiate the drag-and-drop operation.
        /// </summary>
        public IDataObject DataObject { get; private set; }

        /// <summary>
        /// constructor of QueryTextToDropEventArgs class
        /// </summary>
        /// <param name="textToDrop">The about to drop text.</param>
        /// <param name="offset">The offset of the drop position in the document.</param>
        /// <param name="dataObject">The drag-and-drop data object.</param>
        public QueryTextToDropEventArgs2(string textToDrop, int offset, IDataObject dataObject) : base(textToDrop, offset)
        {
            DataObject = dataObject;
        }
    }
}
