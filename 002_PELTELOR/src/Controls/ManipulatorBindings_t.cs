/*
 * Typed value bindings that tie one wrapper property to one entry on a manipulator coupler. Each
 * subclass builds its kind of ManipulatorEntry_c (bool, double, point, wrapper or vector) from the
 * wrapper property, the selection's core wrapper, an ID from the coupler, the resource string, the
 * unit conversion and the UI. It then lets the base class initialize the entry and register it
 * with the coupler. UpdateManipulatorValue refreshes the entry from the wrapper and reports its
 * value through the coupler method for that type.
 * ManipulatorValueAttribute.CreateManipulatorValueBinding picks the subclass from the wrapper
 * property's return type.
 */
using System;
using System.Windows;
using System.Reflection;

using SolidCore;
using CmdInterface;

namespace Controls
{
    /// <summary>
    /// Base class holding construction data and the current entry; ManipulatorEntry stays null
    /// until a subclass's ConnectToSelection or ConnectToWrapper sets it.
    /// </summary>
    public abstract class ManipulatorValueBinding_c : BindingNode_c
    {
        private Type m_dataPacketType;
        private String m_propertyPath;
        private PropertyInfo m_wrapperProperty;
        /// <summary>
        /// Replaced on every connect; only the most recent entry is kept.
        /// </summary>
        private ManipulatorEntry_c m_calloutEntry;
        private String m_resourceName;
        public ManipulatorValueBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(true)
        {
            // Ui is set here so that subclasses can pass it into each entry they create.
            Ui = ui;
            m_dataPacketType = dataPacketType;
            m_propertyPath = propertyPath;
            m_wrapperProperty = wrapperProperty;
            m_resourceName = resourceName;
        }
        #region Transfer widget properties into packet
        public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket )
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
        public ManipulatorEntry_c ManipulatorEntry
        {
            get { return m_calloutEntry; }
            set { m_calloutEntry = value; }
        }
        public virtual void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            // The entry gets its starting value from the packet, depending on takeFromPacket,
            // before it is added, so the coupler never holds an uninitialized entry; the base
            // version alone, with no entry set, throws NullReferenceException.
            ManipulatorEntry.InitializeValue(dataPacket,takeFromPacket);
            mplrCplr.AddManipulatorEntry(ManipulatorEntry);
        }
        public virtual void ConnectToWrapper(IManipulatorCoupler cplr)
        {
            // Unlike ConnectToSelection, the starting value comes from the wrapper rather than
            // from a packet.
            ManipulatorEntry.TransferFromWrapper();
            cplr.AddManipulatorEntry(ManipulatorEntry);
        }
        public PropertyInfo WrapperProperty { get { return m_wrapperProperty; } }
        /// <summary>
        /// Holds the name already resolved by ManipulatorValueAttribute.ResoureceString when the
        /// binding was created.
        /// </summary>
        public String ResoureceString { get { return m_resourceName; } }

        /// <summary>
        /// Implementations refresh the entry from the wrapper, then report its typed value to the
        /// given coupler.
        /// </summary>
        public abstract void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler);

        public void SetToDefault()
        {
            // Resets only the entry; ManipulatorBinding_c.SetToDefault then sends the new value to
            // the coupler.
            ManipulatorEntry.SetToDefault();
        }
    }


	/// <summary>
	/// Used when the wrapper property returns bool.
	/// </summary>
	public class ManipulatorValueBoolBinding_c : ManipulatorValueBinding_c
	{
        public ManipulatorValueBoolBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(dataPacketType,propertyPath,wrapperProperty,resourceName,ui)
        {

        }

        public override void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            // The entry takes its ID from mplrCplr.getId() when created;
            // ManipulatorBinding_c.SetToDefault later reads it back as ManipulatorEntry.ID.
            ManipulatorEntry = new BoolManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            // The entry must exist before this base call, which initializes it and registers it
            // with the coupler.
            base.ConnectToSelection(dataPacket, mplrCplr, takeFromPacket);
        }
        public override void ConnectToWrapper(IManipulatorCoupler mplrCplr)
        {
            // Same entry construction as ConnectToSelection, but the base call takes the start
            // value from the wrapper.
            ManipulatorEntry = new BoolManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToWrapper(mplrCplr);
        }

        public override void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler)
        {
            ManipulatorEntry.TransferFromWrapper();
            // The type check guards the cast: for any other entry kind the wrapper is still read,
            // but nothing is sent to the coupler.
            if (ManipulatorEntry is BoolManipulatorEntry_c)
            {
                BoolManipulatorEntry_c bEntry = ManipulatorEntry as BoolManipulatorEntry_c;
                Boolean val = bEntry.BoolValue;
                // The first argument is the literal 0, not the entry's ID.
                manipulatorCoupler.OnManipulatorBoolChanged(0, val);
            }
        }
    }
	/// <summary>
	/// Used when the wrapper property returns double.
	/// </summary>
	public class ManipulatorValueDoubleBinding_c : ManipulatorValueBinding_c
	{
        public ManipulatorValueDoubleBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(dataPacketType, propertyPath, wrapperProperty, resourceName, ui)
        {

        }

        public override void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            ManipulatorEntry = new DoubleManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion , Ui);
            base.ConnectToSelection(dataPacket, mplrCplr, takeFromPacket);
        }

        public override void ConnectToWrapper(IManipulatorCoupler mplrCplr)
        {
            ManipulatorEntry = new DoubleManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToWrapper(mplrCplr);
        }
        public override void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler)
        {
            // Same pattern as the bool binding: refresh from the wrapper, check the entry kind,
            // then call OnManipulatorDoubleChanged with 0 as the first argument.
            ManipulatorEntry.TransferFromWrapper();
            if (ManipulatorEntry is DoubleManipulatorEntry_c)
            {
                DoubleManipulatorEntry_c bEntry = ManipulatorEntry as DoubleManipulatorEntry_c;
                Double val = bEntry.DoubleValue;
                manipulatorCoupler.OnManipulatorDoubleChanged(0, val);
            }
        }
    }
	/// <summary>
	/// Used when the wrapper property returns CorePoint_s.
	/// </summary>
	public class ManipulatorValuePointBinding_c : ManipulatorValueBinding_c
	{
        public ManipulatorValuePointBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(dataPacketType, propertyPath, wrapperProperty, resourceName, ui)
        {

        }

        public override void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            ManipulatorEntry = new PointManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToSelection(dataPacket, mplrCplr, takeFromPacket);
        }
        public override void ConnectToWrapper(IManipulatorCoupler mplrCplr)
        {
            ManipulatorEntry = new PointManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToWrapper(mplrCplr);
        }
        public override void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler)
        {
            ManipulatorEntry.TransferFromWrapper();
            if (ManipulatorEntry is PointManipulatorEntry_c)
            {
                PointManipulatorEntry_c bEntry = ManipulatorEntry as PointManipulatorEntry_c;
                // The point sent is the entry's PointValue after the wrapper refresh.
                CorePoint_s val = bEntry.PointValue;
                manipulatorCoupler.OnManipulatorPointChanged(0, val);
            }
        }
    }
	/// <summary>
	/// Used when the wrapper property returns any subclass of CoreWrapper_w.
	/// </summary>
	public class ManipulatorValueWrapperBinding_c : ManipulatorValueBinding_c
	{
        public ManipulatorValueWrapperBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(dataPacketType, propertyPath, wrapperProperty, resourceName, ui)
        {

        }

        public override void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            ManipulatorEntry = new WrapperManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToSelection(dataPacket, mplrCplr, takeFromPacket);
        }
        public override void ConnectToWrapper(IManipulatorCoupler mplrCplr)
        {
            ManipulatorEntry = new WrapperManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToWrapper(mplrCplr);
        }

        public override void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler)
        {
            ManipulatorEntry.TransferFromWrapper();
            if (ManipulatorEntry is WrapperManipulatorEntry_c)
            {
                WrapperManipulatorEntry_c bEntry = ManipulatorEntry as WrapperManipulatorEntry_c;
                // The value comes from the base ManipulatorEntry_c.Wrapper property, reached
                // through the explicit cast, and is sent through OnManipulatorWrapperChanged.
                CoreWrapper_w val = ((ManipulatorEntry_c)bEntry).Wrapper;
                manipulatorCoupler.OnManipulatorWrapperChanged(0, val);
            }
        }
    }
	/// <summary>
	/// Used when the wrapper property returns CoreVector_s.
	/// </summary>
	public class ManipulatorValueVectorBinding_c : ManipulatorValueBinding_c
	{
        public ManipulatorValueVectorBinding_c(Type dataPacketType, String propertyPath, PropertyInfo wrapperProperty, String resourceName, IUserInterface ui)
            : base(dataPacketType, propertyPath, wrapperProperty, resourceName, ui)
        {

        }

        public override void ConnectToSelection(DataPacket_c dataPacket, IManipulatorCoupler mplrCplr, bool takeFromPacket)
        {
            ManipulatorEntry = new VectorManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToSelection(dataPacket, mplrCplr, takeFromPacket);
        }
        public override void ConnectToWrapper(IManipulatorCoupler mplrCplr)
        {
            ManipulatorEntry = new VectorManipulatorEntry_c(WrapperProperty, mplrCplr.SelHandle.CoreWrapper, mplrCplr.getId(), ResoureceString, UnitsConversion, Ui);
            base.ConnectToWrapper(mplrCplr);
        }
        public override void UpdateManipulatorValue(IManipulatorCoupler manipulatorCoupler)
        {
            ManipulatorEntry.TransferFromWrapper();
            if (ManipulatorEntry is VectorManipulatorEntry_c)
            {
                VectorManipulatorEntry_c bEntry = ManipulatorEntry as VectorManipulatorEntry_c;
                // The vector sent is the entry's Direction after the wrapper refresh.
                CoreVector_s val = bEntry.Direction;
                manipulatorCoupler.OnManipulatorVectorChanged(0, val);
            }
        }
    }
}
