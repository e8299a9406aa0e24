using System;
using SolidCore;
using CmdInterface;
using System.Windows;
using EnvironmentCore;

namespace Controls
{
    // reperesents a packet GroupACtion
    /// <summary>
    /// A packetgroup occurs when one a MainPacket or RootPacket is declared. A packetgrouop contains the
    /// attributes and the group of attributes that collect related packet data. 
    /// </summary>
    public class PacketGroupAttribute :ModalGroupAttribute
    {
        /// <summary>
        /// Set through the PacketArrayMember override and only read back here; this class never
        /// acts on it.
        /// </summary>
        bool m_packetArrayMember;
        protected DataPacket_c m_dataPacket;
        public event DataChangedEventHandler DataChanged;
        ReplacePacketEventHandler m_replacePacketHandler;

        /// <summary>
        /// A packet group with no property path, so it is keyed on the packet type alone.
        /// </summary>
        public PacketGroupAttribute(Type dataPacketType) :
                    base(dataPacketType, "",typeof(PacketGroupAttribute))
        {
            Initialize(dataPacketType);
        }

        public PacketGroupAttribute(Type dataPacketType, string propertyPath) :
                    base(dataPacketType, propertyPath,typeof(PacketGroupAttribute))
        {
            Initialize(dataPacketType);
        }

        public PacketGroupAttribute(Type dataPacketType, string propertyPath, Type classType) :
                    base(dataPacketType, propertyPath, classType)
        {
            Initialize(dataPacketType);
        }
        protected override void setupDataNodeProperty()
        {
        }

        /// <summary>
        /// Common code for initialization of the packet group.
        /// </summary>
        void Initialize(Type dataPacketType)
        {
            // IsSubclassOf is false for DataPacket_c itself, so only a derived packet type can
            // make a group.
            if (dataPacketType.IsSubclassOf(typeof(DataPacket_c)))
            {
                // Each group owns its own packet instance, built with the type's parameterless
                // constructor; a type without one throws here.
                m_dataPacket = (DataPacket_c)Activator.CreateInstance(dataPacketType);
            }
            else
            {
                throw new ApplicationException(string.Format("{0} is  not a subclass of {1}",dataPacketType.ToString(),
                                typeof(DataPacket_c).ToString()));
            }
        }

        /// <summary>
        /// Lookup order: an explicit parent, then a container keyed on the packet's declaring type
        /// and path, then a container keyed on the path alone, and finally the root.
        /// </summary>
        public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
        {
            // theparent is not null if it was explicitly set.
            if (Parent != null)
            {
                return Parent;
            }
            else
            {
                // For a nested packet class, DeclaringType is the enclosing type, so a container
                // declared by the outer class is matched first.
                DataNodeKey_c key = new DataNodeKey_c(NodeKey.DataPacketType.DeclaringType, NodeKey.DataPath,
                            typeof(ModalGroupContainerAttribute));

                if (root.NodeDictionary.ContainsKey(key))
                {
                    return (DataGroupAttribute)root.NodeDictionary[key];
                }
                else
                {
                    // A null packet type in the key matches a container that was registered for
                    // the path alone.
                    key = new DataNodeKey_c(null, NodeKey.DataPath, typeof(ModalGroupContainerAttribute));

                    if (root.NodeDictionary.ContainsKey(key))
                    {
                        DataGroupAttribute parent = (DataGroupAttribute)root.NodeDictionary[key];

                        // if the parent is the packet itself, then make the root the parent
                        if (parent.NodeKey.DataPacketType != NodeKey.DataPacketType)
                        {
                            return parent;
                        }
                        else
                        {
                            return root;
                        }
                    }
                    else
                    {
                        return root;
                    }
                }
            }
        }

        public override bool modalGroupForPacketType(Type t)
        {
            return DataPacket.GetType() == t;
        }

        public override bool PacketArrayMember
        {
            get { return m_packetArrayMember; }
            set { m_packetArrayMember = value;  }
        }

        public override DataPacket_c DataPacket
        {
            get { return m_dataPacket; }
        }

        public override void ClearAll()
        {
            DataPacket.ClearAll();
            base.ClearAll();
        }

        public override PacketGroupAttribute RootPacketAttribute()
        {
            if (m_dataPacket.IsRootPacket)
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A root packet defers to the base lookup; a non-root packet answers for itself only when
        /// it is a MainDataPacket_c.
        /// </summary>
        public override PacketGroupAttribute MainPacketAttribute()
        {
            if (m_dataPacket.IsRootPacket == false)
            {
                  if (m_dataPacket is MainDataPacket_c)
                  {
                      return this;
                  }
            }
            else
            {
                return base.MainPacketAttribute();
            }
            return null;
        }

        public override DataPacket_c OnOk()
        {
            return DataPacket;
        }

        public override PacketGroupAttribute ParentPacketGroup
        {
            get { return this; }
        }

        public string Name
        {
            get { return DataPacket.GetType().ToString(); }
        }
        /// <summary>
        /// True only when the parent is the root node itself; a group with no parent yet counts as
        /// false.
        /// </summary>
        public bool IsRootPacketGroup
        {
            get
            {
                if (Parent != null)
                {
                    if (Parent is RootGroupAttribute)
                    {
                        return true;
                    }
                }
                return false;
                
            }
        }

        #region Method:activateAttributeNodesFromRequest

        /// <summary>
        /// Values or states are copied only when the request carries this group's exact packet
        /// type; the base call still runs for every packet type.
        /// </summary>
        public override void  activateAttributeNodesFromRequest(DataPacket_c packet,  bool transferValues)
        {
 	        if (packet.GetType() == DataPacket.GetType())
            {
                /// transfer values from old packet to the new packet
                if( transferValues)
                {
                    TransferDataFromPacket(packet);
                }
                else
                {
                    TransferStatesFromPacket(packet);
                }
                ActivateAttributeNode(true);
            }
 	        base.activateAttributeNodesFromRequest(packet, transferValues);
        }
        #endregion

        #region Method:TransferDataFromPacket

        public override void TransferDataFromPacket(DataPacket_c dataPacket)
        {
            // Each leaf is enabled before the transfer, so a leaf disabled earlier still receives
            // the packet's value.
            foreach (LeafNodeAttribute attr in FilteredAttrs<LeafNodeAttribute>())
            {
                attr.Enabled = true;
                attr.TransferDataFromPacket(dataPacket);
            }
        }
        #endregion
        #region Method:TransferStatesFromPacket

        public override void TransferStatesFromPacket(DataPacket_c dataPacket)
        {
            foreach (LeafNodeAttribute attr in FilteredAttrs<LeafNodeAttribute>())
            {
                attr.Enabled = true;
                attr.TransferStatesFromPacket(dataPacket);
            }
        }
        #endregion
        #region Method:ActivateAttributeNode

        public override void ActivateAttributeNode(bool state)
        {
 	        // The base activation runs first so the leaves are activated before the selection and
 	        // focus are chosen.
 	        base.ActivateAttributeNode(state);
            foreach (LeafNodeAttribute attr in FilteredAttrs<LeafNodeAttribute>())
            {
                attr.ActivateAttributeNode(state);
            }
            if( state)
            {
                SetActiveSelection();
                SetFocusForGroup();
            }
        }

        #endregion

        /// <summary>
        /// Three passes, in this order: clear every list's active flag, then activate the first
        /// enabled list marked FirstSelection, and if none is found, activate every enabled list.
        /// </summary>
        public void SetActiveSelection()
        {
            // all selections attributes begin by withdrawing from
            // forcing focus.  for all selection attributes each selection attribute of
            // it's type. The only that shouls hold focus are
            // those that are satisified but allow for adding additional selections.
            // if none are selected then the first selection attribute that is active
            // should be the one given focus. However the remaining slots that are
            // greater than an stisifying selection should be left alone and not shown at all

            // if we are in the unfilled state all selection groups are switched off
            FilterAttrs<SelectionAttribute>( (SelectionAttribute attr) =>
            {
                SelectionBinding_c binding = (SelectionBinding_c)attr.Binding;
                binding.ActiveSelection = false;
                return false;
            });

            // The first active selection attribute that has not been satisfied with a selection.
            // is fully enabled and given focus for forcing additional selections
            if( FilterAttrs<SelectionAttribute>((SelectionAttribute attr) =>
            {
                if (attr.Enabled == true)
                {
                    SelectionBinding_c binding = (SelectionBinding_c)attr.Binding;
                    if (binding.FirstSelection == true)
                    {
                        binding.ActiveSelection = true;
                        // Returning true stops the walk, so at most one list becomes active in
                        // this pass.
                        return true;
                    }
                }
                return false;
            }) == null)
            {
                // we are in the saturated state every active selection attribute is turned on
                FilterAttrs<SelectionAttribute>((SelectionAttribute attr) =>
                {
                    if (attr.Enabled == true)
                    {
                        SelectionBinding_c binding = (SelectionBinding_c)attr.Binding;
                        binding.ActiveSelection = true;
                        return false;
                    }
                    return false;
                });
            }

        }

        /// <summary>
        /// A false return here means the focused list still needs picks, or can take more, so it
        /// stays in use.
        /// </summary>
        protected override bool ActivateSelAttr(DataAttribute attr, ref  bool activateNextChild)
        {
            SelectionAttribute selAttr = attr as SelectionAttribute;

            /// the set of selection attributes represents the ordered list of up to four selections
            if (selAttr != null)
            {
                // if has focus then that is the sigogle one that we are activating
                if (selAttr.HasFocus)
                {
                    if (selAttr.IsSatisfied(NodeKey.DataPacketType) == false || selAttr.AllowsMoreSelections(NodeKey.DataPacketType))
                    {
                        return false;
                    }
                    // because enough selections have been answered for this attribute. activate and give focus for adding
                    // more selections. Force the next forced selection to get focus
                    activateNextChild = true;
                }
                /// not selected at all.
                else
                {
                    // A selection list without focus is reported as handled and is left unchanged.
                    return true;
                }
            }
            else
            {
                return base.ActivateSelAttr(attr, ref activateNextChild);
            }
            return true;
        }

        /// <summary>
        /// Every selection child must be satisfied for this packet type before the base checks
        /// apply; an empty list fails at once.
        /// </summary>
        public override bool HasMinimumData()
        {
            foreach (DataAttribute each in ChildAttributes)
            {
                SelectionAttribute selAttr = each as SelectionAttribute;
                if (selAttr != null)
                {
                    if (selAttr.IsSatisfied(NodeKey.DataPacketType) == false)
                    {
                        return false;
                    }
                }
            }
            return base.HasMinimumData();
        }


        #region Method:AddChild

        public override void AddChild(DataAttribute child)
        {
            base.AddChild(child);
            // Each child is hooked to the current packet's change event as it is added.
            child.EnsurePacketChangedEventHandler(DataPacket);
            // The replace handler is subscribed once, however many children are added, so it never
            // fires twice.
            if (m_replacePacketHandler == null)
            {
                m_replacePacketHandler = LocalPacketReplaced;
                DataPacket.ReplacePacket += m_replacePacketHandler;
            }
        }

        /// <summary>
        /// This will switch out the replace the event handler for the new packet
        /// </summary>
        void LocalPacketReplaced(DataPacket_c oldPacket, DataPacket_c newPacket)
        {
            // The handler moves to the new packet, so a later replacement is still seen and the
            // old packet no longer holds a reference to this group.
            oldPacket.ReplacePacket -= m_replacePacketHandler;
            newPacket.ReplacePacket += m_replacePacketHandler;
            m_dataPacket = newPacket;
        }

        /// <summary>
        /// A change climbs parent by parent until it reaches the group directly under the root,
        /// which raises DataChanged.
        /// </summary>
        public override void NotifyDataChanged(DataAttribute sentBy,Type packetType)
        {
            if (IsRootPacketGroup)
            {
                // The path is null when the change has no sending attribute.
                string path = null;

                if( sentBy != null)
                {
                    DataNodeKey_c key = sentBy.NodeKey;
                    path = key.DataPath;
                }
                // Nothing is raised when nothing has subscribed to DataChanged.
                DataChangedEventHandler handler = DataChanged;
                if (handler != null)
                {
                    handler.Invoke(this, path);
                }
            }
            else
            {
                Parent.NotifyDataChanged(sentBy,packetType);
            }
        }

        /// <summary>
        /// Every child attribute writes its value, not just the leaves.
        /// </summary>
        public override void TransferDataToPacket( DataPacket_c dataPacket)
        {
            foreach (DataAttribute each in ChildAttributes)
            {
                each.TransferDataToPacket(dataPacket);
            }
        }

#endregion
    }
}
