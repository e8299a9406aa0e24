using System;






namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Event arguments for an tree table view model event that is required for model nodes or model aggregates to notify the tree table view.
    /// </summary>
    /// <remarks>
    /// It makes the model node collection able to notifying the tree table view.
    /// 
    /// Because the tree table view administrates node objects rather than model nodes, the tree table needs notification to show or 
    /// hide nodes correspondingly to the changes in the model collection.
    /// </remarks>
    [Serializable]
    public class TreeTableModelEventArgs : EventArgs
    {
        private ITreeTableNode _parent;
        private int _nChildIndex;
        private ITreeTableNode _child;
        private bool _bDontCreateViewNode;

        /// <summary>
        /// Construct new tree table view change event arguments.
        /// </summary>
        /// <param name="parent">The node the collection belongs to what the event occured in.</param>
        /// <param name="nChildIndex">The index of the child node in the collection the event occured in.</param>
        /// <param name="child">The node the event occured in.</param>
        public TreeTableModelEventArgs(ITreeTableNode parent, int nChildIndex, ITreeTableNode child)
            : base()
        {
            _parent = parent;
            _nChildIndex = nChildIndex;
            _child = child;
            _bDontCreateViewNode = false;
        }

        /// <summary>
        /// Construct new tree table view change event arguments.
        /// </summary>
        /// <param name="parent">The node the collection belongs to the view the event occured for.</param>
        /// <param name="nChildIndex">The index of the child node in the collection the event occured for.</param>
        /// <param name="child">The node the event occured for.</param>
        /// <param name="bDoNotCreateViewNode">If given, the reciever of the event should not create new view nodes for it.</param>
        public TreeTableModelEventArgs(ITreeTableNode parent, int nChildIndex, ITreeTableNode child, bool bDoNotCreateViewNode)
            : base()
        {
            _parent = parent;
            _nChildIndex = nChildIndex;
            _child = child;
            _bDontCreateViewNode = bDoNotCreateViewNode;
        }

        /// <summary>
        /// Node the collection belongs to the view the event occured for.
        /// </summary>
        public ITreeTableNode Parent
        {
            get
            { 
                return _parent; 
            }
        }

        /// <summary>
        /// The index of the child node in the collection the event occured for.
        /// </summary>
        public int ChildIndex
        {
            get
            { 
                return _nChildIndex; 
            }
        }

        /// <summary>
        /// Node the event has occured for.
        /// </summary>
        public ITreeTableNode Child
        {
            get
            { 
                return _child; 
            }
        }

        /// <summary>
        /// If true the reciever of the event should not create new view nodes for it.
        /// </summary>
        public bool DontCreateViewNode
        {
            get
            { 
                return _bDontCreateViewNode; 
            }
        }
    }
}
