/*
 * Captures a snapshot of a graphical cell as a data contract with fixed member names and order.
 * The snapshot holds the cell's text, focus, visibility, a few display attributes as strings, and,
 * when the cell offers it, its own serialized content.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using PELTELOR.ElreVia.Controls.Common;
using System.Runtime.Serialization;
using PELTELOR.ElreVia.Utilities;
using System.Windows;

namespace PELTELOR.ElreVia.Controls.Controls
{
	[DataContract]
	internal class GfxCellInfo
	{
		[DataMember(Name = "Text", Order = 0)]
		internal string Text { get; set; }

		[DataMember(Name = "Focused", Order = 1)]
		internal bool Focused { get; set; }

		[DataMember(Name = "Visible", Order = 2)]
		internal bool Visible { get; set; }

		[DataMember(Name = "Attributes", Order = 3)]
		internal LDictionary<string, string> StandardAttributes { get; set; }

		[DataMember(Name = "Properties", Order = 4)]
		internal Dictionary<string, string> Properties { get; set; }

		/// <summary>
		/// All values are copied at construction, so later changes to the cell are not reflected in
		/// this object.
		/// </summary>
		public GfxCellInfo(GfxCell gfxCell)
		{
			Focused = gfxCell.Focused;
			Text = gfxCell.Text;
			Visible = gfxCell.Visible;
			StandardAttributes = new LDictionary<string, string>();

			GfxCellAttributes attributes = gfxCell.Attributes;
			object forecolor = attributes[StandardCellAttributes.FORE_COLOR];
			object backcolor = attributes[StandardCellAttributes.BACK_COLOR];
			object font = attributes[StandardCellAttributes.FONT];
			object cursor = attributes[StandardCellAttributes.CURSOR];
			// Attributes that are null are left out of the dictionary rather than stored as empty
			// strings, so only keys that are set appear. Present values are stored through
			// ToString.
			if (forecolor != null) StandardAttributes["Forecolor"] = forecolor.ToString();
			if (backcolor != null) StandardAttributes["Backcolor"] = backcolor.ToString();
			if (font != null) StandardAttributes["Font"] = font.ToString();
			if (cursor != null) StandardAttributes["Cursor"] = cursor.ToString();

			// Properties stays null for cells that do not implement IUiaVisibleContentProvider.
			if (gfxCell is IUiaVisibleContentProvider)
				Properties = (gfxCell as IUiaVisibleContentProvider).GetSerializedRepresentation();
		}

		public bool ShouldSerializeProperties()
		{
			// Reports whether Properties holds a value, which is false for cells without the
			// content interface.
			return Properties != null;
		}
	}
}
