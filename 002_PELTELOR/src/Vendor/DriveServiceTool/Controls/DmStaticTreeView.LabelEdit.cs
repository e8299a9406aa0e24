using System.Windows.Forms;
using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Controls
{
    public partial class DmStaticTreeView
    {
        /// <summary>
        /// Renames the device or the project of the edited node; the node text is then built again
        /// from the object, with its offline prefix. An empty or cancelled edit changes nothing.
        /// </summary>
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = true;
            if (e.Label == null)
                return;
            string name = Tools.TrimStartAndEnd(e.Label, ' ');
            IDmObject obj = e.Node.Tag as IDmObject;
            if (obj is IParaDevice && !obj.Online && name.StartsWith("Offline "))
                name = Tools.TrimStartAndEnd(name.Substring("Offline ".Length), ' ');
            if (name.Length == 0)
                return;
            if (obj is IParaDevice)
                (obj as IParaDevice).DeviceName = name;
            else if (obj is IProject)
                (obj as IProject).Name = name;
            else
                return;
            e.Node.Text = obj.ToString();
            ShowNodeOnlineStatus(e.Node);
        }
    }
}
