/*
 * Links a selection leaf node to the packet property that supplies its screen point. When applied,
 * it looks up the leaf registered in the root's node dictionary for the given packet type and
 * property path. If that entry is a SelectionAttribute, it sets its ScreenPointProperty from the
 * stored point path.
 */
using System;
using System.Windows;

namespace Controls
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ScreenPointAttribute : ControlAttribute
    {
        private System.Type m_dataPacketType;
        private string m_propertyPath = "";
        private string m_screenPointPath = "";

        public ScreenPointAttribute(System.Type dataPacketType, string propertyPath, string nearPointPath)
        {
            m_dataPacketType = dataPacketType;
            m_propertyPath = propertyPath;
            m_screenPointPath = nearPointPath;
        }

        #region Overrides of ControlAttribute

        public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
        {
            // The lookup silently does nothing when no leaf node was registered under this packet
            // type and path, or when it is not a SelectionAttribute.
            DataNodeKey_c key = new DataNodeKey_c(m_dataPacketType, m_propertyPath, typeof(LeafNodeAttribute));
            if (root.NodeDictionary.ContainsKey(key))
            {
                SelectionAttribute attr = root.NodeDictionary[key] as SelectionAttribute;
                if (attr != null)
                {
                    attr.ScreenPointProperty = new PacketPropertyFinder_c(m_dataPacketType, LeafProperty).LeafProperty;
                }
            }
        }
        #endregion

        private string LeafProperty
        {
            get
            {
                // A path without a dot is used whole; otherwise everything after the first dot is
                // kept, so "X.Y.Z" yields "Y.Z".
                if (!m_screenPointPath.Contains("."))
                    return m_screenPointPath;
                else
                    return m_screenPointPath.Substring(m_screenPointPath.IndexOf(".") + 1);
            }
        }
    }
}
