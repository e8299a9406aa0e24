/*
 * The list view's item, folder and draw-item event data, as far as the editors, converters and
 * event signatures of this folder use them.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace selmetor.controls
{
	[TypeConverter(typeof(GListViewItemConverter))]
	public class GListViewItem
	{
		private string text = "";
		private Image image;
		private object tag;

		public GListViewItem()
		{
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	[TypeConverter(typeof(GListViewFolderConverter))]
	public class GListViewFolder
	{
		private string text = "";

		public GListViewFolder()
		{
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class GListViewDrawItemEventArgs : EventArgs
	{
		private readonly Graphics graphics;
		private readonly GListViewItem item;
		private readonly Rectangle bounds;
		private readonly State state;

		public GListViewDrawItemEventArgs(Graphics graphics, GListViewItem item, Rectangle bounds, State state)
		{
			this.graphics = graphics;
			this.item = item;
			this.bounds = bounds;
			this.state = state;
		}

		public Graphics Graphics { get { return graphics; } }
		public GListViewItem Item { get { return item; } }
		public Rectangle Bounds { get { return bounds; } }
		public State State { get { return state; } }
	}
}
