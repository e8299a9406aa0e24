/*
 * A modal group over several data packet types that share one property path, holding one child
 * PacketGroupAttribute per type and treating one child as active. CreateChildPacketGroups builds
 * the children, and ActiveChild decides which one supplies DataPacket; most validation, selection,
 * transfer and OK calls are forwarded to it. NotifyDataChanged switches the active child to the
 * first child with minimum data and raises PacketTypeChanged, so the parent packet group receives
 * the new child packet for the property. The BoolBinding_c check state follows this node's
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using IxreLor;
using CmdInterface;



namespace Controls {
public class PacketGroupArrayAttribute : ModalGroupAttribute {
    /// <summary>
    /// The first type keys this node in the base class, so the array must hold at least one type;
    /// the full list is kept in m_packets in the given order.
    /// </summary>
    public PacketGroupArrayAttribute(Type[] dataPacketTypes, string propertyPath)
        :base(dataPacketTypes[0], propertyPath, typeof(PacketGroupArrayAttribute))
    {
        m_packets.AddRange (dataPacketTypes);
    } // constructor

    public void CreateChildPacketGroups(RootGroupAttribute rootGroupNode, PropertyInfo propInfo)
    {
        foreach (Type dptype in m_packets) {
            // Each child is keyed by its own packet type plus this node's path and the
            // ModalGroupAttribute kind, so types already in the root's dictionary are skipped and
            // not added twice.
            DataNodeKey_c childKey = new DataNodeKey_c(dptype, NodeKey.DataPath, typeof(ModalGroupAttribute));
            if (!rootGroupNode.NodeDictionary.ContainsKey(childKey)) {

                PacketGroupAttribute pga = DataGroupForType.Group(dptype, NodeKey.DataPath);
                // Parent and PacketArrayMember are set before AddPacketAttribute registers the
                // child under this node's binding.
                pga.Parent = this;
                pga.PacketArrayMember = true;
                UserInterface.AddPacketAttribute(propInfo, Binding, pga);
            }
        }



    }// CreatChildPacketGroups


    public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
    {
        // The container is looked up with a null packet type, so a ModalGroupContainerAttribute on
        // the same path becomes the parent whatever its packet type.
        DataNodeKey_c modalAttrKey = new DataNodeKey_c(null, NodeKey.DataPath, typeof(ModalGroupContainerAttribute));
        if (root.NodeDictionary.ContainsKey(modalAttrKey)) {
            return root.NodeDictionary[modalAttrKey] as DataGroupAttribute;
        }
        return root; // not in modal container, root is the best place to put it.
    }// FindParentNode


    public override bool modalGroupForPacketType(Type t)
    {
        foreach (Type packetType in m_packets) {
            if (packetType == t) {
                return true;
            }
        }
        return false;
    } // modalGroupForPacketType


    public BoolBinding_c BoolNode {
        get {

            BoolBinding_c boolBinding = Binding as BoolBinding_c;
            // ActivateAttributeNode writes IsChecked through this property, so a non-BoolBinding_c
            // binding makes activation throw.
            if (boolBinding == null) {
                throw new System.ApplicationException(string.Format("Missing BoolBinding_c for this type {0} and this property {1}", NodeKey.DataPacketType, NodeKey.DataPath));
            }
            return boolBinding;
        }
    }

    public IEnumerable ChildGroups {
        get {
            // Lazily yields only the PacketGroupAttribute children, skipping any other attribute
            // kinds.
            foreach (DataAttribute attr in ChildAttributes) {
                if (attr is PacketGroupAttribute) {
                    yield return attr as PacketGroupAttribute;
                }
            }
        }
    }

    public PacketGroupAttribute ActiveChild {
        get {
            // Defaults to the first child on first read; if that child is not a
            // PacketGroupAttribute, the cast yields null and the default is tried again on the
            // next read.
            if (m_activeChild == null && ChildAttributes.Count > 0)
            { 
                m_activeChild = ChildAttributes[0] as PacketGroupAttribute;
            }
            return m_activeChild;
        }
        set {
            m_activeChild = value;
        }
    }

    public override DataPacket_c DataPacket {
        get {
            // With no children this returns null, so callers of DataPacket must handle a null
            // packet.
            if (ActiveChild == null) {
                return null;
            }
            return ActiveChild.DataPacket;
        }
    }

    public override void activateAttributeNodesFromRequest(IxreLor.DataPacket_c packet, bool transferValues)
    {
        // If there is an ActiveChild...
        Type activeDataPacketType = null;
        if (ActiveChild != null)
        {
            activeDataPacketType = ActiveChild.DataPacket.GetType();
        }

        // Deactivate any node that isn't the current ActiveChild
        foreach (PacketGroupAttribute pga in ChildGroups)
        {
            // Children are matched by the runtime type of their packets; with no active child the
            // type is null, so every child is deactivated.
            bool shouldDeactivate = pga.DataPacket.GetType() != activeDataPacketType;
            if (shouldDeactivate)
            {
                pga.ActivateAttributeNode(false);
            }
        }

        // Activate the ActiveChild
        if (ActiveChild != null)
        {
            // Activating after the deactivation pass leaves exactly the active child switched on
            // even if another child shared its packet type.
            ActiveChild.ActivateAttributeNode(true);
        }

        // Activate this node if it should be active
        if (modalGroupForPacketType(packet.GetType()))
        {
            base.activateAttributeNodesFromRequest(packet, transferValues);
        }
    }// activateAttributeNodesFromRequest

    public override void ActivateAttributeNode(bool state)
    {
        // The check state is updated before the base activation runs, so it matches the new state
        // whatever the base does.
        BoolNode.IsChecked = state;
        base.ActivateAttributeNode(state);
        // Deactivation cascades to every child group; activation leaves children alone because
        // activateAttributeNodesFromRequest picks which child to switch on.
        if (state == false) {
            foreach (PacketGroupAttribute attr in ChildGroups) {
                attr.ActivateAttributeNode(false);
            }
        }
    } // ActivateAttributeNode

    public override bool RequiresDeselection(Request_c request, DataPacket_c packet, SelectionHandle_c hSelection, SelectionHandleList_c deselectList)
    {
        // Deselection and new-selection handling belong entirely to the active child's packet
        // group.
        return ActiveChild.RequiresDeselection(request, packet, hSelection, deselectList);
    }

    public override bool OnNewSelection(IxreLor.Request_c request, IxreLor.DataPacket_c packet, CmdInterface.SelectionHandle_c hSelection, CmdInterface.SelectionHandleList_c deselectList)
    {
        return ActiveChild.OnNewSelection(request, packet, hSelection, deselectList);

    }


    public override void NotifyDataChanged(DataAttribute sentBy, System.Type dataPacketType)
    {
        if (Enabled) {
            // The first child, in FilteredAttrs order, with minimum data decides: if the second of
            // three children is the first complete one, it becomes active unless its packet type
            // already matches the active child's, and the loop stops at it either way.
            foreach (PacketGroupAttribute childPacketAttribute in FilteredAttrs<PacketGroupAttribute>())
            {
                if (childPacketAttribute.HasMinimumData())
                {
                    if (childPacketAttribute.DataPacket.GetType() != ActiveChild.DataPacket.GetType())
                    {
                        changeActiveChild(childPacketAttribute, false);
                    }
                    break;
                }
            }
            // The parent is notified with the active child's packet type, which may have just
            // changed above.
            this.Parent.NotifyDataChanged(sentBy, ActiveChild.DataPacket.GetType());
        }

    } // NotifyDataChanged

    private void changeActiveChild(PacketGroupAttribute newPacketAttr, bool hintAttrChange)
        {
        // The active child is set before the event is raised, so handlers reading ActiveChild or
        // DataPacket see the new child.
        ActiveChild = newPacketAttr;
        // notify tree
        // find closest packet group attribute
        PacketGroupAttribute parentPacketGroup = this.ParentPacketGroup;
        if (parentPacketGroup == null) {
            throw new System.ApplicationException(string.Format("No PacketGroupAttribute in path to root"));
        }
        DataPacket_c parentDataPacket = parentPacketGroup.DataPacket;
        DataPacket_c childDataPacket = ActiveChild.DataPacket;
        // Finds, in the parent packet's type, the property named by this node's NodeKey.Leaf,
        // which is the slot the new child packet is meant for.
        PacketPropertyFinder_c ppFinder = new PacketPropertyFinder_c(parentDataPacket.GetType(), NodeKey.Leaf);
        // NotifyDataChanged passes false, so the new child's data path is sent as the hint;
        // passing true sends null.
        string hintAttr = (!hintAttrChange) ? (newPacketAttr.NodeKey.DataPath) : (null);
        PacketTypeChanged(parentPacketGroup, ppFinder.LeafProperty, childDataPacket, hintAttr);

     
    } // changeActiveChild

    public override void TransferDataToPacket(DataPacket_c dataPacket)
    {
        // Writing requires the packet to match the active child's packet type; any other type
        // throws instead of being written partly.
        if (ActiveChild.DataPacket.GetType() == dataPacket.GetType()) {
            ActiveChild.TransferDataToPacket(dataPacket);
        } else {
            throw new System.ApplicationException("ActiveChild did not match data packet type.");
        }
    } // TransferDataToPacket

    public override void TransferDataFromPacket(DataPacket_c dataPacket)
    {
        // Reading a packet also makes the child with the matching packet type active; a packet of
        // no child's type changes nothing.
        foreach (PacketGroupAttribute childPacketAttribute in ChildGroups) {
            if (childPacketAttribute.DataPacket.GetType() == dataPacket.GetType()) {
                ActiveChild = childPacketAttribute;
                ActiveChild.TransferDataFromPacket(dataPacket);
                break;
            }
        }
    } // TransferDataFromPacket

    public override void TransferStatesFromPacket(DataPacket_c dataPacket)
    {
        foreach (PacketGroupAttribute childPacketAttribute in ChildGroups) {
            if (childPacketAttribute.DataPacket.GetType() == dataPacket.GetType()) {
                // Same matching as TransferDataFromPacket: the matching child becomes active
                // before it reads its states.
                ActiveChild = childPacketAttribute;
                ActiveChild.TransferStatesFromPacket(dataPacket);
                break;
            }
        }
    } // TransferStatesFromPacket

    public override bool HasMinimumData()
    {
        return ActiveChild.HasMinimumData();
    } // HasMinimumData()

    public override bool HasMinimumToPreview()
    {
        return ActiveChild.HasMinimumToPreview();
    }// HasMinimumToPreview

    public override DataPacket_c OnOk()
    {
        return ActiveChild.OnOk();
    } // on OK

    public event PacketChangedEventHandler PacketTypeChanged;

    /// <summary>
    /// Order here is the order given to the constructor and the order CreateChildPacketGroups
    /// builds children in.
    /// </summary>
    List<Type> m_packets = new List<Type>();

    /// <summary>
    /// Null until ActiveChild is first read with children present or set explicitly.
    /// </summary>
    PacketGroupAttribute m_activeChild;

} // class PacketGroupArrayAttribute 

} // Controls namespace
