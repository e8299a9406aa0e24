using System;
using System.Windows.Forms;
using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Controls
{
	/// <summary>
	/// Provides a tree view node for a generic design manager object.
	/// </summary>
	public class ObjectNode : TreeNode
	{
		private IDmObject dmobj;
		private ImageList imageList;

		/// <summary>
		/// Returns the design manager object.
		/// </summary>
		public IDmObject DmObject
		{
			get { return dmobj; }
		}

		/// <summary>
		/// Initializes a new instance of the <c>ObjectNode</c> class.
		/// </summary>
		/// <param name="obj">Design manager object the node represents.</param>
        public ObjectNode(IDmObject obj, ImageList imageList) : base(obj.ToString())
		{
            this.imageList = imageList;

			// Set tag, tool tip, and images
			Tag = dmobj = obj;
			ToolTipText = obj.Introduction;

			// Images are cached in the shared list by icon name, so later nodes with the same icon
			// reuse the first image. Any failure, such as a null name or icon, falls back to the
			// default object image.
			try
			{
                if (!imageList.Images.ContainsKey(obj.IconName))
                {
                    imageList.Images.Add(obj.IconName, obj.Icon);
                }
                this.SelectedImageKey = this.ImageKey = obj.IconName;
			}
			catch (Exception)
			{
				// Both indexes are set so selecting the node does not change its picture.
				SelectedImageIndex = ImageIndex = (int) ImageIndexes.Object;
			}
		}

	}

	/// <summary>
	/// Values are image list slots counted from zero, so the image order must match this order.
	/// </summary>
	public enum ImageIndexes
	{
        Object = 0, Folder, Project,

        ComManager, Com, Device, Set, Group, ParaEditable, ParaNotEditable, SubParaEditable, SubParaNotEditable,
        
        DigitalScope, DsControl, DsTrigger, DsTime, DsChannel, DsSignals,

        PLC,
	}
}
