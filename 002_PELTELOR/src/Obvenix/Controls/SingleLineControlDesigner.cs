/*
 * Removes the top and bottom sizing handles from the default designer selection rules, so the
 * designer allows no height dragging.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Obvenix.Controls {
	public class SingleLineControlDesigner : ControlDesigner {
		public override SelectionRules SelectionRules {
			get {
				SelectionRules rules = base.SelectionRules;
				rules &= (~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable));
				return rules;
			}
		}
	}
}
