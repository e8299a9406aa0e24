using System;
using System.ComponentModel; //For CancelEventArgs




namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Event arguments for edit events on a tree table view node.
    /// </summary>
    [Serializable]
    public class TreeTableViewEditEventArgs : CancelEventArgs
    {
        private TreeTableViewNode _node;
        private int _nModelColumnIndex;
        private object _value;

        /// <summary>
        /// Construct TreeTableViewEditEventArgs.
        /// </summary>
        /// <param name="node">Node where the editor is applied to.</param>
        /// <param name="nModelColumnIndex">The column index of the model the editor is applied to.</param>
        /// <param name="value">The value to cancel or commit the edit with.</param>
        public TreeTableViewEditEventArgs(TreeTableViewNode node, int nModelColumnIndex, object value)
        {
            _node = node;
            _nModelColumnIndex = nModelColumnIndex;
            _value = value;
        }

        /// <summary>
        /// Node the edit is applied to.
        /// </summary>
        public TreeTableViewNode Node
        {
            get { return _node; }
        }

        /// <summary>
        /// Index of the cell to edit in the CellValues array of the node.
        /// </summary>
        public int ColumnIndex
        {
            get { return _nModelColumnIndex; }
        }

        /// <summary>
        /// Value to commit or cancel the edit with.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }
    }
}
