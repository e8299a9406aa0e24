/*
 * Property attribute, allowed more than once per property, that carries only a packet type and
 * path: it sets up no data node property and moves no data either way.
 */
using SolidCore;
using System;

namespace Controls
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class StaticVisibilityAttribute : LeafNodeAttribute
    {
        public StaticVisibilityAttribute(Type dataPacketType, string propertyPath)
            : base(dataPacketType, propertyPath)
        {
        }

        protected override void setupDataNodeProperty()
        {
        }

        public override void TransferDataToPacket(DataPacket_c dataPacket)
        {
        }

        public override void TransferDataFromPacket(DataPacket_c dataPacket)
        {
        }

    }
}
