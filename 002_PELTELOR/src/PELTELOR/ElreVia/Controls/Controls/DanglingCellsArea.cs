/*
 * Pairs a rectangle with a flag saying whether it must fully contain something; both are set once
 * in the constructor.
 */
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class DanglingCellsArea
    {
        public Rectangle Rectangle { get; private set; }

        public bool MustFullyContain { get; private set; }

        public DanglingCellsArea(Rectangle rectangle, bool mustFullyContain)
        {
            Rectangle = rectangle;
            MustFullyContain = mustFullyContain;
        }
    }
}
