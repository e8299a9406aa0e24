using System;






namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Extended <see cref="EventArgs"/>.
    /// </summary>
    [Serializable]
    public class TreeTableViewEventArgs : EventArgs
    {
        private TreeTableViewNode _node;
        private TreeTableViewAction _action; 
		
        /// <summary>
        /// Construct TreeTableViewEventArgs.
        /// </summary>
        /// <param name="node">The node the event has happened to.</param>
        /// <param name="action">The kind of action to proceed.</param>
        public TreeTableViewEventArgs(TreeTableViewNode node, TreeTableViewAction action)
            : base()
        {
            _node = node;
            _action = action;
        }
		
        /// <summary>
        /// Node the event happened to or has been queried on.
        /// </summary>
        public TreeTableViewNode Node
        {
            get
            { 
                return _node; 
            }
        }
        /// <summary>
        /// The action of the tree view, the event happeing by.
        /// </summary>
        public TreeTableViewAction Action
        {
            get
            { 
                return _action; 
            }
        }
    }
}
