/*
 * Masks the top and bottom sizing flags out of the base designer's selection rules, so the
 * control's height can't be dragged on the design surface.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Obvenix.Controls {
	public class CollapsiblePanelTitleBarDesigner : ControlDesigner {
		public override SelectionRules SelectionRules {
			get {
				SelectionRules rules = base.SelectionRules;
				rules &= (~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable));
				return rules;
			}
		}
	}
}
