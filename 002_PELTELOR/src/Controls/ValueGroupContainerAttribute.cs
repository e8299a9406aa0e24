/*
 * Attribute for a value-group container node that registers under its own type and finds its
 * parent as the packet-group node at the parent path.
 */
using System;
using SolidCore;

namespace Controls
{
    public class ValueGroupContainerAttribute : ItemGroupContainerAttribute
    {
        public ValueGroupContainerAttribute(Type dataPacketType, string propertyPath)
            : base(dataPacketType, propertyPath, typeof(ValueGroupContainerAttribute))
        {
        }

        public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
        {
            // The parent key keeps this node's packet type but searches by PacketGroupAttribute.
            return root.ParentNode(new DataNodeKey_c(NodeKey.DataPacketType, NodeKey.ParentPath, typeof(PacketGroupAttribute)));
        }

        /// <summary>
        /// Active-child changes are ignored for this container.
        /// </summary>
        public override void changeActiveChild(int index, bool hintAttrChange)
        {
        }
    }
}
