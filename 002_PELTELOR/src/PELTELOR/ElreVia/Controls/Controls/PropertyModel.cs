/*
 * Mirrors a provider's property node tree into a two-column tree-table model of names and values.
 * Load reads the provider's roots and either rebuilds the model through Insert or merges new
 * values into the existing model nodes. Hashtables map provider and model nodes both ways and
 * index model nodes by dotted name; every rebuild clears them. With several roots, a count per
 * node path limits the view to properties common to all of them. Edits leave through
 * RaiseValueChanged and the ChangedProperties event. The provider's change notifications return
 * through the private OnPropertiesChanged, which merges them.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
	#region Namespace Imports

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Windows.Forms;

	using PELTELOR.ElreVia.Utilities;

	#endregion

	/// <summary>
	/// Defines a default IPropertyModel implementation that can be used in conjunction with
	/// PropertyControl.
	/// </summary>
	public class PropertyModel : AbstractTreeTableModel, IPropertyModel2
	{
		#region Attributes

		private IPropertyModelProvider m_provider = null;
		private IPropertyComparer m_comparer = null;
		private IPropertyFilter m_filter = null;
		/// <summary>
		/// Maps each provider node to the model node made for it. m_model2ProviderNode holds the
		/// reverse, and m_id2Node maps a dotted qualified name to the model node. CreateOrGetNode
		/// fills all three together, and Load clears them together.
		/// </summary>
		private Hashtable m_provider2ModelNode = new Hashtable();
		private Hashtable m_model2ProviderNode = new Hashtable();
		private Hashtable m_id2Node = new Hashtable();
		/// <summary>
		/// Provider roots from the last Load. This is null before the first Load, after Reload, or
		/// when there is no provider.
		/// </summary>
		private IPropertyNode[] m_rootNodes = null;
		/// <summary>
		/// Guards Load against re-entry while it runs.
		/// </summary>
		private bool m_bInLoadSaveProperties = false;
		/// <summary>
		/// Starts true so the first Load rebuilds. The sort setters set it again, and Load clears
		/// it after loading.
		/// </summary>
		private bool m_bReloadAll = true;
		private WeakMulticastDelegate m_ehChanged = null;
		private WeakMulticastDelegate m_ehDialogClosed = null;
		/// <summary>
		/// Maps each path found under the roots' children to how many times it occurs. It is filled
		/// only when there is more than one root.
		/// </summary>
		private Hashtable m_subsetNameTable = new Hashtable();
		private string m_stName = "";
		#endregion

		#region Constructors

		///<summary>
		///Initializes a new instance of the ElreVia.Controls.PropertyModel class.
		///</summary>
		public PropertyModel()
			: this(null)
		{
		}
		
		///<summary>
        ///Initializes a new instance of the ElreVia.Controls.PropertyModel class.
        ///</summary> 
        ///<param name="provider">The provider.</param>
		public PropertyModel(IPropertyModelProvider provider)
		{
			m_provider = provider;
			if (m_provider != null)
			{
				// The provider's changes are merged into this model. The comparer and filter fall
				// back to defaults when the provider supplies none.
				m_provider.ChangedProperties += new PropertyModelEventHandler(OnPropertiesChanged);
				m_comparer = m_provider.PropertyComparer;
				m_filter = m_provider.PropertyFilter;
			}

			if (m_comparer == null)
			{
				m_comparer = new DefaultPropertyComparer();
			}

			if (m_filter == null)
			{
				m_filter = new DefaultPropertyFilter();
			}
			// The first column shows names with the plain text box editor, and the second shows
			// values with the generic editor.
			UnderlyingModel.AddColumn(PropertyControlStrings.PropertyControl_Property,
				HorizontalAlignment.Left, GenericTreeTableViewRenderer.Control, 
				TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(PropertyControlStrings.PropertyControl_Value,
				HorizontalAlignment.Left, GenericTreeTableViewRenderer.Control,
				GenericTreeTableViewEditor.Control, true);
		}

		#endregion

		#region Properties - IPropertyModel Members

		public IPropertyModelProvider PropertyModelProvider
		{
			get
			{
				return m_provider;
			}
			set
			{
				// A different non-null provider replaces the current one, and the handler moves
				// with it. Assigning null keeps the current provider but still re-reads the
				// comparer and filter. Nothing is rebuilt here: the next Load rebuilds if the new
				// roots differ from the old ones.
				if (value != null && m_provider != null && !object.ReferenceEquals(m_provider, value))
				{
					m_provider.ChangedProperties -= new PropertyModelEventHandler(OnPropertiesChanged);
					m_provider = null;
				}
				if (value != null && m_provider == null)
				{
					m_provider = value;
					m_provider.ChangedProperties += new PropertyModelEventHandler(OnPropertiesChanged);
				}
				if (m_provider != null)
				{
					m_comparer = m_provider.PropertyComparer;
					m_filter = m_provider.PropertyFilter;
				}
				if (m_comparer == null)
				{
					m_comparer = new DefaultPropertyComparer();
				}
				if (m_filter == null)
				{
					m_filter = new DefaultPropertyFilter();
				}
			}
		}

		public string Name
		{
			get { return m_stName; }
		}
	 
		/// <summary>
		/// Returns an array of strings containing the property categories.
		/// </summary>
		/// <returns>Array of property categories.</returns>
		public string[] GetCategories()
		{
			// Visits every root and all its descendants, keeping each distinct category once in
			// first-seen order. The result is empty before any Load.
			ArrayList alCats = new ArrayList();
			if (m_rootNodes != null)
			{
				foreach (IPropertyNode rootNode in m_rootNodes)
				{
					AddCategories(rootNode, alCats);
				}
			}
			string[] stCats = new string[alCats.Count];
			alCats.CopyTo(stCats);
			return stCats;
		}

		private void AddCategories(IPropertyNode node, ArrayList alCats)
		{
			// Children are read through ITreeTableNode, so any node that is not one makes this
			// throw. Children that are not IPropertyNode are skipped.
			ITreeTableNode treeNode = node as ITreeTableNode;
			if (treeNode == null)
			{
				throw new ArgumentException("The specified node must be an ITreeTableNode.");
			}
			Debug.Assert(alCats != null);

			AddCategoryOfNode(node, alCats);
			int nCount = node.ChildCount;
			for (int i = 0; i < nCount; i++)
			{
				IPropertyNode childNode = treeNode.GetChild(i) as IPropertyNode;
				if (childNode != null)
				{
					AddCategories(childNode, alCats);
				}
			}
		}

		private void AddCategoryOfNode(IPropertyNode node, ArrayList alCats)
		{
			Debug.Assert(alCats != null);

			if (node.PropertyItem != null && node.PropertyItem.Category != null && node.PropertyItem.Category.Length > 0)
			{
				// One category string may list several names separated by '|'; for example,
				// "General|Layout" adds General and Layout.
				string[] stCats = node.PropertyItem.Category.Split('|');
				for (int i = 0; i < stCats.Length; i++)
				{
					string stCatItem = stCats[i];	 
					if (!alCats.Contains(stCatItem))
					{
						alCats.Add(stCatItem);
					}
				}
			}
		}
	 
		public bool SortByType
		{
			get
			{
				return m_comparer.SortByType;
			}
			set
			{
				// Model nodes are ordered only when they are inserted, so a new sort order takes
				// effect through a full rebuild on the next Load. The same holds for the two
				// setters below.
				m_bReloadAll = true;
				m_comparer.SortByType = value;
			}
		}
		public string SortByCategory
		{
			get
			{
				return m_filter.SortByCategory;
			}
			set
			{
				m_bReloadAll = true;
				m_filter.SortByCategory = value;
			}
		}
		public bool SortAscending
		{
			get
			{
				return m_comparer.SortAscending;
			}
			set
			{
				m_bReloadAll = true;
				m_comparer.SortAscending = value;
			}
		}
		public void RaiseValueChanged(TreeTableModelEventArgs e, bool bUpdateProvider)
		{
			RaiseChanged(e);
			// The change goes on to listeners only when a provider is set and the caller asks for
			// it, as one entry per root. m_rootNodes must already be set by Load.
			if (m_provider != null & bUpdateProvider)
			{
				IPropertyNode[] modelRootNodes = new IPropertyNode[m_rootNodes.Length];
				ArrayList alValue = new ArrayList();
				IPropertyNode node = e.Child as IPropertyNode;
				if (node != null && m_rootNodes.Length > 0)
				{
					for (int i = 0; i < m_rootNodes.Length; i++)
					{
						PropertyNode provNode = null;
						PropertyNode cNode = null;

						// With several roots, the edited node's provider counterpart is found
						// under each root by its path, searching the root's children in order and
						// stopping at the first match. With one root, the model-to-provider map
						// gives it directly.
						if (m_subsetNameTable.Count > 0)
						{
							provNode = (PropertyNode)m_model2ProviderNode[node];
							if (provNode == null)
							{
								provNode = (PropertyNode)node;
							}
							PropertyNode mNode = (PropertyNode)m_rootNodes[i];
							for (int ii = mNode.ChildCount, j = 0; j < ii; ++j)
							{
								PropertyNode cPNode = mNode.GetChild(j) as PropertyNode;
								Debug.Assert(cPNode != null);
								cNode = cPNode.FindChildNodeByPath(provNode.Path);
								if (cNode != null)
								{
									break;
								}
							}
						}
						else
						{
							cNode = (PropertyNode)m_model2ProviderNode[node];
						}

						// The same value is added once per root; it comes from the node's wrapper
						// object when there is one.
						if (node.PropertyItem.ObjectWrapper != null)
						{
							alValue.Add(node.PropertyItem.ObjectWrapper.StandardObject);
						}
						else
						{
							alValue.Add(node.PropertyItem.DataObject);
						}
						// Falls back to the edited model node itself when no counterpart was found
						// under this root.
						if (cNode == null && node != null)
						{
							cNode = (PropertyNode)node;
						}
						modelRootNodes[i] = cNode;
					}

					// Raises this model's own ChangedProperties event with the collected nodes and
					// values.
					OnPropertiesChanged(new PropertyModelEventArgs(modelRootNodes, alValue));
				}
			}
		}
		
		public event PropertyModelEventHandler ChangedProperties
		{
			add { m_ehChanged = WeakMulticastDelegate.CombineUnique(m_ehChanged, value); }
			remove { m_ehChanged = WeakMulticastDelegate.Remove(m_ehChanged, value); }
		}

		public event PropertyModelEventHandler DialogClosed
		{
			add { m_ehDialogClosed = WeakMulticastDelegate.CombineUnique(m_ehDialogClosed, value); }
			remove { m_ehDialogClosed = WeakMulticastDelegate.Remove(m_ehDialogClosed, value); }
		}
	
		public virtual void OnPropertiesChanged(PropertyModelEventArgs e)
		{
			if (m_ehChanged != null)
				m_ehChanged.Invoke(new object[] { this, e });
		}

		public virtual void OnDialogClosed(PropertyModelEventArgs e)
		{
			if (m_ehDialogClosed != null)
				m_ehDialogClosed.Invoke(new object[] { this, e });
		}

		/// <summary>
		/// Inserts the specified node.
		/// </summary>
		/// <param name="node">The node which will be inserted.</param>
		private void Insert(PropertyNode node)
		{
			// A provider node whose parent is a provider root finds no mapped parent, because
			// roots are never inserted. GetParentNode then returns null, and the node becomes a
			// top-level row under Sentinel.
			PropertyNode parent = GetParentNode(node.Parent as PropertyNode);
			PropertyNode child = CreateOrGetNode(parent, node);
			int nInsertChildIndex = 0;

			if (parent != null)
			{
				nInsertChildIndex = GetInsertIndex(parent, child, node.Path);
				// A negative index means the node is filtered out or not common to all roots. It
				// stays out of the tree but is still mapped.
				if (nInsertChildIndex >= 0)
				{
					parent.InsertChild(nInsertChildIndex, child);
				}
			}
			else
			{
				nInsertChildIndex = GetInsertIndex(Sentinel, child, node.Path);
				if (nInsertChildIndex >= 0)
				{
					UnderlyingModel.InsertRootNode(nInsertChildIndex, child);
				}
			}

			
			// Children are inserted even under a node that was left out. They attach beneath its
			// detached model node, so they stay out of view as well.
			int nChildCount = node.ChildCount;
			for (int i = 0; i < nChildCount; i++)
			{
				PropertyNode childNode = node.GetChild(i) as PropertyNode;
				Debug.Assert(childNode != null);
				Insert(childNode);
			}
		}

		/// <summary>
		/// Gets the index in the parent node to insert the new node.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="childNode">The new node.</param>
		/// <returns>Index in the parent node to insert the new node.</returns>
		public int GetInsertIndex(ITreeTableNode parentNode, PropertyNode childNode, string nodePath)
		{
			if (parentNode == null)
			{
				throw new ArgumentNullException("parentNode");
			}
			if (childNode == null)
			{
				throw new ArgumentNullException("childNode");
			}
			if (nodePath == null)
			{
				throw new ArgumentNullException("nodePath");
			}

			int nCount = parentNode.ChildCount;

			// With several roots, a path is kept only if its count equals the root count. For
			// example, with two roots, a property under only one of them has count 1 and gets -1.
			if (m_subsetNameTable.Count > 0)
			{
				if (m_subsetNameTable.ContainsKey(nodePath))
				{
					if ((int)m_subsetNameTable[nodePath] != m_rootNodes.Length)
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}

			if (m_filter != null)
			{
				PropertyFilterType filterType = m_filter.Filter(childNode);
				if (filterType == PropertyFilterType.HIDE)
				{
					return -1;
				}
			}

			// Returns the first index whose existing child sorts after the new node, or the end if
			// none does. For example, with children A and C and a name-ordering comparer, B gets
			// 1. A tie places the new node after its equals.
			for (int i = 0; i < nCount; i++)
			{
				PropertyNode childItem = parentNode.GetChild(i) as PropertyNode;
				Debug.Assert(childItem != null);
				if (m_comparer != null && m_comparer.Compare(childNode, childItem) < 0)
				{
					return i;
				}
			}
			return nCount;
		}

		/// <summary>
		/// Raises the inserted.
		/// </summary>
		/// <param name="node">The inserted node.</param>
		/// <exception cref="ArgumentNullException">Exception if node is null</exception>
		public void RaiseInserted(ITreeTableNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			// Top-level nodes have no parent, so their index is taken from the underlying model's
			// Sentinel.
			int nIndex = -1;
			if (node.Parent != null)
			{
				nIndex = node.Parent.GetIndex(node);
			}
			else
			{
				nIndex = UnderlyingModel.Sentinel.GetIndex(node);
			}

			TreeTableModelEventArgs eInserted = new TreeTableModelEventArgs(node.Parent, nIndex, node);
			RaiseInserted(eInserted);
		}

		public IPropertyNode GetModelNode(IPropertyNode node)
		{
			// Hashtable lookup, so an unmapped node yields null. The same holds for the two
			// lookups below.
			return (IPropertyNode)m_provider2ModelNode[node];
		}

		public IPropertyNode GetProviderNode(IPropertyNode node)
		{
			return (IPropertyNode)m_model2ProviderNode[node];
		}

		public IPropertyNode GetNodeFromStringId(string stId)
		{
			return (IPropertyNode)m_id2Node[stId];
		}
		#endregion

		#region Helper

		private PropertyNode GetParentNode(PropertyNode parentNode)
		{
			if (parentNode == null)
			{
				return null;
			}
			return GetNode(parentNode);
		}

		private PropertyNode CreateOrGetNode(PropertyNode parent, PropertyNode node)
		{
			// Each provider node gets its model node once, and later calls reuse it.
			if (!m_provider2ModelNode.ContainsKey(node))
			{
				PropertyNode modelNode = new PropertyNode(this, parent, node.PropertyItem, node.Id, node.SortFlag);
				modelNode.AdditionalFlag = node.AdditionalFlag;
				m_provider2ModelNode[node] = modelNode;
				m_model2ProviderNode[modelNode] = node;
				//add for quick search

				string stQualifiedName = GetQualifiedNodeName(parent, node);
				// Nodes with the same qualified name share one key, and the later one replaces the
				// earlier.
				m_id2Node[stQualifiedName] = modelNode;
				
	
			}
			return GetNode(node);
		}

		/// <summary>
		/// Returns the fully qualified node name.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="node">The node.</param>
		private string GetQualifiedNodeName(PropertyNode parent, PropertyNode node)
		{
			// Uses the item's Name when there is an item, else the node Id, and prefixes the names
			// of its ancestors. For example, Size under a top-level Font becomes "Font.Size".
			string stName = node.Id;
			IPropertyItem item = node.PropertyItem;
			if (item != null)
			{
				stName = item.Name;
			}
			if (parent == null)
			{
				return stName;
			}
			return GetQualifiedNodeName(parent.ParentNode as PropertyNode, parent) + "." + stName;
		}

		private PropertyNode GetNode(PropertyNode node)
		{
			return (PropertyNode)m_provider2ModelNode[node];
		}

		private void ClearChildNodes(ITreeTableNode parentNode)
		{
			// Removing from the last index down leaves the indexes still to visit unchanged.
			for (int i = parentNode.ChildCount - 1; i >= 0; i--)
			{
				UnderlyingModel.RemoveRootNode(parentNode.GetChild(i));
			}
		}

		/// <summary>
		/// Counts this node's path once and recurses. For example, a path present under both of two
		/// roots ends with count 2.
		/// </summary>
		private void CreateNameTable(PropertyNode node)
		{
			if (m_subsetNameTable.ContainsKey(node.Path))
			{
				int nCount = (int)m_subsetNameTable[node.Path];
				++nCount;
				m_subsetNameTable[node.Path] = nCount;
			}
			else
			{
				int nCount = 1;
				m_subsetNameTable.Add(node.Path, nCount);
			}

			int nChildCount = node.ChildCount;
			for (int i = 0; i < nChildCount; ++i)
			{
				PropertyNode childNode = node.GetChild(i) as PropertyNode;
				Debug.Assert(childNode != null);
				CreateNameTable(childNode);
			}
		}

		#endregion

		/// <summary>Clears the property cache, so that all properties will be reloaded at the next call of the load method.</summary>
		public void Reload()
		{
			// Only drops the cached roots. The next Load then finds no old roots and rebuilds
			// everything.
			m_rootNodes = null;
		}

		public int NodeCount
		{
			get
			{
				if (m_rootNodes == null)
				{
					return 0;
				}
				return m_rootNodes.Length;
			}
		}

		public IEnumerable<string> Load()
		{
			IEnumerable<string> nodesToExpand = null;
			// A re-entrant call, such as one from a handler raised during loading, returns null at
			// once. The finally block resets the flag even when loading throws.
			if (m_bInLoadSaveProperties)
			{
				return nodesToExpand;
			}
			try
			{
				if (m_provider != null)
				{
					m_bInLoadSaveProperties = true;

					IPropertyNode[] rootNodes = m_provider.PropertyRootNodes;
					Debug.Assert(rootNodes != null);

					if (m_rootNodes != null)
					{
						// Compare old and new rootnodes. 
						// If different => reload all:
						// Don't trust reference equality only, because roots might have been deleted and refreshed
						// and thus refer to different objects.
						if (m_rootNodes.Length != rootNodes.Length)
						{
							m_bReloadAll = true;
						}
						else
						{
							for (int i = 0; i < rootNodes.Length; i++)
							{
								if (!m_rootNodes[i].Equals(rootNodes[i]))
								{
									m_bReloadAll = true;
								}
							}
						}
					}
					else
					{
						m_bReloadAll = true;
					}

					if (m_bReloadAll)
					{
						ClearChildNodes(Sentinel);
						m_id2Node.Clear(); 
						m_provider2ModelNode.Clear();
						m_model2ProviderNode.Clear();						
						// Nodes to expand are worked out before m_rootNodes is replaced, because
						// the old roots are needed. This happens only when the root count is
						// unchanged.
						if (m_rootNodes != null && m_rootNodes.Length == rootNodes.Length)
						{
							nodesToExpand = GetNodesToExpand(m_rootNodes, rootNodes);
						}
					}
					m_rootNodes = rootNodes;
					m_subsetNameTable.Clear();
					// A single root leaves the path table empty, which turns off the common-path
					// check in GetInsertIndex.
					if (m_rootNodes.Length > 1)
					{
						for (int i = 0; i < m_rootNodes.Length; ++i)
						{
							PropertyNode rootNode = m_rootNodes[i] as PropertyNode;
							int nCount = rootNode.ChildCount;
							for (int j = 0; j < nCount; ++j)
							{
								PropertyNode childNode = rootNode.GetChild(j) as PropertyNode;
								Debug.Assert(childNode != null);
								CreateNameTable(childNode);
							}
						}
					}

					// Only the first root's children are inserted or merged, and the model's Name
					// comes from that root's description. With several roots, the path table
					// decides which children appear.
					if (m_rootNodes.Length > 0)
					{
						PropertyNode rootNode = m_rootNodes[0] as PropertyNode;
						if (rootNode != null)
						{
							m_stName = rootNode.PropertyItem.Description;
							int nCount = rootNode.ChildCount;
							for (int i = 0; i < nCount; i++)
							{
								PropertyNode childNode = rootNode.GetChild(i) as PropertyNode;
								Debug.Assert(childNode != null);
								if (m_bReloadAll)
								{
									Insert(childNode);
								}
								else
								{
									Merge(childNode);
								}
							}
						}
					}
					m_bReloadAll = false;
				}
				else
				{
					// Without a provider, the model is emptied and null is returned.
					ClearChildNodes(Sentinel);
					m_id2Node.Clear();
					m_provider2ModelNode.Clear();
					m_model2ProviderNode.Clear();
					m_rootNodes = null;
				}

				return nodesToExpand;
			}
			finally
			{
				m_bInLoadSaveProperties = false;
			}
		}

		/// <summary>
		/// Returns the Ids of nodes added since the old roots. It returns null when any root lost a
		/// node, or when there are no roots at all.
		/// </summary>
		private IEnumerable<string> GetNodesToExpand(IPropertyNode[] oldRootNodes, IPropertyNode[] newRootNodes)
		{
			Debug.Assert(oldRootNodes != null, "oldRootNodes != null");
			Debug.Assert(newRootNodes != null, "newRootNodes != null");
			Debug.Assert(oldRootNodes.Length == newRootNodes.Length, "oldRootNodes.Length == newRootNodes.Length");

			LHashSet<string> newIds = new LHashSet<string>();
			bool bCanExpandNodes = false;
			for (int i = 0; i < oldRootNodes.Length; ++i)
			{
				PropertyTreeStructureComparer comparer = new PropertyTreeStructureComparer(oldRootNodes[i]);
				PropertyTreeStructureComparisonResult result = comparer.Compare(newRootNodes[i]);
				if (Fun.IsEmpty(result.RemovedNodes))
				{
					bCanExpandNodes = true;
					foreach (PropertyNode node in result.InsertedNodes)
					{
						newIds.Add(node.Id);
					}
				}
				else
				{
					bCanExpandNodes = false;
					break;
				}
			}
			if (!bCanExpandNodes)
			{
				return null;
			}
			return newIds;
		}
		
		/// <summary>
		/// Called if one or more properties have been changed.
		/// </summary>
		/// <param name="sender">The object which send the notification.</param>
		/// <param name="e">The PropertyModelEventArgs.</param>
		private void OnPropertiesChanged(object sender, PropertyModelEventArgs e)
		{
			// The event's nodes serve as keys into the provider-to-model map. Each one with a
			// model node first takes the value at its index, if one is given, and is then merged
			// into that model node.
			if (e != null)
			{
				IPropertyNode[] modelRootNodes = e.PropertyNodes;
				ArrayList alValue = e.Values;
				for (int i = 0; i < modelRootNodes.Length; i++)
				{
					PropertyNode mNode = (PropertyNode)modelRootNodes[i];
					PropertyNode pNode = GetNode(mNode);
					if (pNode != null)
					{
						if (alValue.Count > i)
						{
							mNode.PropertyItem.DataObject = alValue[i];
						}
						Merge(pNode, mNode);
					}
				}
			}
		}

		/// <summary>
		/// Walks a provider subtree and merges each node into its model counterpart. A node without
		/// a counterpart is skipped together with its children.
		/// </summary>
		private void Merge(PropertyNode providerNode)
		{
			PropertyNode modelNode = GetNode(providerNode);
			if (modelNode != null)
			{
				Merge(modelNode, providerNode);

				int nCount = providerNode.ChildCount;
				for (int i = 0; i < nCount; i++)
				{
					PropertyNode childNode = providerNode.GetChild(i) as PropertyNode;
					Merge(childNode);
				}
			}
		}

		private void Merge(PropertyNode modelNode, PropertyNode providerNode)
		{
			// A shared item instance may have changed in place, so the model row is simply told to
			// refresh.
			if (!object.ReferenceEquals(modelNode.PropertyItem, providerNode.PropertyItem))
			{
				// A different item is copied only when the names match, its DataObject is
				// non-null, and it is not Equal. The model then gets a clone, not the provider's
				// instance.
				if (modelNode.PropertyItem.Name.Equals(providerNode.PropertyItem.Name))
				{
					if (providerNode.PropertyItem.DataObject == null)
					{
						return; 
					}
					if (!providerNode.PropertyItem.Equals(modelNode.PropertyItem))
					{
						modelNode.PropertyItem = (PropertyItem)(providerNode.PropertyItem.Clone());
						modelNode.RaiseValueChanged(false);
					}
				}
			}
			else
			{
				// ref equality
				modelNode.RaiseValueChanged(false);
			}
		}
	}

	/// <summary>Compares the two property subtree structures.</summary>
	internal class PropertyTreeStructureComparer
	{	
		#region Constructors

		/// <summary>
		/// Holds the old subtree; Compare then checks a new subtree against it.
		/// </summary>
		internal PropertyTreeStructureComparer(IPropertyNode node)
		{
			Debug.Assert(node != null, "node != null");
			Debug.Assert(node is PropertyNode, "node is PropertyNode");
			m_rootNode = (PropertyNode)node;
		}

		#endregion

		#region Compare

		/// <summary>Compares the node with the root node of this object.</summary>
		/// <returns>The result of the comparison.</returns>
		internal PropertyTreeStructureComparisonResult Compare(IPropertyNode node)
		{
			Debug.Assert(node != null, "node != null");
			Debug.Assert(node is PropertyNode, "node is PropertyNode");
			
			PropertyTreeStructureComparisonResult result = new PropertyTreeStructureComparisonResult();
			PropertyNode propertyNode = (PropertyNode)node;
			DoCompare(m_rootNode, propertyNode, result);
			return result;
		}

		/// <summary>
		/// Children are matched by PropertyItem.Name at each level, and matched pairs are compared
		/// recursively. An unmatched old child is recorded as removed and an unmatched new child as
		/// inserted; their descendants are not recorded. Values are not compared, only names.
		/// </summary>
		private void DoCompare(PropertyNode oldNode, PropertyNode newNode, PropertyTreeStructureComparisonResult result)
		{
			Debug.Assert(oldNode != null, "oldNode != null");
			Debug.Assert(newNode != null, "newNode != null");
			Debug.Assert(result != null, "result != null");

			// find common nodes
			LDictionary<string, PropertyNode> oldChildren = FillChildrenByNameDictionary(oldNode);
			LDictionary<string, PropertyNode> newChildren = FillChildrenByNameDictionary(newNode);

			// search for removed nodes:
			foreach (KeyValuePair<string, PropertyNode> kv in oldChildren)
			{
				PropertyNode newChildNode;
				if (newChildren.TryGetValue(kv.Key, out newChildNode))
				{
					DoCompare(kv.Value, newChildNode, result);
				}
				else
				{
					// removed
					result.AddRemoved(kv.Value);
					continue;
				}
			}

			// search for newly inserted nodes
			foreach (KeyValuePair<string, PropertyNode> kv in newChildren)
			{
				PropertyNode oldChildNode;
				if (!oldChildren.TryGetValue(kv.Key, out oldChildNode))
				{
					// inserted
					result.AddInserted(kv.Value);
				}
			}
		}

		private LDictionary<string, PropertyNode> FillChildrenByNameDictionary(PropertyNode node)
		{
			LDictionary<string, PropertyNode> childrenByNameDictionary = new LDictionary<string, PropertyNode>(node.ChildCount);
			for (int i = 0; i < node.ChildCount; ++i)
			{
				PropertyNode childNode = (PropertyNode)node.GetChild(i);
				// Children with the same name collapse to the last one.
				childrenByNameDictionary[childNode.PropertyItem.Name] = childNode;
			}
			return childrenByNameDictionary;
		}
		#endregion

		#region Attributes

		private PropertyNode m_rootNode;
		#endregion
	}

	/// <summary>
	/// Describes the result of the comparison of two property subtrees.
	/// </summary>
	internal class PropertyTreeStructureComparisonResult
	{
		/// <summary>
		/// Nodes are listed in the order DoCompare finds them.
		/// </summary>
		private LList<PropertyNode> m_insertedNodes = new LList<PropertyNode>();
		private LList<PropertyNode> m_removedNodes = new LList<PropertyNode>();

		public IEnumerable<PropertyNode> RemovedNodes
		{
			get
			{
				return m_removedNodes;
			}
		}

		public IEnumerable<PropertyNode> InsertedNodes
		{
			get
			{
				return m_insertedNodes;
			}
		}

		internal void AddInserted(PropertyNode node)
		{
			Debug.Assert(node != null, "node != null");
			m_insertedNodes.Add(node);
		}

		internal void AddRemoved(PropertyNode node)
		{
			Debug.Assert(node != null, "node != null");
			m_removedNodes.Add(node);
		}
	}
}
