/*
 * Shows an enum packet property as localized text. On the first packet read, each enum name maps
 * to a resource string in both directions. Writes turn the displayed text back into the enum's
 * integer value. Settings are neither read nor written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Controls
{
    /// <summary>
    /// Used for string parameters with a supplied look up table.
    /// </summary>
    public class StringLookupBinding_c : StringBinding_c
    {
        #region Data Members
        /// <summary>
        /// Set once the tables are built, so the first enum type seen fixes the mapping for this
        /// binding.
        /// </summary>
        private bool m_initialized = false;
        private Dictionary<object, string> m_enumToString = new Dictionary<object, string>();
        private Dictionary<string, object> m_stringToEnum = new Dictionary<string, object>();
        /// <summary>
        /// Last integer sent or read; it is reused when the current text matches no lookup entry,
        /// and it starts at 0.
        /// </summary>
        private int m_enumValue = 0;
        #endregion

        #region Construction and Property Access

        public StringLookupBinding_c()
            : base()
        {
        }

        #endregion

        #region Transfer data to and from dataPacket object

        public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket)
        {
            object enumVal;
            string text = this.Value as string;
            // When the text matches no key, the setter receives the previous m_enumValue instead
            // of failing.
            if (text != null && this.m_stringToEnum.TryGetValue(text, out enumVal))
            {
                this.m_enumValue = Convert.ToInt32(enumVal);
            }
            setMethod.Invoke(dataPacket, new object[] { m_enumValue });
        }

        public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
        {
            // Nothing is read until the tables are built, which needs FindStringResource to be
            // set.
            if (Initialize(getMethod.ReturnType))
            {
                this.m_enumValue = (int)getMethod.Invoke(dataPacket, null);
                this.Value = this.m_enumToString[getMethod.Invoke(dataPacket, null)];
            }
        }

        /// <summary>
        /// Both settings transfers do nothing, which replaces the string base's settings behaviour.
        /// </summary>
        public override void TransferParameterToSettings(EnvironmentKey_c key)
        {
            ;
        }

        public override void TransferParameterFromSettings(EnvironmentKey_c key)
        {
            ;
        }
        #endregion

        #region Virtual Method Implementation
        public override bool ParameterChanged(System.Reflection.MethodInfo getMethod, SolidCore.DataPacket_c dataPacket)
        {
            // Always rereads from the packet and reports a change, whether the value moved or not.
            TransferParameterFromPacket(getMethod, dataPacket);
            return true;
        }
        #endregion



        #region Helper Methods

        private bool Initialize(Type t)
        {
            // Builds the tables only once and only when FindStringResource exists; otherwise it
            // returns false and callers skip the transfer.
            if (!this.m_initialized && (null != Ui.FindStringResource))
            {
                if (t.IsEnum)
                {
                    EnumConverter converter = new EnumConverter(t);
                    foreach (string data in Enum.GetNames(t))
                    {
                        // For an enum Shade with member Dark, the key looked up is "Shade.Dark",
                        // and its resource text maps to and from Shade.Dark.
                        string key = Ui.FindStringResource(String.Format("{0}.{1}", t.Name, data));
                        object val = converter.ConvertFromString(data);
                        this.m_enumToString[val] = key;
                        // If two names share the same resource text, the later name overwrites the
                        // earlier one in this reverse table.
                        this.m_stringToEnum[key] = val;
                    }
                }
                else
                {
                    // A non-enum return type throws, and m_initialized stays false.
                    throw (new ApplicationException("Only understand eunum for StringLookupBinding"));
                }
                this.m_initialized = true;
            }
            return this.m_initialized;
        }

        #endregion
    }
}
