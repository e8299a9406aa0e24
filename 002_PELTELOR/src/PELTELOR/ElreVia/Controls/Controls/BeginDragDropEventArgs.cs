using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Describess the OnSynedBeginDragDrop event arguments
    /// </summary>
    public class BeginDragDropEventArgs : EventArgs
    {
        /// <summary>
        /// The default (text) data object to initiate the drag-and-drop operation.
        /// </summary>
        public IDataObject DataObject { get; private set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="dataObject">The default data object for the drag-and-drop operation.</param>
        public BeginDragDropEventArgs(IDataObject dataObject)
        {
            DataObject = dataObject;
        }
    }
}
