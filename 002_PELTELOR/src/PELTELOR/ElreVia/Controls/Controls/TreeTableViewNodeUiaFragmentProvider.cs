/*
 * Exposes one tree-table node to UI Automation clients as a fragment carrying the expand/collapse,
 * value, selection item, invoke and grid patterns. Each navigation call builds a new provider for
 * the neighbouring node and hands on the parent, the root provider and the list of ancestor
 * indices, so different instances for one node are matched through the runtime id built from that
 * list. The root must be a TreeTableViewUiaProvider, whose Control supplies the model for the name
 * and grid columns, while selection, focus and invoke calls go to the node and its ViewImpl.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using PELTELOR.ElreVia.Controls.Common;

namespace PELTELOR.ElreVia.Controls.Controls
{
  /// <summary>
  /// UiaFragmentProvider for TreeTableViewNodes, provides accessbility information for UI automation clients like inspect.exe.
  /// </summary>
  internal class TreeTableViewNodeUiaFragmentProvider : AbstractFragmentProvider, 
    IExpandCollapseProvider,
    IValueProvider,
    ISelectionItemProvider,
    IInvokeProvider,
    IGridProvider
  {
    /// <summary>
    /// Creates a new TreeTableViewNodeUiaFragmentProvider instance.
    /// </summary>
    /// <param name="node">Associated node</param>
    /// <param name="fragmentParent">Parent fragment</param>
    /// <param name="fragmentRoot">Root fragment</param>
    /// <param name="path">Path to root</param>
    public TreeTableViewNodeUiaFragmentProvider(TreeTableViewNode node, IRawElementProviderFragment fragmentParent, IRawElementProviderFragmentRoot fragmentRoot, List<int> path)
      :base(fragmentParent, fragmentRoot)
    {
      _node = node;
      _path = path;
      AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "Node");
      // The AutomationId holds only the node's own index; the ancestor path is added by
      // GetRuntimeId.
      AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, "node " + _node.Index);
      AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsContentElementProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsExpandCollapsePatternAvailableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsSelectionItemPatternAvailableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsInvokePatternAvailableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsGridPatternAvailableProperty.Id, true);
    }

    /// <summary>
    /// In release builds a root of another type fails at the cast; the assert only reports it in
    /// debug builds.
    /// </summary>
    TreeTableView Control
    {
      get
      {
        Debug.Assert(_fragmentRoot is TreeTableViewUiaProvider);
        return ((TreeTableViewUiaProvider)_fragmentRoot).Control;
      }
    }

    public override object GetPatternProvider(int patternId)
    {
      // This one object answers for all five patterns it implements, and any other id goes to the
      // base class.
      if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id || patternId == ValuePatternIdentifiers.Pattern.Id || patternId == SelectionItemPatternIdentifiers.Pattern.Id || patternId == InvokePatternIdentifiers.Pattern.Id
            || patternId == GridPatternIdentifiers.Pattern.Id)
        return this;
      return base.GetPatternProvider(patternId);
    }
    
    public override System.Windows.Rect BoundingRectangle
    {
      get
      {
        // Node bounds are in the view's client coordinates and are converted to screen
        // coordinates, which UI Automation expects.
        var bounds = _node.ViewImpl.RectangleToScreen(_node.Bounds);
        return new System.Windows.Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
      }
    }

    /// <summary>
    /// The name property is set to the first coulumn's string representation or to item.CellValues[0].
    /// </summary>
    protected override string GetName()
    {
      string text = null;
      var model = Control.Model;

      if (model != null)
      {
        var columnCount = model.ColumnCount;
        var columnRenderer = model.GetColumnRenderer(0);

        // Takes the text that the renderer of model column 0 produces for this node.
        text = columnRenderer.GetStringRepresentation(_node, 0);
      }

      // When the renderer gives no text, the name falls back to the item's trimmed text, or else
      // to the first cell value.
      if (text == null)
      {
        //use text/value array representation as a fallback
        if (_node.Item != null)
          text = _node.Item.Text.Trim();
        else
          text = _node.CellValues[0].ToString();
      }

      return text;
    }


		public override int[] GetRuntimeId()
    {
      // The id is AppendRuntimeId followed by the ancestor indices and then this node's index. For
      // example, a node with Index 2 under a top-level node with Index 0 gives [AppendRuntimeId,
      // 0, 2].
      var path = new List<int>(_path.Count + 1) { AutomationInteropProvider.AppendRuntimeId };
      path.AddRange(_path);
      path.Add(_node.Index);
      return path.ToArray();
    }

    public override void SetFocus()
    {
      // Focuses the node on its first column.
      _node.Focus(0, true);
    }

    #region fragment navigation

    protected override IRawElementProviderFragment GetFirstChild()
    {
      if (_node.Nodes.Any())
      {
        // Children extend a copy of the path with this node's index, so their runtime ids reflect
        // their whole ancestry.
        List<int> path = new List<int>(_path.Count + 1);
        path.AddRange(_path);
        path.Add(_node.Index);
        return new TreeTableViewNodeUiaFragmentProvider(_node.Nodes.First(), this, _fragmentRoot, path);
      }
      else
      {
        return null;
      }
    }

    protected override IRawElementProviderFragment GetLastChild()
    {
      if (_node.Nodes.Any())
      {
        List<int> path = new List<int>(_path.Count + 1);
        path.AddRange(_path);
        path.Add(_node.Index);
        return new TreeTableViewNodeUiaFragmentProvider(_node.Nodes.Last(), this, _fragmentRoot, path);
      }
      else
      {
        return null;
      }
    }

    protected override IRawElementProviderFragment GetPreviousSibling()
    {
      if (_node.PrevNode != null)
        return new TreeTableViewNodeUiaFragmentProvider(_node.PrevNode, _fragmentParent, _fragmentRoot, _path);
      else
        return null;
    }

    protected override IRawElementProviderFragment GetNextSibling()
    {
      if (_node.NextNode != null)
        return new TreeTableViewNodeUiaFragmentProvider(_node.NextNode, _fragmentParent, _fragmentRoot, _path);
      else
        return null;
    }

    #endregion

    #region IExpandCollapseProvider
    /// <summary>
    /// Collapses the node.
    /// </summary>
    public void Collapse()
    {
      _node.Collapse();
    }

    /// <summary>
    /// Expands the node.
    /// </summary>
    public void Expand()
    {
      _node.Expand();
    }

    /// <summary>
    /// The ExpandCollapseState is LeafNode, if _node has no child nodes; Collapsed, if _node is collapsed and has child nodes; Expanded, if _node has child nodes and is expanded.
    /// </summary>
    public ExpandCollapseState ExpandCollapseState
    {
      get
      {
        if (!_node.Nodes.Any())
          return ExpandCollapseState.LeafNode;

        if (!_node.Expanded)
          return ExpandCollapseState.Collapsed;

        return ExpandCollapseState.Expanded;
      }
    }
    #endregion

    #region IValueProvider
    /// <summary>
    /// Reports read-only, so clients know SetValue has no effect.
    /// </summary>
    public bool IsReadOnly
    {
      get { return true; }
    }

    public void SetValue(string value)
    {
      ; // not supported
    }

    public string Value
    {
      // The value is the node's details serialized as indented JSON. An empty string is returned
      // when serialization throws JsonSerializationException.
      get
      {
        Debug.Assert(_fragmentRoot is TreeTableViewUiaProvider);
        var ttv           = ((TreeTableViewUiaProvider)_fragmentRoot).Control;
        var ttvNodeInfo   = new TreeTableViewNodeInfo(_node, ttv);
        string nodeInfoJSON = string.Empty;
        try
        {
          nodeInfoJSON      = JsonConvert.SerializeObject(ttvNodeInfo, Formatting.Indented);
        } catch (JsonSerializationException) { }  // un-serializable node, just a known issue -> skip it work the nex ones

        return nodeInfoJSON;
      }
    }
    #endregion

    #region ISelectionItemProvider
    public void AddToSelection()
    {
      _node.ViewImpl.SetSelected(_node, true);
    }

    public void RemoveFromSelection()
    {
      _node.ViewImpl.SetSelected(_node, false);
    }

    public bool IsSelected
    {
      get { return _node.Selected; }
    }

    public void Select()
    {
      var modelCol = _node.ViewImpl.GetModelColumnIndex(0);
      // Scrolls the node into view at the model column behind view column 0, then replaces the
      // whole selection with this node. AddToSelection, by contrast, keeps the other selected
      // nodes.
      _node.EnsureVisible(modelCol);
      _node.ViewImpl.DeselectAll();
      _node.ViewImpl.SetSelected(_node, true);
    }

    public IRawElementProviderSimple SelectionContainer
    {
      // The parent fragment is the selection container, which for top-level nodes is the tree
      // provider itself.
      get { return _fragmentParent; }
    }
    #endregion

    #region IInvokeProvider
    public void Invoke()
    {
      // Invokes the node on the model column behind view column 0, the same column that Select
      // makes visible.
      var modelCol = _node.ViewImpl.GetModelColumnIndex(0);
      _node.ViewImpl.InvokeNode(_node, modelCol);
    }
    #endregion

    #region IGridProvider
    public int ColumnCount
    {
      get 
      {
        // Reports 0 columns when there is no model, so GetItem then rejects any column index.
        var model = Control.Model;
        if (model != null)
          return model.ColumnCount;
        else
          return 0;
      }
    }

    public IRawElementProviderSimple GetItem(int row, int column)
    {
      // Checks the control's top-level nodes, not this node's children.
      if (!Control.Nodes.Any())
        throw new ApplicationException("Grid contains no items");

      if (ColumnCount <= column)
        throw new ArgumentOutOfRangeException("column");

      // The row argument is not consulted; the provider returned is for this node and the given
      // column.
      return new TreeTableViewCellUiaProvider(this, _node, column);
    }

    public int RowCount
    {
      // A node is presented as a grid with a single row of cells.
      get { return 1; }
    }
    #endregion

    #region fields
    /// <summary>
    /// The node this provider describes, and the indices of its ancestors from the top level down.
    /// Sibling providers share one list instance, so it must not be changed.
    /// </summary>
    TreeTableViewNode _node;
    List<int> _path;
    #endregion
  }
}
