/*
 * Wraps one data packet type and property path as a single-type ModelWrapperSetAttribute and
 * registers a selection for that property during construction. ProcessSelections builds an
 * OptionalSelection_c when the property carries OptionalModelRef, else a SingleSelection_c, and
 * appends it to the list SelSet holds for the packet type. IsSatisfied later asks that selection
 * whether the binding's current handle satisfies it.
 */
using System;
using System.Reflection;
using IxreLor;
using CmdInterface;


namespace Controls {
public class ModelWrapperAttribute : ModelWrapperSetAttribute {

    /// <summary>
    /// The one packet type is wrapped in a one-element array to fit the set base class, which
    /// handles several types.
    /// </summary>
    public ModelWrapperAttribute(Type dataPacketType, string propertyPath, int selectionListOrder): base(new Type[1] {dataPacketType}, propertyPath, selectionListOrder)
    {
        ProcessSelections();
    } // constructor

    public override void ProcessSelections()
    {
        // Only a property whose getter returns a CoreWrapper_w subclass gets a selection; for any
        // other, m_propertySel stays null and PropertySel throws when read.
        Type selType = NodeKey.DataProperty.GetGetMethod().ReturnType;

        if (selType.IsSubclassOf(typeof(CoreWrapper_w))) {
            SelectionList_c list;
            foreach (OptionalModelRef m in NodeKey.DataProperty.GetCustomAttributes(typeof(OptionalModelRef), false)) {
                m_propertySel = new OptionalSelection_c(selType, NodeKey.DataProperty, SelectionListOrder);
            }

            if ((m_propertySel == null) && (m_propertySel == null)) {
                m_propertySel = new SingleSelection_c(selType, NodeKey.DataProperty, SelectionListOrder);
            }

            if (m_propertySel == null) {
                throw new System.ApplicationException(string.Format("SingleSelectionBinding_c of type {0} is missing it's property {1}", NodeKey.DataPacketType, NodeKey.DataPath));
            }
            Type packetType = NodeKey.DataPacketType;
            list = SelSet[packetType];
            list.Add(m_propertySel);
        }
    } // ProcessSelections

    private SingleSelectionBinding_c SingleSelBinding {
        get {
            // Throws instead of returning null when the binding is not a SingleSelectionBinding_c,
            // so IsSatisfied can use it directly.
            SingleSelectionBinding_c singleSelBinding = Binding as SingleSelectionBinding_c;
            if (singleSelBinding == null) {
                throw new System.ApplicationException(string.Format("SingleSelectionBinding_c is missing for this type {0} and this property {1}", NodeKey.DataPacketType, NodeKey.DataPath));
            }
            return singleSelBinding;
        }
    }

    public override bool IsSatisfied(Type packetType)
    {
        SelectionHandle_c sel = null;
        // A handle is passed only when exactly one is held; with zero or several, Satisfied
        // receives null.
        if (SingleSelBinding.SelHandles.Count == 1) {
            sel = SingleSelBinding.SelHandles[0];
        }

        return PropertySel.Satisfied(sel);
    } // IsSatisfied

    private PropertySelection_c PropertySel {
        get {
            if (m_propertySel == null) {
                throw new System.ApplicationException(string.Format("ModelWrapperAttribute created without a PropertySelection_c"));
            }
            return m_propertySel;
        }
    }

    private PropertySelection_c m_propertySel;

} // ModelWrapperAttribute class

} // Controls namespace
