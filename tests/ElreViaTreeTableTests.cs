using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Collections;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Controls.Controls.Utilities;
using Xunit;

namespace Tests
{
	public class ElreViaTreeTableTests
	{
		#region helpers

		/// <summary>A model node as a caller writes one: values by column, events through the model.</summary>
		class Node : ITreeTableNode3, IExpansionPreservableTreeTableNode
		{
			readonly ITreeTableModel _model;
			readonly object[] _values;
			readonly List<ITreeTableNode> _children = new List<ITreeTableNode>();
			Node _parent;
			public bool Editable = true;

			public Node(ITreeTableModel model, params object[] values) { _model = model; _values = values; }
			public bool HasChildren { get { return _children.Count > 0; } }
			public int ChildCount { get { return _children.Count; } }
			public ITreeTableNode GetChild(int nIndex) { return _children[nIndex]; }
			public ITreeTableNode Parent { get { return _parent; } }
			public int GetIndex(ITreeTableNode node) { return _children.IndexOf(node); }
			public bool IsEditable(int nColumnIndex) { return Editable; }
			public object GetValue(int nColumnIndex) { return _values[nColumnIndex]; }
			public void SetValue(int nColumnIndex, object value)
			{
				_values[nColumnIndex] = value;
				_model.RaiseChanged(new TreeTableModelEventArgs(_parent, -1, this));
			}
			public void SwapChildren(int a, int b) { ITreeTableNode n = _children[a]; _children[a] = _children[b]; _children[b] = n; }
			public string GetToolTipText(int nColumnIndex) { return "tip " + _values[0]; }
			public void SetChild(int nIndex, ITreeTableNode child) { _children[nIndex] = child; }
			public string NodeLabel { get { return (string)_values[0]; } }
			public bool Ready { get { return true; } }

			public Node Add(Node child)
			{
				child._parent = this;
				_children.Add(child);
				_model.RaiseInserted(new TreeTableModelEventArgs(this, _children.Count - 1, child));
				return child;
			}

			public void Remove(Node child)
			{
				int nIndex = _children.IndexOf(child);
				_children.RemoveAt(nIndex);
				child._parent = null;
				_model.RaiseRemoved(new TreeTableModelEventArgs(this, nIndex, child));
			}
		}

		/// <summary>A DefaultTreeTableModel behind an AbstractTreeTableModel, as NodeExpansionHelper wants.</summary>
		class Model : AbstractTreeTableModel
		{
			public Model(params ITreeTableViewEditor[] editors)
			{
				UnderlyingModel.AddColumn("Name", HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
				for (int i = 0; i < editors.Length; i++)
					UnderlyingModel.AddColumn("C" + i, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, editors[i], true);
			}
			public DefaultTreeTableModel Inner { get { return UnderlyingModel; } }
			public int Columns { get { return ColumnCount; } }

			public Node Root(string name, params object[] values)
			{
				Node node = new Node(Inner, Values(name, values));
				Inner.AddRootNode(node);
				return node;
			}

			public Node Make(string name, params object[] values) { return new Node(Inner, Values(name, values)); }

			object[] Values(string name, object[] values)
			{
				object[] all = new object[Columns];
				all[0] = name;
				for (int i = 1; i < all.Length; i++)
					all[i] = i - 1 < values.Length ? values[i - 1] : "";
				return all;
			}

			/// <summary>Three roots B, C, A; each with two children and one grandchild under the first.</summary>
			public void FillThreeLevels()
			{
				foreach (string name in new[] { "B", "C", "A" })
				{
					Node root = Root(name);
					Node child = root.Add(Make(name + "1"));
					root.Add(Make(name + "2"));
					child.Add(Make(name + "1x"));
				}
			}
		}

		static Form Show(TreeTableView view)
		{
			Form form = new Form { Width = 600, Height = 400, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
			view.Dock = DockStyle.Fill;
			form.Controls.Add(view);
			form.Show();
			Application.DoEvents();
			return form;
		}

		static string[] Names(TreeTableViewNodeCollection nodes)
		{
			return nodes.Cast<TreeTableViewNode>().Select(n => (string)n.CellValues[0]).ToArray();
		}

		#endregion

		#region issue 5: TreeTableView

		[Fact]
		public void TreeTable_ShowsThreeLevels_ExpandCollapseSelectSort()
		{
			Model model = new Model();
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			using (Show(view))
			{
				Assert.Equal(new[] { "B", "C", "A" }, Names(view.Nodes));
				Assert.Equal(3, view.Items.Count);

				TreeTableViewNode b = view.Nodes[0];
				b.Expand();
				Assert.Equal(new[] { "B1", "B2" }, Names(b.Nodes));
				b.Nodes[0].Expand();
				Assert.Equal(6, view.Items.Count);
				Assert.Same(b.Nodes[0].Nodes[0], view.GetNextVisibleNode(b.Nodes[0]));

				b.Nodes[0].Selected = true;
				Assert.Single(view.SelectedNodes.Cast<object>());
				b.Collapse();
				Assert.Equal(3, view.Items.Count);
				b.Expand();

				model.Sort(null, true, new NameComparer());
				Assert.Equal(new[] { "A", "B", "C" }, Names(view.Nodes));
				// The expansion of B and B1 survives the reordering.
				Assert.True(view.Nodes[1].Expanded);
				Assert.True(view.Nodes[1].Nodes[0].Expanded);
				Assert.Equal(6, view.Items.Count);
			}
		}

		class NameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.CompareOrdinal((string)((ITreeTableNode)x).GetValue(0), (string)((ITreeTableNode)y).GetValue(0));
			}
		}

		[Fact]
		public void TreeTable_CreatesChildViewNodesOnlyOnExpand()
		{
			Model model = new Model();
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			ITreeTableNode b = model.Sentinel.GetChild(0);
			TreeTableViewNode bView = view.GetViewNode(b);

			Assert.Null(view.GetViewNode(b.GetChild(0)));
			// A single placeholder without a model node gives the plus sign.
			Assert.Equal(1, bView.Nodes.Count);
			Assert.Null(view.GetModelNode(bView.Nodes[0]));

			bView.Expand();
			Assert.NotNull(view.GetViewNode(b.GetChild(0)));
			Assert.Null(view.GetViewNode(b.GetChild(0).GetChild(0)));
			Assert.Same(b, view.GetModelNode(bView));
		}

		[Fact]
		public void TreeTable_GetNodeAtAndGetBounds_RoundTrip()
		{
			Model model = new Model(TextBoxTreeTableViewEditor.TextBox);
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			using (Show(view))
			{
				view.Nodes[1].Expand();
				TreeTableViewNode target = view.Nodes[1].Nodes[1];
				Rectangle cell = view.GetBounds(target, 1, CellBoundsPortion.Cell);
				Assert.False(cell.IsEmpty);
				int nColumn;
				Assert.Same(target, view.GetNodeAt(cell.X + cell.Width / 2, cell.Y + cell.Height / 2, out nColumn));
				Assert.Equal(1, nColumn);

				// The tree column's label starts after the indent and the plus/minus box.
				Rectangle label = view.GetBounds(target, 0, CellBoundsPortion.CellLabel);
				Rectangle plus = view.GetBounds(target, 0, CellBoundsPortion.PlusMinus);
				Assert.Equal(plus.Right, label.Left);
				Assert.True(plus.Left > view.GetBounds(target, 0, CellBoundsPortion.Cell).Left);
				// A collapsed child has no bounds.
				Assert.Equal(Rectangle.Empty, view.GetBounds(view.Nodes[0].Nodes[0], 0, CellBoundsPortion.Cell));
			}
		}

		[Fact]
		public void TreeTable_FollowsModelInsertRemoveAndChange_CollapsedAndExpanded()
		{
			Model model = new Model();
			Node root = model.Root("R");
			Node leaf = model.Root("L");
			TreeTableView view = new TreeTableView { Model = model };
			TreeTableViewNode rootView = view.GetViewNode(root);
			TreeTableViewNode leafView = view.GetViewNode(leaf);

			// Collapsed: no view node is made, only the placeholder that shows the plus sign.
			Node first = root.Add(model.Make("first"));
			Assert.Null(view.GetViewNode(first));
			Assert.Equal(1, rootView.Nodes.Count);
			leaf.Add(model.Make("only"));
			Assert.Equal(1, leafView.Nodes.Count);
			leaf.Remove((Node)leaf.GetChild(0));
			Assert.Equal(0, leafView.Nodes.Count);

			// Expanded: view nodes follow at the model's index.
			rootView.Expand();
			Node second = root.Add(model.Make("second"));
			Assert.Equal(new[] { "first", "second" }, Names(rootView.Nodes));
			root.Remove(first);
			Assert.Equal(new[] { "second" }, Names(rootView.Nodes));
			Assert.Null(view.GetViewNode(first));

			second.SetValue(0, "renamed");
			Assert.Equal("renamed", view.GetViewNode(second).CellValues[0]);

			model.Inner.RemoveRootNode(leaf);
			Assert.Equal(new[] { "R" }, Names(view.Nodes));
		}

		class Links : ILinkLabelControlContentProvider
		{
			public string Clicked;
			public IEnumerable<AttributedString> GetStringTokens() { return new AttributedString[] { new Token("see ", false), new Token("link", true) }; }
			public void LinkLabelClicked(AttributedString attributedString) { Clicked = attributedString.Text; }
			class Token : AttributedString { public Token(string text, bool link) : base(text, link) { } }
		}

		[Fact]
		public void LinkLabelRendererView_ClickOnLinkToken()
		{
			Model model = new Model(TextBoxTreeTableViewEditor.TextBox);
			Links links = new Links();
			model.Root("row", links);
			model.Inner.RemoveColumn(1);
			model.Inner.AddColumn("Link", HorizontalAlignment.Left, new LinkLabelRenderer(), TextBoxTreeTableViewEditor.TextBox, false);
			LinkLabelRendererView view = new LinkLabelRendererView { Model = model };
			using (Show(view))
			{
				TreeTableViewNode node = view.Nodes[0];
				List<LinkLabelUtility.AttributedNode> tokens = LinkLabelUtility.GetAttributedNodes(node, 1, view);
				Rectangle link = tokens[1].Position;
				Assert.True(LinkLabelUtility.IsOverLink(view, link.X + 2, link.Y + 2));
				Assert.False(LinkLabelUtility.IsOverLink(view, tokens[0].Position.X + 2, link.Y + 2));
				LinkLabelUtility.ClickAt(view, link.X + 2, link.Y + 2);
				Assert.Equal("link", links.Clicked);
			}
		}

		[Fact]
		public void NodeExpansionHelper_RestoresExpandedNodesAfterRebuild()
		{
			Model model = new Model();
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			view.Nodes[1].Expand();
			view.Nodes[1].Nodes[0].Expand();
			List<string> saved = NodeExpansionHelper.Instance.GetExpandedNodes(view).ToList();
			Assert.Equal(new[] { "C", "C/C1" }, saved.OrderBy(s => s).ToArray());

			model.Inner.ClearRootNodes();
			model.FillThreeLevels();
			Assert.False(view.Nodes[1].Expanded);
			NodeExpansionHelper.Instance.ExpandNodes(view, NodeExpansionHelper.Instance.CreateExpandedModelNodeDescriptionInstances(saved));
			Assert.True(view.Nodes[1].Expanded);
			Assert.True(view.Nodes[1].Nodes[0].Expanded);
			Assert.False(view.Nodes[0].Expanded);
		}

		[Fact]
		public void ColumnWidthAdjuster_KeepsPercentagesOnResize()
		{
			Model model = new Model(TextBoxTreeTableViewEditor.TextBox);
			TreeTableView view = new TreeTableView { Model = model, Width = 405 };
			ColumnWidthAdjuster adjuster = new ColumnWidthAdjuster(view, 25, 75);
			view.Width = 805;
			Assert.Equal(new[] { 200, 600 }, new[] { view.Columns[0].Width, view.Columns[1].Width });
			// A column resized by hand sets the percentages used on the next resize.
			view.Columns[0].Width = 400;
			view.Width = 405;
			Assert.Equal(200, view.Columns[0].Width);
		}

		#endregion
	}
}
