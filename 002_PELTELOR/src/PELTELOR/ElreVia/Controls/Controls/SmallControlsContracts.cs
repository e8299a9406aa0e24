/*
 * Interfaces, enums and delegates of the small controls (tag list, zoomable image list,
 * vertical tabs, link label, colour picker, tool bar, TreeViewEx).
 */
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>Gives the tags a <see cref="TagListView"/> shows.</summary>
	public interface ITagListViewItemProvider
	{
		TagListViewItem[] GetTagListViewItems();
	}

	/// <summary>A tag starts Disabled (not chosen); a click makes it Enabled.</summary>
	public enum TagListViewItemState
	{
		Disabled,
		Enabled
	}

	public enum TagListViewSelectionMode
	{
		SingleTagSelection,
		MultipleTagSelection
	}

	/// <summary>Gives the items a <see cref="ZoomableImageListView"/> shows at a zoom value.</summary>
	public interface IZoomableImageListViewItemProvider
	{
		IEnumerable<ZoomableImageListViewItem> GetZoomableImageListViewItems(int nZoom);
	}

	/// <summary>A provider that loads an item's image only when it is shown.</summary>
	public interface IZoomableImageOnDemandProvider
	{
		void LoadImageFromItem(ZoomableImageListViewItem item, int nZoom);
	}

	/// <summary>How a <see cref="VerticalTabPage"/> looks.</summary>
	public interface IVerticalTabPageAppearance
	{
		string ToolTipText { get; }
		Color BackgroundColor { get; }
		Color MarkerColor { get; }
	}

	/// <summary>The error state of a <see cref="VerticalTabPage"/>.</summary>
	public interface IVerticalTabPageBehavior
	{
		string ErrorText { get; }
		event ErrorEventHandler ErrorDetected;
		event ErrorEventHandler ErrorResolved;
	}

	/// <summary>A colour entry of the <see cref="ColorPicker"/>.</summary>
	public interface IColorItem
	{
		Color Color { get; }
		string Name { get; }
	}

	/// <summary>The tokens a <see cref="LinkLabelControl"/> shows and the receiver of link clicks.</summary>
	public interface ILinkLabelControlContentProvider
	{
		IEnumerable<AttributedString> GetStringTokens();
		void LinkLabelClicked(AttributedString attributedString);
	}

	/// <summary>A link label content with its own background colour.</summary>
	public interface ILinkLabelControlBackgroundProvider
	{
		Color BackgroundColor { get; }
	}

	public enum ToolBarButtonState
	{
		None,
		Hover,
		Pressed
	}

	public delegate void TreeViewExEventHandler(object sender, TreeViewExEventArgs e);
	public delegate void TreeViewExCancelEventHandler(object sender, TreeViewExCancelEventArgs e);
	public delegate void TreeViewExContextMenuEventHandler(object sender, TreeViewExContextMenuEventArgs e);
}
