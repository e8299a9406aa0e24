using System;
using System.Windows.Forms; //For MouseButtons

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Event arguments for a drag event on a tree table view node.
    /// </summary>
    [Serializable]
    public class TreeTableViewDragEventArgs : EventArgs
    {
        private TreeTableViewNode _node;
        private MouseButtons _button;

        /// <summary>
        /// Contruct TreeTableViewDragEventArgs.
        /// </summary>
        /// <param name="node">The tree table view node where the event happened.</param>
        /// <param name="button">The button of the mouse the drag event was caused by.</param>
        public TreeTableViewDragEventArgs(TreeTableViewNode node, MouseButtons button)
        {
            _node = node;
            _button = button;
        }

        /// <summary>
        /// The node where the event happened.
        /// </summary>
        public TreeTableViewNode Node
        {
            get { return _node; }
        }

        /// <summary>
        /// The mouse button the event was caused by.
        /// </summary>
        public MouseButtons Button
        {
            get { return _button; }
        }
    }
}
