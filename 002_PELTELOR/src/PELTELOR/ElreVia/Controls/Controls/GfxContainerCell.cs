/*
 * A box cell that users cannot select and that paints nothing of its own below or on the cell
 * layer.
 */
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class GfxContainerCell : GfxBoxCell
	{
		public GfxContainerCell(GfxCellAttributes attributes)
			: base(attributes)
		{ }

		public override bool UserCanSelect
		{
			get { return false; }
		}

		/// <summary>
		/// These empty overrides do not call the base, so the base painting for these two layers is
		/// skipped.
		/// </summary>
		protected override void OnPaintBelowCellLayer(PaintEventArgs e)
		{ }

		protected override void OnPaintCellLayer(PaintEventArgs e)
		{ }
	}
}
