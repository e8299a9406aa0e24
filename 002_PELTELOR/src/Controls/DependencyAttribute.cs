using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using SolidCore;

namespace Controls
{
    /// <summary>
    /// List of XAML attributes that define relationships between XAML controls
    /// </summary>
    /// <remarks>A dependency attribute relies on/depends on a specified/binded XAML control of the dialog.</remarks>
    public abstract class DependencyAttribute : ControlAttribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DependencyAttribute()
		{
		}
	}

	/// <summary>
	/// Base class for XAML dependency attributes associated to activation controls. A single activation control is associated with another single activation control if an XAML dependency attribute exists between the two. Examples of such XAML controls include CheckBox and PlaneSelectionControl which involve an activation state: checked/unchecked and selected/unselected respectively. When any of these controls are changed, the other activation control's state can be updated.
	/// </summary>
	public abstract class ActivationDependencyAttribute : DependencyAttribute
	{
		protected DataNodeKey_c m_key;
		protected PropertyInfo m_propertyInfo;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
		public ActivationDependencyAttribute(Type dataPacketType, String propertyPath)
		{
			// Resolves the property once at construction, so every shouldActivate call reuses the
			// same PropertyInfo instead of searching the packet type again.
			m_key = new DataNodeKey_c(dataPacketType, propertyPath, typeof(LeafNodeAttribute));
			m_propertyInfo = new PacketPropertyFinder_c(m_key.DataPacketType, m_key.Leaf).LeafProperty;
		}

		/// <summary>
		/// On activation/applying the attribute, add the attribute from the binded node
		/// </summary>
		/// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group. </param>
		/// <param name="node">XAML control node to which the attribute is applied</param>
		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// Registers with the node rather than acting now; the node later calls shouldActivate
			// with each data packet.
			node.AddDependencyAttribute(this); 
		}

		/// <summary>
		/// Get data packet to determine whether or not to activate
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		/// <returns>True if the control should be activated</returns>
        public abstract bool shouldActivate(DataPacket_c dataPacket);
	}

    /// <summary>
    /// This class is specific to Integer Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    public class ActivationDependencyIntAttribute : ActivationDependencyAttribute
    {
        protected Object m_validValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="validValue">Value of data provided from the Property Path</param>
        public ActivationDependencyIntAttribute(Type dataPacketType, String propertyPath, Object validValue)
            : base(dataPacketType, propertyPath)
        {
            m_validValue = validValue;
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate( DataPacket_c dataPacket )
        {
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke( dataPacket, null );
            // Both the packet value and the stored value are unboxed as Int32, so a property or
            // constructor argument of any other type, such as an enum or Int64, throws
            // InvalidCastException.
            Int32 val = (Int32)value;
            Int32 val1 = (Int32)m_validValue;
            return val == val1;
        }
    }

    /// <summary>
    /// This class is specific to Geometry Wrapper Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    public class ActivationDependencyGeomWrapperAttribute : ActivationDependencyAttribute
    {
        protected Object[] m_validValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="validValue">Value of data provided from the Property Path</param>
        public ActivationDependencyGeomWrapperAttribute(Type dataPacketType, String propertyPath, Object[] validValue)
            : base(dataPacketType, propertyPath)
        {
            // Copies the caller's array so later changes to it do not alter this attribute's valid
            // set.
            int count = validValue.GetLength(0);
            m_validValue = new Object[count];
            int index = 0;
            foreach (Object item in validValue)
            {
                m_validValue[index] = validValue[index];
                index++;
            }
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke(dataPacket, null);

            GeometryWrapper_w wrapper = value as GeometryWrapper_w;
            if (wrapper != null)
            {
                Type classType = wrapper.getWrapperType();
                if (classType != null)
                {
                    foreach (Object item in m_validValue)
                    {
                        // Matches by the wrapped type's full name as a string, so each entry must
                        // be a string such as a namespace-qualified class name; a Type object in
                        // the array never matches.
                        if (item.Equals(classType.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            // A null value, a non-wrapper value, or a wrapper with no type all leave the control
            // inactive.
            return false;
        }
    }

    /// <summary>
    /// This class is specific to Geometry Adjunct Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    public class ActivationDependencyGeomAdjunAttribute : ActivationDependencyAttribute
    {
        protected String m_validMethod;
        protected Type m_dataPacketType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="validMethod">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        public ActivationDependencyGeomAdjunAttribute(Type dataPacketType, String propertyPath, String validMethod)
            : base(dataPacketType, propertyPath)
        {
            m_validMethod = validMethod;
            m_dataPacketType = dataPacketType;
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo fieldsetter = m_propertyInfo.GetGetMethod();
            Object fieldvalue = fieldsetter.Invoke(dataPacket, null);
            if (fieldvalue != null)
            {
                // The second property, named by validMethod, is looked up on every call, not
                // cached like the first.
                DataNodeKey_c key = new DataNodeKey_c(m_dataPacketType, m_validMethod, typeof(LeafNodeAttribute));
                PropertyInfo fieldpropInfo = new PacketPropertyFinder_c(key.DataPacketType, key.Leaf).LeafProperty;
                MethodInfo getter = fieldpropInfo.GetGetMethod();
                Object value = getter.Invoke(dataPacket, null);
                // Only a boxed Boolean true counts; a null second value throws here once the first
                // value is non-null.
                if (value.Equals(true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// This class is specific to Geometry Condition Dependency attribute. Adjunct defines the condition display properties to be hidden and enabled when no face exists. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    public class ActivationDependencyGeomConditionDisplayAttribute : ActivationDependencyAttribute
    {
        protected String m_validMethod;
        protected Type m_dataPacketType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="validMethod">The data packet type</param>
        public ActivationDependencyGeomConditionDisplayAttribute(Type dataPacketType, String propertyPath, String validMethod)
            : base(dataPacketType, propertyPath)
        {
            m_validMethod = validMethod;
            m_dataPacketType = dataPacketType;
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo fieldsetter = m_propertyInfo.GetGetMethod();
            Object fieldvalue = fieldsetter.Invoke(dataPacket, null);
            if (fieldvalue != null)
            {
                DataNodeKey_c key = new DataNodeKey_c(m_dataPacketType, m_validMethod, typeof(LeafNodeAttribute));
                PropertyInfo fieldpropInfo = new PacketPropertyFinder_c(key.DataPacketType, key.Leaf).LeafProperty;
                MethodInfo getter = fieldpropInfo.GetGetMethod();
                Object value = getter.Invoke(dataPacket, null);
                // Inverse of the adjunct case: active when the first value is null or the second
                // value is not true, and inactive only when both are set and true.
                if (value.Equals(true))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// This class is specific to Boolean Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    /// 
    public class ActivationDependencyBoolAttribute : ActivationDependencyAttribute
    {
        protected Object m_validValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="validValue">Value of data provided from the Property Path</param>
        public ActivationDependencyBoolAttribute(Type dataPacketType, String propertyPath, Object validValue)
            : base(dataPacketType, propertyPath)
        {
            m_validValue = validValue;
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke(dataPacket, null);
            // Both values are unboxed as Boolean, so the property and the constructor argument
            // must both be bool.
            Boolean val = (Boolean)value;
            Boolean val1 = (Boolean)m_validValue;
            return val == val1;
        }
    }

    /// <summary>
    /// This class is specific to ComboBox Dependency attribute. The data from the property is used to determine whether the Combo Box items (strings) need to be hidden based on input string.
    /// </summary>
    public class ActivationDependencyComboBoxAttribute : ActivationDependencyAttribute
    {
        protected Object m_validValue;
        protected String m_property;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="property">Represents the input string to be hidden</param>
        /// <param name="validValue">Value of data provided from the Property Path</param>
        public ActivationDependencyComboBoxAttribute(Type dataPacketType, String propertyPath, String property, Object validValue)
            : base(dataPacketType, propertyPath)
        {
            m_validValue = validValue;
            m_property = property;
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke(dataPacket, null);
            // Relies on Binding having been set to a ComboBoxBinding_c; any other binding leaves
            // cmbbind null and the calls below throw.
            ComboBoxBinding_c cmbbind = Binding as ComboBoxBinding_c;
            bool bValRead = (Boolean)value;
            bool bValReq = (Boolean)m_validValue;
            // A mismatch removes the entry instead of deactivating the control; once removed, a
            // later matching packet does not add it back here.
            if (bValRead != bValReq)
            {
                String thisString;
                // The argument may be a resource key or literal text: a string resource found
                // under that key is used, otherwise the argument itself is removed.
                Object oString = cmbbind.Ui.FindStringResource(m_property);
                if ((oString != null) && (oString is String))
                {
                    string thisstring = oString as string;
                    thisString = thisstring;
                }
                else
                {
                    thisString = m_property;
                }

                var listString = cmbbind.ComboBoxStrings;
                // Removal is skipped on an empty list.
                if (cmbbind.getItemCount() > 0)
                {
                    cmbbind.RemoveItemString(thisString);
                }
            }
            // Always true, so this attribute never deactivates the control; its only effect is the
            // combo box edit above.
            return true;
        }
    }

    /// <summary>
    /// This class is specific to Range Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    /// 
    public class ActivationDependencyRangeAttribute : ActivationDependencyAttribute
    {
        protected Int32[] rangeOfValues;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        /// <param name="valuerange">The range of values to look for</param>
        public ActivationDependencyRangeAttribute(Type dataPacketType, String propertyPath, Int32[] valuerange)
            : base(dataPacketType, propertyPath)
        {
            int count = valuerange.GetLength(0);
            rangeOfValues = new int[count];
            // Copies the caller's array so later changes to it do not alter the accepted set.
            valuerange.CopyTo(rangeOfValues, 0);
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            Int32 val;
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke(dataPacket, null);
            val = (Int32)value;
            // Despite the name, this is a set of exact values, not a min-max span; for example {2,
            // 5} accepts 2 and 5 but not 3.
            foreach (Int32 item in rangeOfValues)
            {
                if (val == item)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// This class is specific to ObjectBased Dependency attribute. The data from the property is used to determine whether the Binding Node needs be activated or not.
    /// </summary>
    /// 
    public class ObjectBasedActivationDependencyAttribute : ActivationDependencyAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path from which the virtual method is targeting to get the value</param>
        public ObjectBasedActivationDependencyAttribute(Type dataPacketType, String propertyPath)
            : base(dataPacketType, propertyPath)
        {
        }

        /// <summary>
        /// Get data packet to determine whether or not to activate
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        /// <returns>True if value from dataPacket is same value as value inputted in constructor</returns>
        override public bool shouldActivate(DataPacket_c dataPacket)
        {
            MethodInfo getter = m_propertyInfo.GetGetMethod();
            Object value = getter.Invoke(dataPacket, null);
            // Active whenever the property holds any object, whatever its contents.
            return value != null;
        }
    }

	/// <summary>
	/// Base class for attributes dependent on visibility
	/// </summary>
	public abstract class VisibilityDependencyAttribute : DependencyAttribute
	{
		/// <summary>
		/// Filled in by ApplyAttribute; setVisibility must not run before it.
		/// </summary>
		protected BindingNode_c m_binding;
		protected DataNodeKey_c m_key;
		protected PropertyInfo m_propertyInfo = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path</param>
		public VisibilityDependencyAttribute(Type dataPacketType, String propertyPath)
		{
			// A virtual call in a base constructor runs the override before the derived
			// constructor body; the callout override uses only its arguments.
			SetupProperty(dataPacketType, propertyPath);
		}

		/// <summary>
		/// Converts string to DataNodeKey_c object and finds the corresponding packet property in XAML dependency attribute.
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">String containing path</param>
		protected virtual void SetupProperty(Type dataPacketType, String propertyPath)
		{
			m_key = new DataNodeKey_c(dataPacketType, propertyPath, typeof(LeafNodeAttribute));
			m_propertyInfo = new PacketPropertyFinder_c(m_key.DataPacketType, m_key.Leaf).LeafProperty;
		}

		/// <summary>
		/// On activation/applying the attribute, add the attribute from the binded node
		/// </summary>
		/// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group. </param>
		/// <param name="node">XAML control node to which the attribute is applied</param>
		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			m_binding = node;
			node.AddDependencyAttribute(this);
		}

		/// <summary>
		/// Get data packet to determine whether or not to set visibility
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		public abstract void setVisibility(DataPacket_c dataPacket);
	}

	/// <summary>
	/// Determines whether visibility dependency applies to a callout control(Manipulator display of Surface Manipulators)
	/// </summary>
	public class CalloutVisibilityDependencyAttribute : VisibilityDependencyAttribute
	{
		private LeafNodeAttribute m_calloutAttribute = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path</param>
		public CalloutVisibilityDependencyAttribute(Type dataPacketType, String propertyPath)
			: base(dataPacketType, propertyPath)
		{
		}

		/// <summary>
		/// Converts string to DataNodeKey_c object _before_ converting to data packet property by calling parent class. This call is specifically for the manipulator board.
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Packet property path in string format</param>
		protected override void SetupProperty(Type dataPacketType, String propertyPath)
		{
			// Keys on ManipulatorAttribute and leaves m_propertyInfo null, because this attribute
			// reads the callout node from the root dictionary instead of a packet property.
			m_key = new DataNodeKey_c(dataPacketType, propertyPath, typeof(ManipulatorAttribute));
		}

		/// <summary>
		/// On activation/applying the attribute, add the attribute from the binded node
		/// </summary>
		/// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group. </param>
		/// <param name="node">XAML control node to which the attribute is applied</param>
		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// Must run first so m_binding and the node registration exist before the callout is
			// linked to this binding.
			base.ApplyAttribute(root, node);

			if (root.NodeDictionary.ContainsKey(m_key))
			{
				DataAttribute attr = root.NodeDictionary[m_key];
				// A key that maps to a non-leaf attribute is skipped without an error, leaving
				// m_calloutAttribute null so setVisibility does nothing.
				if (attr is LeafNodeAttribute)
				{
					m_calloutAttribute = attr as LeafNodeAttribute;
					m_calloutAttribute.FocusVisibilityBinding(this.Binding);
				}
			}
			else
			{
				// A key absent from the root dictionary fails while the dialog is being built, not
				// later on a packet.
				throw new ApplicationException("Bad focus visibility attribute");
			}
		}

		/// <summary>
		/// Sets visibility of the manipulator
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		public override void setVisibility(DataPacket_c dataPacket)
		{
			if (m_calloutAttribute != null)
			{
				// Mirrors the control onto the callout, but maps both Hidden and Collapsed to
				// Hidden.
				if (this.m_binding.Visible == Visibility.Visible)
					m_calloutAttribute.Visible = Visibility.Visible;
				else
                    m_calloutAttribute.Visible = Visibility.Hidden;
			}
		}
	}

	/// <summary>
	/// Determines if visibility is dependent on whether an input object type is valid or invalid
	/// </summary>
	/// 
	public class PacketBasedVisibilityDependencyAttribute : VisibilityDependencyAttribute
	{
		protected Type m_validValue;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path</param>
        /// <param name="inpType"> The input type to compare with the valid type</param>
		public PacketBasedVisibilityDependencyAttribute(Type dataPacketType, String propertyPath, Type inpType)
			: base(dataPacketType, propertyPath)
		{
			m_validValue = inpType;
		}

		/// <summary>
		/// Determine the visibility for the given packet of data
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		public override void setVisibility( DataPacket_c dataPacket )
		{
            // Requires an exact runtime type; a subclass of the given type takes the else branch.
            if( dataPacket.GetType() == m_validValue )
            {
                // On a match, a control marked to collapse when inactive is shown; any other
                // control is hidden.
                m_binding.Visible = m_binding.ControlAction == InactiveState_e.eCollapsed ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                m_binding.Visible = Visibility.Visible;
            }         
		}
	}

	/// <summary>
	/// Determines if visibility is dependent on whether an input object is valid or invalid
	/// </summary>
	/// 
    public class PacketbasedEnableDependencyAttribute : VisibilityDependencyAttribute
	{
		protected Type m_validValue;
        protected string m_visibityStr;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path</param>
		/// <param name="inpType">Type of object to compare with the valid type</param>
        /// <param name="visibilityVal">Visibility of the control</param>
		public PacketbasedEnableDependencyAttribute(Type dataPacketType, String propertyPath, Type inpType, string visibilityVal)
			: base(dataPacketType, propertyPath)
		{
			m_validValue = inpType;
            m_visibityStr = visibilityVal; 
		}

		/// <summary>
		/// Determine the visibility for the given packet of data
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		public override void setVisibility(DataPacket_c dataPacket)
		{
            bool enabled = true;
            Visibility vis = Visibility.Visible;
            if( dataPacket.GetType() == m_validValue )
            {
                if( m_binding.ControlAction == InactiveState_e.eCollapsed )
                {
                    vis = Visibility.Visible;
                    // Exact, case-sensitive text; only "Disabled" turns the control off, and only
                    // in the collapse case.
                    if( m_visibityStr.Equals("Disabled") )
                    {
                        enabled = false;
                    }
                }
                else
                {
                    vis = Visibility.Hidden;
                }
            }
            // Visibility and enabled state are both reset on every call, so a non-matching packet
            // restores a visible, enabled control.
            m_binding.Visible = vis;
            m_binding.Enabled = enabled;
		}
	}

	/// <summary>
	///  Determines  visibility applies to a isDisplayed control
	/// </summary>
	/// 
    public class EditVisibilityDependencyAttribute : VisibilityDependencyAttribute
	{
        private String m_visiblity;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Packet Property path string</param>
        /// <param name="visibilityVal">Visibility type string</param>
        public EditVisibilityDependencyAttribute(Type dataPacketType, String propertyPath, String visibilityVal)
            : base(dataPacketType, propertyPath)
		{
            m_visiblity = visibilityVal; 
		}

		/// <summary>
		/// Determine the visibility for the given packet of data
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
        public override void setVisibility(DataPacket_c dataPacket)
        {
            Visibility viz = Visibility.Visible;
            // In create mode the control is always visible; the stored string matters only when
            // editing.
            if( !UserInterface.IsCreate )
            {
                // Case-sensitive; any text other than "Hidden" or "Collapsed" leaves the control
                // visible.
                if( m_visiblity.Equals("Hidden") )
                {
                    viz = Visibility.Hidden;
                }
                else if( m_visiblity.Equals("Collapsed") )
                {
                    viz = Visibility.Collapsed;
                }
            }
            m_binding.Visible = viz;
        }
	}

	/// <summary>
	/// Determines whether visibility should be based on equality of inputted objects.
	/// Note 1: This function will throw an exception if the input objects are not of the same type
    /// Note 2: This fucntion will throw an exception if the inputted packet property array is null
	/// </summary>
	/// 
	public class EqualityVisibilityDependencyAttribute : VisibilityDependencyAttribute
	{
		private object m_object = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataPacketType">The data packet type</param>
		/// <param name="propertyPath">Represents the path</param>
        /// <param name="obj">Object to do equality operation with packet property</param>
		public EqualityVisibilityDependencyAttribute(Type dataPacketType, String propertyPath, object obj)
			: base(dataPacketType, propertyPath)
		{
			m_object = obj;
		}

		/// <summary>
		/// Determine the visibility for the given packet of data
		/// </summary>
		/// <param name="dataPacket">Data packet from user interface</param>
		public override void setVisibility(DataPacket_c dataPacket)
		{
			MethodInfo getter = m_propertyInfo.GetGetMethod();
			object value = getter.Invoke(dataPacket, null);
            
            // With a null comparison object, visibility is never changed.
            if (m_object != null)
			{                
				Type type1 = m_object.GetType();
				// A null property value throws NullReferenceException here when a comparison
				// object is set.
				Type type2 = value.GetType();

				// Types must match exactly; a boxed int against a long or an enum throws even when
				// the numbers agree.
				if (type1 != type2)
				{
					throw new ApplicationException(String.Format("Object type mismatch in VisibilityDependencyAttribute ---> {0} != {1}", type1.ToString(), type2.ToString()));
				}

                Visibility viz = Visibility.Visible;

				if (!m_object.Equals(value))
				{
                    // A mismatch uses the control's inactive action: collapse if it is marked
                    // eCollapsed, otherwise hide so the layout space is kept.
                    viz = m_binding.ControlAction == InactiveState_e.eCollapsed ? Visibility.Collapsed : Visibility.Hidden;
				}

                m_binding.Visible = viz;
			}
		}
	}

	/// <summary>
	/// Use for the seperator control. Derived from List<DependencyAttribute>
	/// </summary>
	public class DependencyAttributeList : List<DependencyAttribute>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DependencyAttributeList()
			: base(4)
		{

		}
	}

    /// <summary>
    ///  Determines whether enable dependency applies to a an activation control, such as the checkbox, to Enable or Disable 
    ///  the other controls in the dialog derived from the value of the packet property.
    /// </summary>
    /// 
    public abstract class EnableDependencyAttribute : DependencyAttribute
    {
        protected BindingNode_c m_binding;
        protected DataNodeKey_c m_key;
        protected PropertyInfo m_propertyInfo = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">Represents the path</param>
        public EnableDependencyAttribute(Type dataPacketType, String propertyPath)
        {
            // Virtual call from the constructor; an override runs before the derived constructor
            // body.
            SetupProperty(dataPacketType, propertyPath);
        }

        /// <summary>
        /// Converts string to DataNodeKey_c object and finds the corresponding packet property in XAML dependency attribute.
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="propertyPath">String containing path</param>
        protected virtual void SetupProperty(Type dataPacketType, String propertyPath)
        {
            m_key = new DataNodeKey_c(dataPacketType, propertyPath, typeof(LeafNodeAttribute));
            m_propertyInfo = new PacketPropertyFinder_c(m_key.DataPacketType, m_key.Leaf).LeafProperty;
        }

        /// <summary>
        /// On activation/applying the attribute, add the attribute from the binded node
        /// </summary>
        /// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group. </param>
        /// <param name="node">XAML control node to which the attribute is applied</param>
        public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
        {
            m_binding = node;
            node.AddDependencyAttribute(this);
        }

        /// <summary>
        /// Get data packet to determine whether or not to set visibility
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        public abstract void setEnable(DataPacket_c dataPacket);
    }

    /// <summary>
    ///  Determines whether enable dependency applies to a isEnabled control
    /// </summary>
    /// 
    public class SelectionbasedEnableDependencyAttribute : EnableDependencyAttribute
    {
        protected String m_validMethod;
        protected Type m_dataPacketType;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPacketType">The data packet type</param>
        /// <param name="validMethod">String for definiing valid method</param>
        /// <param name="propertyPath">Packet Property path string</param>
        public SelectionbasedEnableDependencyAttribute(Type dataPacketType, String propertyPath, String validMethod)
            : base(dataPacketType, propertyPath)
        {
            m_validMethod = validMethod;
            m_dataPacketType = dataPacketType;
        }

        /// <summary>
        /// Determine the visibility for the given packet of data
        /// </summary>
        /// <param name="dataPacket">Data packet from user interface</param>
        public override void setEnable(DataPacket_c dataPacket)
        {
            bool enabled = true;
            MethodInfo fieldsetter = m_propertyInfo.GetGetMethod();
            Object fieldvalue = fieldsetter.Invoke(dataPacket, null);
            // A null first property leaves the control enabled.
            if (fieldvalue != null)
            {
                DataNodeKey_c key = new DataNodeKey_c(m_dataPacketType, m_validMethod, typeof(LeafNodeAttribute));
                PropertyInfo fieldpropInfo = new PacketPropertyFinder_c(key.DataPacketType, key.Leaf).LeafProperty;
                MethodInfo getter = fieldpropInfo.GetGetMethod();
                Object value = getter.Invoke(dataPacket, null);
                // Only a boxed Boolean true enables; false or any other value disables, and a null
                // second value throws.
                if (value.Equals(true))
                {
                    enabled = true;
                }
                else
                {
                    enabled = false;
                }
            }
            // Written on every call, so each packet fully decides the enabled state.
            m_binding.Enabled = enabled;
        }
    }

    /// <summary>
    /// Use for the property group binding
    /// </summary>
    public class BindingPropInfo_c
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Property group name</param>
        /// <param name="value">Property group value</param>
        public BindingPropInfo_c(String name, String value)
        {
            m_name = name;
            m_value = value;
        }

        private String m_name;
        /// <summary>
        /// Property group name
        /// </summary>
        public String Name { get { return m_name; } }

        private String m_value;
        /// <summary>
        /// Property group value
        /// </summary>
        public String Value { get { return m_value; } }
    }
}
