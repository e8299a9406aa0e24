using System.Drawing;

namespace PELTELOR.ElreVia.ControlsContrib.Common
{
	/// <summary>
	/// The colours of a theme that pop-up lists take over. It counts as initialized once any
	/// colour is set.
	/// </summary>
	public class ThemeProperties
	{
		public Color SelectionColor { get; set; }
		public Color TextForeColor { get; set; }
		public Color TextDecorationForeColor { get; set; }
		public Color TextBackColor { get; set; }
		public Color HighlightColor { get; set; }

		public bool IsInitialized()
		{
			return !SelectionColor.IsEmpty || !TextForeColor.IsEmpty || !TextDecorationForeColor.IsEmpty
				|| !TextBackColor.IsEmpty || !HighlightColor.IsEmpty;
		}
	}
}
