/*
 * Holds one string value and copies it to and from packets through reflected accessors, to and
 * from settings by key, and to and from the registry.
 */
using System.Reflection;

namespace Controls
{
    public class StringBinding_c : ValueBinding_c
    {
        #region Data Members
        /// <summary>
        /// Starts as empty, but a non-string packet value can make it null (see the packet read).
        /// </summary>
        private string m_string = "";
        #endregion

        #region Constructors
        public StringBinding_c()
            : base(true)
        {

        }
        #endregion

        #region Property Access
        public override string Value
        {
            get { return m_string; }
            set
            {
                m_string = value;
                NotifyPropertyChanged("Value");
            }
        }
        #endregion

        #region Transfer data to and from packets

        public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket)
        {
            // The setter receives the current value, which may be null.
            setMethod.Invoke(dataPacket, new object[] { this.Value });
        }

        public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
        {
            object result = getMethod.Invoke(dataPacket, null);
            // The `as` cast gives null for a null or non-string result, so Value can become null
            // here.
            this.Value = result as string;
        }

        public override void TransferParameterToSettings(EnvironmentKey_c key)
        {
            Ui.SettingsCoupler.SetString(key.Value, this.Value);
        }

        public override void TransferParameterFromSettings(EnvironmentKey_c key)
        {
            this.Value = Ui.SettingsCoupler.GetString(key.Value);
        }

        public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key)
        {
            string parameter = key.Value;
            EnvironmentCore.WpfRegistrycontrol RegistryControl = new EnvironmentCore.WpfRegistrycontrol(parameter);
            string stringToPass = this.Value;
            // A null value is written to the registry as an empty string.
            if (null == stringToPass)
            {
                stringToPass = "";
            }
            RegistryControl.SetValue(parameter, stringToPass);
        }

        public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key)
        {
            string parameter = key.Value;
            EnvironmentCore.WpfRegistrycontrol RegistryControl = new EnvironmentCore.WpfRegistrycontrol(parameter);
            string newValue = "";
            // Value changes, and change notice fires, only when the read reports success;
            // otherwise the old value is kept.
            if (RegistryControl.GetStringValue(parameter, ref newValue))
            {
                this.Value = newValue;
            }
        }

        #endregion
    }
}
