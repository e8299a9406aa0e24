using System.Windows;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Solution for uncoupling PropertyControl and PropertyDialog
    /// 
    /// Helper class to provide an interbase class that can be casted in PropertyDialog or dereived. 
    /// </summary>
    public class PropertyHelper
    {
        public static IPropertyNode CreatePropertyNode()
        {
            return new PropertyNode();
        }

        public static IPropertyItem CreatePropertyItem()
        {
            return new PropertyItem();
        }
    }
}
