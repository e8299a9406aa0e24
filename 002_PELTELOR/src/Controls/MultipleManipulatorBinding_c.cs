using System;
using System.Collections.Generic;
using System.Windows;
using CmdInterface;


namespace Controls {
/// <summary>
/// Holds one manipulator binding per selection handle. It stores nothing in the packet, the
/// settings or the registry; those transfers are empty.
/// </summary>
public class MultipleManipulatorBinding_c : BindingNode_c {

    public class ManipulatorDictionary_c: Dictionary<SelectionHandle_c, ManipulatorBinding_c>{

        public ManipulatorDictionary_c() : base(8) { }
    }

    public MultipleManipulatorBinding_c() : base(true){
    }

    public override void TransferParameterToPacket(System.Reflection.MethodInfo setMethod, object dataPacket)
    {
    }


    public override void TransferParameterFromPacket(System.Reflection.MethodInfo getMethod, object dataPacket)
    {
    }


    public override void TransferParameterToSettings(EnvironmentKey_c key)
    {
    }

 
    public override void TransferParameterFromSettings(EnvironmentKey_c key)
    {
    }

    public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key)
    {
    }

    public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key)
    {
    }

    /// <summary>
    /// Add a binding which will create a manipulator for this selection
    /// </summary>
    /// <param name="selHandle"></param>
    public ManipulatorBinding_c AddManipulatorBinding(SelectionHandle_c selHandle)
    {
        // A selection can have only one manipulator binding, so a duplicate handle throws.
        if (m_manipulatorBingings.ContainsKey(selHandle)) {
            throw new ApplicationException("A manipulator binding already exists for this selection.");
        }

        m_manipulatorBingings[selHandle] = new ManipulatorBinding_c();

        return m_manipulatorBingings[selHandle];
    } //AddManipulatorBinding 

    public void RemoveManipulatorBinding(SelectionHandle_c selHandle)
    {
        if (m_manipulatorBingings.ContainsKey(selHandle)) {
            ManipulatorBinding_c manipulatorBinding = m_manipulatorBingings[selHandle];
            // Value bindings are cleared and the manipulators destroyed before the entry is
            // dropped, so nothing stays attached to a removed selection.
            manipulatorBinding.ClearValueBindings();
            manipulatorBinding.destroyManipulators();
            m_manipulatorBingings.Remove(selHandle);
        }
    } //RemoveManipulatorBinding

    public void UpdateManipulators()
    {
        foreach (ManipulatorBinding_c manipulatorBinding in m_manipulatorBingings.Values) {
            manipulatorBinding.UpdateManipulator();
        }
    }   //UpdateManipulators

    public void destroyManipulators()
    {
        // Manipulators are destroyed but the entries are kept, so the bindings can still be
        // updated or removed later.
        foreach (ManipulatorBinding_c manipBinding in m_manipulatorBingings.Values) {
            manipBinding.destroyManipulators();
        }
    }   //destroyManipulators

    /// <summary>
    /// This writeonly property sets the visibility of all of the manipulator bindings
    /// </summary>
    public override Visibility Visible {
        // Write-only. Setting it fans the value out to every current manipulator binding.
        set {
            foreach (ManipulatorBinding_c manipulatorBinding in m_manipulatorBingings.Values) {
                manipulatorBinding.Visible = value;
            }
        }
    } //Visible

    /// <summary>
    /// This method resets the Manipulator Path for all selections in the selectionHandleList
    /// to their default values.  If a selection does not have a manipulator binding, this
    /// does nothing.
    /// </summary>
    /// <param name="list"></param>
    public void SetSelectedToDefault(SelectionHandleList_c list)
    {
        // Handles without a manipulator binding are skipped silently.
        foreach (SelectionHandle_c selHandle in list) {
            if (m_manipulatorBingings.ContainsKey(selHandle)) {
                ManipulatorBinding_c manipulatorBinding = m_manipulatorBingings[selHandle];
                manipulatorBinding.SetToDefault();
            }
        }
    } //SetSelectedToDefault

    ManipulatorDictionary_c m_manipulatorBingings = new ManipulatorDictionary_c();
} // MultipleManipulatorBinding_c

} // namespace
