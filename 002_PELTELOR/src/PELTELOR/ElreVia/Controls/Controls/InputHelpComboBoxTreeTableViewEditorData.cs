using System;


namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Show the text to the user and contains a tag to identify the selection.
    /// </summary>
    public class InputHelpComboBoxTreeTableViewEditorData
    {
        private readonly String _stText;
        private readonly object _tag;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stText">Text to show the user.</param>
        /// <param name="tag">Object to identify the selection.</param>
        public InputHelpComboBoxTreeTableViewEditorData(String stText, object tag)
        {
            if (stText == null) { throw new ArgumentNullException("stText"); }
            _stText = stText;
            _tag = tag;
        }

        /// <summary>
        /// Text to show the user.
        /// </summary>
        public String Text
        {
            get { return _stText; }
        }

        /// <summary>
        /// Object to identify the selection.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
        }
    }
}
