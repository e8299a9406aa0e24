/*
 * Supplies a ToolStripProfessionalRenderer that paints menus, toolbars and status strips from a
 * fixed palette instead of the system colors. The renderer's constructor hands a new
 * SandBarColorTable to the base class, which asks that table for each color as it paints
 * backgrounds, borders, grips, separators and button states. Both tables subclass
 * ProfessionalColorTable and override its color properties with constants. SandBarColorTable
 * builds its colors once as static fields, while WindowsProfessionalColorTable builds a Color from
 * a packed ARGB integer on every read. Because every override returns a constant, the palette
 * never follows theme changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Common
{
	/// <summary>
	/// Adds no drawing logic of its own: every visual difference from the stock professional
	/// renderer comes from the color table passed to the base constructor. To change the look, edit
	/// SandBarColorTable.
	/// </summary>
	public class ProfessionalToolStripRenderer: ToolStripProfessionalRenderer
	{
		/// <summary>
		/// Each renderer instance gets its own SandBarColorTable, but that table reads only static
		/// fields, so every instance paints identical colors.
		/// </summary>
		public ProfessionalToolStripRenderer()
			: base(new SandBarColorTable())
		{
		}
	}
	/// <summary>
	/// Each getter calls Color.FromArgb(int), which reads its argument as one packed 32-bit ARGB
	/// value with alpha in the highest byte. No value is cached, so a new Color is built on every
	/// read.
	/// </summary>
	class WindowsProfessionalColorTable: ProfessionalColorTable
	{
		/// <summary>
		/// FromArgb(0) has every byte zero, alpha included, so all three checked-gradient stops are
		/// fully transparent and paint nothing over the strip behind a checked button. Keep the
		/// three together to preserve that.
		/// </summary>
		public override Color ButtonCheckedGradientBegin 
		{
			get { return Color.FromArgb(0); }
		}
		public override Color ButtonCheckedGradientEnd 
		{
			get { return Color.FromArgb(0); }
		}
		public override Color ButtonCheckedGradientMiddle 
		{
			get { return Color.FromArgb(0); }
		}
		/// <summary>
		/// ButtonCheckedHighlight, ButtonSelectedHighlight, CheckBackground and MenuItemSelected
		/// all return -3874305, so a change to one breaks their match unless the others follow.
		/// </summary>
		public override Color ButtonCheckedHighlight 
		{
			get { return Color.FromArgb(-3874305); }
		}
		/// <summary>
		/// -13395457 is the one outline value for checked-highlight, pressed, pressed-highlight,
		/// selected and selected-highlight button borders and for MenuItemBorder, so all
		/// interactive outlines match.
		/// </summary>
		public override Color ButtonCheckedHighlightBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		public override Color ButtonPressedBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		/// <summary>
		/// Begin, End and Middle of the pressed gradient are the same value, so the gradient
		/// reduces to a flat fill. The selected-button gradient, at -4005633 on all three stops,
		/// works the same way.
		/// </summary>
		public override Color ButtonPressedGradientBegin 
		{
			get { return Color.FromArgb(-6697729); }
		}
		public override Color ButtonPressedGradientEnd 
		{
			get { return Color.FromArgb(-6697729); }
		}
		public override Color ButtonPressedGradientMiddle 
		{
			get { return Color.FromArgb(-6697729); }
		}
		public override Color ButtonPressedHighlight 
		{
			get { return Color.FromArgb(-6763521); }
		}
		public override Color ButtonPressedHighlightBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		public override Color ButtonSelectedBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		public override Color ButtonSelectedGradientBegin 
		{
			get { return Color.FromArgb(-4005633); }
		}
		public override Color ButtonSelectedGradientEnd 
		{
			get { return Color.FromArgb(-4005633); }
		}
		public override Color ButtonSelectedGradientMiddle 
		{
			get { return Color.FromArgb(-4005633); }
		}
		public override Color ButtonSelectedHighlight 
		{
			get { return Color.FromArgb(-3874305); }
		}
		public override Color ButtonSelectedHighlightBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		public override Color CheckBackground 
		{
			get { return Color.FromArgb(-3874305); }
		}
		/// <summary>
		/// The pressed and hovered check backgrounds reuse the pressed-button value -6697729, while
		/// CheckBackground reuses the highlight value -3874305.
		/// </summary>
		public override Color CheckPressedBackground 
		{
			get { return Color.FromArgb(-6697729); }
		}
		public override Color CheckSelectedBackground 
		{
			get { return Color.FromArgb(-6697729); }
		}
		public override Color GripDark 
		{
			get { return Color.FromArgb(-4671304); }
		}
		/// <summary>
		/// -1 sets all 32 bits, so alpha, red, green and blue are 255 each: opaque white.
		/// SeparatorLight uses the same value.
		/// </summary>
		public override Color GripLight 
		{
			get { return Color.FromArgb(-1); }
		}
		/// <summary>
		/// The three image-margin stops (-197380, -460552, -986896) equal ToolStripGradientBegin,
		/// Middle and End exactly, so editing one set without the other breaks that match.
		/// </summary>
		public override Color ImageMarginGradientBegin 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color ImageMarginGradientEnd 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color ImageMarginGradientMiddle 
		{
			get { return Color.FromArgb(-460552); }
		}
		public override Color ImageMarginRevealedGradientBegin 
		{
			get { return Color.FromArgb(-394759); }
		}
		public override Color ImageMarginRevealedGradientEnd 
		{
			get { return Color.FromArgb(-855310); }
		}
		public override Color ImageMarginRevealedGradientMiddle 
		{
			get { return Color.FromArgb(-657931); }
		}
		public override Color MenuBorder 
		{
			get { return Color.FromArgb(-8355712); }
		}
		public override Color MenuItemBorder 
		{
			get { return Color.FromArgb(-13395457); }
		}
		public override Color MenuItemPressedGradientBegin 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color MenuItemPressedGradientEnd 
		{
			get { return Color.FromArgb(-460552); }
		}
		public override Color MenuItemPressedGradientMiddle 
		{
			get { return Color.FromArgb(-657931); }
		}
		public override Color MenuItemSelected 
		{
			get { return Color.FromArgb(-3874305); }
		}
		public override Color MenuItemSelectedGradientBegin 
		{
			get { return Color.FromArgb(-4005633); }
		}
		public override Color MenuItemSelectedGradientEnd 
		{
			get { return Color.FromArgb(-4005633); }
		}
		/// <summary>
		/// MenuStrip, StatusStrip, RaftingContainer, ToolStripPanel and ToolStripContentPanel all
		/// run from -986896 to -197380, the reverse order of ToolStripGradientBegin and
		/// ToolStripGradientEnd.
		/// </summary>
		public override Color MenuStripGradientBegin 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color MenuStripGradientEnd 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color OverflowButtonGradientBegin 
		{
			get { return Color.FromArgb(-657931); }
		}
		public override Color OverflowButtonGradientEnd 
		{
			get { return Color.FromArgb(-6250336); }
		}
		public override Color OverflowButtonGradientMiddle 
		{
			get { return Color.FromArgb(-855310); }
		}
		public override Color RaftingContainerGradientBegin 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color RaftingContainerGradientEnd 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color SeparatorDark 
		{
			get { return Color.FromArgb(-4342339); }
		}
		public override Color SeparatorLight 
		{
			get { return Color.FromArgb(-1); }
		}
		public override Color StatusStripGradientBegin 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color StatusStripGradientEnd 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color ToolStripBorder 
		{
			// -855310 is shared with ImageMarginRevealedGradientEnd and
			// OverflowButtonGradientMiddle.
			get { return Color.FromArgb(-855310); }
		}
		public override Color ToolStripContentPanelGradientBegin 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color ToolStripContentPanelGradientEnd 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color ToolStripDropDownBackground 
		{
			get { return Color.FromArgb(-131587); }
		}
		public override Color ToolStripGradientBegin 
		{
			get { return Color.FromArgb(-197380); }
		}
		public override Color ToolStripGradientEnd 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color ToolStripGradientMiddle 
		{
			get { return Color.FromArgb(-460552); }
		}
		public override Color ToolStripPanelGradientBegin 
		{
			get { return Color.FromArgb(-986896); }
		}
		public override Color ToolStripPanelGradientEnd 
		{
			get { return Color.FromArgb(-197380); }
		}
	}
	/// <summary>
	/// Palette that ProfessionalToolStripRenderer uses. Every override returns a static readonly
	/// field built once when the type initializes. The explicit alpha of 255 makes every color
	/// fully opaque.
	/// </summary>
	public class SandBarColorTable: ProfessionalColorTable
	{
		/// <summary>
		/// The checked-button gradient and highlight, ButtonPressedHighlight, all three check
		/// backgrounds and all three menu-item-pressed stops are (231, 231, 239), so these states
		/// share one flat fill.
		/// </summary>
		private static readonly Color BUTTONCHECKEDGRADIENTBEGIN = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color BUTTONCHECKEDGRADIENTEND = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color BUTTONCHECKEDGRADIENTMIDDLE = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color BUTTONCHECKEDHIGHLIGHT = Color.FromArgb(255, 231, 231, 239);
		/// <summary>
		/// (49, 105, 198) outlines checked, pressed and selected buttons and is also
		/// ButtonSelectedHighlight. MenuItemBorder uses (75, 75, 111) instead, so menu items and
		/// toolbar buttons get different outlines.
		/// </summary>
		private static readonly Color BUTTONCHECKEDHIGHLIGHTBORDER = Color.FromArgb(255, 49, 105, 198);
		private static readonly Color BUTTONPRESSEDBORDER = Color.FromArgb(255, 49, 105, 198);
		/// <summary>
		/// The pressed gradient is (156, 182, 231) at all three stops, so it paints as a flat fill.
		/// </summary>
		private static readonly Color BUTTONPRESSEDGRADIENTBEGIN = Color.FromArgb(255, 156, 182, 231);
		private static readonly Color BUTTONPRESSEDGRADIENTEND = Color.FromArgb(255, 156, 182, 231);
		private static readonly Color BUTTONPRESSEDGRADIENTMIDDLE = Color.FromArgb(255, 156, 182, 231);
		private static readonly Color BUTTONPRESSEDHIGHLIGHT = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color BUTTONPRESSEDHIGHLIGHTBORDER = Color.FromArgb(255, 49, 105, 198);
		private static readonly Color BUTTONSELECTEDBORDER = Color.FromArgb(255, 49, 105, 198);
		/// <summary>
		/// The selected-button gradient, MenuItemSelected and the menu-item-selected gradient all
		/// use (198, 211, 239), so a hovered button and a highlighted menu item look the same.
		/// </summary>
		private static readonly Color BUTTONSELECTEDGRADIENTBEGIN = Color.FromArgb(255, 198, 211, 239);
		private static readonly Color BUTTONSELECTEDGRADIENTEND = Color.FromArgb(255, 198, 211, 239);
		private static readonly Color BUTTONSELECTEDGRADIENTMIDDLE = Color.FromArgb(255, 198, 211, 239);
		private static readonly Color BUTTONSELECTEDHIGHLIGHT = Color.FromArgb(255, 49, 105, 198);
		private static readonly Color BUTTONSELECTEDHIGHLIGHTBORDER = Color.FromArgb(255, 49, 105, 198);
		private static readonly Color CHECKBACKGROUND = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color CHECKPRESSEDBACKGROUND = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color CHECKSELECTEDBACKGROUND = Color.FromArgb(255, 231, 231, 239);
		/// <summary>
		/// Grip and separator each pair a dark color with white (255, 255, 255). The two dark
		/// values differ only in green and blue: 190 and 181 against 195 and 189.
		/// </summary>
		private static readonly Color GRIPDARK = Color.FromArgb(255, 198, 190, 181);
		private static readonly Color GRIPLIGHT = Color.FromArgb(255, 255, 255, 255);
		/// <summary>
		/// The image margin runs (253, 253, 251), then (237, 237, 230), then (190, 191, 168): the
		/// same three stops as the tool strip gradient. The panel and content-panel gradients reuse
		/// its begin and end, so keep these fields in step.
		/// </summary>
		private static readonly Color IMAGEMARGINGRADIENTBEGIN = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color IMAGEMARGINGRADIENTEND = Color.FromArgb(255, 190, 191, 168);
		private static readonly Color IMAGEMARGINGRADIENTMIDDLE = Color.FromArgb(255, 237, 237, 230);
		/// <summary>
		/// All three revealed-margin stops equal the image margin's begin color, so the revealed
		/// margin is a flat fill of it.
		/// </summary>
		private static readonly Color IMAGEMARGINREVEALEDGRADIENTBEGIN = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color IMAGEMARGINREVEALEDGRADIENTEND = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color IMAGEMARGINREVEALEDGRADIENTMIDDLE = Color.FromArgb(255, 253, 253, 251);
		/// <summary>
		/// MenuBorder and ToolStripBorder share (124, 124, 148), so drop-down menus and toolbars
		/// get the same outline.
		/// </summary>
		private static readonly Color MENUBORDER = Color.FromArgb(255, 124, 124, 148);
		private static readonly Color MENUITEMBORDER = Color.FromArgb(255, 75, 75, 111);
		private static readonly Color MENUITEMPRESSEDGRADIENTBEGIN = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color MENUITEMPRESSEDGRADIENTEND = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color MENUITEMPRESSEDGRADIENTMIDDLE = Color.FromArgb(255, 231, 231, 239);
		private static readonly Color MENUITEMSELECTED = Color.FromArgb(255, 198, 211, 239);
		private static readonly Color MENUITEMSELECTEDGRADIENTBEGIN = Color.FromArgb(255, 198, 211, 239);
		private static readonly Color MENUITEMSELECTEDGRADIENTEND = Color.FromArgb(255, 198, 211, 239);
		/// <summary>
		/// Begin and end are both (232, 231, 215) for the menu strip and the status strip, so these
		/// strips paint flat rather than as a gradient.
		/// </summary>
		private static readonly Color MENUSTRIPGRADIENTBEGIN = Color.FromArgb(255, 232, 231, 215);
		private static readonly Color MENUSTRIPGRADIENTEND = Color.FromArgb(255, 232, 231, 215);
		/// <summary>
		/// The overflow button darkens in steps, every channel falling from begin through middle to
		/// end, e.g. red 186, then 156, then 118.
		/// </summary>
		private static readonly Color OVERFLOWBUTTONGRADIENTBEGIN = Color.FromArgb(255, 186, 185, 206);
		private static readonly Color OVERFLOWBUTTONGRADIENTEND = Color.FromArgb(255, 118, 116, 146);
		private static readonly Color OVERFLOWBUTTONGRADIENTMIDDLE = Color.FromArgb(255, 156, 155, 180);
		/// <summary>
		/// The rafting container rises in every channel, from (215, 215, 229) to (243, 243, 247).
		/// It is the only gradient here whose end is lighter than its begin.
		/// </summary>
		private static readonly Color RAFTINGCONTAINERGRADIENTBEGIN = Color.FromArgb(255, 215, 215, 229);
		private static readonly Color RAFTINGCONTAINERGRADIENTEND = Color.FromArgb(255, 243, 243, 247);
		private static readonly Color SEPARATORDARK = Color.FromArgb(255, 198, 195, 189);
		private static readonly Color SEPARATORLIGHT = Color.FromArgb(255, 255, 255, 255);
		private static readonly Color STATUSSTRIPGRADIENTBEGIN = Color.FromArgb(255, 232, 231, 215);
		private static readonly Color STATUSSTRIPGRADIENTEND = Color.FromArgb(255, 232, 231, 215);
		private static readonly Color TOOLSTRIPBORDER = Color.FromArgb(255, 124, 124, 148);
		private static readonly Color TOOLSTRIPCONTENTPANELGRADIENTBEGIN = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color TOOLSTRIPCONTENTPANELGRADIENTEND = Color.FromArgb(255, 190, 191, 168);
		/// <summary>
		/// No other property reuses the drop-down background (253, 250, 255).
		/// </summary>
		private static readonly Color TOOLSTRIPDROPDOWNBACKGROUND = Color.FromArgb(255, 253, 250, 255);
		private static readonly Color TOOLSTRIPGRADIENTBEGIN = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color TOOLSTRIPGRADIENTEND = Color.FromArgb(255, 190, 191, 168);
		private static readonly Color TOOLSTRIPGRADIENTMIDDLE = Color.FromArgb(255, 237, 237, 230);
		private static readonly Color TOOLSTRIPPANELGRADIENTBEGIN = Color.FromArgb(255, 253, 253, 251);
		private static readonly Color TOOLSTRIPPANELGRADIENTEND = Color.FromArgb(255, 190, 191, 168);
		/// <summary>
		/// Equals and GetHashCode are overridden together and both defer to the base, so equal
		/// tables still produce equal hash codes.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#region backing members

		/// <summary>
		/// Each getter below returns its own field even where values match, so a color shared by
		/// several properties must be edited in each field that holds it.
		/// </summary>
		public override Color ButtonCheckedGradientBegin
		{
			get { return BUTTONCHECKEDGRADIENTBEGIN; }
		}

		public override Color ButtonCheckedGradientEnd
		{
			get { return BUTTONCHECKEDGRADIENTEND; }
		}

		public override Color ButtonCheckedGradientMiddle
		{
			get { return BUTTONCHECKEDGRADIENTMIDDLE; }
		}

		public override Color ButtonCheckedHighlight
		{
			get { return BUTTONCHECKEDHIGHLIGHT; }
		}

		public override Color ButtonCheckedHighlightBorder
		{
			get { return BUTTONCHECKEDHIGHLIGHTBORDER; }
		}

		public override Color ButtonPressedBorder
		{
			get { return BUTTONPRESSEDBORDER; }
		}

		public override Color ButtonPressedGradientBegin
		{
			get { return BUTTONPRESSEDGRADIENTBEGIN; }
		}

		public override Color ButtonPressedGradientEnd
		{
			get { return BUTTONPRESSEDGRADIENTEND; }
		}

		public override Color ButtonPressedGradientMiddle
		{
			get { return BUTTONPRESSEDGRADIENTMIDDLE; }
		}

		public override Color ButtonPressedHighlight
		{
			get { return BUTTONPRESSEDHIGHLIGHT; }
		}

		public override Color ButtonPressedHighlightBorder
		{
			get { return BUTTONPRESSEDHIGHLIGHTBORDER; }
		}

		public override Color ButtonSelectedBorder
		{
			get { return BUTTONSELECTEDBORDER; }
		}

		public override Color ButtonSelectedGradientBegin
		{
			get { return BUTTONSELECTEDGRADIENTBEGIN; }
		}

		public override Color ButtonSelectedGradientEnd
		{
			get { return BUTTONSELECTEDGRADIENTEND; }
		}

		public override Color ButtonSelectedGradientMiddle
		{
			get { return BUTTONSELECTEDGRADIENTMIDDLE; }
		}

		/// <summary>
		/// Here the selected highlight equals the border color (49, 105, 198).
		/// WindowsProfessionalColorTable instead gives it the same value as its checked highlight.
		/// </summary>
		public override Color ButtonSelectedHighlight
		{
			get { return BUTTONSELECTEDHIGHLIGHT; }
		}

		public override Color ButtonSelectedHighlightBorder
		{
			get { return BUTTONSELECTEDHIGHLIGHTBORDER; }
		}

		/// <summary>
		/// Normal, pressed and hovered check backgrounds all return (231, 231, 239), so a check
		/// mark's background does not change with mouse state.
		/// </summary>
		public override Color CheckBackground
		{
			get { return CHECKBACKGROUND; }
		}

		public override Color CheckPressedBackground
		{
			get { return CHECKPRESSEDBACKGROUND; }
		}

		public override Color CheckSelectedBackground
		{
			get { return CHECKSELECTEDBACKGROUND; }
		}

		public override Color GripDark
		{
			get { return GRIPDARK; }
		}

		public override Color GripLight
		{
			get { return GRIPLIGHT; }
		}

		public override Color ImageMarginGradientBegin
		{
			get { return IMAGEMARGINGRADIENTBEGIN; }
		}

		public override Color ImageMarginGradientEnd
		{
			get { return IMAGEMARGINGRADIENTEND; }
		}

		public override Color ImageMarginGradientMiddle
		{
			get { return IMAGEMARGINGRADIENTMIDDLE; }
		}

		public override Color ImageMarginRevealedGradientBegin
		{
			get { return IMAGEMARGINREVEALEDGRADIENTBEGIN; }
		}

		public override Color ImageMarginRevealedGradientEnd
		{
			get { return IMAGEMARGINREVEALEDGRADIENTEND; }
		}

		public override Color ImageMarginRevealedGradientMiddle
		{
			get { return IMAGEMARGINREVEALEDGRADIENTMIDDLE; }
		}

		public override Color MenuBorder
		{
			get { return MENUBORDER; }
		}

		/// <summary>
		/// MenuItemBorder is the one item outline that does not use the button-border field value.
		/// </summary>
		public override Color MenuItemBorder
		{
			get { return MENUITEMBORDER; }
		}

		public override Color MenuItemPressedGradientBegin
		{
			get { return MENUITEMPRESSEDGRADIENTBEGIN; }
		}

		public override Color MenuItemPressedGradientEnd
		{
			get { return MENUITEMPRESSEDGRADIENTEND; }
		}

		public override Color MenuItemPressedGradientMiddle
		{
			get { return MENUITEMPRESSEDGRADIENTMIDDLE; }
		}

		public override Color MenuItemSelected
		{
			get { return MENUITEMSELECTED; }
		}

		public override Color MenuItemSelectedGradientBegin
		{
			get { return MENUITEMSELECTEDGRADIENTBEGIN; }
		}

		public override Color MenuItemSelectedGradientEnd
		{
			get { return MENUITEMSELECTEDGRADIENTEND; }
		}

		public override Color MenuStripGradientBegin
		{
			get { return MENUSTRIPGRADIENTBEGIN; }
		}

		public override Color MenuStripGradientEnd
		{
			get { return MENUSTRIPGRADIENTEND; }
		}

		public override Color OverflowButtonGradientBegin
		{
			get { return OVERFLOWBUTTONGRADIENTBEGIN; }
		}

		public override Color OverflowButtonGradientEnd
		{
			get { return OVERFLOWBUTTONGRADIENTEND; }
		}

		public override Color OverflowButtonGradientMiddle
		{
			get { return OVERFLOWBUTTONGRADIENTMIDDLE; }
		}

		/// <summary>
		/// Begin is the darker end here, the reverse of the tool strip, image margin and overflow
		/// gradients.
		/// </summary>
		public override Color RaftingContainerGradientBegin
		{
			get { return RAFTINGCONTAINERGRADIENTBEGIN; }
		}

		public override Color RaftingContainerGradientEnd
		{
			get { return RAFTINGCONTAINERGRADIENTEND; }
		}

		public override Color SeparatorDark
		{
			get { return SEPARATORDARK; }
		}

		public override Color SeparatorLight
		{
			get { return SEPARATORLIGHT; }
		}

		public override Color StatusStripGradientBegin
		{
			get { return STATUSSTRIPGRADIENTBEGIN; }
		}

		public override Color StatusStripGradientEnd
		{
			get { return STATUSSTRIPGRADIENTEND; }
		}

		public override Color ToolStripBorder
		{
			get { return TOOLSTRIPBORDER; }
		}

		public override Color ToolStripContentPanelGradientBegin
		{
			get { return TOOLSTRIPCONTENTPANELGRADIENTBEGIN; }
		}

		public override Color ToolStripContentPanelGradientEnd
		{
			get { return TOOLSTRIPCONTENTPANELGRADIENTEND; }
		}

		/// <summary>
		/// Drop-down menus fill with this single color behind their items. It is not a gradient, so
		/// it has only one property.
		/// </summary>
		public override Color ToolStripDropDownBackground
		{
			get { return TOOLSTRIPDROPDOWNBACKGROUND; }
		}

		public override Color ToolStripGradientBegin
		{
			get { return TOOLSTRIPGRADIENTBEGIN; }
		}

		public override Color ToolStripGradientEnd
		{
			get { return TOOLSTRIPGRADIENTEND; }
		}

		public override Color ToolStripGradientMiddle
		{
			get { return TOOLSTRIPGRADIENTMIDDLE; }
		}

		/// <summary>
		/// The panel gradient's begin and end match ToolStripGradientBegin and
		/// ToolStripGradientEnd, so a strip docked in a panel continues the panel's colors.
		/// </summary>
		public override Color ToolStripPanelGradientBegin
		{
			get { return TOOLSTRIPPANELGRADIENTBEGIN; }
		}

		public override Color ToolStripPanelGradientEnd
		{
			get { return TOOLSTRIPPANELGRADIENTEND; }
		}
		#endregion
		/// <summary>
		/// Defers to the base class, so the text includes none of the palette's colors.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}
	}
}
