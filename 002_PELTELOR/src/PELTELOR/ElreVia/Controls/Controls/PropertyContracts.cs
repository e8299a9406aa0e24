/*
 * The contracts of the property grid: a property's item and node, the wrapper that maps a value to
 * what the grid shows, the caller's provider of root nodes with its comparer and filter, and the
 * model. Written from PropertyItem, PropertyNode, PropertyModel, DefaultPropertyComparer and
 * DefaultPropertyFilter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>What a property holds, which decides its renderer and editor.</summary>
	public enum PropertyType
	{
		STRING,
		BOOL,
		ENUM,
		COLOR,
		FONT,
		EXPRESSION,
		CATEGORY,
	}

	/// <summary>Whether a property's value may be edited.</summary>
	public enum PropertyAccess
	{
		READ_ACCESS,
		WRITE_ACCESS,
	}

	public enum PropertyFilterType
	{
		SHOW,
		HIDE,
	}

	public delegate void PropertyModelEventHandler(object sender, PropertyModelEventArgs e);

	/// <summary>The renderer and editor a property asks for by guid.</summary>
	public interface IPropertyItem2
	{
		Guid RendererGuid { get; set; }
		ITreeTableViewRendererFactory RendererFactory { get; set; }
		Guid EditorGuid { get; set; }
		ITreeTableViewEditorFactory EditorFactory { get; set; }
	}

	public interface IPropertyItem3
	{
		object Tag { get; set; }
	}

	/// <summary>One property: its name, category, type, access and value.</summary>
	public interface IPropertyItem : ICloneable, IPropertyItem2, IPropertyItem3
	{
		string Name { get; set; }
		string Description { get; set; }
		object DataObject { get; set; }
		/// <summary>One or more categories separated by '|'.</summary>
		string Category { get; set; }
		PropertyType Type { get; set; }
		PropertyAccess Access { get; set; }
		IPropertyObjectWrapper ObjectWrapper { get; set; }
		string LowerBound { get; set; }
		string UpperBound { get; set; }
	}

	/// <summary>Shows a value as StandardObject; an enum property lists its choices in ArrayListObject.</summary>
	public interface IPropertyObjectWrapper
	{
		object StandardObject { get; set; }
		ArrayList ArrayListObject { get; }
	}

	public interface IPropertyObjectWrapper2 : IPropertyObjectWrapper
	{
		/// <summary>True if a value of another type than StandardObject's may be set.</summary>
		bool IsAllowedValueObject(object value);
	}

	/// <summary>A model node that holds a property.</summary>
	public interface IPropertyNode : ITreeTableNode
	{
		IPropertyItem PropertyItem { get; set; }
		IPropertyNode ParentNode { get; set; }
	}

	public interface IPropertyNode3 : IPropertyNode
	{
		int SortFlag { get; set; }
	}

	public interface IPropertyNode5 : IPropertyNode3
	{
		void OnDialogClosed();
	}

	public interface IPropertyNode6 : IPropertyNode5
	{
		string Id { get; set; }
		int AdditionalFlag { get; set; }
		string UniqueId { get; set; }
		string Path { get; }
		int Index { get; }
		PropertyNode FindChildNodeByPath(string stPath);
		void InsertChild(int nIndex, PropertyNode node);
		void AppendChild(IPropertyNode node);
		void RemoveAllChilds();
		IPropertyNode GetChild(string stName);
		void RaiseValueChanged(bool bUpdateProvider);
	}

	/// <summary>Orders the properties of one level.</summary>
	public interface IPropertyComparer
	{
		int Compare(IPropertyNode node0, IPropertyNode node1);
		/// <summary>True: by sort flag; false: by name.</summary>
		bool SortByType { get; set; }
		bool SortAscending { get; set; }
	}

	/// <summary>Decides which properties are shown.</summary>
	public interface IPropertyFilter
	{
		PropertyFilterType Filter(IPropertyNode node);
		/// <summary>The category shown, or empty for all.</summary>
		string SortByCategory { get; set; }
	}

	/// <summary>The caller's side of a property grid: its root nodes, comparer, filter and change event.</summary>
	public interface IPropertyModelProvider
	{
		event PropertyModelEventHandler ChangedProperties;
		IPropertyComparer PropertyComparer { get; }
		IPropertyFilter PropertyFilter { get; }
		IPropertyNode[] PropertyRootNodes { get; }
	}

	/// <summary>A tree table model fed by an <see cref="IPropertyModelProvider"/>.</summary>
	public interface IPropertyModel2 : ITreeTableModel
	{
		IPropertyModelProvider PropertyModelProvider { get; set; }
		string Name { get; }
		string[] GetCategories();
		bool SortByType { get; set; }
		string SortByCategory { get; set; }
		bool SortAscending { get; set; }
		IEnumerable<string> Load();
		void Reload();
		int NodeCount { get; }
		IPropertyNode GetNodeFromStringId(string stId);
		event PropertyModelEventHandler ChangedProperties;
		event PropertyModelEventHandler DialogClosed;
	}
}
