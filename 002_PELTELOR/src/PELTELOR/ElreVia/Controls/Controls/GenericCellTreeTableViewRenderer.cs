/*
 * Draws cells that hold generic cell data by their ToString text, with a shared instance exposed
 * through Generic.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class GenericCellTreeTableViewRenderer : LabelTreeTableViewRenderer
	{
		private static ITreeTableViewRenderer s_generic = new GenericCellTreeTableViewRenderer();

        public GenericCellTreeTableViewRenderer()
            : base(false)
        {
        }

		protected override string ConvertToString(Object value)
		{
			GenericCellTreeTableViewCellData tmpData = value as GenericCellTreeTableViewCellData;
			if (tmpData != null)
			{
				return tmpData.ToString();
			}
			// Any other value, including null, shows as empty text.
			return String.Empty;
		}

		public static ITreeTableViewRenderer Generic
		{
			get { return s_generic; }
		}
        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
        {
            int nPreferred = base.GetPreferredWidth(node, nColumnIndex, g);
            // Generic data cells are widened by the system's vertical scroll bar width on top of
            // the base text width. Other values keep the base width.
            if (node.CellValues[nColumnIndex] is GenericCellTreeTableViewCellData)
                nPreferred += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;       
            return nPreferred;
        }
	}
}
