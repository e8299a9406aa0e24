namespace PELTELOR.ElreVia.Controls.Controls
{
	public partial class SynEdControl
	{
		internal void UpdateQuickTip(bool bCaretMoved)
		{
		}

		public void CloseQuickTip()
		{
		}
	}
}
