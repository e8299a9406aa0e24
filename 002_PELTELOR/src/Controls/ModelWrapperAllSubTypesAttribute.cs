/*
 * Through the CreateAttr override of UiAllSubClassAttrs, turns each subclass and path it is handed
 * into a ModelWrapperAttribute that carries the selection-list order given at construction.
 */
using System;
using IxreLor;

namespace Controls {
public class ModelWrapperAllSubTypesAttribute : UiAllSubClassAttrs {

    public ModelWrapperAllSubTypesAttribute(Type baseType, string packetPropertyPath, int selectionListOrder)
        : base(baseType, packetPropertyPath)
    {
        m_selectionListOrder = selectionListOrder;
    }

    public override UiAttribute CreateAttr(Type subClass, string path) {
        return new ModelWrapperAttribute(subClass, path, m_selectionListOrder);
    }


    /// <summary>
    /// Set once in the constructor and passed unchanged to every attribute CreateAttr builds.
    /// </summary>
    private int m_selectionListOrder;
} // ModelWrapperAllSubTypesAttribute class

} // namespace
