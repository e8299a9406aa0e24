/*
 * The contracts of the tree table: model, model node, renderer, editor and their factories, the
 * delegate types of the model, view and node collection events, and the small enums the renderers
 * and cell data name. Written from their implementers and callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Collections;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>A node of an <see cref="ITreeTableModel"/>; column values are read and written by model column index.</summary>
	public interface ITreeTableNode
	{
		bool HasChildren { get; }
		int ChildCount { get; }
		ITreeTableNode GetChild(int nIndex);
		ITreeTableNode Parent { get; }
		int GetIndex(ITreeTableNode node);
		bool IsEditable(int nColumnIndex);
		object GetValue(int nColumnIndex);
		void SetValue(int nColumnIndex, object value);
		void SwapChildren(int nIndex1, int nIndex2);
	}

	/// <summary>A model node with a tooltip per cell and a settable child slot.</summary>
	public interface ITreeTableNode3 : ITreeTableNode
	{
		string GetToolTipText(int nColumnIndex);
		void SetChild(int nIndex, ITreeTableNode child);
	}

	/// <summary>A model node whose expansion can be saved by label and restored after the model is rebuilt.</summary>
	public interface IExpansionPreservableTreeTableNode
	{
		string NodeLabel { get; }
		bool Ready { get; }
	}

	/// <summary>The model behind a <see cref="TreeTableView"/>: the sentinel's children are the root rows.</summary>
	public interface ITreeTableModel
	{
		ITreeTableNode Sentinel { get; }
		int ColumnCount { get; }
		string GetColumnName(int nColumnIndex);
		HorizontalAlignment GetColumnAlignment(int nColumnIndex);
		ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex);
		ITreeTableViewEditor GetColumnEditor(int nColumnIndex);
		bool IsColumnEditable(int nColumnIndex);
		void Sort(ITreeTableNode rootNode, bool bRecursive, IComparer comparer);

		void RaiseChanged(TreeTableModelEventArgs e);
		void RaiseInserted(TreeTableModelEventArgs e);
		void RaiseRemoved(TreeTableModelEventArgs e);
		void RaiseStructureChanged(TreeTableModelEventArgs e);
		void RaiseColumnsChanged();

		event TreeTableModelEventHandler Changed;
		event TreeTableModelEventHandler Inserted;
		event TreeTableModelEventHandler Removed;
		event TreeTableModelEventHandler StructureChanged;
		event EventHandler ColumnsChanged;
	}

	/// <summary>Draws the cells of one column.</summary>
	public interface ITreeTableViewRenderer
	{
		void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g);
		Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g);
		int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g);
		string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex);
	}

	/// <summary>A renderer that says when a cell shows less than its text and wants a tooltip.</summary>
	public interface ITreeTableViewRenderer2 : ITreeTableViewRenderer
	{
		bool NeedsTooltip(TreeTableViewNode node, int nColumnIndex);
	}

	/// <summary>A renderer that describes its cells for UI automation clients.</summary>
	public interface ITreeTableViewRenderer3 : ITreeTableViewRenderer
	{
		string RendererType { get; }
		Dictionary<string, string> GetSerializedRepresentation(TreeTableViewNode node, int nColumnIndex);
	}

	/// <summary>Edits the cells of one column: BeginEdit gives the control, AcceptEdit the new value.</summary>
	public interface ITreeTableViewEditor
	{
		Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete);
		object AcceptEdit(TreeTableViewNode node, Control control);
		bool OneClickEdit(TreeTableViewNode node, int nColumnIndex);
	}

	/// <summary>An editor that takes and gives a caret position (offset and length, see ControlPositionHelper).</summary>
	public interface ITreeTableViewEditor2 : ITreeTableViewEditor
	{
		void SetPositionOffset(long lPositionOffset, Control control);
		long GetPositionOffset(Control control);
	}

	/// <summary>An editor told whether the value comes from the end of the edit.</summary>
	public interface ITreeTableViewEditor3 : ITreeTableViewEditor2
	{
		bool FromEndEdit { get; set; }
	}

	/// <summary>An editor that writes its value while editing and keeps the old one.</summary>
	public interface ITreeTableViewEditor4 : ITreeTableViewEditor3
	{
		bool ImmediateUpdate { get; }
		object OldValue { get; }
	}

	public interface ITreeTableViewRendererFactory
	{
		ITreeTableViewRenderer CreateTreeTableViewRenderer(Guid rendererGuid);
	}

	public interface ITreeTableViewEditorFactory
	{
		ITreeTableViewEditor CreateTreeTableViewEditor(Guid editorGuid);
	}

	public delegate void TreeTableModelEventHandler(object sender, TreeTableModelEventArgs e);
	public delegate void TreeTableViewNodeCollectionEventHandler(object sender, TreeTableViewNodeCollectionEventArgs e);
	public delegate void TreeTableViewEventHandler(object sender, TreeTableViewEventArgs e);
	public delegate void TreeTableViewCancelEventHandler(object sender, TreeTableViewCancelEventArgs e);
	public delegate void TreeTableViewMouseEventHandler(object sender, TreeTableViewMouseEventArgs e);
	public delegate void TreeTableViewDragEventHandler(object sender, TreeTableViewDragEventArgs e);
	public delegate void TreeTableViewEditEventHandler(object sender, TreeTableViewEditEventArgs e);

	/// <summary>What caused a view event.</summary>
	public enum TreeTableViewAction
	{
		Unknown,
		ByKeyboard,
		ByMouse,
		Collapse,
		Expand,
	}

	/// <summary>The kind of a generic cell's data.</summary>
	public enum GenericCellDataType
	{
		Range,
		Range32,
		FixedChoice,
	}

	/// <summary>The images a several-checked-states cell can show.</summary>
	public enum SeveralCheckedStates
	{
		Unchecked,
		UncheckedGrayed,
		Checked,
		CheckedGrayed,
		CheckedLightGrayed,
		CheckedRed,
		CheckedYellow,
		Crossed,
		CrossedGrayed,
	}

	internal static class ImageConverterHelper
	{
		/// <summary>The image as PNG, base64 encoded.</summary>
		public static string ImageToBase64Sting(Image image)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return Convert.ToBase64String(stream.ToArray());
			}
		}
	}
}
