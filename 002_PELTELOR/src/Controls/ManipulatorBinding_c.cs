/*
 * Holds the runtime state for one selection's manipulator: the coupler that talks to the on-screen
 * manipulator and the list of typed value bindings. Values go out through UpdateManipulator and
 * SetToDefault, which push each binding's entry to the coupler. They come back when the coupler
 * raises ManipulatorChanged, which onManipulatorChanged turns into a wrapper update and a "Value"
 * property notification. The packet, settings and registry transfer overrides are empty, so this
 * binding stores none of its own state there.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Collections.Generic;

using CmdInterface;

namespace Controls
{
    public class ManipulatorBinding_c : BindingNode_c 
    {
        #region Private Data Members
        private IManipulatorCoupler m_manipulatorCoupler;
        /// <summary>
        /// Created once in the constructor and reused, so the same delegate instance is attached to
        /// the coupler and returned by ManipulatorEvenHandler.
        /// </summary>
        private UserChangedManipulatorEventHandler m_userChangedManipulator;
        #endregion

        #region Private Variables
        private ManipulatorValueBindingList_c m_valueBindingList = new ManipulatorValueBindingList_c();
        #endregion

        #region Constructor / Destructor
        #region ManipulatorBinding_c Constructor
        public ManipulatorBinding_c()
            : base(true)
        {
            m_userChangedManipulator = new UserChangedManipulatorEventHandler(onManipulatorChanged);
        }
        #endregion
        #endregion

        #region Public Methods
        #region Transfer widget properties into packet
        public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket)
        {
        }
        #endregion
        #region Transfer packet properties into the widget
        public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
        {
        }
        #endregion
        #region Transfer widget properties into settings
        public override void TransferParameterToSettings(EnvironmentKey_c key)
        {
        }
        #endregion
        #region Transfer settings properties into widget
        public override void TransferParameterFromSettings(EnvironmentKey_c key)
        {
        }
        #endregion
        #region Transfer widget properties into registry
        public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key)
        {
        }
        #endregion
        #region Transfer registry properties into widget
        public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key)
        {
        }
        #endregion
        #endregion
        #region Public Properties
        public IManipulatorCoupler ManipulatorCoupler
        {
            get { return m_manipulatorCoupler; }
            set
            {
                // Only the first assignment takes effect, so the handler is subscribed at most
                // once per binding and later sets are ignored; a null value throws at the
                // subscription line.
                if (m_manipulatorCoupler == null)
                {
                    m_manipulatorCoupler = value;
                    m_manipulatorCoupler.ManipulatorChanged += m_userChangedManipulator;
                }
            }
        }
        #endregion
        #region Public Property Overrides

        #region Overridden Visible Property
        public override Visibility Visible
        {
            set
            {
                base.Visible = value;
                // Mirrors visibility to the coupler as a bool: Visible shows it, while Hidden and
                // Collapsed both map to false.
                if (m_manipulatorCoupler != null)
                {
                    m_manipulatorCoupler.Visibility = value == Visibility.Visible;
                }
            }
        }
        #endregion
        #endregion
        public void onManipulatorChanged(ManipulatorEntry_c mplr)
        {
            // Copies the user's manipulator value into the wrapper first, so listeners to the
            // "Value" notification, such as ManipulatorAttribute's handler, see the updated
            // wrapper.
            mplr.TransferToWrapper();
            NotifyPropertyChanged("Value");

        }

        public void SetToDefault()
        {
            foreach(ManipulatorValueBinding_c valBind in ValueBindingList)
            {
                // Each entry is reset, then its ID and string value go to the coupler so the
                // displayed manipulator matches; without a coupler, only the entries are reset.
                valBind.SetToDefault();
                if(m_manipulatorCoupler != null)
                {
                    int id = valBind.ManipulatorEntry.ID;
                    String strValue = valBind.ManipulatorEntry.Value;
                    m_manipulatorCoupler.OnManipulatorStringChanged(id, strValue);
                }
            }
        }
        public void UpdateManipulator()
        {
            foreach (ManipulatorValueBinding_c valBind in ValueBindingList)
            {
                // Each value binding refreshes its entry from the wrapper and reports the typed
                // value to this coupler.
                valBind.UpdateManipulatorValue(m_manipulatorCoupler);
            }
        }
        public void AddValueBinding(ManipulatorValueBinding_c valueBinding)
        {
            m_valueBindingList.Add(valueBinding);
        }
        /// <summary>
        /// Only empties the list; entries already added to the coupler stay there.
        /// </summary>
        public void ClearValueBindings()
        {
            m_valueBindingList.Clear();
        }
        public ManipulatorValueBindingList_c ValueBindingList
        {
            get {return m_valueBindingList; }
        }

        public UserChangedManipulatorEventHandler ManipulatorEvenHandler
        {
            get { return m_userChangedManipulator;}
        }

        public void destroyManipulators()
        {
            m_manipulatorCoupler.destroyManipulator();
        }

        #region ManipulatorValueBindingList_c Class
        /// <summary>
        /// The constructor's 4 is only an initial capacity.
        /// </summary>
        public class ManipulatorValueBindingList_c : List<ManipulatorValueBinding_c>
        {
            public ManipulatorValueBindingList_c()
                : base(4)
            {
            }
        }
        #endregion
    }
}
