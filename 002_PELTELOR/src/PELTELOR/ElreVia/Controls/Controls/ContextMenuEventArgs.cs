using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// describe the ContextMenuRequested event arguments
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        private bool _invokedByKeyboard = false;

        /// <summary>
        /// conctructor of ContextMenuEventArgs
        /// </summary>
        /// <param name="invokedByKeyboard">indicate if the context menu was invoked by keyboard or not</param>
        public ContextMenuEventArgs(bool invokedByKeyboard) : base() 
        {
            _invokedByKeyboard = invokedByKeyboard;
        }

        /// <summary>
        /// indicated that the context menu was invoked by mouse or keyboard
        /// </summary>
        public bool InvokedByKeyboard 
        {
            get
            {
                return _invokedByKeyboard;
            }
        }
    }
}
