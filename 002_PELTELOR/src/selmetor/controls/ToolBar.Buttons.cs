/*
 * The part of ToolBar that fills its slots: buttons and separators are appended from left to
 * right after the 6 pixel grip.
 */
namespace selmetor.controls;
using System;
using System.Drawing;

public partial class ToolBar {
    /// <summary>Appends a 24 pixel button with a 16 by 16 icon and returns its index.</summary>
    public int AddButton(Icon icon, string toolTip) {
        return AddSlot(icon, toolTip, false, 24);
    }

    /// <summary>Appends a 6 pixel separator and returns its index.</summary>
    public int AddSplitter() {
        return AddSlot(null, "", true, 6);
    }

    private int AddSlot(Icon icon, string toolTip, bool splitter, int width) {
        var index = mintButtons;
        Array.Resize(ref marrBound, index + 1);
        Array.Resize(ref marrIcon, index + 1);
        Array.Resize(ref marrTooltip, index + 1);
        Array.Resize(ref marrSplitter, index + 1);
        marrBound[index] = new Rectangle(mintWidthSum, 1, width, 22);
        marrIcon[index] = icon;
        marrTooltip[index] = toolTip ?? "";
        marrSplitter[index] = splitter;
        mintWidthSum += width;
        mintButtons = index + 1;
        Invalidate();
        return index;
    }
}
