/*
 * Serves one tree-table cell to UI Automation. It is identified by node index and column, and it
 * reports fixed properties set at construction. The grid-item and value patterns are always
 * offered; toggle is offered only for checkbox cells. Value returns the cell's JSON snapshot built
 * by TreeTableViewCellInfo. Edits go through the view's model node: text only for label cells, and
 * a flipped bool for checkboxes.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

using PELTELOR.ElreVia.Controls.Common;

using Newtonsoft.Json;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region Cell

	internal class TreeTableViewCellUiaProvider : AbstractSimpleProvider, IGridItemProvider,
		IValueProvider, IToggleProvider
	{
		private readonly TreeTableViewNode _node;
		private readonly int _nColumn;
		private readonly AbstractSimpleProvider _parent;
		private readonly ITreeTableViewRenderer _renderer;

		public TreeTableViewCellUiaProvider(AbstractSimpleProvider parent, TreeTableViewNode node, int nColumn)
		{
			_node = node;
			_parent = parent;
			_nColumn = nColumn;

			ITreeTableModel model = _node.View.Model;
			if (model != null)
				_renderer = model.GetColumnRenderer(nColumn);

			AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
			AddStaticProperty(AutomationElementIdentifiers.ClassNameProperty.Id, "Cell");
			AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "cell");
			// AutomationId has the form "nodeIndex:column". For example, node index 3 in column 1
			// gives "3:1".
			AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, string.Format("{0}:{1}", _node.Index, nColumn));
			AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsContentElementProperty.Id, true);

			AddStaticProperty(AutomationElementIdentifiers.IsEnabledProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsGridItemPatternAvailableProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id, true);
		}

		#region IRawElementProviderSimple

		public override object GetPatternProvider(Int32 patternId)
		{
			if (patternId == GridItemPatternIdentifiers.Pattern.Id)
				return this;

			if (patternId == ValuePatternIdentifiers.Pattern.Id)
				return this;

			// Toggle is exposed only when the column is drawn by the checkbox renderer, while
			// GridItem and Value are exposed for every cell.
			if (patternId == TogglePatternIdentifiers.Pattern.Id && _renderer is CheckBoxTreeTableViewRenderer)
				return this;

			return base.GetPatternProvider(patternId);
		}

		#endregion

		#region GridItemProvider

		public int Column
		{
			get { return _nColumn; }
		}

		public int ColumnSpan
		{
			get { return 1; }
		}

		public IRawElementProviderSimple ContainingGrid
		{
			get { return _parent; }
		}

		public int Row
		{
			get { return _node.Index; }
		}

		public int RowSpan
		{
			get { return 1; }
		}

		#endregion

		#region IValueProvider

		public bool IsReadOnly
		{
			get
			{
				// Read-only state is decided by the model node's IsEditable for this column.
				return !_node.View.GetModelNode(_node).IsEditable(_nColumn);
			}
		}

		public void SetValue(string value)
		{
			if (IsReadOnly)
				throw new ApplicationException("Cell is readonly");

			// Only label-rendered cells accept text, and the raw string is handed to the model
			// node. If no model node is found, the call does nothing.
			if (_renderer is LabelTreeTableViewRenderer)
			{
				ITreeTableNode modelNode = _node.View.GetModelNode(_node);

				if (modelNode != null)
				{
					modelNode.SetValue(_nColumn, value);
				}
			}
			else
			{
				throw new NotSupportedException("Cell type unsupported, cannot change text");
			}
		}

		public string Value
		{
			get 
			{
				TreeTableViewCellInfo cellInfo = new TreeTableViewCellInfo(_node, _node.View, _nColumn);

				var value = string.Empty;
				try
				{
					// Returns indented JSON of the cell info, for example a ColumnInfo object
					// holding Type and Label. If serialization fails, an empty string is returned
					// instead of an exception.
					value = JsonConvert.SerializeObject(cellInfo, Formatting.Indented);
				}
				catch (JsonSerializationException)
				{
				}

				return value;
			}
		}

		#endregion

		#region TogglePattern

		public void Toggle()
		{
			if (IsReadOnly)
				throw new ApplicationException("Cell is readonly");

			// Reading ToggleState throws for non-checkbox cells, so Toggle fails there too, after
			// the read-only check. When the state is On, false is written; when it is Off, true is
			// written.
			ToggleState state = ToggleState;

			ITreeTableNode modelNode = _node.View.GetModelNode(_node);

			if (modelNode != null)
			{
				modelNode.SetValue(_nColumn, 
									state == ToggleState.On ? (object)false : (object)true);
			}
		}

		public ToggleState ToggleState
		{
			get
			{
				if (!(_renderer is CheckBoxTreeTableViewRenderer))
					throw new ApplicationException("Cannot get toggle state of cell with " + _renderer.GetStringRepresentation(_node, _nColumn));

				// The unboxing cast requires the cell value to be a bool.
				bool state = (bool)(_node.CellValues[_nColumn]);

				if (!state)
					return ToggleState.Off;

				return ToggleState.On;
			}
		}

		#endregion
	}

	#endregion
}
