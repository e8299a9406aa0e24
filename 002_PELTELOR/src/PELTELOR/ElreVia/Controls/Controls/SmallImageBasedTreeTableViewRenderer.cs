/*
 * A base for renderers that show one small image per cell value. DrawCell reads the cell value and
 * asks the subclass whether it is valid. It then fetches that value's image and draws it unscaled
 * and centered in the label bounds; invalid values leave the cell empty. Editing covers the whole
 * label area, and the default text is empty.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	using System;
	using System.Drawing;

	public abstract class SmallImageBasedTreeTableViewRenderer
		: ITreeTableViewRenderer
	{
		protected SmallImageBasedTreeTableViewRenderer()
		{
		}

		public abstract int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g);

		protected abstract bool IsValidValue(object value);

		protected abstract Image GetImageByValue(object value);

		public virtual void DrawCell(TreeTableViewNode node,
			int nColumnIndex, Graphics g)
		{
			if(node == null)
				throw new ArgumentNullException("node");

			object val = node.CellValues[nColumnIndex];

			Rectangle rcColumn = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);

			if(IsValidValue(val))
			{
				Image image = GetImageByValue(val);
				// The image is centered with integer division, so an 11-pixel image in a
				// 16-pixel-high label starts (16 - 11) / 2 = 2 pixels below the top.
				g.DrawImageUnscaled(image, rcColumn.Left + (rcColumn.Width - image.Width)/2, rcColumn.Top + (rcColumn.Height - image.Height)/2, image.Width, image.Height);
			}
		}

		public virtual Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			if(node == null)
				throw new ArgumentNullException("node");

			return node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
		}

		public virtual string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			return string.Empty;
		}
	}
}
