/*
 * Property attribute that declares one value of a manipulator: the packet property it belongs to
 * and the wrapper property that supplies the value. At construction it resolves the wrapper
 * PropertyInfo from the last dotted segment of the wrapper path. ApplyAttribute then finds the
 * ManipulatorAttribute registered under the same packet type and property path and adds itself to
 * that manipulator's value list. When a selection is connected, CreateManipulatorValueBinding
 * turns the wrapper property's return type into the matching typed binding.
 */
using System;
using System.Windows;
using System.Reflection;

using SolidCore;
using CmdInterface;

namespace Controls
{
    /// <summary>
    /// AllowMultiple lets one property carry several manipulator values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ManipulatorValueAttribute : ControlAttribute
    {
        private Type m_dataPacketType;
        private String m_propertyPath;
        private PropertyInfo m_wrapperProperty;
        private String m_resourceName;


        public ManipulatorValueAttribute(Type dataPacketType, String propertyPath, String propertyInWrapper)
        {
            m_dataPacketType = dataPacketType;
            m_propertyPath = propertyPath;
            // Removes every "ActivePacket." occurrence, so "ActivePacket.Radius" becomes the
            // resource name "Radius".
            m_resourceName = propertyInWrapper.Replace("ActivePacket.", "");
            DataNodeKey_c nodeKey = new DataNodeKey_c(dataPacketType, propertyInWrapper, typeof(ManipulatorAttribute));
            // Keeps only the text after the key leaf's last dot, so a leaf "A.B" gives "B", and a
            // leaf without dots is used unchanged.
            String wrapperLeaf = nodeKey.Leaf.Contains(".") ? nodeKey.Leaf.Substring(nodeKey.Leaf.LastIndexOf(".")+1) : nodeKey.Leaf;
            // This constructor looks the property up on the packet type; the four-argument
            // constructor looks it up on an explicit wrapper type.
            m_wrapperProperty = new WrapperPropertyFinder_c(dataPacketType, wrapperLeaf).LeafProperty;
        }

        public ManipulatorValueAttribute(Type dataPacketType, Type wrapperType, String propertyPath, String propertyInWrapper)
        {
            m_dataPacketType = dataPacketType;
            m_propertyPath = propertyPath;
            m_resourceName = propertyInWrapper.Replace("ActivePacket.", "");
            DataNodeKey_c nodeKey = new DataNodeKey_c(dataPacketType, propertyInWrapper, typeof(ManipulatorAttribute));
            String wrapperLeaf = nodeKey.Leaf.Contains(".") ? nodeKey.Leaf.Substring(nodeKey.Leaf.LastIndexOf(".") + 1) : nodeKey.Leaf;
            m_wrapperProperty = new WrapperPropertyFinder_c(wrapperType, wrapperLeaf).LeafProperty;

        }

        #region Attribute Methods
        public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)

        {
            // The key is built from the same packet type, path and ManipulatorAttribute type that
            // the manipulator node uses, so this value finds its manipulator; if no such node
            // exists, the attribute has no effect.
            DataNodeKey_c parameterKey = new DataNodeKey_c(m_dataPacketType, m_propertyPath, typeof(ManipulatorAttribute));
            if (root.NodeDictionary.ContainsKey(parameterKey))
            {
                DataAttribute manipulatorNode = root.NodeDictionary[parameterKey];
                if (manipulatorNode is ManipulatorAttribute)
                {
                    ManipulatorAttribute manipulatorAttribute = manipulatorNode as ManipulatorAttribute;
                    manipulatorAttribute.addValueAttribute(this);

                }
            }
        }

        public ManipulatorValueBinding_c CreateManipulatorValueBinding()
        {
            ManipulatorValueBinding_c mplrVlBind = null;
            // Checks run in order: bool, double, CorePoint_s and CoreVector_s need an exact return
            // type, while any CoreWrapper_w subclass selects the wrapper binding; any other type
            // leaves the result null.
            if (WrapperProperty.GetGetMethod().ReturnType == typeof(bool))
            {
                mplrVlBind = new ManipulatorValueBoolBinding_c(DataPacketType, PropertyPath, WrapperProperty, ResoureceString, Binding.Ui);
            }
            else if (WrapperProperty.GetGetMethod().ReturnType == typeof(double))
            {
                mplrVlBind = new ManipulatorValueDoubleBinding_c(DataPacketType, PropertyPath, WrapperProperty, ResoureceString, Binding.Ui);
            }
            else if (WrapperProperty.GetGetMethod().ReturnType == typeof(CorePoint_s))
            {
                mplrVlBind = new ManipulatorValuePointBinding_c(DataPacketType, PropertyPath, WrapperProperty, ResoureceString, Binding.Ui);
            }
            else if (WrapperProperty.GetGetMethod().ReturnType == typeof(CoreVector_s))
            {
                mplrVlBind = new ManipulatorValueVectorBinding_c(DataPacketType, PropertyPath, WrapperProperty, ResoureceString, Binding.Ui);
            }
            else if (WrapperProperty.GetGetMethod().ReturnType.IsSubclassOf(typeof(CoreWrapper_w)))
            {
                mplrVlBind = new ManipulatorValueWrapperBinding_c(DataPacketType, PropertyPath, WrapperProperty, ResoureceString, Binding.Ui);
            }
            if (mplrVlBind != null)
            {
                // Copies the unit conversion before the binding is used, because each subclass
                // passes UnitsConversion into the entries it creates on connect.
                mplrVlBind.UnitsConversion = UserInterface.UnitsConversion;
            }
            return mplrVlBind;
        }
        #endregion
        public Type DataPacketType
        {
            get { return m_dataPacketType; }
        }

        public String PropertyPath
        {
            get { return m_propertyPath; }
        }

        public PropertyInfo WrapperProperty { get { return m_wrapperProperty; } }
        public String ResoureceString { 
            get
            {
                // With no FindStringResource delegate set, the raw name is returned; otherwise the
                // name is passed through that delegate each time the property is read.
                if(UserInterface.FindStringResource == null)
                {
                    return m_resourceName;
                }
                else
                {
                    return UserInterface.FindStringResource(m_resourceName);
                }
            }
        }
    }
}
