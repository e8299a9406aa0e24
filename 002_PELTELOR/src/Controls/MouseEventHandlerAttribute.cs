using System;
using IxreLor;

namespace Controls {
/// <summary>
/// Lets a point property be picked with the mouse. Activation arms a tracker, mouse moves update
/// the point live for preview, and a left click fixes it.
/// </summary>
public class MouseEventHandlerAttribute : LeafNodeAttribute {
    public enum ApplyCondition_e {
        PreviewOnly,
        Ok,
    } // ApplyCondition_e enum

    public MouseEventHandlerAttribute(Type dataPacketType, string propertyPath)
        : base(dataPacketType, propertyPath)
    {
    } // constructor

    /// <summary>
    /// This method is called when the mouse button is pressed and the mouse event handler attribute has focus
    /// <para>It should return true if it handled the event otherwise pass event to RootGroupAtribute.OnLButtonDown</para>
    /// </summary>
    /// <param name="request"></param>
    /// <param name="modelPoint"></param>
    /// <returns></returns>
    public override bool OnLButtonDown(IxreLor.Request_c request, CorePoint_s modelPoint)
    {
        // A click is consumed only while tracking and only once a point has been recorded by a
        // mouse move. Otherwise it falls through to the caller.
        if (m_trackerStarted) {
            if (Binding != null) {
                if (Binding is PointBinding_c) {
                    PointBinding_c pointBinding = Binding as PointBinding_c;
                    if (pointBinding.Point != null) {
                        m_trackerStarted = false;
                        pointBinding.Point = modelPoint;
                        return true;
                    }
                }
            }
        }
        return false;
    } // OnLButtonDown(Request_c request, CorePoint_s modelPoint)

   /// <summary>
   /// The DisplayGroup will call this method when the attribute is activated or deactivated.
   /// 
   /// Attribute nodes are responsible for activating the requested control
   /// </summary>
   /// <param name="state"></param>
    public override void ActivateAttributeNode(bool state)
    {
        // The base is always activated with true, even on deactivation, so selection marks stay
        // on. The state argument only controls the tracker.
        base.ActivateAttributeNode(true); // activate to turn on selection marks.

        // Focus is set even when the node is being deactivated.
        HasFocus = true;
        if (state == true) {
            // record a new value
            if (Binding != null) {
                if (Binding is PointBinding_c) {
                    PointBinding_c pointBinding = Binding as PointBinding_c;
                    // Tracking starts only when no point is recorded yet. Reactivating with an
                    // existing point keeps that point.
                    if (pointBinding.Point == null) {
                        m_trackerStarted = true;
                    }
                }
            }
        }
        else {
            m_trackerStarted = false;
        }
    } // ActivateAttributeNode

    public override void ClearFocus(DataAttribute attrIn)
    {
    } // ClearFocus

    /// <summary>
    /// Data counts as complete only after the click has ended tracking and a point exists. While
    /// tracking, the point is still a preview.
    /// </summary>
    public override bool HasMinimumData()
    {
    if (!m_trackerStarted) {
            if (Binding != null) {
                if (Binding is PointBinding_c) {
                    PointBinding_c pointBinding = Binding as PointBinding_c;
                    if (pointBinding.Point != null) {
                        return true;
                    }
                }
            }
        }

        return false;
    } // HasMinimumData

    public override bool HasMinimumToPreview()
    {
        return m_trackerStarted;
    } // HasMinimumToPreview

    /// <summary>
    /// This method is called when the mouse is moved and the mouse event handler attribute has focus
    /// </summary>
    /// <param name="request"></param>
    /// <param name="modelPoint"></param>
    /// <returns></returns>
    public override bool OnMouseMove(IxreLor.Request_c request, CorePoint_s modelPoint)
    {
        if (m_trackerStarted) {
            if (Binding != null) {
                if (Binding is PointBinding_c) {
                    PointBinding_c pointBinding = Binding as PointBinding_c;
                    // Every move overwrites the point, and the Point setter raises a change on
                    // "Value" to refresh the display.
                    pointBinding.Point = modelPoint;
                    return true;
                }
            }
        }
        return false;
    } // OnMouseMove(Request_c request, CorePoint_s modelPoint)

    /// <summary>
    /// This method is called when the mouse button is released and the mouse event handler attribute has focus
    /// </summary>
    /// <param name="request"></param>
    /// <param name="modelPoint"></param>
    /// <returns></returns>
    public override bool OnLButtonUp(IxreLor.Request_c request, CorePoint_s modelPoint)
    {
        return false;
    } // OnLButtonUp(Request_c request, CorePoint_s modelPoint)

    /// <summary>
    /// This attribute overrides base.ClearAll and reinitalizes the point binding value.
    /// </summary>
    public override void ClearAll()
    {
        if (Binding != null) {
            if (Binding is PointBinding_c) {
                PointBinding_c pointBinding = Binding as PointBinding_c;
                // Resetting the point to null means the next activation starts tracking again.
                pointBinding.Point = null;
                m_trackerStarted = false;
            }
        }
        base.ClearAll();
    } // ClearAll

    public override void TransferDataToPacket(DataPacket_c dataPacket)
    {
        // The base transfer runs first, then the point is written through the property's setter.
        base.TransferDataToPacket(dataPacket);
        Binding.TransferParameterToPacket(this.NodeKey.DataProperty.GetSetMethod(), dataPacket);
    }


    public override void TransferDataFromPacket(DataPacket_c dataPacket)
    {
        Binding.TransferParameterFromPacket(this.NodeKey.DataProperty.GetGetMethod(), dataPacket);
    }


    private bool m_trackerStarted;
} // MouseEventHandlerAttribute class

} // namespace
