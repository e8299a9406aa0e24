using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Resources;
using System.Collections;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls {
	///	<summary>
	///	A TreeView control supporting multiple node selections.
	///	</summary>
	public class TreeViewEx : TreeView {

		#region Definitions of events

		///	<summary>
		///	Occurs when a tree node is about to be selected or deselected.
		///	</summary>
		public event TreeViewExCancelEventHandler BeforeSelectEx {
			add { _ehBeforeSelectEx = WeakMulticastDelegate.CombineUnique (_ehBeforeSelectEx, value); }
			remove { _ehBeforeSelectEx = WeakMulticastDelegate.Remove (_ehBeforeSelectEx, value); }
		}

		///	<summary>
		///	Occurs when a tree node has been selected or deselected.
		///	</summary>
		public event TreeViewExEventHandler AfterSelectEx {
			add { _ehAfterSelectEx = WeakMulticastDelegate.CombineUnique (_ehAfterSelectEx, value); }
			remove { _ehAfterSelectEx = WeakMulticastDelegate.Remove (_ehAfterSelectEx, value); }
		}

		///	<summary>
		///	Occurs when one or more tree nodes have been selected or deselected.
		///	</summary>
		public event EventHandler SelectionChanged {
			add { _ehSelectionChanged = WeakMulticastDelegate.CombineUnique (_ehSelectionChanged, value); }
			remove { _ehSelectionChanged = WeakMulticastDelegate.Remove (_ehSelectionChanged, value); }
		}

		///	<summary>
		///	Occurs when context menu needs to be triggered to be visible.
		///	</summary>
		public event TreeViewExContextMenuEventHandler TriggerContextMenu {
			add { _ehTriggerContextMenu = WeakMulticastDelegate.CombineUnique (_ehTriggerContextMenu, value); }
			remove { _ehTriggerContextMenu = WeakMulticastDelegate.Remove (_ehTriggerContextMenu, value); }
		}

		#endregion

		#region Code to manage eventhandling

		///	<summary>
		///	Fires the TriggerContextMenu event.
		///	</summary>
		///	<param name="e">A <see cref="TreeViewExContextMenuEventArgs"/>
		///	that contains the event data.</param>
		protected virtual void OnTriggerContextMenu (TreeViewExContextMenuEventArgs e) {
			if (_ehTriggerContextMenu != null) {
				_ehTriggerContextMenu.Invoke (new object[] { this, e });
			}
		}

		#endregion

		#region Private Fields

		///	<summary>
		///	Handlers of the BeforeSelectEx event.
		///	</summary>
		private WeakMulticastDelegate _ehBeforeSelectEx;

		///	<summary>
		///	Handlers of the AfterSelectEx event.
		///	</summary>
		private WeakMulticastDelegate _ehAfterSelectEx;

		///	<summary>
		///	Handlers of the SelectionChanged event.
		///	</summary>
		private WeakMulticastDelegate _ehSelectionChanged;

		///	<summary>
		///	Handlers of the TriggerContextMenu event.
		///	</summary>
		private WeakMulticastDelegate _ehTriggerContextMenu;

		///	<summary>
		///	Imagelist contains several plus/minus/checkbox images.
		///	</summary>
		private ImageList _internalImageList;

		///	<summary>
		///	List of selected nodes.
		///	</summary>
		private Hashtable _selectedNodes = new Hashtable ();

		///	<summary>
		///	Anchor node for multiple selections.
		///	</summary>
		private TreeNode _anchorNode;

		///	<summary>
		///	Caret node for navigation.
		///	</summary>
		private TreeNode _caretNode;

		///	<summary>
		///	Node when performing a click.
		///	</summary>
		private TreeNode _clickNode;

		///	<summary>
		///	Used to manage entering edit mode.
		///	</summary>
		private bool _doLabelEditOnMouseUp;

		///	<summary>
		///	Used to format text.
		///	</summary>
		private StringFormat _stringFormat = new StringFormat (StringFormat.GenericTypographic);

		///	<summary>
		///	Used to exactly size the lines.
		///	</summary>
		private Pen _linePen;

		///	<summary>
		///	Width of the (+/-) sign.
		///	</summary>
		private int _nPlusMinusWidth;

		///	<summary>
		///	Width of the check box.
		///	</summary>
		private int _nCheckBoxWidth;

		///	<summary>
		///	Width of the user defined image.
		///	</summary>
		private int _nImageWidth;

		#endregion

		#region Public Methods

		///	<summary>
		///	Constructor.
		///	</summary>
		public TreeViewEx () {
			// Initialize string format
			_stringFormat.Alignment = StringAlignment.Near;
			_stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			_stringFormat.LineAlignment = StringAlignment.Center;
			_stringFormat.Trimming = StringTrimming.None;

			// Create an exact pen for line drawing
			_linePen = new Pen (SystemColors.Control);
			_linePen.DashStyle = DashStyle.Dot;

			// Initialize the designer
			InitializeComponent ();

			// Settings styles for flicker-free drawing
			SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			SetStyle (ControlStyles.DoubleBuffer, true);
			SetStyle (ControlStyles.UserPaint, true);
		}

		///	<summary>
		///	The actual node selection in a multi-selection scenario
		///	is returned here, regardless of whether the selection is
		///	done by a single or multiple selections.
		///	
		///	For Setting, you can pass a single node as argument.
		///	</summary>
		public virtual TreeNode SelectedNode {
			get {
				throw new InvalidOperationException ();
			}
			set {
				SelectedNodes = new TreeNode[] { value };
			}
		}

		///	<summary>
		///	The node that acts as the current ... somewhat like the
		///	selection caret in a word processor.
		///	</summary>
		public TreeNode CaretNode {
			get {
				return _caretNode;
			}
			set {
				_caretNode = value;
				Refresh ();
			}
		}

		///	<summary>
		///	Node that originated a multiple selection.
		///	Used implicitly during Shift+arrow key selection mode.
		///	</summary>
		public TreeNode AnchorNode {
			get {
				return _anchorNode;
			}
			set {
				_anchorNode = value;
				Refresh ();
			}
		}

		///	<summary>
		///	Hashtable of selected nodes
		///	</summary>
		public TreeNode[] SelectedNodes {
			get {
				ICollection keys = _selectedNodes.Keys;
				TreeNode[] returnNodes = new TreeNode[keys.Count];
				keys.CopyTo (returnNodes, 0);
                
				return returnNodes;
			}
			set {
				DeselectAllNodes (false);
				SelectNodes (value, true);
				Refresh ();
			}
		}

		#endregion

		#region Form Designer

		///	<summary>
		///	Required designer variable.
		///	</summary>
		private System.ComponentModel.IContainer components;

		///	<summary>
		///	Clean up any resources being used.
		///	</summary>
		///	<param name="disposing"></param>
		protected override void Dispose (bool disposing) {
			if (disposing && components != null) {
				components.Dispose ();
			}
			if (disposing) {
				_linePen.Dispose ();
				_stringFormat.Dispose ();
			}
			base.Dispose (disposing);
		}

		///	<summary>
		///	Required method for Designer support - do not modify
		///	the contents of this method with the code editor.
		///	</summary>
		private void InitializeComponent () {
			this.components = new System.ComponentModel.Container();
			this._internalImageList = new ImageList(this.components);
			//
			// _internalImageList
			//
			this._internalImageList.ColorDepth = ColorDepth.Depth8Bit;
			this._internalImageList.ImageSize = new System.Drawing.Size(15, 15);
			this._internalImageList.Images.AddRange(CreateInternalImages());
			this._internalImageList.TransparentColor = System.Drawing.Color.Magenta;
		}

		///	<summary>
		///	Draws the internal images in the order of <see cref="Images"/>: plus, minus,
		///	checked and unchecked boxes, 15x15 on magenta (the transparent colour).
		///	</summary>
		private static Image[] CreateInternalImages () {
			Image[] images = new Image[4];
			for (int i = 0; i < images.Length; i++) {
				Bitmap bitmap = new Bitmap (15, 15);
				using (Graphics g = Graphics.FromImage (bitmap)) {
					g.Clear (Color.Magenta);
					bool bPlusMinus = i == (int)Images.Plus || i == (int)Images.Minus;
					Rectangle box = bPlusMinus ? new Rectangle (3, 3, 8, 8) : new Rectangle (1, 1, 12, 12);
					g.FillRectangle (Brushes.White, box);
					g.DrawRectangle (bPlusMinus ? Pens.Gray : Pens.Black, box);
					if (bPlusMinus) {
						g.DrawLine (Pens.Black, 5, 7, 9, 7);
						if (i == (int)Images.Plus) {
							g.DrawLine (Pens.Black, 7, 5, 7, 9);
						}
					} else if (i == (int)Images.Checked) {
						using (Pen pen = new Pen (Color.Black, 2)) {
							g.DrawLines (pen, new Point[] { new Point (3, 7), new Point (6, 10), new Point (11, 4) });
						}
					}
				}
				images[i] = bitmap;
			}
			return images;
		}

		///	<summary>
		///	Internal images available from the ImageList.
		///	</summary>
		private enum Images {
			Plus,
			Minus,
			Checked,
			Unchecked
		}
        #endregion

		#region Event handling

		///	<summary>
		///	Handles focus events ... notifies the system that it needs
		///	redrawing in order to reflect focus.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			Refresh ();
		}

		///	<summary>
		///	Handles focus events ... notifies the system that it needs
		///	redrawing in order to reflect focus.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			Refresh ();
		}

		///	<summary>
		///	Notifies the form that the node is being requested for
		///	selection, the base class may cancel so, in TreeView this
		///	happens when the user specifies HTTG (here they are canceled
		///	because the control does its own thing).
		///	
		///	At this point, you need to notify the control that the node
		///	has been selected.
		///	
		///	Note that across platforms, double-clicking a node does
		///	not cause an OnBeforeSelect message - so I handle that in
		///	the OnMouse events ... the result is that everything else
		///	in the base class (e.g. the BeforeSelect message and the
		///	AfterSelect message) is unnecessary.
		///	</summary>
		///	<param name="e">The event arguments.</param>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
			if (e.Action != TreeViewAction.Unknown) {
				_caretNode = e.Node;
				if ((ModifierKeys & Keys.Control) != 0) {
					_anchorNode = e.Node;
					ToggleNodeSelection (e.Node);
				} else if ((ModifierKeys & Keys.Shift) != 0) {
					DeselectAllNodes (false);
					SelectNodes (GetNodeRange (_anchorNode, e.Node, true), true);
				} else {
					_anchorNode = e.Node;
					DeselectAllNodes (false);
					SelectNode (e.Node, true);
				}
			}
			e.Cancel = true;
			Refresh ();
		}

		///	<summary>
		///	Provides label editing support to the control.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e) {
			bool bControl = (e.KeyData & Keys.Control) != 0;
			bool bShift = (e.KeyData & Keys.Shift) != 0;

			// Determine basic action based on keys
			switch (e.KeyData) {
				case Keys.F2:
					if (LabelEdit && _caretNode != null) {
						_caretNode.BeginEdit ();
					}
					e.Handled = true;
					break;
				case Keys.Space:
					if (_caretNode != null) {
						ToggleNodeSelection (_caretNode);
						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Control | Keys.Space:
					if (CheckBoxes && _caretNode != null) {
						bool bCheck = !_caretNode.Checked;
						foreach (TreeNode node in _selectedNodes.Keys) {
							node.Checked = bCheck;
						}
						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Down:
				case Keys.Down | Keys.Control:
				case Keys.Down | Keys.Shift:
					TreeNode nextNode = (_caretNode != null ? _caretNode.NextVisibleNode : null);
					if (nextNode != null) {
						_caretNode = nextNode;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = nextNode;
								SelectNode (nextNode, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Up:
				case Keys.Up | Keys.Control:
				case Keys.Up | Keys.Shift:
					TreeNode prevNode = (_caretNode != null ? _caretNode.PrevVisibleNode : null);
					if (prevNode != null) {
						_caretNode = prevNode;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = prevNode;
								SelectNode (prevNode, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Right:
					if (_caretNode != null && _caretNode.Nodes.Count > 0 && !_caretNode.IsExpanded) {
						_caretNode.Expand ();
						TreeNode nodeNext = _caretNode.Nodes[0];
						_caretNode = nodeNext;
						_anchorNode = nodeNext;
						DeselectAllNodes (false);
						SelectNode (nodeNext, true);
						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Left:
					if (_caretNode != null) {
						if (_caretNode.IsExpanded) {
							_caretNode.Collapse ();
						} else if (_caretNode.Parent != null) {
							TreeNode nodePrev = _caretNode.Parent;
							_caretNode = nodePrev;
							_anchorNode = nodePrev;
							DeselectAllNodes (false);
							SelectNode (nodePrev, true);
							Refresh ();
						}
					}
					e.Handled = true;
					break;
				case Keys.Home:
				case Keys.Home | Keys.Control:
				case Keys.Home | Keys.Shift:
					TreeNode nodeHome = null;

					// Need an explicit loop here, because you can't
					// backwards-iterate off the visible edges of the control.
					for (TreeNode node = _caretNode; node != null; node = node.PrevVisibleNode) {
						nodeHome = node;
					}

					if (nodeHome != null) {
						_caretNode = nodeHome;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = nodeHome;
								SelectNode (nodeHome, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.End:
				case Keys.End | Keys.Control:
				case Keys.End | Keys.Shift:
					TreeNode nodeEnd = null;

					// Need an explicit loop here, because you can't
					// forward-iterate off the visible edges of the control.
					for (TreeNode node = _caretNode; node != null; node = node.NextVisibleNode) {
						nodeEnd = node;
					}

					if (nodeEnd != null) {
						_caretNode = nodeEnd;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = nodeEnd;
								SelectNode (nodeEnd, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.PageDown:
				case Keys.PageDown | Keys.Control:
				case Keys.PageDown | Keys.Shift:
					TreeNode nodeNextPage = _caretNode;
					TreeNode nodeLastVisible = null;
					for (int i = VisibleCount - 1; i >= 0; i--) {
						if (nodeNextPage == null) {
							break;
						}

						nodeLastVisible = nodeNextPage;
						nodeNextPage = nodeNextPage.NextVisibleNode;
					}

					if (nodeLastVisible != null) {
						_caretNode = nodeLastVisible;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = nodeLastVisible;
								SelectNode (nodeLastVisible, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.PageUp:
				case Keys.PageUp | Keys.Control:
				case Keys.PageUp | Keys.Shift:
					TreeNode nodePrevPage = _caretNode;
					TreeNode nodeFirstVisible = null;
					for (int i = VisibleCount - 1; i >= 0; i--) {
						if (nodePrevPage == null) {
							break;
						}

						nodeFirstVisible = nodePrevPage;
						nodePrevPage = nodePrevPage.PrevVisibleNode;
					}

					if (nodeFirstVisible != null) {
						_caretNode = nodeFirstVisible;

						// Handle selection only if Control is not pressed, otherwise
						// the standard action will select only the current navigation
						// caret, changing existing selections
						if (!bControl) {
							DeselectAllNodes (false);

							if (bShift) {
								SelectNodes (GetNodeRange (_anchorNode, _caretNode, true), true);
							} else {
								_anchorNode = nodeFirstVisible;
								SelectNode (nodeFirstVisible, true);
							}
						}

						Refresh ();
					}
					e.Handled = true;
					break;
				case Keys.Escape:
					DeselectAllNodes (true);
					Refresh ();
					e.Handled = true;
					break;
				case Keys.Add:
					if (_caretNode != null) {
						_caretNode.Expand ();
					}
					e.Handled = true;
					break;
				case Keys.Add | Keys.Control:
					ExpandAll ();
					e.Handled = true;
					break;
				case Keys.Subtract:
					if (_caretNode != null) {
						_caretNode.Collapse ();
					}
					e.Handled = true;
					break;
				case Keys.Subtract | Keys.Control:
					TreeNode node2 = _caretNode;
					TreeNode nodeRoot = null;
					while (node2 != null) {
						nodeRoot = node2;
						node2 = node2.Parent;
					}
					_caretNode = nodeRoot;
					CollapseAll ();
					e.Handled = true;
					break;
				case Keys.Apps:
					TreeNode nodeSelection = _caretNode;
					if (nodeSelection != null) {
                        Point point = new Point ();
						point.X = nodeSelection.Bounds.X + nodeSelection.Bounds.Width / 2;
						point.Y = nodeSelection.Bounds.Y + nodeSelection.Bounds.Height / 2;
						OnTriggerContextMenu (new TreeViewExContextMenuEventArgs (point, nodeSelection));
					}
					break;
			}

			if (_caretNode != null) {
				_caretNode.EnsureVisible ();
			}

			base.OnKeyDown (e);
		}

		///	<summary>
		///	Records mose down events.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e) {
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
				TreeNode nodeClick = GetNodeAt (e.X, e.Y);
				if (nodeClick != _clickNode) {
					_clickNode = nodeClick;
					Refresh ();
				}
			}
			base.OnMouseDown(e);
		}

		///	<summary>
		///	Records mouse up events.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e) {
			if (_clickNode != null) {
				if (_doLabelEditOnMouseUp
							&& e.Button == MouseButtons.Left) {
					if (_clickNode.Bounds.Contains (new Point (e.X, e.Y))) {
						_clickNode.BeginEdit ();
					}
				} else if (e.Button == MouseButtons.Right) {
					Point position = new Point (e.X, e.Y);
					OnTriggerContextMenu (new TreeViewExContextMenuEventArgs (position, _clickNode));
				}
				_clickNode = null;
				Refresh ();
			}
			_doLabelEditOnMouseUp = false;
			base.OnMouseUp(e);
		}

		///	<summary>
		///	Records mouse movement.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e) {
			if (_clickNode != null) {
				_clickNode = null;
				Refresh ();
			}
			base.OnMouseMove(e);
		}

		///	<summary>
		///	Records mouse click events.
		///	</summary>
		///	<param name="e"></param>
		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			if (_clickNode != null
						&& IsNodeSelected(_clickNode)
						&& this.ContainsFocus
						&& (int)ModifierKeys == 0
						&& this.LabelEdit) {
				_doLabelEditOnMouseUp = true;
			}
		}

		#endregion

		#region Drawing support

		///	<summary>
		///	QUERY: is there a better way to do this. I need to adjust
		///	my graphics regions on-the-fly, making sure it's synch'ed
		///	with the actual region I get for the control. So ... I need
		///	to call it on painting. Actually, I should be able to set
		///	a flag somewhere in the class and subsequent drawing would
		///	check to see if it needs to adjust the graphics area before
		///	repainting.
		///	</summary>
		///	<param name="e">The paint event arguments.</param>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);

			// QUERY: UGLY HACK ??? If someone closes a node that has a selected child, it appears (under unknown
			// circumstcances) that we receive a paint event before some other event handler
			// which would cause us to deselect the node and clear out this member variable.
			// So, before drawing, we clean things up.
			if (_anchorNode != null && _anchorNode.TreeView == null) {
				_anchorNode = null;
			}

			if (_caretNode != null && _caretNode.TreeView == null) {
				_caretNode = null;
			}

			if (_clickNode != null && _clickNode.TreeView == null) {
				_clickNode = null;
			}

			foreach (TreeNode node in this.SelectedNodes) {
				if (node != null && node.TreeView == null) {
					DeselectNode (node, true);
				}
			}

			// QUERY: efficiency?
			_nPlusMinusWidth = ShowPlusMinus ? _internalImageList.ImageSize.Width + 2 : 0;
			_nCheckBoxWidth = CheckBoxes ? _internalImageList.ImageSize.Width + 2 : 0;
			_nImageWidth = (ImageList != null) ? ImageList.ImageSize.Width + 2 : 0;

			// Call secondary functions to draw the nodes
			for (TreeNode node = this.TopNode; node != null; node = node.NextVisibleNode) {
				DrawBackground (e.Graphics, node);
				DrawLines (e.Graphics, node);
				DrawPlusMinus (e.Graphics, node);
				DrawCheckBox (e.Graphics, node);
				DrawImage (e.Graphics, node);
				DrawText (e.Graphics, node);
			}
		}

		///	<summary>
		///	Draws the background of the tree node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawBackground(Graphics g, TreeNode node) {
			bool bSelected = IsNodeSelected (node) || node == _clickNode;

			// If tree view doesn't have the focus and the HideSelection
			// property is set, we never highlight the selected node
			if (!ContainsFocus && HideSelection) {
				bSelected = false;
			}

			// Sort out region to highlight, overriding single-row limitation if required
			Rectangle rect = GetRealNodeBounds (g, node);
			if (FullRowSelect) {
				rect.X = 0;
				rect.Width = this.Width;
			}
			rect.Width--;
			rect.Height--;

			if (bSelected) {
				Brush brush;
				if (ContainsFocus) {
					brush = new SolidBrush(SystemColors.Highlight);
				} else {
					brush = new SolidBrush(SystemColors.InactiveCaption);
				}
				g.FillRectangle (brush, rect);
				brush.Dispose ();
			} 

			// Focus rectangles can be drawn no matter what
			if (node == _caretNode && ContainsFocus) {
				ControlPaint.DrawFocusRectangle (g, rect, ForeColor, BackColor);
			}
		}

		///	<summary>
		///	Draws the connecting lines for the tree view node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawLines (Graphics g, TreeNode node) {
			if (ShowLines) {
				Rectangle rect = GetRealNodeBounds (g, node);
				int x = rect.Left - _nImageWidth - _nCheckBoxWidth - Indent / 2 - 1;
				int top = rect.Top;
				int bottom = rect.Bottom;
				int mid = (top + bottom) / 2 - 1;
				bool bFirst = true;

				int xStart = x;

				while (node != null) {
				    if (GetNextSibling (node) == null) {
				        if (bFirst) {
				            g.DrawLine (SystemPens.Control, x, top, x, mid);
				        }
				    } else {
				        g.DrawLine (SystemPens.Control, x, top, x, bottom);
				    }
				    node = node.Parent;
				    x -= Indent;
				    bFirst = false;
				}

				g.DrawLine (SystemPens.Control, xStart, mid, xStart + Indent / 2, mid);
			}
		}

		///	<summary>
		///	Draws the plus/minus sign for the tree view node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawPlusMinus (Graphics g, TreeNode node) {
			if (ShowPlusMinus && node.Nodes.Count > 0) {
				int nImage = node.IsExpanded ? (int)Images.Minus: (int)Images.Plus;
				Rectangle rect = GetRealNodeBounds (g, node);

				_internalImageList.Draw (g,
					rect.Left - _nImageWidth - _nCheckBoxWidth - _nPlusMinusWidth,
					(rect.Top + rect.Bottom - _internalImageList.ImageSize.Height) / 2,
					_internalImageList.ImageSize.Width, _internalImageList.ImageSize.Height, nImage);
			}
		}

		///	<summary>
		///	Draws the check box for the tree view node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawCheckBox (Graphics g, TreeNode node) {
			if (CheckBoxes) {
				int nImage = node.Checked ? (int)Images.Checked: (int)Images.Unchecked;
				Rectangle rect = GetRealNodeBounds (g, node);

				_internalImageList.Draw (g,
					rect.Left - _nImageWidth - _nCheckBoxWidth,
					(rect.Top + rect.Bottom - _internalImageList.ImageSize.Height) / 2,
					_internalImageList.ImageSize.Width, _internalImageList.ImageSize.Height, nImage);
			}
		}

		///	<summary>
		///	Draws the user defined image for the tree view node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawImage (Graphics g, TreeNode node) {
			if (ImageList != null) {
				int nImage;
				if (IsNodeSelected (node)) {
					nImage = node.SelectedImageIndex >= 0 ? node.SelectedImageIndex: SelectedImageIndex;
				} else {
					nImage = node.ImageIndex >= 0 ? node.ImageIndex: ImageIndex;
				}

				Rectangle rect = GetRealNodeBounds (g, node);

				// Check for valid index and draw image
				if (nImage >= 0 && nImage < ImageList.Images.Count) {
					ImageList.Draw (g,
						rect.Left - _nImageWidth,
						(rect.Top + rect.Bottom - this.ImageList.ImageSize.Height) / 2,
						ImageList.ImageSize.Width, ImageList.ImageSize.Height, nImage);
				}
			}
		}

		///	<summary>
		///	Draws the text for the tree view node.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		private void DrawText (Graphics g, TreeNode node) {
			Font font = node.NodeFont != null ? node.NodeFont: this.Font;
			Font hotFont = null;
			Brush brush = null;
			Rectangle rect = GetRealNodeBounds (g, node);

			// Adjust color and/or style in specific cases
			if (ContainsFocus && IsNodeSelected (node)) {
				brush = SystemBrushes.HighlightText;
			} else {
				brush = SystemBrushes.ControlText;
			}
			if (HotTracking) {
				Point ptClient = PointToClient (Control.MousePosition);
				if (rect.Contains (ptClient)) {
					font = hotFont = new Font (font, font.Style | FontStyle.Underline);
					brush = SystemBrushes.HotTrack;
				}
			}
			g.DrawString (node.Text, font, brush, rect, _stringFormat);
			if (hotFont != null) {
				hotFont.Dispose ();
			}
		}

		#endregion

		#region Selection management

		///	<summary>
		///	Checks if a node is selected.
		///	
		///	QUERY: should this be the definition of SelectedNodes, i.e.
		///	should SelectedNodes return a hashtable render by making each
		///	key call this function?
		///	</summary>
		///	<param name="node"></param>
		///	<returns></returns>
		public bool IsNodeSelected (TreeNode node) {
			return _selectedNodes.ContainsKey (node);
		}

		///	<summary>
		///	Selects or deselects a node.
		///	</summary>
		///	<param name="node"></param>
		///	<param name="bFireSelectionChanged"></param>
		private void SelectNode (TreeNode node, bool bFireSelectionChanged) {
			// Fire BeforeSelectEx now
			TreeViewExCancelEventArgs ea = new TreeViewExCancelEventArgs (node, true);
			if (_ehBeforeSelectEx != null) {
				_ehBeforeSelectEx.Invoke (new object[] { this, ea });
			}
			if (ea.Cancel) return;

			// Perform actual selection now
			if (node == null) {
				_selectedNodes.Clear ();
			} else {
				_selectedNodes[node] = node;
			}

			// Fire AfterSelectEx now
			TreeViewExEventArgs eaAfter = new TreeViewExEventArgs (node, true);
			if (_ehAfterSelectEx != null) {
				_ehAfterSelectEx.Invoke (new object[] { this, ea });
			}

			if (bFireSelectionChanged && _ehSelectionChanged != null) {
				_ehSelectionChanged.Invoke (new object[] { this, EventArgs.Empty });
			}
		}

		///	<summary>
		///	Selects several nodes. Syntax sugar.
		///	</summary>
		///	<param name="nodes"></param>
		///	<param name="bFireSelectionChanged"></param>
		private void SelectNodes (TreeNode[] nodes, bool bFireSelectionChanged) {
			foreach (TreeNode node in nodes) {
				SelectNode (node, false);
			}

			if (bFireSelectionChanged && _ehSelectionChanged != null) {
				_ehSelectionChanged.Invoke (new object[] { this, EventArgs.Empty });
			}
		}

		///	<summary>
		///	Deselects a node.
		///	</summary>
		///	<param name="node"></param>
		///	<param name="bFireSelectionChanged"></param>
		private void DeselectNode (TreeNode node, bool bFireSelectionChanged) {
			// Fire BeforeSelectEx now
			TreeViewExCancelEventArgs ea = new TreeViewExCancelEventArgs (node, false);
			if (_ehBeforeSelectEx != null) {
				_ehBeforeSelectEx.Invoke (new object[] { this, ea });
			}
			if (ea.Cancel) return;

			// Perform actual deselection here
			if (_selectedNodes.ContainsKey (node)) {
				_selectedNodes.Remove (node);
			}

			// Fire AfterSelectEx now
			TreeViewExEventArgs eaAfter = new TreeViewExEventArgs (node, false);
			if (_ehAfterSelectEx != null) {
				_ehAfterSelectEx.Invoke (new object[] { this, ea });
			}

			if (bFireSelectionChanged && _ehSelectionChanged != null) {
				_ehSelectionChanged.Invoke (new object[] { this, EventArgs.Empty });
			}
		}

		///	<summary>
		///	Deselects all nodes. Syntax sugar.
		///	</summary>
		///	<param name="bFireSelectionChanged"></param>
		private void DeselectAllNodes (bool bFireSelectionChanged) {
			foreach (TreeNode node in SelectedNodes) {
				DeselectNode (node, false);
			}

			if (bFireSelectionChanged && _ehSelectionChanged != null) {
				_ehSelectionChanged.Invoke (new object[] { this, EventArgs.Empty });
			}
		}

		///	<summary>
		///	Toggles the selection of a node.
		///	</summary>
		///	<param name="node"></param>
		private void ToggleNodeSelection (TreeNode node) {
			if (IsNodeSelected (node)) {
				DeselectNode (node, true);
			} else {
				SelectNode (node, true);
			}
		}

		#endregion

		#region Node utilities

		///	<summary>
		///	Gets the next sibling at the same level for the node,
		///	will return null if the node is last at this level.
		///	</summary>
		///	<returns></returns>
		private TreeNode GetNextSibling (TreeNode node) {
			int i = node.Index;
			if (node.Parent == null) {
				if (i + 1 < Nodes.Count) {
					return Nodes[i + 1];
				}
			} else if (i + 1 < node.Parent.Nodes.Count) {
				return node.Parent.Nodes[i + 1];
			}
			return null;
		}

		///	<summary>
		///	Returns the next node in tree view navigation, returns null
		///	if the node is the last one.
		///	</summary>
		///	<param name="node"></param>
		///	<returns></returns>
		private TreeNode GetNextNode (TreeNode node) {
			if (node.Nodes.Count == 0) {
				TreeNode nodeAfter = GetNextSibling (node);
				if (nodeAfter == null) {
					for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent) {
						nodeAfter = GetNextSibling (parent);
						if (nodeAfter != null)
							return nodeAfter;
					}
					return null;
				} else return nodeAfter;
			}
			return node.Nodes[0];
		}

		///	<summary>
		///	Gets the bounds of a node, expanding the TreeNode.Bounds
		///	property to include the trailing, blank text area, so that
		///	real selections could be determined. Tooltips, would then,
		///	normally not trigger in this region, so I would expect
		///	issues on a Win32 version of this control. A solution to
		///	complicated, costly calculations to determine whether
		///	positions within the control work.
		///	</summary>
		///	<param name="g"></param>
		///	<param name="node"></param>
		///	<returns></returns>
		private Rectangle GetRealNodeBounds (Graphics g, TreeNode node) {
			Debug.Assert (g != null);
			Debug.Assert (node != null);
			Rectangle rect = node.Bounds;
			Font font = node.NodeFont != null ? node.NodeFont:this.Font;
			rect.Width = (int) Math.Ceiling (g.MeasureString (node.Text, font, -1, _stringFormat).Width);
			return rect;
		}

		#endregion

		#region Selection utilities

		///	<summary>
		///	Compares two nodes, returning a value to indicate which
		///	is further down the tree. This works by walking up the
		///	parent chain, adding nodes to the head of a list (as we
		///	walk up creating an ordered list of parents) and then
		///	comparing these lists one element at a time.
		///	</summary>
		///	<param name="firstNode"></param>
		///	<param name="secondNode"></param>
		///	<returns></returns>
		private static int CompareNodes (TreeNode firstNode, TreeNode secondNode) {
			ArrayList firstList = new ArrayList ();
			ArrayList secondList = new ArrayList ();
			for (; firstNode != null; firstNode = firstNode.Parent) {
				firstList.Insert (0, firstNode);
			}
			for (; secondNode != null; secondNode = secondNode.Parent) {
				secondList.Insert (0, secondNode);
			}
			for (int i = 0; i < Math.Min (firstList.Count, secondList.Count); i++) {
				if (firstList[i] != secondList[i]) {
					return ((TreeNode)firstList[i]).Index - ((TreeNode)secondList[i]).Index;
				}
			}
			return firstList.Count - secondList.Count;
		}

		///	<summary>
		///	Checks if the entire node chain is expanded.
		///	</summary>
		///	<param name="node"></param>
		///	<returns></returns>
		private static bool IsNodeVisible (TreeNode node) {
			if (node == null) {
				return false;
			}

			for (node = node.Parent; node != null; node = node.Parent) {
				if (!node.IsExpanded) {
					return false;
				}
			}
			return true;

		}

		///	<summary>
		///	Gets nodes in between a selected rage, ordered from the
		///	first to the last in the list.
		///	
		///	Will either get a visible or all nodes in range, but
		///	starting with the startNode.
		///	</summary>
		///	<param name="startNode"></param>
		///	<param name="endNode"></param>
		///	<returns></returns>
		private TreeNode[] GetNodeRange (TreeNode startNode, TreeNode endNode, bool bVisibleOnly) {
			ArrayList genericNodeList = new ArrayList ();

			// Without an anchor the range consists of the end node only
			if (startNode == null) {
				startNode = endNode;
			}
 
			// Turn arguments around if necessary
			if (CompareNodes (startNode, endNode) > 0) {
				TreeNode temp = startNode;
				startNode = endNode;
				endNode = temp;
			}

			// Collect a list of nodes
			for (TreeNode node = startNode; node != endNode; node = GetNextNode (node)) {
				if (!bVisibleOnly || IsNodeVisible (node)) {
					genericNodeList.Add (node);
				}
			}
			genericNodeList.Add (endNode);

			// Copy to an array
			TreeNode[] genericNodes = new TreeNode[genericNodeList.Count];
			genericNodeList.CopyTo (genericNodes);

			// Return result
			return genericNodes;
		}

		#endregion
	}

	#region TreeViewExEventArgs class

	///	<summary>
	///	Event data for tree view selection changes.
	///	</summary>
	public class TreeViewExEventArgs {
		public TreeViewExEventArgs (TreeNode node, bool bSelect) {
			_node = node;
			_bSelect = bSelect;
		}

		///	<summary>
		///	The node that the selection was performed on.
		///	</summary>
		public TreeNode Node {
			get {
				return _node;
			}
		}

		///	<summary>
		///	Whether the action is a selection or not.
		///	</summary>
		public bool Select {
			get {
				return _bSelect;
			}
		}

		///	<summary>
		///	Action node for the selection.
		///	</summary>
		private TreeNode _node;

		///	<summary>
		///	Whether this is a select or deselect action.
		///	</summary>
		private bool _bSelect;
	}
	
	#endregion

	#region TreeViewExCancelEventArgs class

	///	<summary>
	///	Event data for cancellable tree view selection changes.
	///	</summary>
	public class TreeViewExCancelEventArgs : TreeViewExEventArgs {
		public TreeViewExCancelEventArgs (TreeNode node, bool bSelect) : base (node, bSelect) {
		}

		///	<summary>
		///	Whether the event has been canceled.
		///	</summary>
		public bool Cancel {
			get {
				return _bCancel;
			}
			set {
				_bCancel = value;
			}
		}

		///	<summary>
		///	Whether the event has been canceled.
		///	</summary>
		private bool _bCancel;
	}

	#endregion

	#region TreeViewExContextMenuEventArgs class

	///	<summary>
	///	Event data for TriggerContextMenu event.
	///	</summary>
	public class TreeViewExContextMenuEventArgs {
		public TreeViewExContextMenuEventArgs (Point position, TreeNode node) {
			_node = node;
			_clientPosition = position;
		}

		///	<summary>
		///	The node to perform context menu for.
		///	</summary>
		public TreeNode Node {
			get {
				return _node;
			}
		}

		///	<summary>
		///	Where to place the context menu in the control's client bounds.
		///	</summary>
		public Point ClientPosition {
			get {
				return _clientPosition;
			}
		}

		///	<summary>
		///	The node to perform context menu for.
		///	</summary>
		private TreeNode _node;

		///	<summary>
		///	Where to place the context menu in the control's client bounds.
		///	</summary>
		private Point _clientPosition;
	}

	#endregion
}
