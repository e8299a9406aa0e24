/*
 * Gives a tree-table cell a checkbox that toggles on one click. BeginEdit stores the cell's
 * current value in the Tag of a hidden, zero-size TextBox and marks the edit complete. AcceptEdit
 * then reads that Tag back and returns the toggled value, so it needs the control that BeginEdit
 * returned.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>This TreeTableViewCellEditor implements a checkbox editor for cells holding a bool 
	/// or a CheckBoxState value</summary>
	public class CheckBoxTreeTableViewEditor : ITreeTableViewEditor
	{
		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			TextBox textBox = new TextBox();
			// The empty bounds keep the TextBox from being seen; it exists only to carry the old
			// value.
			textBox.Bounds = Rectangle.Empty;
			textBox.Tag = node.CellValues[nColumnIndex];
			// The edit is reported as complete at once, because no typed input is needed.
			bEditComplete = true;
			return textBox;
		}

		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
            // A value that is neither bool nor CheckBoxState yields null.
            if (control.Tag is bool)
            {
                return !(bool)control.Tag;
            }
            else if (control.Tag is System.Windows.Forms.VisualStyles.CheckBoxState)
            {
                switch ((System.Windows.Forms.VisualStyles.CheckBoxState)control.Tag)
                {
                    case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed:
                        return System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
                    case System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedPressed:
                        return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
                    // Mixed goes to checked, so a mixed box reaches unchecked only after two
                    // clicks.
                    case System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot:
                    case System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed:
                        return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
                    default:
                        return null;
                }
            }
            return null;
        }
        public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return true;
        }

        /// <summary>
        /// The editor holds no fields, so one instance can serve every cell.
        /// </summary>
        public static ITreeTableViewEditor CheckBox { get { return s_checkBox; } }
        static ITreeTableViewEditor s_checkBox = new CheckBoxTreeTableViewEditor();
	}
}
