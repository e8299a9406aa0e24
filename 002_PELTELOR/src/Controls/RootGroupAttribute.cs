using System;
using System.Collections.Generic;
using EnvironmentCore;
using System.Windows;
using SolidCore;

namespace Controls
{
    // represents the Root Of the Datatree
    public class RootGroupAttribute : DataGroupAttribute
    {
        /// <summary>
        /// Holds every node in the tree by its key; FindParentNode relies on it to find container
        /// groups.
        /// </summary>
        public class DataNodeDictionary : Dictionary<DataNodeKey_c, DataAttribute>
        {
        }
        List<Type> m_classOrder;
        bool m_debugControls;
        DataNodeDictionary m_dataNodes;

        /// <summary>
        /// The root of the tree contains all the top level packets just one tier beneath it.
        /// Because this is the root it does not have a parent.
        /// </summary>
        public RootGroupAttribute()
            : base(typeof(DataPacket_c), "", typeof(RootGroupAttribute))
        {
            // The initial capacity of 8 only presizes the list, it sets no limit.
            m_classOrder = new List<Type>(8);
            m_dataNodes = new DataNodeDictionary();
        }

        public DataNodeDictionary NodeDictionary
        {
            get { return m_dataNodes; }
        }

        /// <summary>
        /// Falls back to the root for a null or unknown key, so a node is never left without a
        /// parent.
        /// </summary>
        public DataGroupAttribute ParentNode(DataNodeKey_c nodeKey)
        {
            if (nodeKey != null)
            {
                if (NodeDictionary.ContainsKey(nodeKey))
                {
                    return (DataGroupAttribute)NodeDictionary[nodeKey];
                }
            }
            return this;
        }

        /// <summary>
        /// Unlike ParentNode, returns null when the key is unknown, so a caller can tell that no
        /// parent was declared.
        /// </summary>
        public DataGroupAttribute ExplicitParentNode(DataNodeKey_c nodeKey)
        {
            if (nodeKey != null)
            {
                if (NodeDictionary.ContainsKey(nodeKey))
                {
                    return (DataGroupAttribute)NodeDictionary[nodeKey];
                }
            }
            return null;
        }
        public bool DebugControls
        {
            get { return m_debugControls; }
            set { m_debugControls = value; }
        }
    }
}
