/*
 * Exposes one GfxCell of a cell tree to UI Automation as a fragment that also reports a value and
 * selection state. Each navigation call builds a fresh provider for the target cell, passing down
 * the fragment parent, the cell's index in its container and a list of ancestor indices; that list
 * feeds both the AutomationId and the runtime id. The Value pattern serializes a GfxCellInfo
 * snapshot of the cell to indented JSON, and the selection methods write straight to the cell's
 * Selected flag.
 */
using PELTELOR.ElreVia.Controls.Common;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using Newtonsoft.Json;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class GfxCellUiaProvider : AbstractFragmentProvider, IValueProvider, ISelectionItemProvider
    {
        // UIA_ProviderDescriptionPropertyId
        private const int ProviderDescriptionPropertyId = 30107;

        private GfxCell _gfxCell;
        private int _nIndexInParent;
        /// <summary>
        /// Indices leading to this cell's container, excluding its own index; for a cell at index 1
        /// whose ancestors are at [0,2], _path is [0,2].
        /// </summary>
        private List<int> _path;

        public GfxCellUiaProvider(GfxCell gfxCell, IRawElementProviderFragment fragmentParent, int indexInParent, List<int> path)
            : base(fragmentParent, fragmentParent.FragmentRoot)
        {
            _path = path;
            _gfxCell = gfxCell;
            _nIndexInParent = indexInParent;
            AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
            AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "GfxCell");
            AddStaticProperty(ProviderDescriptionPropertyId, "UI Automation Provider for GfxCell");
            // AutomationId is the path joined with underscores, so [0,2] gives "0_2"; siblings are
            // built with the same path and so get the same AutomationId, while the runtime id also
            // adds the own index.
            AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, string.Join("_", _path));
            AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
            AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
            AddStaticProperty(AutomationElementIdentifiers.IsContentElementProperty.Id, true);
        }
        protected override  string  GetName()
        {
            // Reports the runtime class name of the cell, so a framed text cell reads as
            // GfxFramedTextCell.
            return _gfxCell.GetType().Name;
        }
        public override object GetPatternProvider(int patternId)
        {
            // This object serves both the Value and SelectionItem patterns itself; any other
            // pattern id goes to the base class.
            if (patternId == ValuePatternIdentifiers.Pattern.Id 
             || patternId == SelectionItemPatternIdentifiers.Pattern.Id )
             {
                return this;
             }
            return base.GetPatternProvider(patternId);
        }

        public override object GetPropertyValue(int propertyId)
        {
            return (base.GetPropertyValue(propertyId));
        }

        public override int[] GetRuntimeId()
        {
            int[] rid;
            // Runtime id is a leading 3, then the ancestor path, then the own index: path [0,2]
            // with index 1 gives [3,0,2,1].
            List<int> rida = new List<int>(_path.Count + 2);
            rida.Add(3);
            rida.AddRange(_path);
            rida.Add(_nIndexInParent);
            rid = rida.ToArray();
            return rid;
        }
        public override Rect BoundingRectangle
        {
            get
            {
                // AbsoluteBounds are taken as client coordinates of the owning control and
                // converted to screen coordinates before becoming a WPF Rect.
                Rectangle rectBounds = _gfxCell.Control.RectangleToScreen(_gfxCell.AbsoluteBounds);

                return new System.Windows.Rect(rectBounds.X, rectBounds.Y, rectBounds.Width, rectBounds.Height);
            }
        }
        protected override IRawElementProviderFragment GetFirstChild()
        {
            if (_gfxCell.HasChildren)
            {
                int index = 0;
                // A child's path is this cell's path plus its own index, so children of the cell
                // at path [0,2], index 1 get path [0,2,1].
                List<int> rida = new List<int>(_path.Count + 1);
                rida.AddRange(_path);
                rida.Add(_nIndexInParent);

                return new GfxCellUiaProvider(_gfxCell.Cells[index],this, index, rida);
            }
            return (null);
        }

        protected override IRawElementProviderFragment GetLastChild()
        {
            if (_gfxCell.HasChildren)
            {
                // The last child sits at Count - 1; its path is built the same way as in
                // GetFirstChild.
                int index = _gfxCell.Cells.Count - 1;
                List<int> rida = new List<int>(_path.Count + 1);
                rida.AddRange(_path);
                rida.Add(_nIndexInParent);

                return new GfxCellUiaProvider(_gfxCell.Cells[index], this, index,  rida);
            }
            return (null);
        }

        protected override IRawElementProviderFragment GetNextSibling()
        {
            GfxCellCollection parent = _gfxCell.Container;
            // Siblings come from the same container and reuse this provider's parent and path;
            // only the index moves by one.
            if (_nIndexInParent  < parent.Count-1)
            {
                int index = _nIndexInParent + 1;
                return new GfxCellUiaProvider(parent[index], _fragmentParent, index,  _path);
            }
            return (null);
        }

        protected override IRawElementProviderFragment GetPreviousSibling()
        {
            GfxCellCollection parent = _gfxCell.Container;
            if (_nIndexInParent > 0)
            {
                int index = _nIndexInParent - 1;
                return new GfxCellUiaProvider(parent[index], _fragmentParent, index, _path );
            }
            return (null);
        }

        // IValueProvider

        public bool IsReadOnly => true;

        public void SetValue(string value)
        {
        }
        /// <summary>
        /// Each read builds a new GfxCellInfo and serializes it; a JsonSerializationException
        /// yields the literal text Exception instead of propagating.
        /// </summary>
        public string Value
        {
            get
            {
                var info = new GfxCellInfo(_gfxCell);
                string json = string.Empty;
                try
                {
                    json = JsonConvert.SerializeObject(info, Formatting.Indented);
                }
                catch (JsonSerializationException)
                {
                    json = "Exception";
                }
                return json;
            }
        }

        /// <summary>
        /// AddToSelection and Select both just set Selected to true; no other cell is touched here.
        /// </summary>
        public void AddToSelection()
        {
            _gfxCell.Selected = true;
        }

        public bool IsSelected => _gfxCell.Selected;

        public void RemoveFromSelection()
        {
            _gfxCell.Selected = false;
        }

        public void Select()
        {
            _gfxCell.Selected = true;
        }

        /// <summary>
        /// The fragment parent passed at construction acts as the selection container.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer => _fragmentParent;
    }
}
