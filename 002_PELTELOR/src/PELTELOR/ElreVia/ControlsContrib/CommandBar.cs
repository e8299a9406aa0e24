using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ControlsContrib.CommandBar
{
	/// <summary>A check item of a <see cref="CommandBarContextMenu"/>.</summary>
	public class CommandBarCheckBox
	{
		internal readonly ToolStripMenuItem Item;

		internal CommandBarCheckBox(string text)
		{
			Item = new ToolStripMenuItem(text);
			Item.Click += (s, e) => { if (Click != null) Click(this, e); };
		}

		public bool IsChecked
		{
			get { return Item.Checked; }
			set { Item.Checked = value; }
		}

		public string Text
		{
			get { return Item.Text; }
			set { Item.Text = value; }
		}

		public event EventHandler Click;
	}

	/// <summary>The items of a <see cref="CommandBarContextMenu"/>.</summary>
	public class CommandBarItemCollection
	{
		private readonly ContextMenuStrip _strip;

		internal CommandBarItemCollection(ContextMenuStrip strip)
		{
			_strip = strip;
		}

		public void Clear()
		{
			_strip.Items.Clear();
		}

		public CommandBarCheckBox AddCheckBox(string text)
		{
			CommandBarCheckBox checkBox = new CommandBarCheckBox(text);
			_strip.Items.Add(checkBox.Item);
			return checkBox;
		}

		public void AddSeparator()
		{
			_strip.Items.Add(new ToolStripSeparator());
		}

		public ToolStripItem AddButton(string text, EventHandler click)
		{
			return _strip.Items.Add(text, null, click);
		}
	}

	/// <summary>A context menu of buttons, check items and separators, over a ContextMenuStrip.</summary>
	public class CommandBarContextMenu : IDisposable
	{
		private readonly ContextMenuStrip _strip = new ContextMenuStrip();
		private readonly CommandBarItemCollection _items;

		public CommandBarContextMenu()
		{
			_items = new CommandBarItemCollection(_strip);
		}

		public CommandBarItemCollection Items
		{
			get { return _items; }
		}

		public void Show(Control control, Point point)
		{
			_strip.Show(control, point);
		}

		public void Dispose()
		{
			_strip.Dispose();
		}
	}
}
