/*
 * Expands one UI attribute into one attribute per subclass of a base type. UiAllSubClassAttrs
 * scans the exported types of the base type's assembly. For each subclass, it has CreateAttr build
 * an attribute, binds it to the same node and user interface, and appends it to the caller's list.
 * NearPointAllSubTypesAttribute implements CreateAttr by making a NearPointAttribute for each
 * subclass with shared paths.
 */
using System;
using System.Collections.Generic;
using CmdInterface;

namespace Controls
{
    #region Base classes

    #region Common post-processor
    public abstract class UiAllSubClassAttrs : UiAttribute
    {
        private System.Type m_baseType;
        private string m_packetPropertyPath;
        /// <summary>
        /// Called once per subclass found, with the same packet property path each time.
        /// </summary>
        public abstract UiAttribute CreateAttr(System.Type subClass, string path);

        public UiAllSubClassAttrs(System.Type baseType, string packetPropertyPath)
        {
            m_baseType = baseType;
            m_packetPropertyPath = packetPropertyPath;
        }

        #region Overrides of UiAttribute

        public override void AddDerivedAttrs(List<UiAttribute> list, BindingNode_c node, IUserInterface ui)
        {
            // Only public types in the base type's own assembly are searched, so subclasses
            // declared elsewhere are not found.
            foreach (System.Type type in m_baseType.Assembly.GetExportedTypes())
            {
                // IsSubclassOf excludes the base type itself but includes indirect subclasses.
                if (type.IsSubclassOf(m_baseType))
                {
                    UiAttribute uiAttribute = CreateAttr(type, m_packetPropertyPath);
                    uiAttribute.Binding = node;
                    uiAttribute.UserInterface = ui;
                    list.Add(uiAttribute);
                }
            }
        }

        public override void destroyManipulators() { }
        #endregion
    }
    #endregion Common post-processor
    #endregion Base classes

    #region Specific attribute- and processing-classes

    #region Post-processors
    #region Near-points
    public class NearPointAllSubTypesAttribute : UiAllSubClassAttrs
    {
        private string m_nearPointPath = "";

        public NearPointAllSubTypesAttribute(System.Type baseType, string packetPropertyPath, string nearPointPath)
            : base(baseType, packetPropertyPath)
        {
            m_nearPointPath = nearPointPath;
        }

        #region Overrides of UiAllSubClassAttrs

        public override UiAttribute CreateAttr(System.Type subClass, string path)
        {
            return new NearPointAttribute(subClass, path, m_nearPointPath);
        }
        #endregion
    }
    #endregion Near-points
    #endregion Post-processors
    #endregion Specific attribute- and processing-classes
}
