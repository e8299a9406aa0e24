using System;
using SolidCore;
using CmdInterface;

namespace Controls
{
    /// <summary>
    /// A selection list bound to a single packet type that processes its selections as soon as it is created.
    /// </summary>
    public class ModelWrapperListAttribute : ModelWrapperSetAttribute
    {
        public ModelWrapperListAttribute(Type dataPacketType, string propertyPath, int selectionListOrder)
            : base(new Type[] { dataPacketType }, propertyPath, selectionListOrder)
        {
            // Selections are processed in the constructor, so the list is filled as soon as the
            // attribute is made.
            ProcessSelections();
        }

        public override void ProcessSelections()
        {
            Type packetType = NodeKey.DataPacketType;
            string path = NodeKey.DataPath;
            SelectionList_c selList = SelSet[packetType];
            // An empty path and "ActivePacket" both mean the whole packet, not one property of it.
            if (path == "" || path == "ActivePacket")
            {
                selList.ProcessSelections(packetType);
                return;
            }
            selList.ProcessSelectionsForProperty(packetType, path);
        }
    }
}
