/*
 * Keeps a fixed panel's size in step with DPI scaling. When the base scaling leaves the splitter
 * distance unchanged, the distance is recomputed so that the fixed panel's own width or height is
 * multiplied by the scale factor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class SplitContainerDpiAware : SplitContainer
    {
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            int nSplitterDistance = this.SplitterDistance;
            base.ScaleControl(factor, specified);
            // Example: vertical, Panel1 fixed at 200 pixels and factor 1.5 give 300. With Panel2
            // fixed at 200 and Width 900 the result is 900 - 300 = 600. With no fixed panel
            // nothing changes.
            if (nSplitterDistance == this.SplitterDistance)
            {
                if (Orientation == Orientation.Vertical)
                {
                    if (FixedPanel == FixedPanel.Panel1)
                    {
                        SplitterDistance = (int)Math.Round(
                            Panel1.Width * factor.Width);
                    }
                    else if (FixedPanel == FixedPanel.Panel2)
                    {
                        SplitterDistance =
                            Width
                            - (int)Math.Round(Panel2.Width * factor.Width);
                    }
                }
                else
                {
                    if (FixedPanel == FixedPanel.Panel1)
                    {
                        SplitterDistance = (int)Math.Round(
                            Panel1.Height * factor.Height);
                    }
                    else if (FixedPanel == FixedPanel.Panel2)
                    {
                        SplitterDistance =
                            Height
                            - (int)Math.Round(Panel2.Height * factor.Height);
                    }
                }
            }
        }
    }
}
