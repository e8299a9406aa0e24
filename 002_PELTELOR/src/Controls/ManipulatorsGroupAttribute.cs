/*
 * Declares the inactive-state options and the delegate signatures used for events about a changed
 * child packet, changed core data, a key pressed in the attribute tree, and resetting
 * manipulators.
 */
using System.Reflection;

namespace Controls
{
    public enum InactiveState_e
    {
        eEnabled,
        eDisabled,
        eHidden,
        eCollapsed
    }

    public delegate void PacketChangedEventHandler(PacketGroupAttribute parentAttr, PropertyInfo packetProperty, SolidCore.DataPacket_c newChildPacket, string propertyPath);

    public delegate void DataChangedEventHandler(PacketGroupAttribute sender, string corePropertyChanged);

    public delegate void AttrTreeKeyEventHandler(BindingNode_c binding, System.Windows.Controls.Control ctrl, System.Windows.Input.Key k);

    public delegate void ResetManipulatorsEventHandler(BindingNode_c binding);
}
