/*
 * Shows an ITreeTableModel as rows of TreeTableViewNode in a details ListView, the column at view
 * index 0 being a tree. View nodes are made lazily: a model node with children gets one placeholder
 * child until it is first expanded. Each visible node is one ListViewItem whose Tag is the node;
 * every cell is owner-drawn by the column's renderer. Selection and the focused cell are kept here,
 * not in the ListView. Editing places the column editor's control over the cell's editable area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Collections;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TreeTableView : ListView
	{
		#region construction

		public TreeTableView()
		{
			base.View = System.Windows.Forms.View.Details;
			OwnerDraw = true;
			FullRowSelect = true;
			HideSelection = false;
			MultiSelect = false;
			AllowColumnReorder = true;
			DoubleBuffered = true;

			_nodes = new TreeTableViewNodeCollection(this);
			_nodes.Inserted += new TreeTableViewNodeCollectionEventHandler(OnRootNodesInserted);
			_nodes.Removed += new TreeTableViewNodeCollectionEventHandler(OnRootNodesRemoved);
			_nodes.Cleared += new TreeTableViewNodeCollectionEventHandler(OnRootNodesRemoved);
			_nodes.Replaced += new TreeTableViewNodeCollectionEventHandler(OnRootNodesReplaced);
			_columns2 = new PELTELOR.ElreVia.Controls.Controls.ColumnHeaderCollection(this);
			_toolTip = new ToolTip();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Model = null;
				_toolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region properties

		/// <summary>The colour of the lines between cells.</summary>
		internal static Color GridLineColor
		{
			get { return s_gridLineColor; }
		}

		/// <summary>Gets or sets the model the view shows; the view follows its events.</summary>
		public ITreeTableModel Model
		{
			get { return _model; }
			set
			{
				if (_model == value)
					return;
				EndEdit(true);
				if (_model != null)
				{
					_model.Changed -= new TreeTableModelEventHandler(OnModelChanged);
					_model.Inserted -= new TreeTableModelEventHandler(OnModelInserted);
					_model.Removed -= new TreeTableModelEventHandler(OnModelRemoved);
					_model.StructureChanged -= new TreeTableModelEventHandler(OnModelStructureChanged);
					_model.ColumnsChanged -= new EventHandler(OnModelColumnsChanged);
				}
				_model = value;
				if (_model != null)
				{
					_model.Changed += new TreeTableModelEventHandler(OnModelChanged);
					_model.Inserted += new TreeTableModelEventHandler(OnModelInserted);
					_model.Removed += new TreeTableModelEventHandler(OnModelRemoved);
					_model.StructureChanged += new TreeTableModelEventHandler(OnModelStructureChanged);
					_model.ColumnsChanged += new EventHandler(OnModelColumnsChanged);
				}
				Reload(true);
			}
		}

		/// <summary>The top level view nodes.</summary>
		public TreeTableViewNodeCollection Nodes
		{
			get { return _nodes; }
		}

		/// <summary>True if no cell may be edited.</summary>
		public bool ReadOnly
		{
			get { return _bReadOnly; }
			set
			{
				_bReadOnly = value;
				if (value)
					EndEdit(true);
				Invalidate();
			}
		}

		/// <summary>The column headers, indexed by model column.</summary>
		public PELTELOR.ElreVia.Controls.Controls.ColumnHeaderCollection Columns2
		{
			get { return _columns2; }
		}

		/// <summary>The column headers in the order they are shown.</summary>
		public IList<ColumnHeader> ColumnsSortedByViewIndex
		{
			get
			{
				List<ColumnHeader> columns = new List<ColumnHeader>();
				foreach (ColumnHeader column in Columns)
					columns.Add(column);
				columns.Sort(delegate(ColumnHeader a, ColumnHeader b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
				return columns;
			}
		}

		/// <summary>The selected nodes, in the order they were selected.</summary>
		public SelectedTreeTableViewNodeCollection SelectedNodes
		{
			get
			{
				SelectedTreeTableViewNodeCollection selected = new SelectedTreeTableViewNodeCollection();
				foreach (TreeTableViewNode node in _selected)
					selected.AddSelection(node);
				return selected;
			}
		}

		/// <summary>The node holding the focused cell, or null.</summary>
		public TreeTableViewNode FocusedNode
		{
			get { return _focusedNode; }
		}

		#endregion

		#region events

		public event TreeTableViewCancelEventHandler BeforeExpand;
		public event TreeTableViewEventHandler AfterExpand;
		public event TreeTableViewCancelEventHandler BeforeCollapse;
		public event TreeTableViewEventHandler AfterCollapse;
		public event TreeTableViewEventHandler AfterSelect;
		public event TreeTableViewEventHandler AfterFocus;
		public event TreeTableViewMouseEventHandler NodeMouseClick;
		public event TreeTableViewMouseEventHandler NodeMouseDoubleClick;
		public event TreeTableViewDragEventHandler NodeDrag;
		/// <summary>Raised before an edit starts; Cancel keeps it from starting.</summary>
		public event TreeTableViewEditEventHandler BeforeEdit;
		/// <summary>Raised with the accepted value before it is written; Cancel keeps the old value.</summary>
		public event TreeTableViewEditEventHandler AfterEdit;
		/// <summary>Raised when an edit is cancelled.</summary>
		public event TreeTableViewEditEventHandler EditCanceled;

		#endregion

		#region columns and nodes

		/// <summary>The position on screen of a model column.</summary>
		public int GetViewColumnIndex(int nModelColumnIndex)
		{
			if (nModelColumnIndex < 0 || nModelColumnIndex >= Columns.Count)
				return -1;
			return Columns[nModelColumnIndex].DisplayIndex;
		}

		/// <summary>The model column shown at a position on screen.</summary>
		public int GetModelColumnIndex(int nViewColumnIndex)
		{
			foreach (ColumnHeader column in Columns)
			{
				if (column.DisplayIndex == nViewColumnIndex)
					return column.Index;
			}
			return -1;
		}

		public ITreeTableNode GetModelNode(TreeTableViewNode node)
		{
			ITreeTableNode modelNode;
			if (node != null && _modelNodes.TryGetValue(node, out modelNode))
				return modelNode;
			return null;
		}

		/// <summary>The view node of a model node, or null while it has not been created.</summary>
		public TreeTableViewNode GetViewNode(ITreeTableNode node)
		{
			TreeTableViewNode viewNode;
			if (node != null && _viewNodes.TryGetValue(node, out viewNode))
				return viewNode;
			return null;
		}

		public TreeTableViewNode GetNextVisibleNode(TreeTableViewNode node)
		{
			if (node.Expanded && HasRealChildren(node))
				return node.Nodes[0];
			for (TreeTableViewNode current = node; current != null; current = current.Parent)
			{
				TreeTableViewNode next = current.NextNode;
				if (next != null)
					return next;
			}
			return null;
		}

		public TreeTableViewNode GetPrevVisibleNode(TreeTableViewNode node)
		{
			TreeTableViewNode prev = node.PrevNode;
			if (prev == null)
				return node.Parent;
			while (prev.Expanded && HasRealChildren(prev))
				prev = prev.LastNode;
			return prev;
		}

		/// <summary>The node and model column at a client point, or null.</summary>
		public TreeTableViewNode GetNodeAt(int x, int y, out int nModelColumnIndex)
		{
			nModelColumnIndex = -1;
			foreach (ListViewItem item in Items)
			{
				Rectangle row = item.Bounds;
				if (y >= row.Top && y < row.Bottom)
				{
					int left = row.X;
					foreach (ColumnHeader column in ColumnsSortedByViewIndex)
					{
						if (x >= left && x < left + column.Width)
						{
							nModelColumnIndex = column.Index;
							break;
						}
						left += column.Width;
					}
					return item.Tag as TreeTableViewNode;
				}
			}
			return null;
		}

		/// <summary>The client bounds of a cell portion, or empty while the node is not shown.</summary>
		public Rectangle GetBounds(TreeTableViewNode node, int nModelColumnIndex, CellBoundsPortion portion)
		{
			if (node == null || node.Item == null || node.Item.ListView != this || nModelColumnIndex < 0 || nModelColumnIndex >= Columns.Count)
				return Rectangle.Empty;
			Rectangle row = node.Item.Bounds;
			if (portion == CellBoundsPortion.Node)
				return row;
			int left = row.X;
			foreach (ColumnHeader column in ColumnsSortedByViewIndex)
			{
				if (column.Index == nModelColumnIndex)
					break;
				left += column.Width;
			}
			Rectangle cell = new Rectangle(left, row.Y, Columns[nModelColumnIndex].Width, row.Height);
			bool bTreeColumn = GetViewColumnIndex(nModelColumnIndex) == 0;
			int indent = bTreeColumn ? (node.Level + 1) * INDENT : 0;
			switch (portion)
			{
				case CellBoundsPortion.Cell:
					return cell;
				case CellBoundsPortion.PlusMinus:
					return bTreeColumn ? new Rectangle(cell.X + node.Level * INDENT, cell.Y, INDENT, cell.Height) : Rectangle.Empty;
				case CellBoundsPortion.CellLabel:
					return new Rectangle(cell.X + indent, cell.Y, Math.Max(0, cell.Width - indent), cell.Height);
				case CellBoundsPortion.Editable:
					ITreeTableViewRenderer renderer = GetRenderer(nModelColumnIndex);
					if (renderer == null)
						return GetBounds(node, nModelColumnIndex, CellBoundsPortion.CellLabel);
					using (Graphics g = CreateGraphics())
						return renderer.GetEditableArea(node, nModelColumnIndex, g);
			}
			return cell;
		}

		public void ScrollIntoView(TreeTableViewNode node, int nModelColumnIndex)
		{
			FlushRows();
			if (node != null && node.Item != null && node.Item.ListView == this)
				node.Item.EnsureVisible();
		}

		/// <summary>Does what a double click does: edits an editable cell, else toggles the node.</summary>
		public void InvokeNode(TreeTableViewNode node, int nModelColumnIndex)
		{
			if (node == null)
				return;
			if (!BeginEdit(node, nModelColumnIndex))
				node.Toggle();
		}

		#endregion

		#region focus and selection

		public TreeTableViewNode GetFocusedNode(out int nModelColumnIndex)
		{
			nModelColumnIndex = _focusedNode != null ? _nFocusedColumn : -1;
			return _focusedNode;
		}

		public void Focus(TreeTableViewNode node, int nModelColumnIndex)
		{
			Focus(node, nModelColumnIndex, true);
		}

		public void Focus(TreeTableViewNode node, int nModelColumnIndex, bool bScroll)
		{
			if (node != null && node.View != this)
				return;
			_focusedNode = node;
			_nFocusedColumn = nModelColumnIndex;
			if (node != null && bScroll)
				ScrollIntoView(node, nModelColumnIndex);
			Invalidate();
			if (AfterFocus != null)
				AfterFocus(this, new TreeTableViewEventArgs(node, TreeTableViewAction.Unknown));
		}

		public bool IsSelected(TreeTableViewNode node)
		{
			return _selected.Contains(node);
		}

		public void SetSelected(TreeTableViewNode node, bool bSelected)
		{
			if (node == null || node.View != this || bSelected == _selected.Contains(node))
				return;
			if (bSelected)
				_selected.Add(node);
			else
				_selected.Remove(node);
			Invalidate();
			if (AfterSelect != null)
				AfterSelect(this, new TreeTableViewEventArgs(node, TreeTableViewAction.Unknown));
		}

		public void DeselectAll()
		{
			if (_selected.Count == 0)
				return;
			_selected.Clear();
			Invalidate();
			if (AfterSelect != null)
				AfterSelect(this, new TreeTableViewEventArgs(null, TreeTableViewAction.Unknown));
		}

		#endregion

		#region update brackets

		public new void BeginUpdate()
		{
			_nUpdateCount++;
			base.BeginUpdate();
		}

		public new void EndUpdate()
		{
			base.EndUpdate();
			if (_nUpdateCount > 0 && --_nUpdateCount == 0 && _bRowsDirty)
				RebuildRows();
		}

		#endregion

		#region callbacks from TreeTableViewNode

		internal bool BeginExpand(TreeTableViewNode node, bool bRaiseEvent)
		{
			if (bRaiseEvent && BeforeExpand != null)
			{
				TreeTableViewCancelEventArgs e = new TreeTableViewCancelEventArgs(node, TreeTableViewAction.Expand);
				BeforeExpand(this, e);
				if (e.Cancel)
					return false;
			}
			Materialize(node);
			return true;
		}

		internal void EndExpand(TreeTableViewNode node)
		{
			RebuildRows();
			if (AfterExpand != null)
				AfterExpand(this, new TreeTableViewEventArgs(node, TreeTableViewAction.Expand));
		}

		internal bool BeginCollapse(TreeTableViewNode node)
		{
			if (BeforeCollapse != null)
			{
				TreeTableViewCancelEventArgs e = new TreeTableViewCancelEventArgs(node, TreeTableViewAction.Collapse);
				BeforeCollapse(this, e);
				if (e.Cancel)
					return false;
			}
			if (_editNode != null && IsDescendant(_editNode, node))
				EndEdit(false);
			if (_focusedNode != null && IsDescendant(_focusedNode, node))
				_focusedNode = node;
			return true;
		}

		internal void EndCollapse(TreeTableViewNode node)
		{
			RebuildRows();
			if (AfterCollapse != null)
				AfterCollapse(this, new TreeTableViewEventArgs(node, TreeTableViewAction.Collapse));
		}

		internal void NodeInserted(int nIndex, TreeTableViewNode node)
		{
			MaterializeExpanded(node);
			RebuildRows();
		}

		internal void NodeRemoved(TreeTableViewNode node)
		{
			Forget(node);
			RebuildRows();
		}

		internal void NodeReplaced(int nIndex, TreeTableViewNode oldNode, TreeTableViewNode newNode)
		{
			Forget(oldNode);
			MaterializeExpanded(newNode);
			RebuildRows();
		}

		internal void CellValuesChanged(TreeTableViewNode node)
		{
			if (node.Item != null && node.Item.ListView == this)
			{
				for (int i = 0; i < node.Item.SubItems.Count && i < node.CellValues.Count; i++)
					node.Item.SubItems[i].Text = GetText(node, i);
				Invalidate();
			}
		}

		#endregion

		#region editing

		public bool BeginEdit(TreeTableViewNode node, int nModelColumnIndex)
		{
			return BeginEdit(node, nModelColumnIndex, (char)0, 0L);
		}

		/// <summary>
		/// Starts editing a cell with its column's editor. cImmediate, if not 0, is the first typed
		/// character; lPositionOffset, if not 0, is the caret position an ITreeTableViewEditor2 gets.
		/// </summary>
		public bool BeginEdit(TreeTableViewNode node, int nModelColumnIndex, char cImmediate, long lPositionOffset)
		{
			if (_bReadOnly || _model == null || node == null || node.View != this)
				return false;
			if (nModelColumnIndex < 0 || nModelColumnIndex >= _model.ColumnCount)
				return false;
			EndEdit(false);
			ITreeTableNode modelNode = GetModelNode(node);
			if (modelNode == null || !_model.IsColumnEditable(nModelColumnIndex) || !modelNode.IsEditable(nModelColumnIndex))
				return false;
			ITreeTableViewEditor editor = _model.GetColumnEditor(nModelColumnIndex);
			if (editor == null)
				return false;
			TreeTableViewEditEventArgs before = new TreeTableViewEditEventArgs(node, nModelColumnIndex, node.CellValues[nModelColumnIndex]);
			if (BeforeEdit != null)
			{
				BeforeEdit(this, before);
				if (before.Cancel)
					return false;
			}
			Focus(node, nModelColumnIndex, true);

			ITreeTableViewEditor3 editor3 = editor as ITreeTableViewEditor3;
			if (editor3 != null)
				editor3.FromEndEdit = false;
			bool bEditComplete = false;
			Control control = editor.BeginEdit(node, nModelColumnIndex, cImmediate, ref bEditComplete);
			if (control == null)
				return bEditComplete;

			_editNode = node;
			_nEditColumn = nModelColumnIndex;
			_editor = editor;
			_editControl = control;
			if (bEditComplete)
			{
				EndEdit(false);
				return true;
			}
			ITreeTableViewEditor2 editor2 = editor as ITreeTableViewEditor2;
			if (editor2 != null && lPositionOffset != 0L)
				editor2.SetPositionOffset(lPositionOffset, control);
			HookEditControl(control, true);
			Controls.Add(control);
			control.BringToFront();
			FocusEditControl(control);
			// The key or mouse message that started the edit may take the focus back when it
			// ends, so the focus is set once more after it.
			if (IsHandleCreated)
				BeginInvoke((MethodInvoker)delegate { if (_editControl == control) FocusEditControl(control); });
			return true;
		}

		private static void FocusEditControl(Control control)
		{
			// A panel takes no focus itself: its text box, else its first control that takes
			// focus, gets it.
			if (control.CanSelect && control.Focus())
				return;
			foreach (Control child in control.Controls)
			{
				if (child is TextBoxBase && child.Focus())
					return;
			}
			control.SelectNextControl(null, true, true, true, false);
		}

		/// <summary>
		/// Ends the running edit: on accept the editor's value is written to the model node, on
		/// cancel an immediately updating editor gets its old value back.
		/// </summary>
		public void EndEdit(bool bCancel)
		{
			if (_editControl == null || _bEnding)
				return;
			_bEnding = true;
			TreeTableViewNode node = _editNode;
			int nColumn = _nEditColumn;
			ITreeTableViewEditor editor = _editor;
			Control control = _editControl;
			try
			{
				HookEditControl(control, false);
				ITreeTableNode modelNode = GetModelNode(node);
				ITreeTableViewEditor4 editor4 = editor as ITreeTableViewEditor4;
				if (bCancel)
				{
					if (editor4 != null && editor4.ImmediateUpdate && modelNode != null)
					{
						editor4.FromEndEdit = true;
						modelNode.SetValue(nColumn, editor4.OldValue);
					}
					if (EditCanceled != null)
						EditCanceled(this, new TreeTableViewEditEventArgs(node, nColumn, node.CellValues[nColumn]));
				}
				else
				{
					if (editor4 != null)
						editor4.FromEndEdit = true;
					object value = editor.AcceptEdit(node, control);
					TreeTableViewEditEventArgs after = new TreeTableViewEditEventArgs(node, nColumn, value);
					if (AfterEdit != null)
						AfterEdit(this, after);
					if (!after.Cancel && value != null && modelNode != null)
						modelNode.SetValue(nColumn, value);
				}
			}
			finally
			{
				_editNode = null;
				_nEditColumn = -1;
				_editor = null;
				_editControl = null;
				bool bHadFocus = control.ContainsFocus;
				if (control.Parent == this)
					Controls.Remove(control);
				control.Dispose();
				_bEnding = false;
				if (bHadFocus)
					Focus();
				Invalidate();
			}
		}

		public bool IsEditing(TreeTableViewNode node, int nModelColumnIndex)
		{
			return _editControl != null && _editNode == node && _nEditColumn == nModelColumnIndex;
		}

		private void HookEditControl(Control control, bool bHook)
		{
			if (bHook)
				control.KeyDown += OnEditKeyDown;
			else
				control.KeyDown -= OnEditKeyDown;
			if (control == _editControl || _editControl == null)
			{
				if (bHook)
					control.Leave += OnEditLeave;
				else
					control.Leave -= OnEditLeave;
			}
			foreach (Control child in control.Controls)
				HookEditControl(child, bHook);
		}

		/// <summary>
		/// Ends the edit for a key or a focus change; a value the editor or the model refuses is
		/// shown as a warning, and the cell keeps its value.
		/// </summary>
		private void EndEditByUser(bool bCancel)
		{
			try
			{
				EndEdit(bCancel);
			}
			catch (Exception ex)
			{
				PELTELOR.ElreVia.Controls.MessageBoxes.DisplayMessage.Warning(ex.Message);
				Focus();
			}
		}

		private bool BeginEditByUser(TreeTableViewNode node, int nModelColumnIndex, char cImmediate)
		{
			try
			{
				return BeginEdit(node, nModelColumnIndex, cImmediate, 0L);
			}
			catch (Exception ex)
			{
				PELTELOR.ElreVia.Controls.MessageBoxes.DisplayMessage.Warning(ex.Message);
				Focus();
				return false;
			}
		}

		private void OnEditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndEditByUser(true);
			}
			else if (e.KeyCode == Keys.Return && !IsMultilineInput(sender as Control, e.KeyData))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndEditByUser(false);
			}
		}

		private static bool IsMultilineInput(Control control, Keys keyData)
		{
			// A multi-line text box keeps plain Return as a line break; Ctrl+Return accepts.
			TextBoxBase textBox = control as TextBoxBase;
			return textBox != null && textBox.Multiline && (keyData & Keys.Control) == 0;
		}

		private void OnEditLeave(object sender, EventArgs e)
		{
			// A dialog opened by the editor also moves the focus away; the editor ends the edit
			// itself in that case.
			EndEditByUser(false);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (_editControl != null && _editControl.ContainsFocus)
			{
				Keys key = keyData & Keys.KeyCode;
				if (key == Keys.Escape)
				{
					EndEditByUser(true);
					return true;
				}
				if (key == Keys.Return && !IsMultilineInput(_editControl, keyData))
				{
					EndEditByUser(false);
					return true;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		#endregion

		#region mouse and keyboard

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!ContainsFocus)
				Focus();
			int nColumn;
			TreeTableViewNode node = GetNodeAt(e.X, e.Y, out nColumn);
			if (node != null && e.Button == MouseButtons.Left)
			{
				if (nColumn >= 0 && GetViewColumnIndex(nColumn) == 0 && node.Nodes.Count > 0 &&
					GetBounds(node, nColumn, CellBoundsPortion.PlusMinus).Contains(e.X, e.Y))
				{
					node.Toggle();
				}
				else
				{
					// A one-click editor starts on a click into a row that is already selected.
					bool bWasSelected = IsSelected(node) && (ModifierKeys & (Keys.Control | Keys.Shift)) == 0;
					SelectByUser(node, TreeTableViewAction.ByMouse);
					Focus(node, nColumn, false);
					if (bWasSelected && EditsOnOneClick(node, nColumn))
						BeginEditByUser(node, nColumn, (char)0);
				}
				if (NodeMouseClick != null)
					NodeMouseClick(this, new TreeTableViewMouseEventArgs(node, e.Location));
			}
			else if (node != null && e.Button == MouseButtons.Right)
			{
				if (!IsSelected(node))
					SelectByUser(node, TreeTableViewAction.ByMouse);
				Focus(node, nColumn, false);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			int nColumn;
			TreeTableViewNode node = GetNodeAt(e.X, e.Y, out nColumn);
			if (node != null && e.Button == MouseButtons.Left &&
				!GetBounds(node, nColumn, CellBoundsPortion.PlusMinus).Contains(e.X, e.Y))
			{
				if (!IsEditing(node, nColumn) && !BeginEditByUser(node, nColumn, (char)0))
					node.Toggle();
				if (NodeMouseDoubleClick != null)
					NodeMouseDoubleClick(this, new TreeTableViewMouseEventArgs(node, e.Location));
			}
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int nColumn;
			TreeTableViewNode node = GetNodeAt(e.X, e.Y, out nColumn);
			string stText = node != null && nColumn >= 0 ? GetToolTipText(node, nColumn) : null;
			if (stText != _stToolTip)
			{
				// Shown by hand: the rows are in a child window of the list view on some
				// platforms, so the tool tip would not see the mouse enter the view. A pointer that
				// moves onto it leaves the view, and OnMouseLeave hides it before the click.
				_stToolTip = stText;
				if (string.IsNullOrEmpty(stText))
					_toolTip.Hide(this);
				else
					_toolTip.Show(stText, this, e.X, e.Y + 20, TOOLTIP_DURATION);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_stToolTip = null;
			_toolTip.Hide(this);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			ListViewItem item = e.Item as ListViewItem;
			if (NodeDrag != null && item != null)
				NodeDrag(this, new TreeTableViewDragEventArgs(item.Tag as TreeTableViewNode, e.Button));
		}

		/// <summary>The tooltip of a cell: the whole text where the renderer shows less, else the model node's own.</summary>
		private string GetToolTipText(TreeTableViewNode node, int nModelColumnIndex)
		{
			ITreeTableViewRenderer2 renderer2 = GetRenderer(nModelColumnIndex) as ITreeTableViewRenderer2;
			if (renderer2 != null && renderer2.NeedsTooltip(node, nModelColumnIndex))
				return renderer2.GetStringRepresentation(node, nModelColumnIndex);
			ITreeTableNode3 modelNode = GetModelNode(node) as ITreeTableNode3;
			if (modelNode != null)
				return modelNode.GetToolTipText(nModelColumnIndex);
			return null;
		}

		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			base.OnColumnClick(e);
			if (_model == null)
				return;
			_bSortAscending = e.Column == _nSortColumn ? !_bSortAscending : true;
			_nSortColumn = e.Column;
			_model.Sort(null, true, new ColumnComparer(e.Column, _bSortAscending));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (HandleKey(e.KeyData))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!e.Handled && _focusedNode != null && !char.IsControl(e.KeyChar) && _editControl == null)
			{
				if (BeginEditByUser(_focusedNode, _nFocusedColumn, e.KeyChar))
				{
					e.Handled = true;
					return;
				}
			}
			base.OnKeyPress(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		private bool HandleKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			TreeTableViewNode node = _focusedNode;
			if (node == null)
			{
				if (_nodes.Count == 0 || (key != Keys.Down && key != Keys.Up && key != Keys.Home && key != Keys.End))
					return false;
				node = _nodes[0];
				SelectByUser(node, TreeTableViewAction.ByKeyboard);
				Focus(node, GetModelColumnIndex(0));
				return true;
			}
			int nViewColumn = GetViewColumnIndex(_nFocusedColumn);
			TreeTableViewNode target = null;
			switch (key)
			{
				case Keys.Up:
					target = GetPrevVisibleNode(node);
					break;
				case Keys.Down:
					target = GetNextVisibleNode(node);
					break;
				case Keys.Home:
					target = _nodes.Count > 0 ? _nodes[0] : null;
					break;
				case Keys.End:
					for (TreeTableViewNode next = node; next != null; next = GetNextVisibleNode(next))
						target = next;
					break;
				case Keys.Add:
					node.Expand();
					return true;
				case Keys.Subtract:
					node.Collapse();
					return true;
				case Keys.Left:
					if (nViewColumn > 0)
						Focus(node, GetModelColumnIndex(nViewColumn - 1));
					else if (node.Expanded && node.Nodes.Count > 0)
						node.Collapse();
					else if (node.Parent != null)
						target = node.Parent;
					break;
				case Keys.Right:
					if (nViewColumn == 0 && !node.Expanded && node.Nodes.Count > 0)
						node.Expand();
					else if (nViewColumn >= 0 && nViewColumn < Columns.Count - 1)
						Focus(node, GetModelColumnIndex(nViewColumn + 1));
					break;
				case Keys.F2:
					BeginEditByUser(node, _nFocusedColumn, (char)0);
					return true;
				case Keys.Space:
					return EditsOnOneClick(node, _nFocusedColumn) && BeginEditByUser(node, _nFocusedColumn, (char)0);
				default:
					return false;
			}
			if (target != null)
			{
				if ((keyData & Keys.Shift) != 0)
					SetSelected(target, true);
				else if ((keyData & Keys.Control) == 0)
					SelectByUser(target, TreeTableViewAction.ByKeyboard);
				Focus(target, _nFocusedColumn);
			}
			return true;
		}

		private bool EditsOnOneClick(TreeTableViewNode node, int nModelColumnIndex)
		{
			ITreeTableViewEditor editor = _model != null && nModelColumnIndex >= 0 ? _model.GetColumnEditor(nModelColumnIndex) : null;
			return editor != null && editor.OneClickEdit(node, nModelColumnIndex);
		}

		private void SelectByUser(TreeTableViewNode node, TreeTableViewAction action)
		{
			if ((ModifierKeys & Keys.Control) != 0)
			{
				SetSelected(node, !IsSelected(node));
				return;
			}
			if ((ModifierKeys & Keys.Shift) != 0 && _focusedNode != null && _focusedNode.View == this)
			{
				// Selects the visible rows from the focused node to the clicked one.
				FlushRows();
				int nFrom = _focusedNode.Item != null ? _focusedNode.Item.Index : -1;
				int nTo = node.Item != null ? node.Item.Index : -1;
				if (nFrom >= 0 && nTo >= 0)
				{
					for (int i = Math.Min(nFrom, nTo); i <= Math.Max(nFrom, nTo); i++)
						SetSelected((TreeTableViewNode)Items[i].Tag, true);
					return;
				}
			}
			_selected.Clear();
			_selected.Add(node);
			Invalidate();
			if (AfterSelect != null)
				AfterSelect(this, new TreeTableViewEventArgs(node, action));
		}

		#endregion

		#region drawing

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			e.DrawDefault = false;
			base.OnDrawItem(e);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			TreeTableViewNode node = e.Item.Tag as TreeTableViewNode;
			int nColumn = e.ColumnIndex;
			if (node == null || _model == null || nColumn >= _model.ColumnCount)
			{
				e.DrawDefault = true;
				return;
			}
			Graphics g = e.Graphics;
			Rectangle cell = GetBounds(node, nColumn, CellBoundsPortion.Cell);
			if (cell.IsEmpty)
				cell = e.Bounds;
			using (Brush back = new SolidBrush(IsSelected(node) ? s_selectionColor : BackColor))
				g.FillRectangle(back, cell);
			if (GetViewColumnIndex(nColumn) == 0 && node.Nodes.Count > 0)
				DrawPlusMinus(g, GetBounds(node, nColumn, CellBoundsPortion.PlusMinus), node.Expanded);
			ITreeTableViewRenderer renderer = GetRenderer(nColumn);
			if (renderer != null && nColumn < node.CellValues.Count)
			{
				Region clip = g.Clip;
				g.SetClip(cell);
				renderer.DrawCell(node, nColumn, g);
				g.Clip = clip;
			}
			using (Pen grid = new Pen(GridLineColor))
			{
				g.DrawLine(grid, cell.Left, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
				g.DrawLine(grid, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
			}
			if (node == _focusedNode && nColumn == _nFocusedColumn)
				ControlPaint.DrawFocusRectangle(g, new Rectangle(cell.X, cell.Y, cell.Width - 1, cell.Height - 1));
		}

		private static void DrawPlusMinus(Graphics g, Rectangle bounds, bool bExpanded)
		{
			int size = 8;
			Rectangle box = new Rectangle(bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size);
			g.FillRectangle(SystemBrushes.Window, box);
			g.DrawRectangle(SystemPens.ControlDark, box);
			int middle = box.Y + size / 2;
			g.DrawLine(SystemPens.ControlText, box.X + 2, middle, box.Right - 2, middle);
			if (!bExpanded)
			{
				int center = box.X + size / 2;
				g.DrawLine(SystemPens.ControlText, center, box.Y + 2, center, box.Bottom - 2);
			}
		}

		#endregion

		#region UI automation

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_GETOBJECT && (int)(long)m.LParam == UiaRootObjectId)
			{
				ReturnUiaProvider(ref m);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Only called on WM_GETOBJECT, so Mono, which has no UI automation, never loads the types.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReturnUiaProvider(ref Message m)
		{
			if (_uiaProvider == null)
				_uiaProvider = new TreeTableViewUiaProvider(this);
			m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(
				Handle, m.WParam, m.LParam, (System.Windows.Automation.Provider.IRawElementProviderSimple)_uiaProvider);
		}

		#endregion

		#region model events

		private void OnModelInserted(object sender, TreeTableModelEventArgs e)
		{
			if (e.Child == null)
			{
				OnModelStructureChanged(sender, e);
				return;
			}
			if (e.DontCreateViewNode || GetViewNode(e.Child) != null)
				return;
			TreeTableViewNodeCollection collection;
			if (IsRoot(e.Parent))
				collection = _nodes;
			else
			{
				TreeTableViewNode parent = GetViewNode(e.Parent);
				if (parent == null)
					return;
				if (!_materialized.Contains(parent))
				{
					if (parent.Nodes.Count == 0)
						parent.Nodes.Add(CreatePlaceholder());
					return;
				}
				collection = parent.Nodes;
			}
			int nIndex = e.ChildIndex;
			if (nIndex < 0 || nIndex > collection.Count)
				nIndex = collection.Count;
			collection.Insert(nIndex, CreateViewNode(e.Child));
		}

		private void OnModelRemoved(object sender, TreeTableModelEventArgs e)
		{
			if (e.Child == null)
			{
				OnModelStructureChanged(sender, e);
				return;
			}
			TreeTableViewNode node = GetViewNode(e.Child);
			if (node != null)
				node.Remove();
			if (!IsRoot(e.Parent))
			{
				TreeTableViewNode parent = GetViewNode(e.Parent);
				if (parent != null && !_materialized.Contains(parent) && !e.Parent.HasChildren)
					parent.Nodes.Clear();
			}
		}

		private void OnModelChanged(object sender, TreeTableModelEventArgs e)
		{
			ITreeTableNode child = e.Child;
			if (child == null && e.Parent != null && e.ChildIndex >= 0 && e.ChildIndex < e.Parent.ChildCount)
				child = e.Parent.GetChild(e.ChildIndex);
			if (child == null)
			{
				foreach (KeyValuePair<ITreeTableNode, TreeTableViewNode> pair in new List<KeyValuePair<ITreeTableNode, TreeTableViewNode>>(_viewNodes))
					RefreshCells(pair.Value, pair.Key);
				return;
			}
			TreeTableViewNode node = GetViewNode(child);
			if (node != null)
				RefreshCells(node, child);
		}

		private void OnModelStructureChanged(object sender, TreeTableModelEventArgs e)
		{
			if (IsRoot(e.Parent))
			{
				Reload(false);
				return;
			}
			TreeTableViewNode node = GetViewNode(e.Parent);
			if (node == null)
				return;
			HashSet<ITreeTableNode> expanded = new HashSet<ITreeTableNode>();
			CollectExpanded(node.Nodes, expanded);
			BeginUpdate();
			try
			{
				RefreshCells(node, e.Parent);
				node.Nodes.Clear();
				_materialized.Remove(node);
				if (e.Parent.HasChildren)
				{
					if (node.Expanded)
						Materialize(node);
					else
						node.Nodes.Add(CreatePlaceholder());
				}
				RestoreExpanded(node.Nodes, expanded);
			}
			finally
			{
				EndUpdate();
			}
		}

		private void OnModelColumnsChanged(object sender, EventArgs e)
		{
			Reload(true);
		}

		#endregion

		#region helpers

		/// <summary>
		/// Rebuilds the root nodes, and the columns if asked, keeping the expanded model nodes
		/// expanded. The columns stay when only the rows change, as when a header click sorts.
		/// </summary>
		private void Reload(bool bColumns)
		{
			EndEdit(true);
			HashSet<ITreeTableNode> expanded = new HashSet<ITreeTableNode>();
			CollectExpanded(_nodes, expanded);
			List<ITreeTableNode> selected = new List<ITreeTableNode>();
			foreach (TreeTableViewNode node in _selected)
				selected.Add(GetModelNode(node));
			ITreeTableNode focused = GetModelNode(_focusedNode);
			BeginUpdate();
			try
			{
				_nodes.Clear();
				_viewNodes.Clear();
				_modelNodes.Clear();
				_materialized.Clear();
				_selected.Clear();
				_focusedNode = null;
				if (bColumns)
				{
					Columns.Clear();
					for (int i = 0; _model != null && i < _model.ColumnCount; i++)
						Columns.Add(_model.GetColumnName(i), DEFAULT_COLUMN_WIDTH, _model.GetColumnAlignment(i));
				}
				if (_model != null)
				{
					ITreeTableNode sentinel = _model.Sentinel;
					List<TreeTableViewNode> roots = new List<TreeTableViewNode>();
					for (int i = 0; i < sentinel.ChildCount; i++)
						roots.Add(CreateViewNode(sentinel.GetChild(i)));
					_nodes.AddRange(roots.ToArray());
					RestoreExpanded(_nodes, expanded);
					// The selection and the focus stay on the same model nodes where those are shown.
					foreach (ITreeTableNode modelNode in selected)
					{
						TreeTableViewNode node = GetViewNode(modelNode);
						if (node != null)
							_selected.Add(node);
					}
					if (!bColumns)
						_focusedNode = GetViewNode(focused);
				}
			}
			finally
			{
				EndUpdate();
			}
			RebuildRows();
		}

		private void CollectExpanded(TreeTableViewNodeCollection nodes, HashSet<ITreeTableNode> expanded)
		{
			foreach (TreeTableViewNode node in nodes)
			{
				ITreeTableNode modelNode = GetModelNode(node);
				if (node.Expanded && modelNode != null)
				{
					expanded.Add(modelNode);
					CollectExpanded(node.Nodes, expanded);
				}
			}
		}

		private void RestoreExpanded(TreeTableViewNodeCollection nodes, HashSet<ITreeTableNode> expanded)
		{
			if (expanded.Count == 0)
				return;
			foreach (TreeTableViewNode node in new List<TreeTableViewNode>(nodes))
			{
				ITreeTableNode modelNode = GetModelNode(node);
				if (modelNode != null && expanded.Contains(modelNode))
				{
					node.Expand();
					RestoreExpanded(node.Nodes, expanded);
				}
			}
		}

		private TreeTableViewNode CreateViewNode(ITreeTableNode modelNode)
		{
			TreeTableViewNode node = new TreeTableViewNode();
			int nColumns = _model.ColumnCount;
			for (int i = 0; i < nColumns; i++)
				node.CellValues.Add(modelNode.GetValue(i));
			_viewNodes[modelNode] = node;
			_modelNodes[node] = modelNode;
			if (modelNode.HasChildren)
				node.Nodes.Add(CreatePlaceholder());
			return node;
		}

		private static TreeTableViewNode CreatePlaceholder()
		{
			TreeTableViewNode placeholder = new TreeTableViewNode();
			placeholder.IsPlaceholder = true;
			return placeholder;
		}

		/// <summary>Replaces a node's placeholder by view nodes of its model children, once.</summary>
		private void Materialize(TreeTableViewNode node)
		{
			if (_materialized.Contains(node))
				return;
			_materialized.Add(node);
			ITreeTableNode modelNode = GetModelNode(node);
			if (modelNode == null)
				return;
			BeginUpdate();
			try
			{
				node.Nodes.Clear();
				List<TreeTableViewNode> children = new List<TreeTableViewNode>();
				for (int i = 0; i < modelNode.ChildCount; i++)
					children.Add(CreateViewNode(modelNode.GetChild(i)));
				node.Nodes.AddRange(children.ToArray());
			}
			finally
			{
				EndUpdate();
			}
		}

		private void MaterializeExpanded(TreeTableViewNode node)
		{
			if (node.Expanded)
				Materialize(node);
			foreach (TreeTableViewNode child in new List<TreeTableViewNode>(node.Nodes))
				MaterializeExpanded(child);
		}

		private void RefreshCells(TreeTableViewNode node, ITreeTableNode modelNode)
		{
			if (_model == null || modelNode == _model.Sentinel)
				return;
			int nColumns = _model.ColumnCount;
			while (node.CellValues.Count > nColumns)
				node.CellValues.RemoveAt(node.CellValues.Count - 1);
			for (int i = 0; i < nColumns; i++)
			{
				object value = modelNode.GetValue(i);
				if (i >= node.CellValues.Count)
					node.CellValues.Add(value);
				else if (!object.Equals(node.CellValues[i], value))
					node.CellValues[i] = value;
			}
			if (!_materialized.Contains(node) && node.Nodes.Count == 0 && modelNode.HasChildren)
				node.Nodes.Add(CreatePlaceholder());
		}

		/// <summary>Drops a removed subtree from the maps, the selection, the focus and the edit.</summary>
		private void Forget(TreeTableViewNode node)
		{
			if (_editNode == node)
				EndEdit(true);
			ITreeTableNode modelNode;
			if (_modelNodes.TryGetValue(node, out modelNode))
			{
				_modelNodes.Remove(node);
				TreeTableViewNode mapped;
				if (_viewNodes.TryGetValue(modelNode, out mapped) && mapped == node)
					_viewNodes.Remove(modelNode);
			}
			_materialized.Remove(node);
			_selected.Remove(node);
			if (_focusedNode == node)
				_focusedNode = null;
			foreach (TreeTableViewNode child in node.Nodes)
				Forget(child);
		}

		private bool IsRoot(ITreeTableNode parent)
		{
			return parent == null || (_model != null && parent == _model.Sentinel);
		}

		private static bool IsDescendant(TreeTableViewNode node, TreeTableViewNode ancestor)
		{
			for (TreeTableViewNode current = node.Parent; current != null; current = current.Parent)
			{
				if (current == ancestor)
					return true;
			}
			return false;
		}

		private static bool HasRealChildren(TreeTableViewNode node)
		{
			return node.Nodes.Count > 0 && !node.Nodes[0].IsPlaceholder;
		}

		private ITreeTableViewRenderer GetRenderer(int nModelColumnIndex)
		{
			if (_model == null || nModelColumnIndex < 0 || nModelColumnIndex >= _model.ColumnCount)
				return null;
			return _model.GetColumnRenderer(nModelColumnIndex);
		}

		private string GetText(TreeTableViewNode node, int nModelColumnIndex)
		{
			ITreeTableViewRenderer renderer = GetRenderer(nModelColumnIndex);
			string stText = renderer != null ? renderer.GetStringRepresentation(node, nModelColumnIndex) : null;
			if (stText == null && nModelColumnIndex < node.CellValues.Count && node.CellValues[nModelColumnIndex] != null)
				stText = node.CellValues[nModelColumnIndex].ToString();
			return stText ?? string.Empty;
		}

		private void FlushRows()
		{
			if (_bRowsDirty && _nUpdateCount == 0)
				RebuildRows();
		}

		/// <summary>Makes one ListViewItem per visible node, in tree order.</summary>
		private void RebuildRows()
		{
			if (_nUpdateCount > 0)
			{
				_bRowsDirty = true;
				return;
			}
			_bRowsDirty = false;
			List<TreeTableViewNode> visible = new List<TreeTableViewNode>();
			CollectVisible(_nodes, visible);
			base.BeginUpdate();
			try
			{
				foreach (ListViewItem item in Items)
				{
					TreeTableViewNode node = item.Tag as TreeTableViewNode;
					if (node != null && node.Item == item)
						node.Item = null;
				}
				Items.Clear();
				ListViewItem[] items = new ListViewItem[visible.Count];
				for (int i = 0; i < visible.Count; i++)
				{
					TreeTableViewNode node = visible[i];
					string[] texts = new string[Math.Max(1, Columns.Count)];
					for (int c = 0; c < texts.Length; c++)
						texts[c] = c < Columns.Count ? GetText(node, c) : string.Empty;
					ListViewItem item = new ListViewItem(texts);
					item.Tag = node;
					if (node.Item != null)
						node.Item = null;
					node.Item = item;
					items[i] = item;
				}
				Items.AddRange(items);
			}
			finally
			{
				base.EndUpdate();
			}
			Invalidate();
		}

		private static void CollectVisible(TreeTableViewNodeCollection nodes, List<TreeTableViewNode> visible)
		{
			foreach (TreeTableViewNode node in nodes)
			{
				if (node.IsPlaceholder)
					continue;
				visible.Add(node);
				if (node.Expanded)
					CollectVisible(node.Nodes, visible);
			}
		}

		private void OnRootNodesInserted(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; i++)
			{
				if (e.Nodes[i].Owner != null)
					throw new InvalidOperationException("The node is already associated with another collection.");
				e.Nodes[i].Owner = _nodes;
				NodeInserted(e.Indices[i], e.Nodes[i]);
			}
		}

		private void OnRootNodesRemoved(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; i++)
			{
				NodeRemoved(e.Nodes[i]);
				e.Nodes[i].Owner = null;
			}
		}

		private void OnRootNodesReplaced(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; i++)
			{
				if (e.Nodes[i].Owner != null)
					throw new InvalidOperationException("The node is already associated with another collection.");
				e.Nodes[i].Owner = _nodes;
				NodeReplaced(e.Indices[i], e.OldNodes[i], e.Nodes[i]);
				e.OldNodes[i].Owner = null;
			}
		}

		/// <summary>Orders model nodes by one column's values, nulls first.</summary>
		private class ColumnComparer : IComparer
		{
			private readonly int _nColumn;
			private readonly bool _bAscending;

			public ColumnComparer(int nColumn, bool bAscending)
			{
				_nColumn = nColumn;
				_bAscending = bAscending;
			}

			public int Compare(object x, object y)
			{
				object a = ((ITreeTableNode)x).GetValue(_nColumn);
				object b = ((ITreeTableNode)y).GetValue(_nColumn);
				int result;
				if (a == null || b == null)
					result = a == null ? (b == null ? 0 : -1) : 1;
				else if (a is IComparable && a.GetType() == b.GetType())
					result = ((IComparable)a).CompareTo(b);
				else
					result = string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
				return _bAscending ? result : -result;
			}
		}

		#endregion

		#region fields

		private const int INDENT = 16;
		private const int DEFAULT_COLUMN_WIDTH = 150;
		private const int TOOLTIP_DURATION = 5000;
		private const int WM_GETOBJECT = 0x003D;
		private const int UiaRootObjectId = -25;
		private static readonly Color s_gridLineColor = Color.FromArgb(224, 224, 224);
		private static readonly Color s_selectionColor = Color.FromArgb(204, 228, 247);

		private ITreeTableModel _model;
		private readonly TreeTableViewNodeCollection _nodes;
		private readonly PELTELOR.ElreVia.Controls.Controls.ColumnHeaderCollection _columns2;
		private readonly Dictionary<ITreeTableNode, TreeTableViewNode> _viewNodes = new Dictionary<ITreeTableNode, TreeTableViewNode>();
		private readonly Dictionary<TreeTableViewNode, ITreeTableNode> _modelNodes = new Dictionary<TreeTableViewNode, ITreeTableNode>();
		private readonly HashSet<TreeTableViewNode> _materialized = new HashSet<TreeTableViewNode>();
		private readonly List<TreeTableViewNode> _selected = new List<TreeTableViewNode>();
		private readonly ToolTip _toolTip;
		private string _stToolTip;
		private bool _bReadOnly;
		private int _nUpdateCount;
		private bool _bRowsDirty;
		private TreeTableViewNode _focusedNode;
		private int _nFocusedColumn = -1;
		private int _nSortColumn = -1;
		private bool _bSortAscending = true;

		private TreeTableViewNode _editNode;
		private int _nEditColumn = -1;
		private ITreeTableViewEditor _editor;
		private Control _editControl;
		private bool _bEnding;
		private object _uiaProvider;

		#endregion
	}
}
