/*
 * Base control for labelled inputs that carry their own tip text; SmartForm tests for this type to
 * decide which tip text a control shows.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    [ToolboxItem(false)]
    /// <summary>
    /// 实现提示功能的控件。
    /// </summary>
    public class ITipControl : UserControl
    {
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        [Browsable(true), Category("TextBox")]
        public virtual string Label { get; set; }

        /// <summary>
        /// Hides Control.Name with a separate stored value, so setting it through this type does
        /// not rename the underlying control.
        /// </summary>
        public new virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the tip text.
        /// </summary>
        /// <value>The tip text.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual string TipText { get; set; }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        /// <value>The text associated with this control.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public new virtual string Text
        {
            // Redeclared so subclasses can override Text while the designer still shows and
            // serializes it.
            get { return base.Text; }
            set { base.Text = value; }
        }
                
        /// <summary>
        /// Gets or sets the tip.
        /// </summary>
        /// <value>The tip.</value>
        [Browsable(false)]
        public virtual ToolTip Tip
        {
            get;
            set;
        }
    }
}
