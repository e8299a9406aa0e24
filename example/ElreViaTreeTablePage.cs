using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Controls.Controls.Utilities;
using PELTELOR.ElreVia.Utilities;

namespace Example
{
	/// <summary>
	/// The ElreVia tree-table page: a three-level model shown with every renderer and editor, and a
	/// property grid fed by a small provider.
	/// </summary>
	static class ElreViaTreeTablePage
	{
		public static TabPage Create()
		{
			TabPage page = new TabPage("ElreVia tree-table");
			SplitContainer split = new SplitContainer { Size = new Size(1080, 700), SplitterDistance = 690, Dock = DockStyle.Fill };
			page.Controls.Add(split);
			CreateTreeTable(split.Panel1);
			CreatePropertyGrid(split.Panel2);
			return page;
		}

		#region tree-table

		internal static readonly string[] Choices = { "low", "medium", "high" };

		static void CreateTreeTable(Control parent)
		{
			DemoModel model = new DemoModel();
			LinkLabelRendererView view = new LinkLabelRendererView { Dock = DockStyle.Fill, Name = "treeTable" };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			Label status = new Label { Dock = DockStyle.Bottom, Height = 20, Name = "treeStatus" };
			parent.Controls.Add(view);
			parent.Controls.Add(buttons);
			parent.Controls.Add(status);

			model.Fill(3, status);
			view.Model = model;
			for (int i = 0; i < view.Columns.Count; i++)
				view.Columns[i].Width = i == 0 ? 130 : 90;

			IEnumerable<string> saved = null;
			AddButton(buttons, "Add child", delegate
			{
				DemoNode node = view.GetModelNode(view.FocusedNode) as DemoNode;
				if (node != null)
					node.AddChild(model.CreateNode("New " + (node.ChildCount + 1), status));
				else
					model.AddRoot(model.CreateNode("New root", status));
			});
			AddButton(buttons, "Remove", delegate
			{
				DemoNode node = view.GetModelNode(view.FocusedNode) as DemoNode;
				if (node != null)
					node.RemoveFromParent();
			});
			AddButton(buttons, "Rename", delegate
			{
				DemoNode node = view.GetModelNode(view.FocusedNode) as DemoNode;
				if (node != null)
					node.SetValue(0, node.GetValue(0) + "*");
			});
			AddButton(buttons, "Save expanded", delegate
			{
				saved = new List<string>(NodeExpansionHelper.Instance.GetExpandedNodes(view));
				status.Text = "Saved: " + string.Join(", ", new List<string>(saved).ToArray());
			});
			AddButton(buttons, "Rebuild + restore", delegate
			{
				model.Clear();
				model.Fill(3, status);
				if (saved != null)
					NodeExpansionHelper.Instance.ExpandNodes(view, NodeExpansionHelper.Instance.CreateExpandedModelNodeDescriptionInstances(saved));
				status.Text = "Rebuilt";
			});
		}

		static void AddButton(Control parent, string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			button.Click += click;
			parent.Controls.Add(button);
		}

		/// <summary>A model of DemoNode rows whose columns show every renderer with an editor.</summary>
		internal class DemoModel : AbstractTreeTableModel
		{
			public DemoModel()
			{
				DefaultTreeTableModel m = UnderlyingModel;
				m.AddColumn("Name", HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
				m.AddColumn("Category", HorizontalAlignment.Left, CategoryLabelTreeTableViewRenderer.CategoryString, TextBoxTreeTableViewEditor.TextBox, false);
				m.AddColumn("Color", HorizontalAlignment.Left, ColorLabelTreeTableViewRenderer.ColorLabel, ColorTreeTableViewEditor.ColorEditor, true);
				m.AddColumn("Color+alpha", HorizontalAlignment.Left, ColorWithAlphaLabelTreeTableViewRenderer.ColorLabel, new ColorAndAlphaTreeTableViewEditor(), true);
				m.AddColumn("Font", HorizontalAlignment.Left, ColorFontTreeTableViewRenderer.ColorLabel, ColorFontTreeTableViewEditor.ColorFontEditor, true);
				m.AddColumn("Colored font", HorizontalAlignment.Left, new ColoredFontViewRenderer(false, true), new ColoredFontTreeTableViewEditor(true), true);
				m.AddColumn("Icon", HorizontalAlignment.Left, IconLabelTreeTableViewRenderer.NormalString, IconTextBoxTreeTableViewEditor.TextBox, true);
				m.AddColumn("Text", HorizontalAlignment.Left, MultilineTextTreeTableViewRenderer.MultilineString, MultiLineTextBoxTreeTableViewEditor.TextBox, true);
				m.AddColumn("Choice", HorizontalAlignment.Left, new FixedChoiceTreeTableViewRenderer(Choices), new FixedChoiceTreeTableViewEditor(Choices), true);
				m.AddColumn("Bars", HorizontalAlignment.Left, ValueBarTreeTableViewRenderer.ValueBar, TextBoxTreeTableViewEditor.TextBox, false);
				m.AddColumn("Opacity", HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, new OpacityValueTreeTableViewEditor(0x3366CC), true);
				m.AddColumn("Check", HorizontalAlignment.Center, CheckBoxTreeTableViewRenderer.CheckBox, CheckBoxTreeTableViewEditor.CheckBox, true);
				m.AddColumn("State", HorizontalAlignment.Center, SeveralCheckedStatesTreeTableViewRenderer.CheckBox, TextBoxTreeTableViewEditor.TextBox, false);
				m.AddColumn("Link", HorizontalAlignment.Left, new LinkLabelRenderer(), TextBoxTreeTableViewEditor.TextBox, false);
				m.AddColumn("Multi link", HorizontalAlignment.Left, MultiLinkLabelTreeTableViewRendererEditor.Renderer, MultiLinkLabelTreeTableViewRendererEditor.Editor, true);
				m.AddColumn("Drop down", HorizontalAlignment.Left, new DropDownEditableTreeTableViewRenderer(false, -1, ""), new DropDownEditableTreeTableViewEditor(-1, ""), true);
				m.AddColumn("Generic cell", HorizontalAlignment.Left, GenericCellTreeTableViewRenderer.Generic, GenericCellTreeTableViewEditor.Prompt, true);
				m.AddColumn("Expression", HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, ExpressionTextBoxTreeTableViewEditor.TextBox, true);
				m.AddColumn("Range 0..100", HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, new SetValueRangeTextBoxTreeTableViewEditor("0;100"), true);
				m.AddColumn("String choice", HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, new StringChoiceTreeTableViewEditor(Choices), true);
				m.AddColumn("Icon combo", HorizontalAlignment.Left, IconLabelTreeTableViewRenderer.NormalString, new IconComboBoxTreeTableViewEditor(IconItems()), true);
				m.AddColumn("File", HorizontalAlignment.Left, LabelTreeTableViewRenderer.PathString, new FileTreeTableViewEditor("All files|*.*", "Pick a file"), true);
				m.AddColumn("Folder", HorizontalAlignment.Left, LabelTreeTableViewRenderer.PathString, new FolderTreeTableViewEditor("Pick a folder", true), true);
				m.AddColumn("Font dialog", HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, FontTreeTableViewEditor.FontEditor, true);
			}

			public DefaultTreeTableModel Inner { get { return UnderlyingModel; } }

			public void AddRoot(DemoNode node) { UnderlyingModel.AddRootNode(node); }

			public void Clear() { UnderlyingModel.ClearRootNodes(); }

			public void Fill(int nRoots, Label status)
			{
				for (int i = 1; i <= nRoots; i++)
				{
					DemoNode root = CreateNode("Group " + i, status);
					AddRoot(root);
					for (int j = 1; j <= 3; j++)
					{
						DemoNode child = CreateNode("Item " + i + "." + j, status);
						root.AddChild(child);
						for (int k = 1; k <= 2; k++)
							child.AddChild(CreateNode("Leaf " + i + "." + j + "." + k, status));
					}
				}
			}

			int _nCreated;

			public DemoNode CreateNode(string name, Label status)
			{
				int n = _nCreated++;
				Color color = Color.FromArgb(255, (n * 70) % 256, (n * 130) % 256, (n * 40) % 256);
				LList<object> bars = new LList<object>();
				bars.Add((n % 10) / 10.0);
				bars.Add(((n + 5) % 10) / 10.0);
				object[] values =
				{
					name,
					n % 2 == 0 ? "Category A" : "Category B",
					color,
					Color.FromArgb(128, color),
					new ColorFont(color, new Font(FontFamily.GenericSansSerif, 9f)),
					new ColorFont(color, new Font(FontFamily.GenericSerif, 9f, FontStyle.Italic)),
					new IconLabelTreeTableViewCellData(s_icon, "icon " + n),
					"first line " + n + "\r\nsecond line",
					n % Choices.Length,
					bars,
					n * 20 % 256,
					n % 2 == 0,
					(SeveralCheckedStates)(n % 9),
					new DemoLinks(n, status),
					new DemoLinks(n + 100, status),
					(short)(n % 3 - 1),
					n % 2 == 0 ? (GenericCellTreeTableViewCellData)new Range32CellTreeTableViewCellData((n * 7).ToString(), 0, 1000, false, null)
						: new FixedChoiceCellTreeTableViewCellData(n % Choices.Length, Choices),
					"a + " + n,
					n * 3 % 100,
					"'" + Choices[n % Choices.Length] + "'",
					s_iconEntries[n % 2],
					"/tmp/file" + n + ".txt",
					"/tmp",
					new Font(FontFamily.GenericMonospace, 8f),
				};
				return new DemoNode(Inner, values);
			}

			static readonly Image s_icon = MakeIcon();

			static Image MakeIcon()
			{
				Bitmap bitmap = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Transparent);
					g.FillEllipse(Brushes.SeaGreen, 2, 2, 12, 12);
				}
				return bitmap;
			}

			static readonly IconLabelTreeTableViewCellData[] s_iconEntries =
			{
				new IconLabelTreeTableViewCellData(s_icon, "entry 0"), new IconLabelTreeTableViewCellData(s_icon, "entry 1"),
			};

			static IEnumerable<IconComboBoxItem> IconItems()
			{
				Icon icon = Icon.FromHandle(((Bitmap)s_icon).GetHicon());
				return new IconComboBoxItem[] { new IconComboBoxItem("entry 0", icon, s_iconEntries[0]), new IconComboBoxItem("entry 1", icon, s_iconEntries[1]) };
			}
		}

		/// <summary>Link tokens: "open" is a link; a click writes to the status line.</summary>
		internal class DemoLinks : ILinkLabelControlContentProvider
		{
			readonly int _n;
			readonly Label _status;

			public DemoLinks(int n, Label status) { _n = n; _status = status; }

			public IEnumerable<AttributedString> GetStringTokens()
			{
				return new AttributedString[] { new Token("#" + _n + " ", false), new Token("open", true) };
			}

			public void LinkLabelClicked(AttributedString attributedString)
			{
				if (_status != null)
					_status.Text = "Link clicked: " + attributedString.Text + " of #" + _n;
			}

			public override string ToString() { return "#" + _n + " open"; }

			class Token : AttributedString
			{
				public Token(string text, bool link) : base(text, link) { }
			}
		}

		#endregion

		#region property grid

		static void CreatePropertyGrid(Control parent)
		{
			DemoWidget widget = new DemoWidget();
			DemoPropertyProvider provider = new DemoPropertyProvider(widget);
			PropertyModel model = new PropertyModel(provider);
			TreeTableView grid = new TreeTableView { Dock = DockStyle.Fill, Name = "propertyGrid" };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
			Label state = new Label { Dock = DockStyle.Bottom, Height = 36, Name = "widgetState" };
			parent.Controls.Add(grid);
			parent.Controls.Add(buttons);
			parent.Controls.Add(state);

			model.ChangedProperties += delegate(object sender, PropertyModelEventArgs e)
			{
				provider.Apply(e);
				state.Text = widget.ToString();
			};
			model.Load();
			grid.Model = model;
			foreach (TreeTableViewNode node in grid.Nodes)
				node.Expand();
			new ColumnWidthAdjuster(grid, 40, 60).SetColumnsWidths();
			state.Text = widget.ToString();

			ComboBox filter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
			filter.Items.Add("(all)");
			filter.Items.AddRange(model.GetCategories());
			filter.SelectedIndex = 0;
			filter.SelectedIndexChanged += delegate
			{
				model.SortByCategory = filter.SelectedIndex == 0 ? "" : (string)filter.SelectedItem;
				Reload(grid, model);
			};
			buttons.Controls.Add(filter);
			AddButton(buttons, "By name", delegate { model.SortByType = false; Reload(grid, model); });
			AddButton(buttons, "By type", delegate { model.SortByType = true; Reload(grid, model); });
			AddButton(buttons, "Asc/Desc", delegate { model.SortAscending = !model.SortAscending; Reload(grid, model); });
			AddButton(buttons, "Provider change", delegate
			{
				provider.ChangeFromOutside();
				state.Text = widget.ToString();
			});
		}

		static void Reload(TreeTableView grid, PropertyModel model)
		{
			model.Load();
			foreach (TreeTableViewNode node in grid.Nodes)
				node.Expand();
		}

		#endregion
	}

	/// <summary>The object the example's property grid edits.</summary>
	class DemoWidget
	{
		public string Title = "Widget";
		public bool Visible = true;
		public ContentAlignment Alignment = ContentAlignment.MiddleLeft;
		public Color BackColor = Color.SteelBlue;
		public Font Font = new Font(FontFamily.GenericSansSerif, 9f);
		public string Formula = "width * 2";
		public int Version = 1;

		public override string ToString()
		{
			return string.Format("Title={0} Visible={1} Alignment={2}\r\nBackColor={3} Font={4} {5}pt Formula={6} Version={7}",
				Title, Visible, Alignment, BackColor.Name, Font.Name, Font.SizeInPoints, Formula, Version);
		}
	}

	/// <summary>The example's provider: one property node per DemoWidget field, in two categories.</summary>
	class DemoPropertyProvider : IPropertyModelProvider
	{
		readonly DemoWidget _widget;
		readonly DefaultPropertyComparer _comparer = new DefaultPropertyComparer();
		readonly DefaultPropertyFilter _filter = new DefaultPropertyFilter();
		PropertyNode _root;
		readonly Dictionary<string, PropertyNode> _nodes = new Dictionary<string, PropertyNode>();

		public DemoPropertyProvider(DemoWidget widget)
		{
			_widget = widget;
			Build();
		}

		public event PropertyModelEventHandler ChangedProperties;
		public IPropertyComparer PropertyComparer { get { return _comparer; } }
		public IPropertyFilter PropertyFilter { get { return _filter; } }
		public IPropertyNode[] PropertyRootNodes { get { return new IPropertyNode[] { _root }; } }

		void Build()
		{
			_root = new PropertyNode(null, null, new PropertyItem { Name = "", Description = "Widget" }, "root");
			PropertyNode appearance = Category("Appearance", 1);
			PropertyNode behavior = Category("Behavior", 2);
			Add(appearance, "BackColor", PropertyType.COLOR, "Appearance", _widget.BackColor, null, 10);
			Add(appearance, "Font", PropertyType.FONT, "Appearance", new ColorFont(Color.Black, _widget.Font), null, 11);
			Add(appearance, "Alignment", PropertyType.ENUM, "Appearance", null, new EnumWrapper(typeof(ContentAlignment), _widget.Alignment), 12);
			Add(behavior, "Title", PropertyType.STRING, "Behavior", _widget.Title, null, 20);
			Add(behavior, "Visible", PropertyType.BOOL, "Behavior", _widget.Visible, null, 21);
			Add(behavior, "Formula", PropertyType.EXPRESSION, "Behavior", _widget.Formula, null, 22);
			PropertyNode version = Add(behavior, "Version", PropertyType.STRING, "Behavior", _widget.Version, null, 23);
			version.PropertyItem.Access = PropertyAccess.READ_ACCESS;
		}

		PropertyNode Category(string name, int sortFlag)
		{
			PropertyItem item = new PropertyItem { Name = name, Category = name, Type = PropertyType.CATEGORY, DataObject = "" };
			PropertyNode node = new PropertyNode(null, _root, item, name, sortFlag);
			_root.AppendChild(node);
			return node;
		}

		PropertyNode Add(PropertyNode category, string name, PropertyType type, string categoryName, object value, IPropertyObjectWrapper wrapper, int sortFlag)
		{
			PropertyItem item = new PropertyItem { Name = name, Category = categoryName, Type = type, DataObject = value, ObjectWrapper = wrapper };
			PropertyNode node = new PropertyNode(null, category, item, name, sortFlag);
			category.AppendChild(node);
			_nodes[name] = node;
			return node;
		}

		/// <summary>Writes the grid's changed values back to the widget.</summary>
		public void Apply(PropertyModelEventArgs e)
		{
			for (int i = 0; i < e.PropertyNodes.Length; i++)
			{
				IPropertyNode node = e.PropertyNodes[i];
				object value = i < e.Values.Count ? e.Values[i] : null;
				if (node.PropertyItem.ObjectWrapper == null && value != null)
					node.PropertyItem.DataObject = value;
				switch (node.PropertyItem.Name)
				{
					case "Title": _widget.Title = Convert.ToString(value); break;
					case "Visible": _widget.Visible = (bool)value; break;
					case "Formula": _widget.Formula = Convert.ToString(value); break;
					case "BackColor": if (value is Color) _widget.BackColor = (Color)value; break;
					case "Font": if (value is ColorFont && ((ColorFont)value).Font != null) _widget.Font = ((ColorFont)value).Font; break;
					case "Alignment": _widget.Alignment = (ContentAlignment)((EnumWrapper)node.PropertyItem.ObjectWrapper).Value; break;
				}
			}
		}

		/// <summary>Changes the widget behind the grid's back and tells the grid through ChangedProperties.</summary>
		public void ChangeFromOutside()
		{
			_widget.Version++;
			_widget.Title = "Widget v" + _widget.Version;
			PropertyNode title = _nodes["Title"];
			PropertyNode version = _nodes["Version"];
			if (ChangedProperties != null)
				ChangedProperties(this, new PropertyModelEventArgs(new IPropertyNode[] { title, version }, new ArrayList { _widget.Title, _widget.Version }));
		}

		/// <summary>An enum shown as the index into its names.</summary>
		class EnumWrapper : IPropertyObjectWrapper
		{
			readonly Array _values;
			readonly ArrayList _names;
			int _index;

			public EnumWrapper(Type type, object value)
			{
				_values = Enum.GetValues(type);
				_names = new ArrayList(Enum.GetNames(type));
				_index = Array.IndexOf(_values, value);
			}

			public object StandardObject
			{
				get { return _index; }
				set { _index = (int)value; }
			}

			public ArrayList ArrayListObject { get { return _names; } }

			public object Value { get { return _values.GetValue(_index); } }
		}
	}

	/// <summary>
	/// The example's model node: values by column, children in a list; changes go to the model's
	/// events. Text for a cell of another type is converted; a value of another type is not taken.
	/// </summary>
	class DemoNode : ITreeTableNode3, IExpansionPreservableTreeTableNode
	{
		readonly ITreeTableModel _model;
		readonly object[] _values;
		readonly List<ITreeTableNode> _children = new List<ITreeTableNode>();
		DemoNode _parent;

		public DemoNode(ITreeTableModel model, object[] values)
		{
			_model = model;
			_values = values;
		}

		public bool HasChildren { get { return _children.Count > 0; } }
		public int ChildCount { get { return _children.Count; } }
		public ITreeTableNode GetChild(int nIndex) { return _children[nIndex]; }
		public ITreeTableNode Parent { get { return _parent; } }
		public int GetIndex(ITreeTableNode node) { return _children.IndexOf(node); }
		public bool IsEditable(int nColumnIndex) { return true; }
		public object GetValue(int nColumnIndex) { return _values[nColumnIndex]; }

		public void SetValue(int nColumnIndex, object value)
		{
			object old = _values[nColumnIndex];
			if (value is string && old != null && !(old is string))
				value = System.ComponentModel.TypeDescriptor.GetConverter(old.GetType()).ConvertFromString((string)value);
			if (value == null || (old != null && !old.GetType().IsInstanceOfType(value) && !value.GetType().IsInstanceOfType(old)))
				return;
			_values[nColumnIndex] = value;
			_model.RaiseChanged(new TreeTableModelEventArgs(_parent, _parent != null ? _parent.GetIndex(this) : -1, this));
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
			ITreeTableNode node = _children[nIndex1];
			_children[nIndex1] = _children[nIndex2];
			_children[nIndex2] = node;
		}

		public string GetToolTipText(int nColumnIndex) { return nColumnIndex == 0 ? "Row " + _values[0] : null; }

		public void SetChild(int nIndex, ITreeTableNode child) { _children[nIndex] = child; }

		public string NodeLabel { get { return Convert.ToString(_values[0]); } }
		public bool Ready { get { return true; } }

		public void AddChild(DemoNode child)
		{
			child._parent = this;
			_children.Add(child);
			_model.RaiseInserted(new TreeTableModelEventArgs(this, _children.Count - 1, child));
		}

		public void RemoveFromParent()
		{
			if (_parent == null)
			{
				((DefaultTreeTableModel)_model).RemoveRootNode(this);
				return;
			}
			int nIndex = _parent._children.IndexOf(this);
			_parent._children.RemoveAt(nIndex);
			_model.RaiseRemoved(new TreeTableModelEventArgs(_parent, nIndex, this));
			_parent = null;
		}
	}
}
