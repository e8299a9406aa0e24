using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Class TreeTableViewEditor implements the interface ITreeTableViewEditor provinding an editor for a fixed choice of a list of values to choose from . 
	/// The class can be parametrized in the constructor.
	/// </summary>
	public class FixedChoiceTreeTableViewEditor : ITreeTableViewEditor
	{
		#region construction

		/// <summary>
		///  Constructor class TreeTableViewEditor: 
		///  Creates an instance from a collection of candidates to choose from. 
		///  The candidates are converted and shown as list.
		/// </summary>
		/// <param name="items">List of candidates to be shown as a list.</param>
		public FixedChoiceTreeTableViewEditor(ICollection items)
		{
			_items.Capacity = items.Count;
			foreach (object obj in items)
				_items.Add(obj);
		}
		#endregion

		#region implement ITreeTableViewEditor

		/// <summary>
		/// BeginEdit gets called to start an edit in the choice column of the tree table view.
		/// </summary>
		/// <param name="node">Node of the tree table view that shall be edited.</param>
		/// <param name="nColumnIndex">Column index of the tree table view that shall be edited.</param>
		/// <param name="cImmediate">If there is a char that may be inserted directly into the edit or 0.</param>
		/// <param name="bEditComplete">Set by this function to true if the edit shall not be displayed, or false otherwiese.</param>
		/// <returns>New combo box if one is shown or null otherwiese in case of immedediate edit.</returns>
		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			TreeTableView view = node.View;
			if (view == null)
				throw new ArgumentException("The node is not associated with a view.");

			object value = node.CellValues[nColumnIndex];
			ComboBox combo = new ComboBox();
			combo.BackColor = view.BackColor;
			combo.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Font = view.Font;
			combo.ForeColor = view.ForeColor;
			combo.IntegralHeight = true;
			combo.Sorted = false;

			foreach (object obj in _items)
			{
				string stString = ConvertToString(obj);
				combo.Items.Add(stString);
			}
			combo.SelectedIndex = (int)value;
			return combo;
		}

		/// <summary>
		/// AcceptEdit is called to accept an edit.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="control">Editor control.</param>
		/// <returns>Value to be set.</returns>
		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return ((ComboBox)control).SelectedIndex;
		}

		/// <summary>
		/// OneClickEdit is called to determine if a one click edit is to be started.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="nColumnIndex">Column index for editor.</param>
		/// <returns>If editing started with one click.</returns>
		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
		#endregion
		#region implementation

		/// <summary>
		/// Convert a value to a string, called to show one value of the candidate list.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>The converted string.</returns>
		protected virtual string ConvertToString(object value)
		{
			if (value != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(value);
				if (null != converter && converter.CanConvertTo(typeof(string)))
					return converter.ConvertToString(value);
			}
			return null;
		}
		#endregion 

		#region fields
		private readonly LList<object> _items = new LList<object>();
		#endregion
	}

	#region NodeIndexCellData

	public class NodeIndexCellData
	{
		public NodeIndexCellData(TreeTableViewNode node, int nModelColumnIndex)
		{
			_node = node;
			_nModelColumnIndex = nModelColumnIndex;
		}

		public TreeTableViewNode Node { get { return _node; } }
		public int ColumnIndex { get { return _nModelColumnIndex; } }

		private readonly TreeTableViewNode _node; // node for which the editor is attached to
		private readonly int _nModelColumnIndex;
	}

	#endregion

	#region ColorFont
	public class ColorFont
	{
		public ColorFont(Color color, Font font)
		{
			_color = color;
			_font = font;
		}

		#region properties

		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		#endregion
		private Color _color;
		private Font _font;


	}
	#endregion


	/// <summary>
	/// ColorTreeTableViewEditor is a editor that shows a text box and a combo box for colors to select from. 
	/// The class can be parametrized in the constructor.
	/// </summary>
	public class ColorTreeTableViewEditor : ITreeTableViewEditor
	{
		#region construction

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with no additional colors, editing is started
		/// with F2.
		/// </summary>
		public ColorTreeTableViewEditor()
		{		
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors,
		/// editing is started with F2. To allow additional colors means that every color can be selected
		/// from the system means with the system color dialog, additional to the implemented list 
		/// of named colors. So its possible to select every color with the editor.
		/// </summary>
		/// <param name="bAllowAdditionalColors">bAllowAdditionalColors to indicate if additional colors are allowed to choose with the system dialog.</param>
		public ColorTreeTableViewEditor(bool bAllowAdditionalColors)
		{
			_bAllowAdditionalColors = bAllowAdditionalColors;
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors and the indicator
		/// to allow also an empty color to choose from. Editing is started with F2.
		/// </summary>
		/// <param name="bAllowAdditionalColors">bAllowAdditionalColors to indicate if additional colors are allowed to choose with the system dialog.</param>
		/// <param name="bAllowEmptyColor">Indicator to allow the empty color.</param>
		public ColorTreeTableViewEditor(bool bAllowAdditionalColors, bool bAllowEmptyColor)
		{
			_bAllowAdditionalColors = bAllowAdditionalColors;
			_bAllowEmptyColor = bAllowEmptyColor;
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor to any color to be chosen, with a array with names like "Desktop",
		/// the HTML style name and the index in the array corresponds to the windows color number.
		/// An array of color entries where an entry consists of the color and its internal name, for example:
		/// new object[][] { new object[] { Color.Red, "Red", "red" }, ... }.
		/// The array can also contain null entries which means that a "empty" value entry will be chosen when this node is selected.
		/// </summary>
		/// <param name="namedColors">The array with the colors and its representation.</param>
		/// <param name="bAllowAdditionalColors">Indicator to allow additional colors.</param>
		public ColorTreeTableViewEditor(object[][] namedColors, bool bAllowAdditionalColors)
		{
			_namedColors = namedColors;
			_bAllowAdditionalColors = bAllowAdditionalColors;
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors, the indicator
		/// to allow also an empty color to choose from. Also a indicator to call the color dialog immediately 
		/// and not as softvalue container.
		/// </summary>
		/// <param name="bAllowAdditionalColors">Indicator to allow additional colors.</param>
		/// <param name="bAllowEmptyColor">Indicator to allow the empty color.</param>
		/// <param name="bUseColorDialogImmediately">Indicator true to use the color dialog immediately.</param>
		public ColorTreeTableViewEditor(bool bAllowAdditionalColors, bool bAllowEmptyColor, bool bUseColorDialogImmediately)
		{
			_bAllowAdditionalColors = bAllowAdditionalColors;
			_bAllowEmptyColor = bAllowEmptyColor;
			_bUseColorDialogImmediately = bUseColorDialogImmediately;
		}

		#endregion

		#region properties

		/// <summary>
		/// Get or sets the array with the colors the user can choose from, with a array with names like "Desktop",
		/// the HTML style name and the index in the array corresponds to the windows color number.
		/// If set this color array is used to select a color, so the dialog that appears, when
		/// no array is set or after the combo box item "more colors" is changed, is not shown.
		/// </summary>
		public Color[] Colors
		{
			get { return _colors; }
			set
			{
				_colors = value;
				_bUseColorDialogImmediately = false;
			}
		}


		/// <summary>
		/// Get or sets the custom colors of the color dialog.
		/// </summary>
		public int[] CustomColors
		{
			get { return s_CustomColors; }
			set { s_CustomColors = value; }
		}

		internal object[][] NamedColors
		{
			get { return _namedColors; }
		}

		#endregion

		#region internal properties

		internal bool UseColorDialogImmediately
		{
			get { return _bUseColorDialogImmediately; }
		}

		internal bool AllowEmptyColor
		{
			get { return _bAllowEmptyColor; }
		}

		internal bool AllowAdditionalColors
		{
			get { return _bAllowAdditionalColors; }
		}

		#endregion

		#region implement ITreeTableViewEditor

		/// <summary>
		/// BeginEdit gets called to start a edit for the matching node and column of the tree table view.
		/// </summary>
		/// <param name="node">Node of the tree table view that shall be edited.</param>
		/// <param name="nColumnIndex">Column index of the tree table view that shall be edited.</param>
		/// <param name="cImmediate">If there is a char that may be inserted directly into the edit or 0.</param>
		/// <param name="bEditComplete">Set by this function to true if the edit shall not be displayed, or false otherwiese.</param>
		/// <returns>New control if one is shown.</returns>
		public virtual Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			// The tree view calls BeginEdit to start editing the value for the corresponding tree node.
			// Return control for editing or null if editor wants to edit as a whole.

			if (node == null)
				throw new ArgumentNullException("node");
			TreeTableView view = node.View;
			if (view == null)
				throw new ArgumentException("The node is not associated with a view.");
			NodeIndexCellData data = new NodeIndexCellData(node, nColumnIndex);

			if (_bUseColorDialogImmediately)
			{
				ShowColorDialog(view, data);
				return null;
			}

			HorizontalAlignment alignment = view.Columns2[nColumnIndex].TextAlign;

			Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			Panel panel = new Panel();
			ColorPicker colorPicker = null;
			if (_namedColors != null)
				colorPicker = new ColorPicker(_namedColors, _bAllowAdditionalColors);
			else if (_colors != null)
				colorPicker = new ColorPicker(_colors);
			else if (_bAllowEmptyColor == true)
				colorPicker = new ColorPicker(true, _bAllowEmptyColor);
			else
				colorPicker = new ColorPicker();

			int internalHeight = (int)(view.Font.SizeInPoints * 3);
			bounds.Height = bounds.Height + 2;
			panel.Bounds = bounds;

			Button button = null;
			if (_colors == null && _bAllowAdditionalColors)
			{
				button = new Button();
				string dots = "...";
				button.FlatStyle = FlatStyle.System;
				button.Text = dots;
				button.Size = new Size(internalHeight, bounds.Height);
				button.Location = new Point(bounds.Width - internalHeight, 0);
				button.Font = view.Font;
				button.Tag = data;
				button.Click += new EventHandler(OnButtonClick);
				bounds.Width -= internalHeight;
			}

			bounds.Location = Point.Empty;
			colorPicker.Bounds = bounds;
			
			object value = node.CellValues[nColumnIndex];
			if (value is Color)
			{
				Color cNew;
				Color colorTemp = (Color)value; 
				cNew = Color.FromArgb(colorTemp.R, colorTemp.G, colorTemp.B);

				colorPicker.Color = cNew;
			}
			else if (NamedColorHelper.IsNamedColor(value))
			{
				colorPicker.SelectedNamedColor = (object[])value;
			}
			colorPicker.Tag = value != null ? value.GetType() : null;
			panel.Controls.Add(colorPicker);
			if (_colors == null && _bAllowAdditionalColors)
				panel.Controls.Add(button);
			return panel;
		}


		// event when the "..." button for more colors is pressed
		internal void OnButtonClick(Object sender, EventArgs e)
		{
			Button button = sender as Button;
			NodeIndexCellData data = button.Tag as NodeIndexCellData;
			if (data != null)
			{
				System.Windows.Forms.ColorDialog dialog = new ColorDialog();
				if (s_CustomColors != null)
					dialog.CustomColors = s_CustomColors;

				TreeTableView view = data.Node.View;
				if (view == null)
					throw new ArgumentException("The node is not associated with a view.");
				ITreeTableNode model = view.GetModelNode(data.Node);
				if (model == null)
					throw new ArgumentException("The node is not associated to a model node.");
				if (data.Node.CellValues[data.ColumnIndex] is Color)
					dialog.Color = (System.Drawing.Color)data.Node.CellValues[data.ColumnIndex];
				else if (NamedColorHelper.IsNamedColor(data.Node.CellValues[data.ColumnIndex]))
				{
					dialog.Color = NamedColorHelper.GetColor((object[])data.Node.CellValues[data.ColumnIndex]);
				}

				data.Node.EndEdit(data.ColumnIndex, true);
				DialogResult result = dialog.ShowDialog(view);
				s_CustomColors = dialog.CustomColors;
				if (model is IPropertyNode5)
					((IPropertyNode5)model).OnDialogClosed();
				if (result == DialogResult.OK)
					model.SetValue(data.ColumnIndex, dialog.Color);
			}
		}


		/// <summary>
		/// AcceptEdit is called to accept an edit.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="control">Editor control.</param>
		/// <returns>Value to be set.</returns>
		public virtual object AcceptEdit(TreeTableViewNode node, Control control)
		{
			if (_bUseColorDialogImmediately)
				return null;

			ColorPicker colorPicker = control.Controls[0] as ColorPicker;
			if (colorPicker != null)
			{
				if (_namedColors != null)
				{
					object[] selectedColor = colorPicker.SelectedNamedColor;
					if (selectedColor  != null)
						return selectedColor;
				}
				return colorPicker.Color;
			}

			return null;
		}

		/// <summary>
		/// OneClickEdit is called to determine if a one click edit is to be started.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="nColumnIndex">Column index for editor.</param>
		/// <returns>If editing started with one click.</returns>
		public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return _bUseColorDialogImmediately;
		}
		#endregion

		#region static properties

		/// <summary>
		/// Gets the color editor.
		/// </summary>
		public static ITreeTableViewEditor ColorEditor
		{
			get { return s_colorEditor; }
		}
		#endregion

		#region static implementation

		private static ColorTreeTableViewEditor s_colorEditor = new ColorTreeTableViewEditor();

		private static void ShowColorDialog(TreeTableView view, NodeIndexCellData data)
		{
			System.Windows.Forms.ColorDialog dialog = new ColorDialog();
			if (s_CustomColors != null)
				dialog.CustomColors = s_CustomColors;
			ITreeTableNode model = view.GetModelNode(data.Node);
			if (model == null)
				throw new ArgumentException("The node is not associated to a model node.");
			if (data.Node.CellValues[data.ColumnIndex] is Color)
				dialog.Color = (Color)data.Node.CellValues[data.ColumnIndex];
			else if (NamedColorHelper.IsNamedColor(data.Node.CellValues[data.ColumnIndex]))
			{
				dialog.Color = NamedColorHelper.GetColor((object[])data.Node.CellValues[data.ColumnIndex]);
			}

			data.Node.EndEdit(data.ColumnIndex, true);
			DialogResult result = dialog.ShowDialog(view);
			s_CustomColors = dialog.CustomColors;
			if (model is IPropertyNode5)
				((IPropertyNode5)model).OnDialogClosed();
			if (result == DialogResult.OK)
				model.SetValue(data.ColumnIndex, dialog.Color);
		}
		#endregion 

		#region fields
		private Color[] _colors;
		private static int[]	 s_CustomColors;
		private readonly object[][] _namedColors;
		private readonly bool _bAllowEmptyColor = false;				// indicator to show or to hide the empty color
		private readonly bool _bAllowAdditionalColors = true;		// indicator to enable or disable the button for system colors
		private bool _bUseColorDialogImmediately = false;
		#endregion
	}

	#region ColorAndAlphaTreeTableViewEditor
	/// <summary>
	/// ColorTreeTableViewEditor is a editor that shows a text box and a combo box for colors to select from. 
	/// The class can be parametrized in the constructor.
	/// </summary>
	public class ColorAndAlphaTreeTableViewEditor : ColorTreeTableViewEditor
	{
		#region construction

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with no additional colors, editing is started
		/// with F2.
		/// </summary>
		public ColorAndAlphaTreeTableViewEditor() : base()
		{
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors,
		/// editing is started with F2. To allow additional colors means that every color can be selected
		/// from the system means with the system color dialog, additional to the implemented list 
		/// of named colors. So its possible to select every color with the editor.
		/// </summary>
		/// <param name="bAllowAdditionalColors">bAllowAdditionalColors to indicate if additional colors are allowed to choose with the system dialog.</param>
		public ColorAndAlphaTreeTableViewEditor(bool bAllowAdditionalColors) : base(bAllowAdditionalColors)
		{
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors and the indicator
		/// to allow also an empty color to choose from. Editing is started with F2.
		/// </summary>
		/// <param name="bAllowAdditionalColors">bAllowAdditionalColors to indicate if additional colors are allowed to choose with the system dialog.</param>
		/// <param name="bAllowEmptyColor">Indicator to allow the empty color.</param>
		public ColorAndAlphaTreeTableViewEditor(bool bAllowAdditionalColors, bool bAllowEmptyColor) : base (bAllowAdditionalColors, bAllowEmptyColor)
		{
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor to any color to be chosen, with a array with names like "Desktop",
		/// the HTML style name and the index in the array corresponds to the windows color number.
		/// An array of color entries where an entry consists of the color and its internal name, for example:
		/// new object[][] { new object[] { Color.Red, "Red", "red" }, ... }.
		/// The array can also contain null entries which means that a "empty" value entry will be chosen when this node is selected.
		/// </summary>
		/// <param name="namedColors">The array with the colors and its representation.</param>
		/// <param name="bAllowAdditionalColors">Indicator to allow additional colors.</param>
		public ColorAndAlphaTreeTableViewEditor(object[][] namedColors, bool bAllowAdditionalColors)
			: base(namedColors, bAllowAdditionalColors)
		{
		}

		/// <summary>
		/// Constructor class ColorTreeTableViewEditor with indicator to allow additional colors, the indicator
		/// to allow also an empty color to choose from. Also a indicator to call the color dialog immediately 
		/// and not as softvalue container.
		/// </summary>
		/// <param name="bAllowAdditionalColors">Indicator to allow additional colors.</param>
		/// <param name="bAllowEmptyColor">Indicator to allow the empty color.</param>
		/// <param name="bUseColorDialogImmediately">Indicator true to use the color dialog immediately.</param>
		public ColorAndAlphaTreeTableViewEditor(bool bAllowAdditionalColors, bool bAllowEmptyColor, bool bUseColorDialogImmediately)
			: base(bAllowAdditionalColors, bAllowEmptyColor, bUseColorDialogImmediately)
		{
		}

		#endregion

		#region implement ITreeTableViewEditor
		/// <summary>
		/// BeginEdit gets called to start a edit for the matching node and column of the tree table view.
		/// </summary>
		/// <param name="node">Node of the tree table view that shall be edited.</param>
		/// <param name="nColumnIndex">Column index of the tree table view that shall be edited.</param>
		/// <param name="cImmediate">If there is a char that may be inserted directly into the edit or 0.</param>
		/// <param name="bEditComplete">Set by this function to true if the edit shall not be displayed, or false otherwiese.</param>
		/// <returns>New control if one is shown.</returns>
		public override Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			// The tree view calls BeginEdit to start editing the value for the corresponding tree node.
			// Return control for editing or null if editor wants to edit as a whole.

			if (node == null)
				throw new ArgumentNullException("node");
			TreeTableView view = node.View;
			if (view == null)
				throw new ArgumentException("The node is not associated with a view.");
			NodeIndexCellData data = new NodeIndexCellData(node, nColumnIndex);

			if (base.UseColorDialogImmediately)
			{
				ShowColorDialog(view, data);
				return null;
			}

			HorizontalAlignment alignment = view.Columns2[nColumnIndex].TextAlign;

			Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			Rectangle RectBigSave = bounds;
			Panel panel = new Panel();
			ColorPicker colorPicker = null;
			if (NamedColors != null)
				colorPicker = new ColorPicker(NamedColors, AllowAdditionalColors);
			else if (Colors != null)
				colorPicker = new ColorPicker(Colors);
			else if (AllowEmptyColor == true)
				colorPicker = new ColorPicker(true, AllowEmptyColor);
			else
				colorPicker = new ColorPicker();

			int internalHeight = (int)(view.Font.SizeInPoints * 3);
			int nDistanceToButton = bounds.Width / 2;

			bounds.Height = bounds.Height + 2;
			panel.Bounds = bounds;

			Button button = null;
			if (Colors == null)
			{
				button = new Button();
				string dots = "...";
				button.FlatStyle = FlatStyle.System;
				button.Text = dots;
				button.Size = new Size(internalHeight, bounds.Height);
				button.Location = new Point(bounds.Width - internalHeight - nDistanceToButton, 0);
				button.Font = view.Font;
				button.Tag = data;
				button.Click += new EventHandler(OnButtonClick);
				bounds.Width -= (internalHeight + nDistanceToButton);
			}

			bounds.Location = Point.Empty;
			colorPicker.Bounds = bounds;

			object value = node.CellValues[nColumnIndex];
			Color alphaTemp = new Color();
			if (value is Color)
			{
				Color cNew;
				Color colorTemp = (Color)value;
				alphaTemp = colorTemp;
				cNew = Color.FromArgb(colorTemp.R, colorTemp.G, colorTemp.B); 

				colorPicker.Color = cNew;
			}
			else if (NamedColorHelper.IsNamedColor(value))	
			{
				colorPicker.SelectedNamedColor = (object[])value;
				alphaTemp = colorPicker.Color;
			}

			ColorAlphaControl colorAlpha = new ColorAlphaControl();
			RectBigSave = new Rectangle(new Point(RectBigSave.Width - nDistanceToButton, 0),
		    																	new Size(nDistanceToButton, bounds.Height));
			colorAlpha.Initialize(RectBigSave, Convert.ToInt32(alphaTemp.A), colorPicker.Color);


			colorPicker.Tag = value != null ? value.GetType() : null;


			panel.Controls.Add(colorPicker);
			panel.Controls.Add(colorAlpha);

			if (Colors == null && AllowAdditionalColors)
				panel.Controls.Add(button);
			return panel;
		}

		/// <summary>
		/// AcceptEdit is called to accept an edit.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="control">Editor control.</param>
		/// <returns>Value to be set.</returns>
		public override object AcceptEdit(TreeTableViewNode node, Control control)
		{
			if (UseColorDialogImmediately)
				return null;

			int nAlpha = 255;
			if (control.Controls.Count > 1)
			{
				ColorAlphaControl colorAlphaControl = control.Controls[1] as ColorAlphaControl;
				if (colorAlphaControl != null)
					nAlpha = colorAlphaControl.Value;
			}


			ColorPicker colorPicker = control.Controls[0] as ColorPicker;
			if (colorPicker != null)
			{
				if (NamedColors != null)
				{
					object[] selectedColor = colorPicker.SelectedNamedColor;
					if (selectedColor != null)
					{
						return NamedColorHelper.CreateNamedColor(Color.FromArgb(nAlpha, colorPicker.Color), 
						                                         (string)selectedColor[1], 
						                                         (string)selectedColor[2]);
					}
				}
				else
					return Color.FromArgb(nAlpha, colorPicker.Color);

				return Color.FromArgb(nAlpha, colorPicker.Color);
			
			}
			return null;
		}

		/// <summary>
		/// OneClickEdit is called to determine if a one click edit is to be started.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="nColumnIndex">Column index for editor.</param>
		/// <returns>If editing started with one click.</returns>
		public override bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return UseColorDialogImmediately;
		}
		#endregion

		#region static properties

		/// <summary>
		/// Gets the color editor.
		/// </summary>
		public static new ITreeTableViewEditor ColorEditor
		{
			get { return s_colorEditor; }
		}
		#endregion

		#region static implementation

		private static ColorAndAlphaTreeTableViewEditor s_colorEditor = new ColorAndAlphaTreeTableViewEditor();

		private void ShowColorDialog(TreeTableView view, NodeIndexCellData data)
		{
			System.Windows.Forms.ColorDialog dialog = new ColorDialog();
			if (CustomColors != null)
				dialog.CustomColors = CustomColors;
			ITreeTableNode model = view.GetModelNode(data.Node);
			if (model == null)
				throw new ArgumentException("The node is not associated to a model node.");
			if (data.Node.CellValues[data.ColumnIndex] is Color)
				dialog.Color = (Color)data.Node.CellValues[data.ColumnIndex];
			else if (NamedColorHelper.IsNamedColor(data.Node.CellValues[data.ColumnIndex]))
			{
				dialog.Color = NamedColorHelper.GetColor((object[])data.Node.CellValues[data.ColumnIndex]);
			}

			data.Node.EndEdit(data.ColumnIndex, true);
			DialogResult result = dialog.ShowDialog(view);
			CustomColors = dialog.CustomColors;
			if (model is IPropertyNode5)
				((IPropertyNode5)model).OnDialogClosed();
			if (result == DialogResult.OK)
				model.SetValue(data.ColumnIndex, dialog.Color);
		}
		#endregion
	}
	#endregion


	/// <summary>
	/// Class FileTreeTableViewEditor implements the interface ITreeTableViewEditor providing an editor for files. The
	/// editor shows one edit box and a button to open the file open dialog. This editor can only be
	/// created when a filter and a title are set in the constructor.
	/// </summary>
	public class FileTreeTableViewEditor : ITreeTableViewEditor
	{
		#region construction

		/// <summary>
		/// Constructor class FileTreeTableViewEditor: 
		/// Create an instance with a filter and a title.
		/// </summary>
		/// <param name="filter">Filter.</param>
		/// <param name="title">Title.</param>
		public FileTreeTableViewEditor(string filter, string title)
		{
			_filter = filter;
			_title = title;
		}

		/// <summary>
		/// Constructor class FileTreeTableViewEditor
		/// </summary>
		/// <param name="stFilter">Filter for opening a file</param>
		/// <param name="stTitle">Title of the open dialog</param>
		/// <param name="gdState">GUID of the file dialog box to store the FileName for this instance</param>
		public FileTreeTableViewEditor(string stFilter, string stTitle, Guid gdState) : this(stFilter, stTitle)
		{
			_gdStateGuid = gdState;
		}
		#endregion

		#region implement ITreeTableViewEditor

		/// <summary>
		/// BeginEdit gets called to start a edit for the matching node and column of the tree table view.
		/// </summary>
		/// <param name="node">Node of the tree table view that shall be edited.</param>
		/// <param name="nColumnIndex">Column index of the tree table view that shall be edited.</param>
		/// <param name="cImmediate">If there is a char that may be inserted directly into the edit or 0.</param>
		/// <param name="bEditComplete">Set by this function to true if the edit shall not be displayed, or false otherwiese.</param>
		/// <returns>New control if one is shown.</returns>
		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			// The tree view calls BeginEdit to start editing the value for the corresponding tree node.
			// Return control for editing or null if editor wants to edit as a whole.

			if (node == null)
				throw new ArgumentNullException("node");
			TreeTableView view = node.View;
			if (view == null)
				throw new ArgumentException("The node is not associated with a view.");
			NodeIndexCellData data = new NodeIndexCellData(node, nColumnIndex);
			// save the original value
			object value = node.CellValues[nColumnIndex];
			HorizontalAlignment alignment = view.Columns2[nColumnIndex].TextAlign;

			Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			Panel panel = new Panel();
			TextBox textBox = new TextBox();
			Button button = new Button();

			panel.Bounds = bounds;
			string dots = "...";

			int internalHeight = (int)(view.Font.SizeInPoints * 3);
			button.FlatStyle = FlatStyle.System;
			button.Text = dots;
			button.Size = new Size(internalHeight, bounds.Height);
			button.Location = new Point(bounds.Width - internalHeight, 0);
			button.Font = view.Font;
			button.Tag = data;
			button.Click += new EventHandler(OnFileButtonClick);
			bounds.Width -= internalHeight;

			textBox.AutoSize = false;
			textBox.BackColor = view.BackColor;
			textBox.BorderStyle = BorderStyle.FixedSingle;
			textBox.Size = new Size(bounds.Width, bounds.Height);
			textBox.Location = Point.Empty;
			textBox.Font = view.Font;
			textBox.ForeColor = view.ForeColor;
			textBox.Text = value.ToString();
			textBox.TextAlign = alignment;
			textBox.Tag = value;
			if (cImmediate == 0)
				textBox.SelectAll();
			else
				textBox.Select(1, 0);

			panel.Controls.Add(textBox);
			panel.Controls.Add(button);
			return panel;
		}

		private void OnFileButtonClick(Object sender, EventArgs e)
		{
			Button button = sender as Button;
			NodeIndexCellData data = button.Tag as NodeIndexCellData;
			if (data != null)
			{
				System.Windows.Forms.OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = _filter;
				dialog.Title = _title;

				TreeTableView view = data.Node.View;
				if (view == null)
					throw new ArgumentException("The node is not associated with a view.");
				ITreeTableNode model = view.GetModelNode(data.Node);
				if (model == null)
					throw new ArgumentException("The node is not associated to a model node.");
				dialog.FileName = data.Node.CellValues[data.ColumnIndex].ToString();

				data.Node.EndEdit(data.ColumnIndex, true);
				if (_gdStateGuid != Guid.Empty)
					FileDialogHelper.RestoreState(dialog, _gdStateGuid);
				if (dialog.ShowDialog(view) == DialogResult.OK)
				{
					if (_gdStateGuid != Guid.Empty)
						FileDialogHelper.StoreState(dialog, _gdStateGuid);
					model.SetValue(data.ColumnIndex, dialog.FileName);
				}
			}
		}

		/// <summary>
		/// AcceptEdit is called to accept an edit.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="control">Editor control.</param>
		/// <returns>Value to be set.</returns>
		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return control.Controls[0].Text;
		}


		/// <summary>
		/// OneClickEdit is called to determine if a one click edit is to be started.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="nColumnIndex">Column index for editor.</param>
		/// <returns>If editing started with one click.</returns>
		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
		#endregion

		#region fields
		private readonly string _filter;
		private readonly string _title;
		private Guid _gdStateGuid = Guid.Empty;
		#endregion
	}

	#region FolderTreeTableViewEditor

	public class FolderTreeTableViewEditor : ITreeTableViewEditor
	{
		#region construction

		/// <summary>
		/// Constructor class FolderTreeTableViewEditor:
		/// Creates an instance with the description of the folder browser.
		/// </summary>
		/// <param name="stDescription">The title of the FolderBrowser.</param>
		/// <param name="bAllowNewFolder">It is possible to decide if the new button is visible or not.</param>
		public FolderTreeTableViewEditor(string stDescription, bool bAllowNewFolder)
		{
			if (stDescription == null)
				throw new ArgumentNullException("stDescription");

			_stDescription = stDescription;
			_bAllowNewFolder = bAllowNewFolder;
		}
		#endregion

		#region implement ITreeTableViewEditor
		/// <summary>
		/// BeginEdit gets called to start a edit for the matching node and column of the tree table view.
		/// </summary>
		/// <param name="node">Node of the tree table view that shall be edited.</param>
		/// <param name="nColumnIndex">Column index of the tree table view that shall be edited.</param>
		/// <param name="cImmediate">If there is a char that may be inserted directly into the edit or 0.</param>
		/// <param name="bEditComplete">Set by this function to true if the edit shall not be displayed, or false otherwiese.</param>
		/// <returns>New control if one is shown.</returns>
		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			// The tree view calls BeginEdit to start editing the value for the corresponding tree node.
			// Return control for editing or null if editor wants to edit as a whole.

			if (node == null)
				throw new ArgumentNullException("node");
			TreeTableView view = node.View;
			if (view == null)
				throw new ArgumentException("The node is not associated with a view.");

			Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			Panel panel = new Panel();
			Button button = new Button();

			panel.Bounds = bounds;

			button.FlatStyle = FlatStyle.System;
			button.Text = "...";
			button.Size = new Size((int)view.Font.SizeInPoints * 3, bounds.Height);
			button.Location = new Point(bounds.Width - button.Width, 0);
			button.Font = view.Font;
			button.Tag = new NodeIndexCellData(node, nColumnIndex);
			button.Click += new EventHandler(OnButtonClick);
			TextBox textBox = new TextBox();

			textBox.AutoSize = false;
			textBox.BackColor = view.BackColor;
			textBox.BorderStyle = BorderStyle.FixedSingle;
			textBox.Size = new Size(bounds.Width - button.Width, bounds.Height);
			textBox.Location = Point.Empty;
			textBox.Font = view.Font;
			textBox.ForeColor = view.ForeColor;
			textBox.Text = node.CellValues[nColumnIndex].ToString();
			textBox.TextAlign = view.Columns2[nColumnIndex].TextAlign;
			textBox.Tag = node.CellValues[nColumnIndex];
			if (cImmediate == 0)
				textBox.SelectAll();
			else
				textBox.Select(1, 0);
			panel.Controls.Add(textBox);
			panel.Controls.Add(button);
			return panel;
		}


		/// <summary>
		/// AcceptEdit is called to accept an edit.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="control">Editor control.</param>
		/// <returns>Value to be set.</returns>
		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return control.Controls[0].Text;
		}
		
		/// <summary>
		/// OneClickEdit is called to determine if a one click edit is to be started.
		/// </summary>
		/// <param name="node">Tree table view node.</param>
		/// <param name="nColumnIndex">Column index for editor.</param>
		/// <returns>If editing started with one click.</returns>
		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
		#endregion

		#region implementation

		private void OnButtonClick(Object sender, EventArgs e)
		{
			Button button = (Button)sender;
			NodeIndexCellData data = button.Tag as NodeIndexCellData;
			if (data != null)
			{
				TreeTableView view = data.Node.View;
				if (view == null)
					throw new ArgumentException("The node is not associated with a view.");
				ITreeTableNode model = view.GetModelNode(data.Node);
				if (model == null)
					throw new ArgumentException("The node is not associated to a model node.");
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				dialog.SelectedPath = data.Node.CellValues[data.ColumnIndex].ToString();
				dialog.Description = _stDescription;
				dialog.ShowNewFolderButton = _bAllowNewFolder;
				data.Node.EndEdit(data.ColumnIndex, true);
				if (dialog.ShowDialog(view) == DialogResult.OK)
					model.SetValue(data.ColumnIndex, dialog.SelectedPath);
			}
		}
		#endregion

		#region fields
		private readonly string _stDescription;
		private readonly bool _bAllowNewFolder;
		#endregion
	}
	#endregion
}
