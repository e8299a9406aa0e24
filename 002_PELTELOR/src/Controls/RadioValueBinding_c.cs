using System;
using System.Linq;
using System.Windows.Controls;
using System.Reflection;

using CmdInterface;
using System.Windows;
using EnvironmentCore;

namespace Controls {
/// <summary>
/// One radio option. Several bindings share a packet property, and only the checked one writes its
/// value.
/// </summary>
public class RadioValueBinding_c : BoolBinding_c {

    public RadioValueBinding_c()  {
       ControlAction = InactiveState_e.eEnabled;
    }

    /// <summary>
    /// This method uses reflection to write the date to the data packet.
    /// </summary>
    /// <param name="setMethod"></param>
    /// <param name="dataPacket"></param>
    public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket){
       
        // Unchecked radios write nothing, so the checked one's value is never overwritten by a
        // sibling.
        if (IsChecked) {
            setMethod.Invoke(dataPacket, new object[1] { m_radioValue });
        }
    }  // TransferParameterToPacket

    /// <summary>
    /// This method uses reflection to read the data from the data packet.
    /// </summary>
    /// <param name="getMethod"></param>
    /// <param name="dataPacket"></param>
    public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
    {
     
    	object returnedValue = getMethod.Invoke(dataPacket, null);
        // The property must return an int; the cast throws otherwise.
        int val = (int) returnedValue;
        // The option is checked when the packet value equals its RadioValue, the value it writes.
        IsChecked = (m_radioValue == val);
    }  // TransferParameterFromPacket

   public int RadioValue {
        get { return m_radioValue; }
        set { m_radioValue = value; }
    }  // RadioValue

    public int RadioItemIndex {
        get { return m_index; }
        set { m_index = value; }
    } // RadioItemIndex



   /// <summary>
   /// This method copies the parameter from the application to the registry
   /// if the method is called from TransferDataToRegistry
   /// </summary>
   /// <param name="key"></param>
   public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key) {
       if (IsChecked) {
           String regPath = key.Value;
           WpfRegistrycontrol registry = new WpfRegistrycontrol(regPath);
           // The registry stores the item index, matching the comparison made on read.
           int valueForRegistry = RadioItemIndex;
           registry.SetValue(regPath, valueForRegistry);
       }
   }

   /// <summary>
   /// This method copies the registry to the Parameter if it is called from
   /// TransferDataFromRegistry
   /// </summary>
   /// <param name="key"></param>
   public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key) {
       String regPath = key.Value;
       WpfRegistrycontrol registry = new WpfRegistrycontrol(regPath);
       int registryValue = 0;
       // A missing value or a different index leaves the option's checked state unchanged; it is
       // never cleared here.
       if (registry.GetIntValue(regPath, ref registryValue)) {
           if (registryValue == RadioItemIndex) {
               IsChecked = true;
           }
       } 
   } // TransferParameterFromRegistry

    private int m_index;
    private int m_radioValue;
}  // RadioValueBinding_c class

}  // Controls namespace
