/*
 * Widens a ComboBox's drop-down list to fit its longest item text. The extension method attaches
 * or detaches a DropDown handler, and that handler measures every item each time the list opens.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Common
{
  public static class ComboBoxHelper
  {
    /// <summary>
    /// Subscribing is not guarded, so calling this twice with true runs the handler twice per
    /// opening, while one call with false removes one subscription.
    /// </summary>
    public static void SetDropdownWithAutoAdjustment(this ComboBox box, bool autoAdjust = true)
    {
      if (autoAdjust)
      {
        box.DropDown += AdjustComboBoxDropDownWidth;
      }
      else
      {
        box.DropDown -= AdjustComboBoxDropDownWidth;
      }
    }

    /// <summary>
    /// Width is worked out from the item texts as displayed. For example, a widest text of 120.4 px
    /// rounds up to 121, having more items than MaxDropDownItems adds the scroll bar width, and a
    /// box 150 px wide still keeps 150.
    /// </summary>
    public static void AdjustComboBoxDropDownWidth(object sender, EventArgs e)
    {
      var senderComboBox = (ComboBox)sender;

      if (senderComboBox.Items.Count == 0)
      {
        senderComboBox.DropDownWidth = senderComboBox.Width;
        return;
      }

      using (var g = senderComboBox.CreateGraphics())
      {
        var font = senderComboBox.Font;

        var itemWidth =
          (int)
            Math.Ceiling(senderComboBox.Items.Cast<object>()
              .Select(item => senderComboBox.GetItemText(item))
              .Select(itemText => g.MeasureString(itemText, font).Width)
              .Max());

        if ((senderComboBox.Items.Count > senderComboBox.MaxDropDownItems))
        {
          itemWidth += SystemInformation.VerticalScrollBarWidth;
        }
        senderComboBox.DropDownWidth = Math.Max(itemWidth, senderComboBox.Width);
      }
    }
  }
}
