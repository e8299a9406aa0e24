using System.Drawing;
using PELTELOR.ElreVia.Utilities;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class GfxCellBoundsList
    {
        public void Clear()
        {
            _rectSet.Clear();
        }

        public void Add(GfxCell cell)
        {
            if (cell == null)
            {
                throw new System.ArgumentNullException(nameof(cell));
            }
            _rectSet.Add(new Item(cell, cell.AbsoluteBounds));
        }

        public GfxCell FindLeft(GfxCell cell)
        {
            if (cell == null)
            {
                return FindRightMostCell();
            }

            _rectSet.Sort(new ItemComparerForLeftTraversal());

            Rectangle srcRect = cell.AbsoluteBounds;
            int nMaxOverlap = int.MinValue;
            int nMinDistance = int.MaxValue;
            GfxCell foundCell = null;

            foreach (Item item in _rectSet)
            {
                int nHDistance = srcRect.Left - item.Rect.Right;  // The horizontal distance between the source cell and current cell.
                if (nHDistance >= 0)
                {
                    // Find the target cell with maximum vertical projection overlap with the source cell.
                    // If more than one cell has the maximum overlap, choose the one with minimum horizontal distance.
                    int nOverlap = GetOverlap(srcRect.Top, srcRect.Bottom, item.Rect.Top, item.Rect.Bottom);  // The overlap on the vertical axis.
                    if ((nOverlap > nMaxOverlap) || ((nMaxOverlap == nOverlap) && (nHDistance < nMinDistance)))
                    {
                        nMaxOverlap = nOverlap;
                        nMinDistance = nHDistance;
                        foundCell = item.Cell;
                    }
                }
            }
            return foundCell;
        }

        public GfxCell FindTop(GfxCell cell)
        {
            if (cell == null)
            {
                return FindBottomMostCell();
            }

            _rectSet.Sort(new ItemComparerForTopTraversal());

            Rectangle srcRect = cell.AbsoluteBounds;
            int nMaxOverlap = int.MinValue;
            int nMinDistance = int.MaxValue;
            GfxCell foundCell = null;

            foreach (Item item in _rectSet)
            {
                int nVDistance = srcRect.Top - item.Rect.Bottom;  // The vertical distance between the source cell and current cell.
                if (nVDistance >= 0)
                {
                    // Find the target cell with maximum horizontal projection overlap with the source cell.
                    // If more than one cell has the maximum overlap, choose the one with minimum vertical distance.
                    int nOverlap = GetOverlap(srcRect.Left, srcRect.Right, item.Rect.Left, item.Rect.Right);  // The overlap on the horizontal axis.
                    if ((nOverlap > nMaxOverlap) || ((nMaxOverlap == nOverlap) && (nVDistance < nMinDistance)))
                    {
                        nMaxOverlap = nOverlap;
                        nMinDistance = nVDistance;
                        foundCell = item.Cell;
                    }
                }
            }
            return foundCell;
        }

        public GfxCell FindRight(GfxCell cell)
        {
            if (cell == null)
            {
                return FindLeftMostCell();
            }

            _rectSet.Sort(new ItemComparerForRightTraversal());

            Rectangle srcRect = cell.AbsoluteBounds;
            int nMaxOverlap = int.MinValue;
            int nMinDistance = int.MaxValue;
            GfxCell foundCell = null;

            foreach (Item item in _rectSet)
            {
                int nHDistance = item.Rect.Left - srcRect.Right;  // The horizontal distance between the source cell and current cell.
                if (nHDistance >= 0)
                {
                    // Find the target cell with maximum vertical projection overlap with the source cell.
                    // If more than one cell has the maximum overlap, choose the one with minimum horizontal distance.
                    int nOverlap = GetOverlap(srcRect.Top, srcRect.Bottom, item.Rect.Top, item.Rect.Bottom);  // The overlap on the vertical axis.
                    if ((nOverlap > nMaxOverlap) || ((nMaxOverlap == nOverlap) && (nHDistance < nMinDistance)))
                    {
                        nMaxOverlap = nOverlap;
                        nMinDistance = nHDistance;
                        foundCell = item.Cell;
                    }
                }
            }
            return foundCell;
        }

        public GfxCell FindBottom(GfxCell cell)
        {
            if (cell == null)
            {
                return FindTopMostCell();
            }

            _rectSet.Sort(new ItemComparerForBottomTraversal());

            Rectangle srcRect = cell.AbsoluteBounds;
            int nMaxOverlap = int.MinValue;
            int nMinDistance = int.MaxValue;
            GfxCell foundCell = null;

            foreach (Item item in _rectSet)
            {
                int nVDistance = item.Rect.Top - srcRect.Bottom;  // The vertical distance between the source cell and current cell.
                if (nVDistance >= 0)
                {
                    // Find the target cell with maximum horizontal projection overlap with the souruce cell.
                    // If more than one cell has the maximum overlap, choose the one with minimum vertical distance.
                    int nOverlap = GetOverlap(srcRect.Left, srcRect.Right, item.Rect.Left, item.Rect.Right);  // The overlap on the horizontal axis.
                    if ((nOverlap > nMaxOverlap) || ((nMaxOverlap == nOverlap) && (nVDistance < nMinDistance)))
                    {
                        nMaxOverlap = nOverlap;
                        nMinDistance = nVDistance;
                        foundCell = item.Cell;
                    }
                }
            }
            return foundCell;
        }

        public GfxCell FindLeftMostCell()
        {
            GfxCell leftMostCell = null;
            foreach (Item item in _rectSet)
            {
                if (leftMostCell != null)
                {
                    if (item.Rect.Left >= leftMostCell.AbsoluteBounds.Left)
                    {
                        continue;
                    }
                }
                leftMostCell = item.Cell;
            }

            return leftMostCell;
        }

        public GfxCell FindTopMostCell()
        {
            GfxCell topMostCell = null;
            foreach (Item item in _rectSet)
            {
                if (topMostCell != null)
                {
                    if (item.Rect.Top >= topMostCell.AbsoluteBounds.Top)
                    {
                        continue;
                    }
                }
                topMostCell = item.Cell;
            }

            return topMostCell;
        }

        public GfxCell FindRightMostCell()
        {
            GfxCell rightMostCell = null;
            foreach (Item item in _rectSet)
            {
                if (rightMostCell != null)
                {
                    if (item.Rect.Right <= rightMostCell.AbsoluteBounds.Right)
                    {
                        continue;
                    }
                }
                rightMostCell = item.Cell;
            }

            return rightMostCell;
        }

        public GfxCell FindBottomMostCell()
        {
            GfxCell bottomMostCell = null;
            foreach (Item item in _rectSet)
            {
                if (bottomMostCell != null)
                {
                    if (item.Rect.Bottom <= bottomMostCell.AbsoluteBounds.Bottom)
                    {
                        continue;
                    }
                }
                bottomMostCell = item.Cell;
            }

            return bottomMostCell;
        }

        #region Implementation

        private static int GetOverlap(int la, int ra, int lb, int rb)
        {
            if (la <= lb)
            {
                la = lb;
            }
            if (ra >= rb)
            {
                ra = rb;
            }
            return ra - la;
        }

        private class Item
        {
            public readonly GfxCell Cell;
            public readonly System.Drawing.Rectangle Rect;
            public readonly System.Drawing.Point MidPoint;
            public readonly int Level;

            public Item(GfxCell cell, System.Drawing.Rectangle rect)
            {
                Cell = cell;
                Rect = rect;
                MidPoint = new System.Drawing.Point((Rect.Left + Rect.Right) / 2, (Rect.Top + Rect.Bottom) / 2);

                // calculate level by counting ancestors
                Level = 0;
                while (cell.Parent != null)
                {
                    Level++;
                    cell = cell.Parent;
                }
            }
        }

        private class ItemComparerForLeftTraversal : System.Collections.Generic.IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (a.MidPoint.Y != b.MidPoint.Y)
                {
                    return a.MidPoint.Y - b.MidPoint.Y;
                }
                // we assume traversal direction from right to left
                if (b.Rect.Right != a.Rect.Right)
                {
                    return b.Rect.Right - a.Rect.Right;
                }
                // rectangles are identical -> order by level
                return a.Level - b.Level;
            }
        }

        private class ItemComparerForRightTraversal : System.Collections.Generic.IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (a.MidPoint.Y != b.MidPoint.Y)
                {
                    return a.MidPoint.Y - b.MidPoint.Y;
                }
                // we assume traversal direction from left to right
                if (a.Rect.Left != b.Rect.Left)
                {
                    return a.Rect.Left - b.Rect.Left;
                }
                // rectangles are identical -> order by level
                return a.Level - b.Level;
            }
        }

        private class ItemComparerForTopTraversal : System.Collections.Generic.IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (a.MidPoint.X != b.MidPoint.X)
                {
                    return a.MidPoint.X - b.MidPoint.X;
                }
                // we assume traversal direction from bottom to top
                if (b.Rect.Bottom != a.Rect.Bottom)
                {
                    return b.Rect.Bottom - a.Rect.Bottom;
                }
                // rectangles are identical -> order by level
                return a.Level - b.Level;
            }
        }

        private class ItemComparerForBottomTraversal : System.Collections.Generic.IComparer<Item>
        {
            public int Compare(Item a, Item b)
            {
                if (a.MidPoint.X != b.MidPoint.X)
                {
                    return a.MidPoint.X - b.MidPoint.X;
                }
                // we assume traversal direction from top to bottom
                if (a.Rect.Top != b.Rect.Top)
                {
                    return a.Rect.Top - b.Rect.Top;
                }
                // rectangles are identical -> order by level
                return a.Level - b.Level;
            }
        }

        private LList<Item> _rectSet = new LList<Item>();

        #endregion
    }
}
