namespace Vendor.DriveServiceTool.Controls
{
    /// <summary> Texts the controls show. </summary>
    internal static class Resource1
    {
        internal static string Wait_UpdatingTree
        {
            get { return "Updating the tree..."; }
        }

        internal static string IParaGroupType
        {
            get { return "Group"; }
        }

        internal static string IParaType
        {
            get { return "Parameter"; }
        }
    }
}
