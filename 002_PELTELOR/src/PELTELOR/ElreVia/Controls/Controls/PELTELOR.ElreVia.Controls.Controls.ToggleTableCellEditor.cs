/*
 * Edits a bool cell by flipping it in one step, without showing a real editor. BeginEdit wraps the
 * negated value in a DummyControl and sets bEditComplete. AcceptEdit returns the value stored in
 * that control. OneClickEdit reports true.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ToggleTableCellEditor : ITableCellEditor
    {
        //=== Public methods ==============================

        #region public method declarations

        public Control BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
        {
            TableCell cell = tableView.Cells[nRow, nColumn];
            DummyControl dummyControl = null;
            // Only non-null bool values get a control; otherwise null is returned and
            // bEditComplete keeps the value it was passed.
            if (cell != null  &&  cell.Value != null  &&  cell.Value is bool)
            {
                // The new value is fixed here; for example, a cell holding true gets a control
                // carrying false.
                dummyControl = new DummyControl(!(bool)cell.Value);
                bEditComplete = true;
            }

            return dummyControl;
        }

        public object AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
        {
            // The control must be the DummyControl from BeginEdit, and the result depends only on
            // the value stored in it when it was created.
            DummyControl dummyControl = (DummyControl)control;
            return dummyControl.Value;
        }

        #endregion

        //=== Implemementation of ITableCellEditor ==============================

        #region ITableCellEditor implementation

        public bool OneClickEdit
        {
            get { return true; }
        }

        #endregion

        //=== Private classes ==============================

        #region private classes

        private class DummyControl : Control
        {
            //=== Constructors ==============================

            #region constructor declarations
            public DummyControl(bool bValue)
            {
                // The value is set once here and has no setter, so it cannot change afterwards.
                _bValue = bValue;
            }
            #endregion

            //=== Properties ==============================

            #region properties

            public bool Value
            {
                get
                {
                    return _bValue;
                }
            }
            #endregion

            //=== Private member variables ==============================

            bool _bValue;
        }
        #endregion
    }
}
