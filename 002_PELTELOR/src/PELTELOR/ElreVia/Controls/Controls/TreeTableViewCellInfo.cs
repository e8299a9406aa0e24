/*
 * Builds DataContract snapshots of tree-table cells. TreeTableViewNodeInfo creates one
 * TreeTableViewCellInfo per model column. Each cell info picks a column-info subtype from the type
 * of that column's renderer and fills it from the node's cell values or the renderer's output. The
 * ShouldSerialize methods let Json.NET leave out members that are null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PELTELOR.ElreVia.Utilities;
using System.Diagnostics;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region TreeTableView Column Info
	
	/// <summary>
	/// Common base of every serialized cell shape. Type names the cell kind, and Content carries
	/// key/value data that only renderer-specific cells fill in.
	/// </summary>
	[DataContract]
	abstract internal class AbstractTreeTableViewColumnInfo
	{
		[DataMember(Name = "Type", Order = 0)]
		public string Type { get; set; }
		[DataMember(Name = "Content", Order = 1)]
		public Dictionary<string, string> Content { get; set; }

		public bool ShouldSerializeType()
		{
			return Type != null;
		}
		public bool ShouldSerializeContent()
		{
			return Content != null;
		}
	}

	[DataContract]
	class GeneralTreeTableViewColumnInfo : AbstractTreeTableViewColumnInfo
	{
		[DataMember(Name = "Label", Order = 2)]
		public string Label { get; set; }

		public GeneralTreeTableViewColumnInfo(string stLabel)
		{
			Label = stLabel;
		}

		public bool ShouldSerializeLabel()
		{
			return Label != null;
		}
	}

	[DataContract]
	class LabelTreeTableViewColumnInfo : GeneralTreeTableViewColumnInfo
	{
		public LabelTreeTableViewColumnInfo(string stLabel)
			: base(stLabel)
		{
			Type = "Label";
		}
	}

	[DataContract]
	class IconLabelTreeTableViewColumnInfo : GeneralTreeTableViewColumnInfo
	{
		[DataMember(Name = "Image", Order = 3)]
		public string Image { get; set; }

		/// <summary>
		/// The base call sets Label to an empty string, which ShouldSerializeLabel still writes. It
		/// is replaced only when the cell's label really is a string. The image is stored as a
		/// Base64 string produced by ImageConverterHelper.
		/// </summary>
		public IconLabelTreeTableViewColumnInfo(IconLabelTreeTableViewCellData data)
			: base("")
		{
			Type = "IconLabel";

			if (data != null)
			{
				if (data.Label is string)
				{
					Label = data.Label.ToString();
				}

				if (data.Image != null)
				{
					Image = ImageConverterHelper.ImageToBase64Sting(data.Image);
				}
			}
		}

		public bool ShouldSerializeImage()
		{
			return !string.IsNullOrEmpty(Image);
		}
	}

	[DataContract]
	class CheckBoxTreeTableViewColumnInfo : GeneralTreeTableViewColumnInfo
	{
		[DataMember(Name = "Checked", Order = 3)]
		public bool Checked { get; set; }

		/// <summary>
		/// Checked has no ShouldSerialize method, so it is always written, including when it is
		/// false.
		/// </summary>
		public CheckBoxTreeTableViewColumnInfo(bool bChecked)
			: base("")
		{
			Type = "CheckBox";
			Checked = bChecked;
		}
	}

	[DataContract]
	class SpecificTreeTableViewColumnInfo : AbstractTreeTableViewColumnInfo
	{
		public SpecificTreeTableViewColumnInfo(ITreeTableViewRenderer3 specificRenderer, TreeTableViewNode node, int nColumnIndex)
		{
			Debug.Assert(specificRenderer != null);

			// Both the type name and the content come from the renderer itself, so its output
			// defines this cell's serialized form.
			Type = specificRenderer.RendererType;
			Content = specificRenderer.GetSerializedRepresentation(node, nColumnIndex);
		}
	}

	#endregion

	#region ListView Row Info

	[DataContract]
	class TreeTableViewNodeInfo
	{
		[DataMember]
		internal LList<AbstractTreeTableViewColumnInfo> Columns = new LList<AbstractTreeTableViewColumnInfo>();

		public TreeTableViewNodeInfo(TreeTableViewNode node, TreeTableView ttvControl)
		{
			ITreeTableModel model = ttvControl.Model;

			if (model != null)
			{
				// Columns whose renderer is null produce no column info and are skipped. Columns
				// can therefore have fewer entries than ColumnCount, and a list position need not
				// match the model column index.
				for (int i = 0; i < model.ColumnCount; i++)
				{
					TreeTableViewCellInfo cellInfo = new TreeTableViewCellInfo(node, ttvControl, i);

					// Every read of this property builds a new column-info object.
					AbstractTreeTableViewColumnInfo columnInfo = cellInfo.GetColumnInfo;

					if (columnInfo != null)
					{
						Columns.Add(columnInfo);
					}
				}
			}
		}
	}
	#endregion

	#region ListView Cell Info

	[DataContract]
	class TreeTableViewCellInfo
	{
		/// <summary>
		/// These fields are not DataMembers, so they never reach the serialized output; only
		/// ColumnInfo is written.
		/// </summary>
		private readonly ITreeTableViewRenderer _renderer;
		private readonly TreeTableViewNode _node;
		private readonly int _nColumn;

		[DataMember]
		internal AbstractTreeTableViewColumnInfo ColumnInfo;
		
		public bool ShouldSerializeColumnInfo()
		{
			return ColumnInfo != null;
		}
		
		public TreeTableViewCellInfo(TreeTableViewNode node, TreeTableView ttvControl, int nColumn)
		{
			_node = node;
			_nColumn = nColumn;

			ITreeTableModel model = ttvControl.Model;

			if (model != null)
			{
				// When the model is null, the renderer stays null and ColumnInfo stays null, so
				// the cell serializes with nothing in it.
				_renderer = model.GetColumnRenderer(nColumn);
				ColumnInfo = GetColumnInfo;
			}
		}

		public AbstractTreeTableViewColumnInfo GetColumnInfo
		{
			get
			{
				// The order of the checks matters. A renderer that implements
				// ITreeTableViewRenderer3 gets the specific form even if it is also one of the
				// built-in renderer types. The checkbox branch unboxes the cell value, so a value
				// that is not a bool throws.
				if (_renderer == null)
				{
					return null;
				}
				else if (_renderer is ITreeTableViewRenderer3)
				{
					return new SpecificTreeTableViewColumnInfo(_renderer as ITreeTableViewRenderer3, _node, _nColumn);
				}
				else if (_renderer is IconLabelTreeTableViewRenderer)
				{
					return new IconLabelTreeTableViewColumnInfo(_node.CellValues[_nColumn] as IconLabelTreeTableViewCellData);
				}
				else if (_renderer is LabelTreeTableViewRenderer)
				{
					return new LabelTreeTableViewColumnInfo(_renderer.GetStringRepresentation(_node, _nColumn));
				}
				else if (_renderer is CheckBoxTreeTableViewRenderer)
				{
					return new CheckBoxTreeTableViewColumnInfo((bool)_node.CellValues[_nColumn]);
				}
				else
				{
					return new GeneralTreeTableViewColumnInfo(_renderer.GetStringRepresentation(_node, _nColumn));
				}
			}
		}
	}

	#endregion
}
