/*
 * Carries text for the RegisterRecentIntellisenseComponent event; unlike the read-only event data
 * here, a handler can replace it through the setter, so the raiser reads back whatever the last
 * handler left.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// describes the RegisterRecentIntellisenseComponent event arguments
    /// </summary>
    public class RegisterRecentIntellisenseComponentEventArgs : EventArgs
    {
        #region Members

        /// <summary>
        /// The constructor always overwrites this initializer, so a null argument leaves
        /// TextToRegister null.
        /// </summary>
        private string m_TextToRegister = string.Empty;

        #endregion

        #region Constructors

        public RegisterRecentIntellisenseComponentEventArgs(string textToRegister) : base()
        {
            this.m_TextToRegister = textToRegister;
        }

        #endregion

        #region Properties

        /// <summary>
        /// the text to register
        /// </summary>
        public string TextToRegister
        {
            get
            {
                return this.m_TextToRegister;
            }

            set
            {
                this.m_TextToRegister = value;
            }
        }
        #endregion	
    }
}
