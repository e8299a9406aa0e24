using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Editor for the opacity (alpha) value of a color.
    /// </summary>
    public class OpacityValueTreeTableViewEditor : ITreeTableViewEditor4
    {
        private readonly System.Drawing.Color _color;
        private class ImmediateModification
        {
            private readonly TreeTableViewNode _viewNode;
            private readonly int _columnIndex;
            
            internal ImmediateModification(TreeTableViewNode viewNode, int columnIndex, ColorAlphaControl control)
            {
                _viewNode = viewNode;
                _columnIndex = columnIndex;
                control.ValueChanged += OnValueChanged;
            }
            
            private void OnValueChanged(object sender, EventArgs e)
            {
                ColorAlphaControl alpha = sender as ColorAlphaControl;
                System.Diagnostics.Debug.Assert(alpha != null, "alpha != null");
                System.Diagnostics.Debug.Assert(_viewNode.View != null, "Node does no longer belong to a TreeTableView");
                _viewNode.View.GetModelNode(_viewNode).SetValue(_columnIndex, alpha.Value);
            }
        }

        /// <summary>
        /// Creates an opacity editor for the given color.
        /// </summary>
        /// <param name="uiColor">RGB color the opacity applies to.</param>
        public OpacityValueTreeTableViewEditor(uint uiColor)
        {
            int R = (((int) uiColor) & 16711680 /* R */) >> 16;
            int G = (((int) uiColor) & 65280 /* G */) >> 8;
            int B = (((int) uiColor) & 255 /* B */);
            _color = Color.FromArgb(255, R, G, B);
        }

        #region ITreeTableViewEditor Members

        /// <summary>
        /// Begin editing, creates an instance of ColorAlphaControl.
        /// </summary>
        /// <param name="node">The node to edit.</param>
        /// <param name="nColumnIndex">The index of the cell to edit.</param>
        /// <param name="cImmediate">0 if edit begins now, otherwise character to start with.</param>
        /// <param name="bEditComplete">Is the edit already complete, after the control has been created.</param>
        /// <returns>The alpha control as the editor control.</returns>
        public Control BeginEdit(
            TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (node.View == null)
            {
                throw new ArgumentException("The node is not associated with a view.");
            }

            object value = node.CellValues[nColumnIndex];
            _oldValue = value;

            ColorAlphaControl control = new ColorAlphaControl();
            control.Initialize(node.GetBounds(nColumnIndex, CellBoundsPortion.Editable), value, _color);
            new ImmediateModification(node, nColumnIndex, control);
            _bEndEdit = false;

            return control;
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Return the new value or null if the value has not changed.</returns>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            _bEndEdit = true;
            return ((ColorAlphaControl) control).Value;
        }

        /// <summary>
        /// Determines if one-click editing of node already selected is to be allowed. 
        /// In default behaviour only the "click" of double-click opens the edit box.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="nColumnIndex">The index of the cell to edit in the <see cref="TreeTableViewNode.CellValues"/> array.</param>
        /// <returns>If true, one mouse click opens editor dialog.</returns>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }

        /// <summary>
        /// Position information is not used by this editor.
        /// </summary>
        /// <param name="lPositionOffset">The position offset.</param>
        /// <param name="control">The object associated with the position information.</param>
        public void SetPositionOffset(long lPositionOffset, Control control)
        {
        }

        /// <summary>
        /// Position information is not used by this editor.
        /// </summary>
        /// <param name="control">The object associated with the position information.</param>
        /// <returns>Always 0.</returns>
        public long GetPositionOffset(Control control)
        {
            return 0;
        }

        /// <summary>
        /// Usually real editors asks for a message dialog (e.g. look ar nodes or if OnValidate fails), dependent on ITreeTableViewEditor2.FromEndEdit flag. Immediate cell changes have to change on value changed event, no message dialog is needed.
        /// </summary>
        public bool ImmediateUpdate
        {
            get { return true; }
        }

        private bool _bEndEdit = false;
        /// <summary>
        /// Flag shows if editor ended edit, even if cell has not changed.
        /// </summary>
        public bool FromEndEdit
        {
            get { return _bEndEdit; }
            set { _bEndEdit = value; }
        }

        private object _oldValue = null;
        /// <summary>
        /// Editor may tell old value for "undo".
        /// </summary>
        public object OldValue
        {
            get { return _oldValue; }
        }
        #endregion
    }
}
