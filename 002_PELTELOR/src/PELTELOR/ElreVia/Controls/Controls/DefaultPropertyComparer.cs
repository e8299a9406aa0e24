/*
 * Orders property nodes for sorting in one of two ways. With SortByType on, it uses the numeric
 * SortFlag of nodes that implement IPropertyNode3; otherwise it compares property names ignoring
 * case. SortAscending flips the final result.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Describe the functionality of PropertyTreeView sort routine.
    /// </summary>
    public class DefaultPropertyComparer : IPropertyComparer
    {
        public DefaultPropertyComparer() { }

        #region IPropertyComparer Members

        bool _bSortByType = true;
        public bool SortByType
        {
            get
            {
                return _bSortByType;
            }
            set
            {
                _bSortByType = value;
            }
        }

        bool _bSortAscending = true;
        public bool SortAscending
        {
            get
            {
                return _bSortAscending;
            }
            set
            {
                _bSortAscending = value;
            }
        }

        /// <summary>
        /// Flag comparison yields -1, 0 or 1; for example flags 5 and 7 give -1, and with
        /// SortAscending false that becomes 1. When only one node implements IPropertyNode3, it
        /// sorts after the other (1 - 0 = 1). Equal flags give 0 with no tie-break by name, because
        /// names are compared only when SortByType is false.
        /// </summary>
        public int Compare(IPropertyNode node0, IPropertyNode node1)
        {
            Debug.Assert(node0 != null); Debug.Assert(node1 != null);

            int res = 0;

            #region sort by sort flag

            if (_bSortByType)
            {
                if (node0 is IPropertyNode3 && node1 is IPropertyNode3)
                {
                    int iFlagNode0 = (node0 as IPropertyNode3).SortFlag;
                    int iFlagNode1 = (node1 as IPropertyNode3).SortFlag;

                    if (iFlagNode0 > iFlagNode1)
                    {
                        res = 1;
                    }

                    else if (iFlagNode0 == iFlagNode1)
                    {
                        res = 0;
                    }

                    else
                    {
                        res = -1;
                    }
                }
                else
                {
                    res = (node0 is IPropertyNode3 ? 1 : 0) - (node1 is IPropertyNode3 ? 1 : 0);
                }
            }

            #endregion

            #region sort ascending by name

            else
            {
                IPropertyItem item0 = node0.PropertyItem;
                IPropertyItem item1 = node1.PropertyItem;

                Debug.Assert(item0 != null); Debug.Assert(item1 != null);
                // The true argument makes the comparison case-insensitive, so "Width" and "width"
                // compare equal.
                res = string.Compare(item0.Name, item1.Name, true);

            }
            #endregion

            return (!_bSortAscending ? -res : res);
        }

        #endregion
    }
}
