using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Event arguments for a tree table view events that deal with nodes and the collection of nodes.
    /// </summary>
    [Serializable]
    public class TreeTableViewNodeCollectionEventArgs : EventArgs
    {
        private int[] _indices;
        private TreeTableViewNode[] _nodes;
        private TreeTableViewNode[] _oldNodes;

        /// <summary>
        /// Construct new TreeTableViewNodeCollectionEventArgs with 1 index and node.
        /// </summary>
        /// <param name="nIndex">Index of node in collection the event is referring to.</param>
        /// <param name="node">The node the event is about. Maybe also the new node in collection.</param>
        public TreeTableViewNodeCollectionEventArgs(int nIndex, TreeTableViewNode node)
            : this(nIndex, node, null)
        { }

        /// <summary>
        /// Construct new TreeTableViewNodeCollectionEventArgs with 1 index, node and oldNode.
        /// </summary>
        /// <param name="nIndex">Index of node in collection the event is referring to.</param>
        /// <param name="node">The node the event is about. Maybe also the new node in collection.</param>
        /// <param name="oldNode">Old node in collection before the event occured.</param>
        public TreeTableViewNodeCollectionEventArgs(int nIndex, TreeTableViewNode node, TreeTableViewNode oldNode)
            : this(new int[] { nIndex }, new TreeTableViewNode[] { node }, oldNode != null ? new TreeTableViewNode[] { oldNode } : null)
        { }

        /// <summary>
        /// Construct new TreeTableViewNodeCollectionEventArgs with several indices and nodes.
        /// </summary>
        /// <param name="indices">Indices of nodes in collection the event is referring to.</param>
        /// <param name="nodes">The nodes the event is about. Maybe also the new nodes in collection.</param>
        public TreeTableViewNodeCollectionEventArgs(int[] indices, TreeTableViewNode[] nodes)
            : this(indices, nodes, null)
        { }

        /// <summary>
        /// Construct new TreeTableViewNodeCollectionEventArgs with several indices, nodes and old nodes.
        /// </summary>
        /// <param name="indices">Indices of node in collection the event is referring to.</param>
        /// <param name="nodes">The nodes the event is about. Maybe also the new node in collection.</param>
        /// <param name="oldNodes">Old nodes in collection before the event occured.</param>
        public TreeTableViewNodeCollectionEventArgs(int[] indices, TreeTableViewNode[] nodes, TreeTableViewNode[] oldNodes)
            : base()
        {
            _indices = indices;
            _nodes = nodes;
            _oldNodes = oldNodes;
        }

        /// <summary>
        /// Index of node.
        /// </summary>
        public int[] Indices
        {
            get
            {
                return _indices;
            }
        }

        /// <summary>
        /// Nodes the event has happened to.
        /// </summary>
        public TreeTableViewNode[] Nodes
        {
            get
            { 
                return _nodes; 
            }
        }

        /// <summary>
        /// Old nodes in collection before the event happened. Depending on event, also the replaced node.
        /// </summary>
        public TreeTableViewNode[] OldNodes
        {
            get
            { 
                return _oldNodes; 
            }
        }
    }
}
