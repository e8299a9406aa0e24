/*
 * Describes a manipulator as a leaf node in the attribute tree and builds its runtime bindings
 * when a selection is connected. ManipulatorValueAttribute instances add themselves to m_values.
 * ConnectToSelection then asks each one for a typed value binding, adds it to a
 * ManipulatorBinding_c taken from the node's MultipleManipulatorBinding_c, and registers its entry
 * with the selection's coupler. FindParentNode also links this node to a matching
 * ModelWrapperSetAttribute in the root's dictionary. Every lookup uses the declaring type of the
 * packet type when that declaring type derives from DataPacket_c, so a nested packet type resolves
 * against its outer packet.
 */
using System;
using System.Collections.Generic;

using SolidCore;

namespace Controls
{
    /// <summary>
    /// Leaf node whose data is carried by its value attributes and the coupler; its own packet
    /// transfer overrides do nothing.
    /// </summary>
    public class ManipulatorAttribute : LeafNodeAttribute
    {
        #region Private Data Members
        /// <summary>
        /// Filled by ManipulatorValueAttribute.ApplyAttribute; ConnectToSelection creates bindings
        /// in this list's order.
        /// </summary>
        private ManipulatorValueAttrList m_values = new ManipulatorValueAttrList();
        #endregion
      #region Constructor
        public ManipulatorAttribute(Type dataPacketType, String propertyPath)
            : base(dataPacketType, propertyPath)
        {
            // Tags the key so that lookups built with typeof(ManipulatorAttribute), as in
            // ManipulatorValueAttribute.ApplyAttribute, can find this node.
            NodeKey.AttributeType = typeof(ManipulatorAttribute);
        }
        #endregion
        #region Private Methods
        protected override void setupDataNodeProperty()
        {
            Type packetType = NodeKey.DataPacketType;
            // For a type declared inside a DataPacket_c subclass Outer, packetType becomes Outer,
            // and the leaf is resolved on Outer instead of the nested type.
            if (NodeKey.DataPacketType.DeclaringType != null && NodeKey.DataPacketType.DeclaringType.IsSubclassOf(typeof(DataPacket_c)))
            {
                packetType = NodeKey.DataPacketType.DeclaringType;
            }
            NodeKey.DataProperty = new PacketPropertyFinder_c(packetType, NodeKey.Leaf).LeafProperty;
        }
        public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
        {
            Type packetType = NodeKey.DataPacketType;
            if (NodeKey.DataPacketType.DeclaringType != null && NodeKey.DataPacketType.DeclaringType.IsSubclassOf(typeof(DataPacket_c)))
            {
                packetType = NodeKey.DataPacketType.DeclaringType;
            }
            String Path = NodeKey.ParentPath;
            // Looks up the parent by the parent path under the PacketGroupAttribute type; if
            // nothing is registered there, the root itself becomes the parent.
            DataNodeKey_c dataNodeKey = new DataNodeKey_c(packetType, Path, typeof(PacketGroupAttribute));
            if (root.NodeDictionary.ContainsKey(dataNodeKey))
            {
                // The selection attribute is linked only when the packet group parent is found.
                AttachToSelectionAttribute(root);
                return root.NodeDictionary[dataNodeKey] as DataGroupAttribute;
            }
            return root;

        }

        private void AttachToSelectionAttribute(RootGroupAttribute root)
        {
            Type packetType = NodeKey.DataPacketType;
            if (NodeKey.DataPacketType.DeclaringType != null && NodeKey.DataPacketType.DeclaringType.IsSubclassOf(typeof(DataPacket_c)))
            {
                packetType = NodeKey.DataPacketType.DeclaringType;
            }
            // Uses the full data path, not the parent path, together with the LeafNodeAttribute
            // type to find a selection attribute registered for the same path.
            DataNodeKey_c dataNodeKey = new DataNodeKey_c(packetType, NodeKey.DataPath, typeof(LeafNodeAttribute));
            if (root.NodeDictionary.ContainsKey(dataNodeKey))
            {
                DataAttribute selAttr = root.NodeDictionary[dataNodeKey];
                Type t = selAttr.GetType();
                // Only attributes of a type derived from ModelWrapperSetAttribute get this node as
                // their ManipulatorSet; any other attribute under the key is left alone.
                if (t.IsSubclassOf(typeof(ModelWrapperSetAttribute)))
                {
                    ((ModelWrapperSetAttribute)selAttr).ManipulatorSet = this;
                }
            }
        }
        /// <summary>
        /// Values move through the value bindings and the coupler, not through packet transfer.
        /// </summary>
        public override void TransferDataToPacket(DataPacket_c dataPacket)
        {
        }
        public override void TransferDataFromPacket(DataPacket_c dataPacket)
        {
        }
        #endregion
        #region Public Methods
        public void ConnectToSelection(CmdInterface.SelectionHandle_c selHandle, bool takeFromPacket)
        {
            // One ManipulatorBinding_c per selection handle; it is held by the multiple binding,
            // so DisconnectFromSelection can remove it with the same handle.
            ManipulatorBinding_c mplrBinding = MultipleManipulatorBinding.AddManipulatorBinding(selHandle);
            // The setter subscribes to the coupler's ManipulatorChanged, so user edits reach
            // onManipulatorChanged and then PropertyChangedEvent here.
            mplrBinding.ManipulatorCoupler = selHandle.ManipulatorCoupler;
            mplrBinding.PropertyChanged += PropertyChangedEvent;
            // The parent is expected to be the packet group found by FindParentNode; its packet
            // goes to each value binding together with takeFromPacket.
            PacketGroupAttribute packetGroup = Parent as PacketGroupAttribute;
			DataPacket_c dataPacket = packetGroup.DataPacket;

            foreach(ManipulatorValueAttribute manValAttr in m_values)
            {
                // Each value attribute produces a binding typed by its wrapper property's return
                // type, and that binding creates and registers its own entry.
                ManipulatorValueBinding_c mplrValBind = manValAttr.CreateManipulatorValueBinding();
                mplrBinding.AddValueBinding(mplrValBind);
                mplrValBind.ConnectToSelection(dataPacket, selHandle.ManipulatorCoupler, takeFromPacket);
            }
            // Runs only after every entry is registered; it re-reads each wrapper value and pushes
            // it to the coupler.
            mplrBinding.UpdateManipulator();
        }

        public void DisconnectFromSelection(CmdInterface.SelectionHandle_c selHandle)
        {
            MultipleManipulatorBinding.RemoveManipulatorBinding(selHandle);
        }
        public void addValueAttribute(ManipulatorValueAttribute value)
        {
            m_values.Add(value);
        }
        #endregion
        #region Public Properties
        public ManipulatorValueAttrList ValueList
        {
            get {return m_values; }
        }
        #endregion
        #region Public Subclasses
        /// <summary>
        /// The constructor's 8 is only an initial capacity, not a limit.
        /// </summary>
        public class ManipulatorValueAttrList : List<ManipulatorValueAttribute>
        {
            public ManipulatorValueAttrList()
                : base(8)
            {
            }
        }
        #endregion
        
		public void SetSelectedToDefault(CmdInterface.SelectionHandleList_c list)
        {
            MultipleManipulatorBinding.SetSelectedToDefault(list);
        }
        #region Overridden Properties
        /// <summary>
        /// Reports enabled regardless of any base state.
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }
        #endregion
        
        /// <summary>
        /// Throws ApplicationException when Binding is null or of another type, so
        /// ConnectToSelection, DisconnectFromSelection and SetSelectedToDefault stop at once if the
        /// node was bound with the wrong binding class.
        /// </summary>
        public MultipleManipulatorBinding_c MultipleManipulatorBinding
        {
            get 
            {
                if(Binding != null && Binding is MultipleManipulatorBinding_c )
                {
                    return Binding as MultipleManipulatorBinding_c;
                }
                else
                {
                    throw new ApplicationException("Binding type needed for ManipulatorAttribute is: MultipleManipulatorBinding_c");
                }
            }
        }
    }
}
