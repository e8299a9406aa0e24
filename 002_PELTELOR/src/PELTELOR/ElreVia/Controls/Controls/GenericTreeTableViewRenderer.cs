/*
 * Draws a property grid cell by picking a concrete renderer on each call and delegating to it.
 * DrawCell resolves the view's model node, requires it to be a PropertyNode, and chooses the
 * renderer from the column and the property item. The description column shows a category or plain
 * label. The data column uses the item's renderer factory when one is set, and otherwise a
 * renderer chosen by property type. Preferred width, copy text and editable area are fixed answers
 * that are not delegated.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// This renderer chooses a renderer depending on the property node types given by PropertyControl.
    /// </summary>
    public class GenericTreeTableViewRenderer : ITreeTableViewRenderer
    {
        /// <summary>
        /// Static and overwritten on every DrawCell, so it only holds the renderer used for the
        /// most recently drawn cell and is shared by all instances.
        /// </summary>
        private static ITreeTableViewRenderer _renderer = LabelTreeTableViewRenderer.NormalString;
        private static GenericTreeTableViewRenderer _control = new GenericTreeTableViewRenderer();

        public static GenericTreeTableViewRenderer Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Draws a renderer into the cell of the specified node.
        /// </summary>
        public void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;

            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            ITreeTableNode modelNode = view.GetModelNode(node);

            if (modelNode == null) { throw new ArgumentException("The node is not associated with a model node."); }

            PropertyNode propertyNode = modelNode as PropertyNode;

            if (propertyNode == null) { throw new ArgumentException("The model node is no property grid node."); }

            IPropertyItem propertyItem = propertyNode.PropertyItem;

            // A null from the item's factory falls back to the plain label renderer.
            _renderer = GetRendererFromPropertyItem(propertyItem, nColumnIndex);
            if (_renderer == null)
            {
                _renderer = LabelTreeTableViewRenderer.NormalString;
            }

            _renderer.DrawCell(node, nColumnIndex, g);
        }

        /// <summary>
        /// Return the editable area.
        /// </summary>
        public Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            // Returns the label portion of the cell; the graphics argument is not used.
            return node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
        }

        /// <summary>
        /// Gets the optimal width of the cell in the specified node.
        /// </summary>
        /// <returns>Always returns 100.</returns>
        public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            return 100;
        }

        /// <summary>
        /// Gets the string representation of the object in the specified cell.
        /// IF nothing returned then no copy available.
        /// </summary>
        public string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            return "";
        }

        private ITreeTableViewRenderer GetRendererFromPropertyItem(IPropertyItem propertyItem, int nColumnIndex)
        {
            ITreeTableViewRenderer renderer = null;

            // Column 0 never uses the item's renderer factory; only category items get the
            // category label there.
            if (nColumnIndex == PropertyNode.COLUMNINDEX_DESCRIPTION)
            {
                if (propertyItem.Type == PropertyType.CATEGORY)
                {
                    renderer = CategoryLabelTreeTableViewRenderer.CategoryString;
                }
                else
                {
                    renderer = LabelTreeTableViewRenderer.NormalString;
                }
            }
            else
            {
                // A renderer factory takes priority over the property type, and the item's
                // RendererGuid selects what it creates.
                if (propertyItem.RendererFactory != null) { renderer = propertyItem.RendererFactory.CreateTreeTableViewRenderer(propertyItem.RendererGuid); }
                else
                {
                    switch (propertyItem.Type)
                    {
                        case PropertyType.BOOL: { renderer = CheckBoxTreeTableViewRenderer.CheckBox; break; }
                        case PropertyType.CATEGORY: { renderer = CategoryLabelTreeTableViewRenderer.CategoryString; break; }
                        case PropertyType.COLOR: { renderer = ColorLabelTreeTableViewRenderer.ColorLabel; break; }
                        case PropertyType.FONT: { renderer = ColorFontTreeTableViewRenderer.ColorLabel; break; }
                        // ENUM builds a new renderer on each call from the wrapper's
                        // ArrayListObject, so ENUM items need an ObjectWrapper.
                        case PropertyType.ENUM: { renderer = new FixedChoiceTreeTableViewRenderer(propertyItem.ObjectWrapper.ArrayListObject); break; }
                        // Every type not listed above is drawn as a plain label.
                        default: { renderer = LabelTreeTableViewRenderer.NormalString; break; }
                    }
                }
            }

            return renderer;
        }
    }
}
