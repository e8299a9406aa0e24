/*
 * Sets a fixed status prompt on a property's binding node. When the attribute is applied, the text
 * given to the constructor is copied onto the node's StatusPrompt.
 */
using System;

namespace Controls
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class StatusBarAttribute : ControlAttribute
    {
        private string m_statusPrompt;
        public StatusBarAttribute(string statusPrompt)
        {
            m_statusPrompt = statusPrompt;
        }

        #region Overrides of ControlAttribute
        public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
        {
            // Overwrites any prompt the node already had.
            node.StatusPrompt = m_statusPrompt;
        }
        #endregion
    }
}
