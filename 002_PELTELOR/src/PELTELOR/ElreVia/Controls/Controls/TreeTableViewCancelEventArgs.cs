using System;
using System.ComponentModel; //For CancelEventArgs

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Event arguments for a tree table view inquiry events that may be cancelled, like whether to append a column to the view.
    /// </summary>
    /// <remarks>It is actually an invitation to the eventhandler to cancel an operation. Not a command to cancel.
    /// </remarks>
    [Serializable]
    public class TreeTableViewCancelEventArgs : CancelEventArgs 
    {
        private TreeTableViewNode _node;
        private TreeTableViewAction _action; 

        /// <summary>
        /// Construct TreeTableViewCancelEventArgs.
        /// </summary>
        /// <param name="node">The node the event has happened to.</param>
        /// <param name="action">The kind of action to proceed.</param>
        public TreeTableViewCancelEventArgs(TreeTableViewNode node, TreeTableViewAction action)
            : base()
        {
            _node = node;
            _action = action;
        }

        /// <summary>
        /// Node the event has occured to.
        /// </summary>
        public TreeTableViewNode Node
        {
            get
            { 
                return _node; 
            }
        }

        /// <summary>
        /// The action of the tree view, the event has happened by.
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
