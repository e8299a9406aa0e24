/*
 * Two renderers draw check-style glyphs centered in tree-table cells. The first takes bool and
 * CheckBoxState cell values and draws them with the system CheckBoxRenderer. It can switch a
 * bool's glyph to a disabled look when the view or the model column is not editable. The second
 * maps nine SeveralCheckedStates values onto embedded bitmaps and leaves the drawing to the
 * image-based base class. Both hand out static shared instances, and each reports the checked
 * bitmap's width as its preferred width; the bitmaps are loaded once per type.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	using PELTELOR.ElreVia.UtilitiesContrib;

	public class CheckBoxTreeTableViewRenderer
		: SmallImageBasedTreeTableViewRenderer
	{
#region attributes

		/// <summary>
		/// When true, DrawCell asks IsColumnReadOnly whether to draw a disabled glyph; the
		/// parameterless constructor leaves it false, so read-only state is then ignored.
		/// </summary>
		private readonly bool _bConsiderReadOnly = false;
		private static readonly Image s_checkedImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Checked.bmp", Point.Empty);
		private static readonly Image s_uncheckedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Unchecked.bmp", Point.Empty);
		/// <summary>
		/// These are the instances returned by the CheckBox and CheckBoxWithReadOnly properties;
		/// the read-only flag is the only per-instance state, so cells can share them.
		/// </summary>
		private static readonly ITreeTableViewRenderer s_checkBox = new CheckBoxTreeTableViewRenderer();
		private static readonly ITreeTableViewRenderer s_checkBoxWithReadOnly = new CheckBoxTreeTableViewRenderer(true);

#endregion

		public CheckBoxTreeTableViewRenderer()
		{
		}

		public CheckBoxTreeTableViewRenderer(bool bConsiderReadOnly)
			: this()
		{
			_bConsiderReadOnly = bConsiderReadOnly;
		}

		/// <summary>
		/// The width ignores node and column: every cell reports the checked bitmap's width, even
		/// though DrawCell sizes the glyph through CheckBoxRenderer.
		/// </summary>
		public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			return s_checkedImage.Width;
		}

#region implement SmallImageBasedTreeTableViewRenderer

		/// <summary>
		/// Casts straight to bool; DrawCell below handles bool and CheckBoxState values itself, so
		/// within this class the base drawing path never calls this for an accepted value.
		/// </summary>
		protected override Image GetImageByValue(object value)
		{
			return (bool) value ? s_checkedImage : s_uncheckedImage;
		}

		protected override bool IsValidValue(object value)
		{
			return ((value is bool) ||
				(value is CheckBoxState));
		}

#endregion

		public override void DrawCell(TreeTableViewNode node, 
			int nColumnIndex, Graphics g)
		{
			if(node == null)
				throw new ArgumentNullException("node");

			object val = node.CellValues[nColumnIndex];

			Rectangle rcColumn = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);

			// Both accepted types are drawn here with the themed glyph; anything else goes to the
			// base, where IsValidValue rejects it and the cell stays empty.
			if(((val is bool) || (val is CheckBoxState)))
			{
				bool bIsReadOnly = IsColumnReadOnly(node, nColumnIndex);
				CheckBoxState state = GetCheckBoxState(val, bIsReadOnly);

				Size sz = CheckBoxRenderer.GetGlyphSize(g, state);

				// Centers the glyph with integer division: a 20-pixel-wide label and a 13-pixel
				// glyph give a left offset of (20 - 13) / 2 = 3.
				Point pt = new Point(rcColumn.Left + (rcColumn.Width - sz.Width)/2, rcColumn.Top + (rcColumn.Height - sz.Height)/2);
				CheckBoxRenderer.DrawCheckBox(g, pt, state);
			}
			else
				base.DrawCell(node, nColumnIndex, g);
		}

		public static ITreeTableViewRenderer CheckBox
		{
			get { return s_checkBox; }
		}

		public static ITreeTableViewRenderer CheckBoxWithReadOnly
		{
			get { return s_checkBoxWithReadOnly; }
		}

		public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			// A null cell value falls through to the base, which yields an empty string; otherwise
			// the value's own ToString is used, e.g. "True" for a bool.
			return node.CellValues[nColumnIndex]?.ToString() ??
				base.GetStringRepresentation(node, nColumnIndex);
		}

		/// <summary>
		/// A bool picks checked or unchecked, moved to the disabled variant when isReadOnly is set;
		/// a CheckBoxState value is used as given, so the read-only flag does not alter it. The
		/// UncheckedDisabled start value is kept only for other types, which DrawCell never passes.
		/// </summary>
		private static CheckBoxState GetCheckBoxState(object value, bool isReadOnly)
		{
			CheckBoxState state = CheckBoxState.UncheckedDisabled;

			if(value is bool)
			{
				bool bChecked = (bool) value;

				if(bChecked)
				{
					state = isReadOnly ? CheckBoxState.CheckedDisabled : 
						CheckBoxState.CheckedNormal;
				}
				else
				{
					state = isReadOnly ? CheckBoxState.UncheckedDisabled : 
						CheckBoxState.UncheckedNormal;
				}
			}
			else if(value is CheckBoxState)
			{
				CheckBoxState curState = (CheckBoxState) value;

				state = curState;
			}

			return state;
		}

		/// <summary>
		/// Returns false unless the renderer was built to consider read-only; then a ReadOnly view
		/// makes the cell read-only, and otherwise the model node's IsEditable for this column
		/// decides. A missing view or a null model node leaves the cell editable.
		/// </summary>
		private bool IsColumnReadOnly(TreeTableViewNode node, int nColumnIndex)
		{
			bool bIsReadOnly = false;

			if(_bConsiderReadOnly)
			{
				bIsReadOnly = (node.View != null) && node.View.ReadOnly;

				if((!bIsReadOnly) && (node.View != null))
				{
					var curNode = node.View.GetModelNode(node);
					if(curNode != null)
						bIsReadOnly |= !curNode.IsEditable(nColumnIndex);
				}
			}

			return bIsReadOnly;
		}

	}

	/// <summary>
	/// Supplies only validation and one bitmap per SeveralCheckedStates value; the base class
	/// centers and draws the image.
	/// </summary>
	public class SeveralCheckedStatesTreeTableViewRenderer 
		: SmallImageBasedTreeTableViewRenderer
	{
		#region attributes

		private static readonly Image s_checkedImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Checked.bmp", Point.Empty);
		private static readonly Image s_checkedRedImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.CheckedRed.bmp", Point.Empty);
		private static readonly Image s_checkedYellowImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.CheckedYellow.bmp", Point.Empty);
		private static readonly Image s_checkedGrayedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.CheckedGrayed.bmp", Point.Empty);
		private static readonly Image s_checkedLightGrayedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.CheckedLightGrayed.bmp", Point.Empty);
		
		private static readonly Image s_uncheckedImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Unchecked.bmp", Point.Empty);
		private static readonly Image s_uncheckedGrayedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.UncheckedGrayed.bmp", Point.Empty);

		private static readonly Image s_crossedImage =	ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.Crossed.bmp", Point.Empty);
		private static readonly Image s_crossedGrayedImage = ResourceHelper.LoadBitmap(typeof(TreeTableView), "PELTELOR.ElreVia.Controls.Controls.CrossedGrayed.bmp", Point.Empty);

		private static readonly ITreeTableViewRenderer s_checkBox = new SeveralCheckedStatesTreeTableViewRenderer();

		#endregion

		public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex,
			Graphics g)
		{
			return s_checkedImage.Width;
		}

		#region implement SmallImageBasedTreeTableViewRenderer

		protected override Image GetImageByValue(object value)
		{
			// Each of the nine handled states maps to its own bitmap; any other value, such as an
			// undefined number cast to the enum, throws instead of drawing nothing.
			switch((SeveralCheckedStates) value)
			{
			case SeveralCheckedStates.Unchecked:
				return s_uncheckedImage;
			case SeveralCheckedStates.UncheckedGrayed:
				return s_uncheckedGrayedImage;
			case SeveralCheckedStates.Checked:
				return s_checkedImage;
			case SeveralCheckedStates.CheckedGrayed:
				return s_checkedGrayedImage;
			case SeveralCheckedStates.CheckedLightGrayed:
				return s_checkedLightGrayedImage;
			case SeveralCheckedStates.CheckedRed:
				return s_checkedRedImage;
			case SeveralCheckedStates.CheckedYellow:
				return s_checkedYellowImage;
			case SeveralCheckedStates.Crossed:
				return s_crossedImage;
			case SeveralCheckedStates.CrossedGrayed:
				return s_crossedGrayedImage;
			default:
				throw new InvalidOperationException("Unsupported Checked State");
			}
		}

		/// <summary>
		/// Only the enum type passes, so bools or other values leave the cell blank in the base
		/// DrawCell.
		/// </summary>
		protected override bool IsValidValue(object value)
		{
			return value is SeveralCheckedStates;
		}

		#endregion

		#region properties

		/// <summary>
		/// The renderer keeps no per-instance state, so all cells can share this one instance.
		/// </summary>
		public static ITreeTableViewRenderer CheckBox
		{
			get { return s_checkBox; }
		}
		#endregion
	}
}
