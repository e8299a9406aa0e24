using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// A buton class, which does not accept focus.
    /// </summary>
    public class UnselectableButton : Button
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        public UnselectableButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
