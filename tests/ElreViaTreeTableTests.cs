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

		#region TreeTableView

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

				view.Focus(view.Nodes[1], 0);
				model.Sort(null, true, new NameComparer());
				Assert.Equal(new[] { "A", "B", "C" }, Names(view.Nodes));
				// Selection and focus stay on their model nodes.
				Assert.True(view.Nodes[1].Nodes[0].Selected);
				Assert.Same(view.Nodes[2], view.FocusedNode);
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
		public void TreeTable_ToolTipTakesNoClickMeantForARowOrAHeader()
		{
			Model model = new Model();
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			using (Show(view))
			{
				int nClicked = -1;
				view.ColumnClick += (s, e) => nClicked = e.Column;
				Rectangle first = view.GetBounds(view.Nodes[0], 0, CellBoundsPortion.Cell);
				Rectangle third = view.GetBounds(view.Nodes[2], 0, CellBoundsPortion.Cell);
				int x = first.X + 40;
				// The first row's tip is up; a quick move two rows down, where it lies, and a click select that row.
				SelmetorTests.Pointer(view, new Point(x, first.Y + 4), "");
				Point target = new Point(x, third.Y + third.Height / 2);
				SelmetorTests.Pointer(view, target, "");
				SelmetorTests.Pointer(view, target, " click 1");
				Assert.True(view.Nodes[2].Selected);
				// With the third row's tip up, the header straight above takes the click.
				SelmetorTests.Pointer(view, new Point(x, first.Y / 2), " click 1");
				Assert.Equal(0, nClicked);
				// Off the view, where later tests' controls don't lie.
				Rectangle screen = Screen.PrimaryScreen.Bounds;
				SelmetorTests.Pointer(view, view.PointToClient(new Point(screen.Right - 1, screen.Bottom - 1)), "");
			}
		}

		[Fact]
		public void TreeTable_ReorderedColumns_TreeFollowsTheFirstShownColumn()
		{
			Model model = new Model(TextBoxTreeTableViewEditor.TextBox);
			model.FillThreeLevels();
			TreeTableView view = new TreeTableView { Model = model };
			using (Show(view))
			{
				view.Columns[1].DisplayIndex = 0;
				Assert.Equal(new[] { 1, 0 }, new[] { view.GetModelColumnIndex(0), view.GetModelColumnIndex(1) });
				Assert.Same(view.Columns[1], view.Columns2[1]);
				Assert.Same(view.Columns[1], view.ColumnsSortedByViewIndex[0]);
				TreeTableViewNode node = view.Nodes[0];
				Assert.False(view.GetBounds(node, 1, CellBoundsPortion.PlusMinus).IsEmpty);
				Assert.True(view.GetBounds(node, 0, CellBoundsPortion.PlusMinus).IsEmpty);
				Rectangle shownFirst = view.GetBounds(node, 1, CellBoundsPortion.Cell);
				int nColumn;
				view.GetNodeAt(shownFirst.X + 2, shownFirst.Y + 2, out nColumn);
				Assert.Equal(1, nColumn);
				Assert.True(view.GetBounds(node, 0, CellBoundsPortion.Cell).X >= shownFirst.Right);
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

		#region editing and editors

		/// <summary>A shown view of one row: a name column and one column with the editor, holding value.</summary>
		static TreeTableView OneCell(ITreeTableViewEditor editor, object value, out Node node, out Form form)
		{
			Model model = new Model(editor);
			node = model.Root("row", value);
			TreeTableView view = new TreeTableView { Model = model };
			form = Show(view);
			return view;
		}

		static Control StartEdit(TreeTableView view, Node node, char cImmediate = (char)0, long lPosition = 0L)
		{
			Assert.True(view.BeginEdit(view.GetViewNode(node), 1, cImmediate, lPosition));
			Assert.True(view.IsEditing(view.GetViewNode(node), 1));
			return view.Controls.Cast<Control>().Last();
		}

		/// <summary>Starts an edit, lets set change the editor's control, accepts, and gives the model's value.</summary>
		static object EditAndAccept(ITreeTableViewEditor editor, object value, Action<Control> set)
		{
			Node node;
			Form form;
			TreeTableView view = OneCell(editor, value, out node, out form);
			using (form)
			{
				set(StartEdit(view, node));
				view.EndEdit(false);
				Assert.False(view.IsEditing(view.GetViewNode(node), 1));
				Assert.Equal(node.GetValue(1), view.GetViewNode(node).CellValues[1]);
				return node.GetValue(1);
			}
		}

		[Fact]
		public void TextBoxEditor_AcceptWritesValue_CancelLeavesIt()
		{
			Node node;
			Form form;
			TreeTableView view = OneCell(TextBoxTreeTableViewEditor.TextBox, "old", out node, out form);
			using (form)
			{
				List<string> events = new List<string>();
				view.AfterEdit += (s, e) => events.Add("after " + e.Value);
				view.EditCanceled += (s, e) => events.Add("cancel " + e.Value);
				TextBox textBox = (TextBox)StartEdit(view, node);
				Assert.Equal(view.GetBounds(view.GetViewNode(node), 1, CellBoundsPortion.Editable).Location, textBox.Location);
				textBox.Text = "new";
				view.EndEdit(false);
				Assert.Equal("new", node.GetValue(1));

				((TextBox)StartEdit(view, node)).Text = "typed";
				view.EndEdit(true);
				Assert.Equal("new", node.GetValue(1));
				Assert.Equal(new[] { "after new", "cancel new" }, events.ToArray());
				Assert.Empty(view.Controls.OfType<TextBox>());
			}
		}

		[Fact]
		public void TextBoxEditor_ImmediateCharacterAndPositionOffset()
		{
			Node node;
			Form form;
			TreeTableView view = OneCell(TextBoxTreeTableViewEditor.TextBox, "abcdef", out node, out form);
			using (form)
			{
				TextBox textBox = (TextBox)StartEdit(view, node, 'Q');
				Assert.Equal("Q", textBox.Text);
				view.EndEdit(false);
				Assert.Equal("Q", node.GetValue(1));

				node.SetValue(1, "abcdef");
				textBox = (TextBox)StartEdit(view, node, (char)0, ControlPositionHelper.CombinePosition(2, 3));
				Assert.Equal(new[] { 2, 3 }, new[] { textBox.SelectionStart, textBox.SelectionLength });
				view.EndEdit(true);
			}
		}

		[Fact]
		public void GenericCellEditor_Range32OutOfRangeThrowsAndKeepsValue()
		{
			Range32CellTreeTableViewCellData start = new Range32CellTreeTableViewCellData("10", 0, 100, false, null);
			Assert.True(new Range32CellTreeTableViewCellData("9", 0, 100, false, null).CompareTo(start) < 0);
			Node node;
			Form form;
			TreeTableView view = OneCell(GenericCellTreeTableViewEditor.Prompt, start, out node, out form);
			using (form)
			{
				StartEdit(view, node).Text = "5000";
				Assert.Throws<Range32CellOutOfRangeException>(() => view.EndEdit(false));
				Assert.Same(start, node.GetValue(1));
				Assert.False(view.IsEditing(view.GetViewNode(node), 1));

				StartEdit(view, node).Text = "42";
				view.EndEdit(false);
				Assert.Equal("42", ((Range32CellTreeTableViewCellData)node.GetValue(1)).Value);
			}
		}

		[Fact]
		public void GenericCellEditor_FixedChoice()
		{
			object value = EditAndAccept(GenericCellTreeTableViewEditor.Prompt, new FixedChoiceCellTreeTableViewCellData(0, new[] { "a", "b", "c" }),
				c => ((ComboBox)c).SelectedIndex = 2);
			Assert.Equal(2, ((FixedChoiceCellTreeTableViewCellData)value).Selection);
		}

		[Fact]
		public void OpacityValueEditor_UpdatesImmediately_CancelRestoresOldValue()
		{
			OpacityValueTreeTableViewEditor editor = new OpacityValueTreeTableViewEditor(0x3366CC);
			Node node;
			Form form;
			TreeTableView view = OneCell(editor, 200, out node, out form);
			using (form)
			{
				ColorAlphaControl alpha = (ColorAlphaControl)StartEdit(view, node);
				Assert.Equal(200, alpha.Value);
				alpha.Value = 100;
				Assert.Equal(100, node.GetValue(1));
				Assert.False(editor.FromEndEdit);
				view.EndEdit(true);
				Assert.Equal(200, node.GetValue(1));
				Assert.True(editor.FromEndEdit);

				((ColorAlphaControl)StartEdit(view, node)).Value = 50;
				view.EndEdit(false);
				Assert.Equal(50, node.GetValue(1));
			}
		}

		[Fact]
		public void CheckBoxEditor_TogglesAtOnce()
		{
			Node node;
			Form form;
			TreeTableView view = OneCell(CheckBoxTreeTableViewEditor.CheckBox, true, out node, out form);
			using (form)
			{
				Assert.True(view.BeginEdit(view.GetViewNode(node), 1));
				Assert.Equal(false, node.GetValue(1));
				Assert.False(view.IsEditing(view.GetViewNode(node), 1));
			}
		}

		[Fact]
		public void TextEditors_TypedTextBecomesTheValue()
		{
			Assert.Equal("a\r\nb", EditAndAccept(MultiLineTextBoxTreeTableViewEditor.TextBox, "x", c => c.Text = "a\r\nb"));
			Assert.Equal("x * 2", EditAndAccept(ExpressionTextBoxTreeTableViewEditor.TextBox, "x", c => c.Text = "x * 2"));
			Image image = new Bitmap(4, 4);
			IconLabelTreeTableViewCellData icon = (IconLabelTreeTableViewCellData)EditAndAccept(IconTextBoxTreeTableViewEditor.TextBox,
				new IconLabelTreeTableViewCellData(image, "label"), c => c.Text = "renamed");
			Assert.Equal("renamed", icon.Label);
			Assert.Same(image, icon.Image);
			Assert.Null(((IconLabelTreeTableViewCellData)EditAndAccept(IconTextBoxTreeTableViewEditor.TextBox, new IconLabelTreeTableViewCellData(image, null), c => c.Text = "x")).Label);
		}

		[Fact]
		public void SetValueRangeEditor_RefusesOutOfRange()
		{
			SetValueRangeTextBoxTreeTableViewEditor editor = new SetValueRangeTextBoxTreeTableViewEditor("0;100");
			Assert.Equal(40, EditAndAccept(editor, 5, c => c.Text = "40"));
			Node node;
			Form form;
			TreeTableView view = OneCell(editor, 5, out node, out form);
			using (form)
			{
				StartEdit(view, node).Text = "400";
				Assert.Throws<ArgumentOutOfRangeException>(() => view.EndEdit(false));
				Assert.Equal(5, node.GetValue(1));
			}
		}

		[Fact]
		public void ChoiceEditors_SelectionBecomesTheValue()
		{
			string[] items = { "low", "medium", "high" };
			Assert.Equal(2, EditAndAccept(new FixedChoiceTreeTableViewEditor(items), 0, c => ((ComboBox)c).SelectedIndex = 2));
			Assert.Equal("'medium'", EditAndAccept(new StringChoiceTreeTableViewEditor(items), "low", c => ((ComboBox)c).SelectedItem = ((ComboBox)c).Items.Cast<object>().First(i => i.ToString().ToLower() == "medium")));
			// The drop-down's own entry gives the default value; typed text is converted to the cell's type.
			Assert.Equal((short)-1, EditAndAccept(new DropDownEditableTreeTableViewEditor(-1, ""), (short)5, c => ((ComboBox)c).SelectedIndex = 0));
			Assert.Equal((short)7, EditAndAccept(new DropDownEditableTreeTableViewEditor(-1, ""), (short)5, c => { ((ComboBox)c).SelectedIndex = -1; c.Text = "7"; }));
		}

		[Fact]
		public void IconComboBoxEditor_SelectedItemsTagBecomesTheValue()
		{
			Icon icon = SystemIcons.Information;
			IconComboBoxItem[] items = { new IconComboBoxItem("one", icon, "tag1"), new IconComboBoxItem("two", icon, "tag2") };
			Assert.Equal("tag2", EditAndAccept(new IconComboBoxTreeTableViewEditor(items), "tag1", c => ((ComboBox)c).SelectedIndex = 1));
		}

		[Fact]
		public void ColorEditors_PickedColorAndAlphaBecomeTheValue()
		{
			Assert.Equal(Color.FromArgb(255, 10, 20, 30), EditAndAccept(new ColorTreeTableViewEditor(), Color.Red,
				c => c.Controls.OfType<ColorPicker>().Single().Color = Color.FromArgb(10, 20, 30)));
			Assert.Equal(Color.FromArgb(128, 10, 20, 30), EditAndAccept(new ColorAndAlphaTreeTableViewEditor(), Color.Red, c =>
			{
				c.Controls.OfType<ColorPicker>().Single().Color = Color.FromArgb(10, 20, 30);
				c.Controls.OfType<ColorAlphaControl>().Single().Value = 128;
			}));
		}

		[Fact]
		public void DialogEditors_TextBesideTheButtonBecomesTheValue()
		{
			// The button opens the dialog; what the panel's text box holds is written back.
			Assert.Equal("/tmp/b.txt", EditAndAccept(new FileTreeTableViewEditor("All|*.*", "File"), "/tmp/a.txt", c => c.Controls.OfType<TextBox>().Single().Text = "/tmp/b.txt"));
			Assert.Equal("/var", EditAndAccept(new FolderTreeTableViewEditor("Folder", true), "/tmp", c => c.Controls.OfType<TextBox>().Single().Text = "/var"));
			Assert.Equal(12f, ((Font)EditAndAccept(FontTreeTableViewEditor.FontEditor, new Font(FontFamily.GenericSansSerif, 9f), c => c.Controls.OfType<TextBox>().Single().Text = "Serif, 12pt")).SizeInPoints);
		}

		[Fact]
		public void FontEditors_TypedFontKeepsTheColor()
		{
			ColorFont colorFont = (ColorFont)EditAndAccept(ColorFontTreeTableViewEditor.ColorFontEditor, new ColorFont(Color.Green, new Font(FontFamily.GenericSansSerif, 9f)),
				c => c.Controls.OfType<TextBox>().Single().Text = FontFamily.GenericSerif.Name + ", 12pt");
			Assert.Equal(Color.Green, colorFont.Color);
			Assert.Equal(12f, colorFont.Font.SizeInPoints);
			ColorFont colored = (ColorFont)EditAndAccept(new ColoredFontTreeTableViewEditor(true), new ColorFont(Color.Blue, new Font(FontFamily.GenericSansSerif, 9f)),
				c => c.Controls.OfType<TextBox>().Single().Text = FontFamily.GenericSerif.Name + ", 14pt");
			Assert.Equal(Color.Blue, colored.Color);
			Assert.Equal(FontFamily.GenericSerif.Name, colored.Font.Name);
		}

		[Fact]
		public void MultiLinkLabelEditor_ShowsTheLinksOverTheCell()
		{
			Links links = new Links();
			Node node;
			Form form;
			TreeTableView view = OneCell(MultiLinkLabelTreeTableViewRendererEditor.Editor, links, out node, out form);
			using (form)
			{
				Assert.True(MultiLinkLabelTreeTableViewRendererEditor.Editor.OneClickEdit(view.GetViewNode(node), 1));
				Control control = StartEdit(view, node);
				Assert.IsType<LinkLabelControl>(control);
				Assert.Equal("see link", MultiLinkLabelTreeTableViewRendererEditor.Renderer.GetStringRepresentation(view.GetViewNode(node), 1));
				view.EndEdit(true);
				Assert.Same(links, node.GetValue(1));
			}
		}

		#endregion

		#region property grid

		class Settings
		{
			public string Title = "T";
			public bool Visible = true;
			public DayOfWeek Day = DayOfWeek.Monday;
			public Color Back = Color.Red;
			public Font Font = new Font(FontFamily.GenericSansSerif, 9f);
		}

		class DayWrapper : IPropertyObjectWrapper
		{
			public object StandardObject { get; set; }
			public ArrayList ArrayListObject { get { return new ArrayList(Enum.GetNames(typeof(DayOfWeek))); } }
		}

		/// <summary>A provider as a caller writes one: categories with properties, values written back on change.</summary>
		class Provider : IPropertyModelProvider
		{
			public readonly Settings Settings = new Settings();
			public readonly PropertyNode Root;
			public readonly Dictionary<string, PropertyNode> Nodes = new Dictionary<string, PropertyNode>();
			public readonly List<string> Changes = new List<string>();

			public Provider()
			{
				Root = new PropertyNode(null, null, new PropertyItem { Name = "", Description = "settings" }, "root");
				PropertyNode look = Category("Look", 2);
				PropertyNode main = Category("Main", 1);
				Add(main, "Title", PropertyType.STRING, Settings.Title, 3);
				Add(main, "Visible", PropertyType.BOOL, Settings.Visible, 1);
				Add(main, "Day", PropertyType.ENUM, null, 2).PropertyItem.ObjectWrapper = new DayWrapper { StandardObject = (int)Settings.Day };
				Add(look, "Back", PropertyType.COLOR, Settings.Back, 1);
				Add(look, "Font", PropertyType.FONT, new ColorFont(Color.Black, Settings.Font), 2);
				Add(look, "Id", PropertyType.STRING, "fixed", 3).PropertyItem.Access = PropertyAccess.READ_ACCESS;
			}

			PropertyNode Category(string name, int flag)
			{
				PropertyNode node = new PropertyNode(null, Root, new PropertyItem { Name = name, Category = name, Type = PropertyType.CATEGORY, DataObject = "" }, name, flag);
				Root.AppendChild(node);
				return node;
			}

			PropertyNode Add(PropertyNode category, string name, PropertyType type, object value, int flag)
			{
				PropertyNode node = new PropertyNode(null, category, new PropertyItem { Name = name, Category = category.PropertyItem.Name, Type = type, DataObject = value }, name, flag);
				category.AppendChild(node);
				Nodes[name] = node;
				return node;
			}

			public event PropertyModelEventHandler ChangedProperties;
			public IPropertyComparer PropertyComparer { get { return null; } }
			public IPropertyFilter PropertyFilter { get { return null; } }
			public IPropertyNode[] PropertyRootNodes { get { return new IPropertyNode[] { Root }; } }

			public void OnGridChanged(object sender, PropertyModelEventArgs e)
			{
				IPropertyNode node = e.PropertyNodes[0];
				object value = e.Values[0];
				Changes.Add(node.PropertyItem.Name);
				switch (node.PropertyItem.Name)
				{
					case "Title": Settings.Title = (string)value; break;
					case "Visible": Settings.Visible = (bool)value; break;
					case "Day": Settings.Day = (DayOfWeek)(int)value; break;
					case "Back": Settings.Back = (Color)value; break;
					case "Font": Settings.Font = ((ColorFont)value).Font; break;
				}
			}

			public void ChangeTitle(string title)
			{
				Settings.Title = title;
				ChangedProperties(this, new PropertyModelEventArgs(new IPropertyNode[] { Nodes["Title"] }, new ArrayList { title }));
			}
		}

		static TreeTableView Grid(Provider provider, out PropertyModel model, out Form form)
		{
			model = new PropertyModel(provider);
			model.ChangedProperties += provider.OnGridChanged;
			model.Load();
			TreeTableView view = new TreeTableView { Model = model };
			foreach (TreeTableViewNode category in view.Nodes)
				category.Expand();
			form = Show(view);
			return view;
		}

		static TreeTableViewNode Row(TreeTableView view, PropertyModel model, string path)
		{
			return view.GetViewNode((ITreeTableNode)model.GetNodeFromStringId(path));
		}

		[Fact]
		public void PropertyGrid_LoadsCategoriesInFlagOrder()
		{
			PropertyModel model;
			Form form;
			TreeTableView view = Grid(new Provider(), out model, out form);
			using (form)
			{
				Assert.Equal(new[] { "Property", "Value" }, view.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
				Assert.Equal(new[] { "Main", "Look" }, Names(view.Nodes));
				Assert.Equal(new[] { "Visible", "Day", "Title" }, Names(view.Nodes[0].Nodes));
				Assert.Equal(new[] { "Look", "Main" }, model.GetCategories());
				// An enum is shown through its wrapper: the index into the names.
				Assert.Equal("Monday", new FixedChoiceTreeTableViewRenderer(new DayWrapper().ArrayListObject).GetStringRepresentation(Row(view, model, "Main.Day"), 1));
			}
		}

		[Fact]
		public void PropertyGrid_EditsReachTheProvidersObject()
		{
			Provider provider = new Provider();
			PropertyModel model;
			Form form;
			TreeTableView view = Grid(provider, out model, out form);
			using (form)
			{
				TreeTableViewNode title = Row(view, model, "Main.Title");
				Assert.True(view.BeginEdit(title, 1));
				view.Controls.OfType<TextBox>().Single().Text = "New title";
				view.EndEdit(false);

				Assert.True(view.BeginEdit(Row(view, model, "Main.Visible"), 1));

				view.BeginEdit(Row(view, model, "Main.Day"), 1);
				view.Controls.OfType<ComboBox>().Single().SelectedIndex = (int)DayOfWeek.Friday;
				view.EndEdit(false);

				view.BeginEdit(Row(view, model, "Look.Back"), 1);
				view.Controls.Cast<Control>().Last().Controls.OfType<ColorPicker>().Single().Color = Color.FromArgb(1, 2, 3);
				view.EndEdit(false);

				view.BeginEdit(Row(view, model, "Look.Font"), 1);
				view.Controls.Cast<Control>().Last().Controls.OfType<TextBox>().Single().Text = FontFamily.GenericSerif.Name + ", 11pt";
				view.EndEdit(false);

				Settings s = provider.Settings;
				Assert.Equal(new object[] { "New title", false, DayOfWeek.Friday, Color.FromArgb(1, 2, 3), 11f },
					new object[] { s.Title, s.Visible, s.Day, s.Back, s.Font.SizeInPoints });
				Assert.Equal("New title", Row(view, model, "Main.Title").CellValues[1]);
			}
		}

		[Fact]
		public void PropertyGrid_ReadOnlyAndCategoryRefuseAnEdit()
		{
			PropertyModel model;
			Form form;
			TreeTableView view = Grid(new Provider(), out model, out form);
			using (form)
			{
				Assert.False(view.BeginEdit(Row(view, model, "Look.Id"), 1));
				Assert.False(view.BeginEdit(view.Nodes[0], 1));
				Assert.False(view.BeginEdit(Row(view, model, "Main.Title"), 0));
				Assert.Throws<InvalidOperationException>(() => ((ITreeTableNode)model.GetNodeFromStringId("Main.Title")).SetValue(0, "x"));
			}
		}

		[Fact]
		public void PropertyGrid_FilterShowsOneCategory()
		{
			PropertyModel model;
			Form form;
			TreeTableView view = Grid(new Provider(), out model, out form);
			using (form)
			{
				model.SortByCategory = "Look";
				model.Load();
				Assert.Equal(new[] { "Look" }, Names(view.Nodes));
				model.SortByCategory = "";
				model.Load();
				Assert.Equal(2, view.Nodes.Count);
			}

			DefaultPropertyFilter filter = new DefaultPropertyFilter { SortByCategory = "B" };
			Func<string, PropertyFilterType> of = category => filter.Filter(new PropertyNode(null, null, new PropertyItem { Name = "p", Category = category }, "p"));
			Assert.Equal(new[] { PropertyFilterType.SHOW, PropertyFilterType.HIDE, PropertyFilterType.HIDE },
				new[] { of("A|B"), of("A"), of("") });
		}

		[Fact]
		public void PropertyComparer_OrdersByFlagOrByName()
		{
			Func<string, int, PropertyNode> make = (name, flag) => new PropertyNode(null, null, new PropertyItem { Name = name }, name, flag);
			PropertyNode alpha = make("alpha", 2), beta = make("Beta", 1);
			DefaultPropertyComparer comparer = new DefaultPropertyComparer();
			Assert.True(comparer.Compare(alpha, beta) > 0);
			comparer.SortByType = false;
			Assert.True(comparer.Compare(alpha, beta) < 0);
			comparer.SortAscending = false;
			Assert.True(comparer.Compare(alpha, beta) > 0);

			PropertyModel model;
			Form form;
			TreeTableView view = Grid(new Provider(), out model, out form);
			using (form)
			{
				model.SortByType = false;
				model.Load();
				foreach (TreeTableViewNode category in view.Nodes)
					category.Expand();
				Assert.Equal(new[] { "Look", "Main" }, Names(view.Nodes));
				Assert.Equal(new[] { "Day", "Title", "Visible" }, Names(view.Nodes[1].Nodes));
			}
		}

		[Fact]
		public void PropertyGrid_ProviderChangeRefreshesTheGrid()
		{
			Provider provider = new Provider();
			PropertyModel model;
			Form form;
			TreeTableView view = Grid(provider, out model, out form);
			using (form)
			{
				provider.ChangeTitle("From outside");
				Assert.Equal("From outside", Row(view, model, "Main.Title").CellValues[1]);
				Assert.Empty(provider.Changes);
			}
		}

		[Fact]
		public void PropertyNode_SetValueRaisesChangeOnlyIfChanged_UnlessForced()
		{
			Provider provider = new Provider();
			PropertyModel model;
			Form form;
			Grid(provider, out model, out form).Dispose();
			form.Dispose();
			PropertyNode title = (PropertyNode)model.GetNodeFromStringId("Main.Title");
			title.AdditionalFlag = (int)PropertyNode.RaiseValueChangedOnlyIfValueHasChanged;
			title.SetValue(1, "T");
			Assert.Empty(provider.Changes);
			title.SetValue(1, "UGLYHACK_RaisePropertiesChanged_{6490893A-F058-4F9C-93A6-179A743A27E5}");
			Assert.Equal(new[] { "Title" }, provider.Changes.ToArray());
		}

		#endregion
	}
}
