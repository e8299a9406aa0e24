/*
 * Serves as the UI Automation root for a TreeTableView control. It reports fixed properties and
 * the control's window handle, and offers a grid whose rows are the top-level nodes and whose
 * columns are the model's columns. Navigation to children starts node providers with an empty
 * ancestor path and with this object as both parent and root, which the node providers rely on for
 * their Control property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Common;

namespace PELTELOR.ElreVia.Controls.Controls
{
  #region class TreeTableViewUiaProvider
  /// <summary>
  /// UiaProvider for TreeTableView, provides accessbility information for UI automation clients like inspect.exe.
  /// </summary>
  internal class TreeTableViewUiaProvider : AbstractFragmentRootProvider, 
    IGridProvider
  {
    #region ctor
    /// <summary>
    /// Creates a new TreeTableViewUiaProvider instance.
    /// </summary>
    /// <param name="control">TreeTableView control</param>
    public TreeTableViewUiaProvider(TreeTableView control)
    {
      if (control == null)
        throw new ArgumentNullException("control");
      _control = control;
      // These values are registered once, so the AutomationId keeps the control's Name as it was
      // at construction.
      AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
      AddStaticProperty(AutomationElementIdentifiers.ClassNameProperty.Id, "TreeTableView");
      AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "TTView");
      AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, _control.Name);
      AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsContentElementProperty.Id, true);
      AddStaticProperty(AutomationElementIdentifiers.IsGridPatternAvailableProperty.Id, true);
    }
    #endregion
    #region properties
    public override object GetPatternProvider(int patternId)
    {
      if (patternId == GridPatternIdentifiers.Pattern.Id)
        return this;
      return base.GetPatternProvider(patternId);
    }

    public TreeTableView Control
    {
      get { return _control; }
    }
    #endregion properties

    #region methods
    protected override string GetName()
    {
      return "TreeTableView";
    }

    /// <summary>
    /// Ties this root to the native window; reading Handle creates the window if it does not exist
    /// yet.
    /// </summary>
    protected override IntPtr GetWindowHandle()
    {
      return _control.Handle;
    }

    protected override IRawElementProviderFragment GetFirstChild()
    {
      if (!Control.Nodes.Any())
        return null;
      // Top-level nodes get an empty path, so their runtime ids hold just their own index after
      // AppendRuntimeId.
      return new TreeTableViewNodeUiaFragmentProvider(Control.Nodes.First(), this, this, new List<int>());
    }

    protected override IRawElementProviderFragment GetLastChild()
    {
      if (!Control.Nodes.Any())
        return null;
      return new TreeTableViewNodeUiaFragmentProvider(Control.Nodes.Last(), this, this, new List<int>());
    }

    public override ProviderOptions ProviderOptions
    {
      // Declares a server-side provider that is called according to COM threading rules.
      get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading ; }
    }
    #endregion methods

    #region IGridProvider
    public int ColumnCount
    {
      get { return _control.Model.ColumnCount; }
    }

    public IRawElementProviderSimple GetItem(int row, int column)
    {
      if(!_control.Nodes.Any())
        throw new ApplicationException("Grid contains no items");

      // Rows index the top-level nodes only, so with three nodes a row of 3 or more is out of
      // range.
      if(_control.Nodes.Count <= row)
        throw new ArgumentOutOfRangeException("row");

      if(_control.Model.ColumnCount <= column)
        throw new ArgumentOutOfRangeException("column");

      var node = _control.Nodes[row];
      return new TreeTableViewCellUiaProvider(this, node, column);
    }

    public int RowCount
    {
      get
      {
        // An empty control reports zero rows, in line with GetItem refusing to return items.
        if(!_control.Nodes.Any())
					return 0;

				return _control.Nodes.Count;
      }
    }
    #endregion

    #region fields
    TreeTableView _control;
    #endregion
  }
  #endregion
}
