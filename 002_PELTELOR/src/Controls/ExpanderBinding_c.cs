/*
 * Holds an expander's open or closed state as a bindable flag and moves it between the control, a
 * data packet and the registry. ConnectBinding points an Expander's IsExpanded at this node's
 * IsChecked by the node's Name, and change notifications keep both sides in step. Settings
 * transfers do nothing.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;
using Serialization;

namespace Controls
{
  public class ExpanderBinding_c : BindingNode_c
  {
    #region data members

    protected bool m_state;

    #endregion //data members

    #region constructors

    public ExpanderBinding_c() : base(true)
    {
      // New nodes start expanded until a packet or registry value says otherwise.
      m_state = true;
    }

    #endregion //constructors

    #region properties


    public virtual bool IsChecked
    {
      // Notifying only on an actual change avoids redundant updates when the binding writes back
      // the same value.
      set { if (m_state != value) {m_state = value; NotifyPropertyChanged("IsChecked");}}
      get { return m_state; }
    }

    #endregion //properties
    #region methods


    public override void ConnectBinding(FrameworkElement element)
    {
      base.ConnectBinding(element);

      if (element is Expander)
      {
        element.SetBinding(Expander.IsExpandedProperty, String.Format("{0}.IsChecked", Name));
      }

    }
    public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket)
    {
      setMethod.Invoke(dataPacket, new object[] { IsChecked });
    }

    public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
    {
      object o = getMethod.Invoke(dataPacket, null);

      // The getter must return a bool, because unboxing any other value or null throws.
      IsChecked = (bool)o;
    }



    public override void TransferParameterToSettings(EnvironmentKey_c key)
    {
    }

    public override void TransferParameterFromSettings(EnvironmentKey_c key)
    {

    }


    public override void TransferParameterToRegistry(Serialization.RegistryEnvironmentKey_c key)
    {
      string subKey = key.Value;
      EnvironmentCore.WpfRegistrycontrol RegKey = new EnvironmentCore.WpfRegistrycontrol(subKey);
      bool temp = IsChecked;

      // The key's value serves as both the subkey and the value name.
      RegKey.SetValue(subKey, temp);
    }

    public override void TransferParameterFromRegistry(Serialization.RegistryEnvironmentKey_c key)
    {
      string subKey = key.Value;
      EnvironmentCore.WpfRegistrycontrol RegKey = new EnvironmentCore.WpfRegistrycontrol(subKey);
      bool val = false;

      // If GetBoolValue reports failure, IsChecked keeps its current state.
      if (RegKey.GetBoolValue(subKey, out val))
      {
        IsChecked = val;
      }
    }
    #endregion //methods
  }
}
