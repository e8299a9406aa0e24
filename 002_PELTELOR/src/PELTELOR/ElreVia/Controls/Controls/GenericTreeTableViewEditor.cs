using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// This editor chooses a editor depending on the property node types given by PropertyControl.
    /// </summary>
    public class GenericTreeTableViewEditor : ITreeTableViewEditor
    {
        static ITreeTableViewEditor     _editor = TextBoxTreeTableViewEditor.TextBox;
        private static GenericTreeTableViewEditor _control = new GenericTreeTableViewEditor();

        public static GenericTreeTableViewEditor Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Begin an edit operation over the specified cell.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            IPropertyItem propertyItem = GetPropertyItemFromNode(node);
            _editor = GetEditorFromPropertyItem(propertyItem);

            if (_editor == null)
            { _editor = TextBoxTreeTableViewEditor.TextBox; }

            return _editor.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
        }

        /// <summary>
        /// End an edit operation with the specified control.
        /// </summary>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            IPropertyItem propertyItem = GetPropertyItemFromNode(node);
            _editor = GetEditorFromPropertyItem(propertyItem);

            if (_editor == null)
            { _editor = TextBoxTreeTableViewEditor.TextBox; }

            return _editor.AcceptEdit(node, control);
        }

        /// <summary>
        /// Returns whether to edit the cell with a single mouse click.
        /// </summary>
        /// <returns>Whether to edit with a single mouse click.</returns>
        public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            IPropertyItem propertyItem = GetPropertyItemFromNode(node);
            if (propertyItem.EditorFactory != null)
            {
                return propertyItem.EditorFactory.CreateTreeTableViewEditor(propertyItem.EditorGuid).OneClickEdit(node, nColumnIndex);
            }
            else
                return propertyItem.Type == PropertyType.BOOL;
        }

        /// <summary>
        /// Returns the property item of the model node associated to the specified tree view node.
        /// </summary>
        /// <param name="node">The tree view node whose model node is desired.</param>
        /// <returns>The property item of the model node associated to the specified tree view node.</returns>
        private IPropertyItem GetPropertyItemFromNode(TreeTableViewNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;

            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            ITreeTableNode modelNode = view.GetModelNode(node);

            if (modelNode == null) { throw new ArgumentException("The node is not associated with a model node."); }

            PropertyNode propertyNode = modelNode as PropertyNode;

            if (propertyNode == null) { throw new ArgumentException("The model node is no property node."); }

            return propertyNode.PropertyItem;
        }

        private ITreeTableViewEditor GetEditorFromPropertyItem(IPropertyItem propertyItem)
        {
            ITreeTableViewEditor editor = null;

            if (propertyItem.EditorFactory != null)
            {
                editor = propertyItem.EditorFactory.CreateTreeTableViewEditor(propertyItem.EditorGuid);
            }
            else
            {
                switch (propertyItem.Type)
                {
                    case PropertyType.EXPRESSION: { editor = ExpressionTextBoxTreeTableViewEditor.TextBox; break; }
                    case PropertyType.BOOL: { editor = CheckBoxTreeTableViewEditor.CheckBox; break; }
                    case PropertyType.COLOR: { editor = ColorTreeTableViewEditor.ColorEditor; break; }
                    case PropertyType.FONT: { editor = ColorFontTreeTableViewEditor.ColorFontEditor; break; }
                    case PropertyType.ENUM: { editor = new FixedChoiceTreeTableViewEditor(propertyItem.ObjectWrapper.ArrayListObject); break; }
                }
            }

            if (editor == null)
            {
                editor = TextBoxTreeTableViewEditor.TextBox;
            }
            return editor;
        }
    }
}
