using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// A dictionary keyed by sequences. Each node holds the data for the sequence of edge labels
	/// from the root to it, and child edges are ordered by the comparer.
	/// </summary>
	[DebuggerDisplay("Count={Count}")]
	public class Trie<T, D> : IDictionary<IList<T>, D>
	{
		// the root node
		private Node m_root;

		// comparer for T values stored in edges
		private readonly IComparer<T> m_cmp;

		// number of elements of trie
		private int m_iCount;

		public Trie() : this(Comparer<T>.Default.Compare)
		{
		}

		public Trie(Comparison<T> cmp)
		{
			// The root has no parent (its Target is null). Walks up the tree stop on this, for
			// example in PruneEmptyBranch and GetSequence.
			m_root = new Node(default(T), null);
			m_cmp = new Cmp(cmp);
			m_iCount = 0;
		}

		public Trie(IComparer<T> cmp)
		{
			m_root = new Node(default(T), null);
			m_cmp = cmp;
			m_iCount = 0;
		}

		/// <summary>
		/// Determines if the given sequence has a prefix in the trie.
		/// </summary>
		/// <remarks>
		/// The sequence itself is also considered to be a prefix of itself
		/// and so if the sequence itself is in the trie this function will
		/// also return true.
		/// To determine weather the sequence itself is in the trie use
		/// ContainsKey
		/// </remarks>
		/// <param name="seq">A sequence.</param>
		/// <returns>True if the sequence has a prefix in the trie.</returns>
		public bool ContainsPrefix(IList<T> seq)
		{
			if (seq == null) throw new ArgumentNullException("Trie");
			int nCount = seq.Count;
			Node ndCur = m_root;
			int i = 0;
			Node ndChild = null;
			// find node for sequence
			while (!ndCur.ContainsData && i != nCount
				&& (ndChild = ndCur.GetChild(seq[i])) != null)
			{
				ndCur = ndChild;
				++i;
			}
			return ndCur.ContainsData;
		}

		public IEnumerable<ITrieNode> Prefixes(IList<T> seq)
		{
			if (seq == null) throw new ArgumentNullException("Prefixes");
			int nCount = seq.Count;
			Node ndCur = m_root;
			int i = 0;
			// find node for sequence
			while (ndCur != null)
			{
				// Yields the nodes of stored prefixes in order of increasing length, from the root
				// up to seq itself if seq is stored.
				if (ndCur.ContainsData)
				{
					yield return ndCur;
				}
				ndCur = (i != nCount) ? ndCur.GetChild(seq[i]) : null;
				++i;
			}
		}

		/// <summary>
		/// Adds additional suffixes to a sequence that is already in the trie.
		/// If the prefix is not in the trie nothing happens.
		/// <remarks>
		/// If the suffixes have prefixes themselves the existing suffixes
		/// of that prefix will be lost and must be reinserted via call to
		/// <see cref="Add"/>.
		/// </remarks>
		/// </summary>
		public void AddSuffixes(IList<T> prefix, IEnumerable<Pair<IList<T>, D>> suffixes)
		{
			if (prefix == null || suffixes == null)
				throw new ArgumentNullException("Trie");
			// Returns early for no suffixes, so an empty request does not create nodes for prefix.
			if (Fun.IsEmpty(suffixes)) return;
			// Creates the prefix path if it is missing, so the prefix does not have to be stored
			// already.
			Node ndStart = AddNodesForSeq(m_root, prefix);
			List<IList<T>> lstAdded = new List<IList<T>>();
			foreach (Pair<IList<T>, D> ch in suffixes)
			{
				Node nd = AddNodesForSeq(ndStart, ch.first);
				// A duplicate suffix undoes the suffixes already added in this call before
				// throwing. Nodes on the new paths are pruned by Remove.
				if (nd.ContainsData)
				{
					// remove inserted again
					foreach (IList<T> added in lstAdded)
					{
						Remove((IList<T>)Fun.Join(prefix, added));
					}
					throw new ArgumentException("The sequence is already in the trie");
				}
				lstAdded.Add(ch.first);
				nd.SetData(ch.second);
				++m_iCount;
			}
		}

		/// <summary>
		/// Breaks away the subtrie of this trie that starts with prefix.
		/// </summary>
		public Trie<T, D> ExtractSubtrie(IList<T> prefix)
		{
			if (prefix == null) throw new ArgumentNullException("ExtractSubtrie");
			int nCountBackup = this.Count;
			// The new trie shares the comparer, so sibling ordering and lookups behave the same in
			// both tries.
			Trie<T, D> trieSubtrie = new Trie<T, D>(m_cmp);
			int nKeyLength = prefix.Count;
			Node ndSub =  FindNode(prefix);
			// prefix may be empty !!!
			if (ndSub != null && nKeyLength == 0)
			{
				// happens e.g. when trying to extract from empty trie
				trieSubtrie.m_root = this.m_root;
				trieSubtrie.m_iCount = this.m_iCount;
				// give trie to caller, reinitialize this trie
				this.m_root = new Node(default(T), null);
				this.m_iCount = 0;
			}
			else if (ndSub != null)
			{
				// count subtrie elements
				int nCount = CountElems(ndSub);
				// remove subtrie
				Node nd = ndSub.ParentLink.Target;
				Debug.Assert(nd != null);
				Debug.Assert(m_cmp.Compare(ndSub.ParentLink.Label, prefix[nKeyLength - 1]) == 0);
				// Detaches ndSub from its parent first, then prunes ancestors that are now empty,
				// so no dead branch is left in this trie.
				nd.RemoveChild(prefix[nKeyLength - 1]);
				PruneEmptyBranch(nd);
				m_iCount -= nCount;
				// include subtrie into new trie
				trieSubtrie
					.AddNodesForSeq(trieSubtrie.m_root, (IList<T>)Fun.TakeN(nKeyLength - 1, prefix))
					.AddChild(prefix[nKeyLength - 1], m_cmp, ndSub);
				trieSubtrie.m_iCount = nCount;
			}
			// Each element ends up in exactly one of the two tries.
			Debug.Assert(nCountBackup == (this.Count + trieSubtrie.Count));
			return trieSubtrie;
		}

		private static int CountElems(Node nd)
		{
			int nCount = 0;
			if (nd.ContainsData) ++nCount;
			foreach (Edge ch in nd.Children)
			{
				nCount += CountElems(ch.Target);
			}
			return nCount;
		}

		/// <summary>
		/// Adds a new sequence with its associated data to the trie.
		/// </summary>
		/// <param name="seq">A sequence to insert into the trie</param>
		/// <param name="data">The data associated with the sequence</param>
		/// <exception cref="ArgumentException">The sequence is already in
		/// the trie.</exception>
		public void Add(IList<T> seq, D data)
		{
			// Existing nodes are reused. A stored key throws only after any missing nodes have
			// been created. A null seq throws ArgumentNullException.
			Node ndLast = AddNodesForSeq(m_root, seq);
			if (ndLast.ContainsData)
			{
				throw new ArgumentException("The sequence is already in the trie");
			}
			ndLast.SetData(data);
			++m_iCount;
		}

		/// <summary>
		/// Adds the nodes for a given sequence to the graph. If a node already
		/// exists no new node is created.
		/// </summary>
		/// <param name="seq">A sequence.</param>
		/// <returns>The last node in the sequence</returns>
		private Node AddNodesForSeq(Node ndStart, IList<T> seq)
		{
			Debug.Assert(ndStart != null);
			if (seq == null) throw new ArgumentNullException("Trie");
			int nCount = seq.Count;
			Node ndCur = ndStart;
			int i = 0;
			Node ndChild = null;
			// follow existing nodes
			while (i != nCount && (ndChild = ndCur.GetChild(seq[i])) != null)
			{
				ndCur = ndChild;
				++i;
			}
			// add new nodes
			for (; i != nCount; ++i)
			{
				ndCur = ndCur.AddChild(seq[i], m_cmp);
			}
			return ndCur;
		}

		public bool ContainsKey(IList<T> key)
		{
			Node nd = FindNode(key);
			return nd != null && nd.ContainsData;
		}

		public ICollection<IList<T>> Keys
		{
			get
			{
				return
					Fun.CollFromEnum(Count,
						Fun.Map<KeyValuePair<IList<T>, D>, IList<T>>(KVPKey<IList<T>, D>, this));
			}
		}

		public bool Remove(IList<T> key)
		{
			Node nd = FindNode(key);
			if (nd == null || !nd.ContainsData)
			{
				return false;
			}
			// Clears only the flag and leaves the data in the node. The node can then be pruned if
			// it is now empty.
			nd.RemoveData();
			PruneEmptyBranch(nd);
			--m_iCount;
			return true;
		}

		private void PruneEmptyBranch(Node nd)
		{
			Node ndCur = nd;
			// follow ParentLink to parent and prune the branch if current node
			// has no childen and doesn't contain data
			for(Edge ed = ndCur.ParentLink;
				ed.Target != null && ndCur.NumChildren == 0 && !ndCur.ContainsData;
				ndCur = ed.Target, ed = ndCur.ParentLink)
			{
				ed.Target.RemoveChild(ed.Label);
			}
		}

		public bool TryGetValue(IList<T> key, out D value)
		{
			Node nd = FindNode(key);
			if (nd != null && nd.ContainsData)
			{
				value = nd.Data;
				return true;
			}
			value = default(D);
			return false;
		}

		public ICollection<D> Values
		{
			get
			{
				return
					Fun.CollFromEnum(Count,
						Fun.Map<KeyValuePair<IList<T>, D>, D>(KVPValue<IList<T>, D>, this));
			}
		}

		public D this[IList<T> key]
		{
			get
			{
				Node nd = FindNode(key);
				if (nd == null || !nd.ContainsData)
				{
					throw new KeyNotFoundException("Trie");
				}
				return nd.Data;
			}
			set
			{
				Node nd = FindNode(key);
				// The setter inserts a key that is missing and overwrites one that is stored.
				if (nd == null || !nd.ContainsData)
				{
					Add(key, value);
				}
				else nd.SetData(value);
			}
		}

		#region ICollection<KeyValuePair<IList<T>, D>> Members

		public void Add(KeyValuePair<IList<T>, D> item)
		{
			Add(item.Key, item.Value);
		}

		public void Clear()
		{
			m_root = new Node(default(T), null);
			m_iCount = 0;
		}

		public bool Contains(KeyValuePair<IList<T>, D> item)
		{
			Node nd = FindNode(item.Key);
			// Values are compared with object.Equals, so reference types use their own Equals.
			return nd!=null && nd.ContainsData
				&& object.Equals(nd.Data, item.Value);
		}

		public void CopyTo(KeyValuePair<IList<T>, D>[] array, int arrayIndex)
		{
			// No bounds check is made. The array must have room for Count elements starting at
			// arrayIndex.
			foreach (KeyValuePair<IList<T>, D> elem in this)
			{
				array[arrayIndex++] = elem;
			}
		}

		public int Count
		{
			get { return m_iCount; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(KeyValuePair<IList<T>, D> item)
		{
			if (!Contains(item)) return false;
			return Remove(item.Key);
		}

		#endregion

		#region IEnumerable<KeyValuePair<IList<T>, D>> Members

		/// <summary>
		/// Rebuilds each key from the Down and Up events. The keys come out in depth-first order,
		/// with each node before its children and siblings in comparer order. Every key is a new
		/// list.
		/// </summary>
		public IEnumerator<KeyValuePair<IList<T>, D>> GetEnumerator()
		{
			List<T> lstPath = new List<T>();
			foreach (WalkEvent ev in GetWalk())
			{
				switch (ev.KindOf)
				{
				case TrieWalkStep.Down: lstPath.Add(ev.Compo); break;
				case TrieWalkStep.Up:
					Debug.Assert(lstPath.Count != 0);
					lstPath.RemoveAt(lstPath.Count - 1);
					break;
				case TrieWalkStep.Data:
					{
						List<T> seq = new List<T>(lstPath);
						yield return new KeyValuePair<IList<T>, D>(seq, ev.Data);
						break;
					}
				} // end switch (ev.KindOf)
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public class WalkEvent
		{
			private TrieWalkStep m_kind;
			private T m_compo;
			private D m_data;

			internal WalkEvent(TrieWalkStep kind, T compo, D data)
			{
				// Asserts that Down events carry a label and Data events carry data.
				Debug.Assert(kind != TrieWalkStep.Down || compo != null);
				Debug.Assert(kind != TrieWalkStep.Data || data != null);
				m_kind = kind;
				m_compo = compo;
				m_data = data;
			}

			public TrieWalkStep KindOf
			{
				get { return m_kind; }
			}

			public T Compo
			{
				get { return m_compo; }
			}

			public D Data
			{
				get { return m_data; }
			}

			internal static WalkEvent CreateUp()
			{
				return new WalkEvent(TrieWalkStep.Up, default(T), default(D));
			}

			internal static WalkEvent CreateDown(T compo)
			{
				return new WalkEvent(TrieWalkStep.Down, compo, default(D));
			}

			internal static WalkEvent CreateData(D data)
			{
				return new WalkEvent(TrieWalkStep.Data, default(T), data);
			}
		}

		/// <summary>
		/// Each stack entry is the child enumerator of one node on the current path. Data is
		/// yielded right after the Down event for a node and before its children.
		/// </summary>
		public IEnumerable<WalkEvent> GetWalk()
		{
			Stack<IEnumerator<Edge>> stkAdditional = new Stack<IEnumerator<Edge>>();
			stkAdditional.Push(m_root.Children.GetEnumerator());
			if (m_root.ContainsData)
			{
				yield return WalkEvent.CreateData(m_root.Data);
			}
			Node nd = null;
			while (stkAdditional.Count > 0)
			{
				IEnumerator<Edge> enum_children = stkAdditional.Peek();
				if (!enum_children.MoveNext())
				{
					stkAdditional.Pop();
					// stop if we have completed the nested search
					if (stkAdditional.Count == 0)
					{
						break;
					}
					yield return WalkEvent.CreateUp();
					continue;
				}
				
				// descent
				Edge ed = enum_children.Current;
				nd = ed.Target;
				yield return WalkEvent.CreateDown(ed.Label);

				// control inner while loop
				stkAdditional.Push(nd.Children.GetEnumerator());
				if (nd.ContainsData)
				{
					yield return WalkEvent.CreateData(nd.Data);
				}
				nd = null;
			}
		}

		/// <summary>
		/// Finds the node reached by the given sequence.
		/// </summary>
		/// <param name="seq">A sequence.</param>
		/// <returns>The node or null if the sequence leaves the trie</returns>
		private Node FindNode(IList<T> seq)
		{
			if (seq == null) throw new ArgumentNullException("Trie");
			int nCount = seq.Count;
			Node ndCur = m_root;
			int i = 0;
			Node ndChild = null;
			// find node for sequence
			while (i != nCount && (ndChild = ndCur.GetChild(seq[i])) != null)
			{
				ndCur = ndChild;
				++i;
			}
			// A partial match returns null. An empty seq returns the root.
			if (i != nCount) return null;
			return ndCur;
		}

		private static U KVPKey<U, V>(KeyValuePair<U, V> kvp)
		{
			return kvp.Key;
		}

		private static V KVPValue<U, V>(KeyValuePair<U, V> kvp)
		{
			return kvp.Value;
		}

		internal class Node : ITrieNode
		{
			// Contains the label T of the incoming edge and a link to the parent.
			private Edge m_parentLink;

			// data and flag if data is valid
			private D m_data;
			/// <summary>
			/// Tracks whether the node holds data separately from m_data, so a default(D) value can
			/// still be stored.
			/// </summary>
			private bool m_bDataValid;

			// dictionary mapping from labels of outgoing Edges (T) to target Nodes
			private SortedDictionary<T, Node> m_children;

			/// <summary>
			/// Create a new node.
			/// </summary>
			/// <param name="key">The seq element represented by the label.</param>
			/// <param name="ndParent">A link to the parent node.</param>
			public Node(T key, Node ndParent)
			{
				m_parentLink = Edge.Create(key, ndParent);
				m_data = default(D);
				m_bDataValid = false;
				m_children = null;
			}

			/// <summary>
			/// Gets the link to the parent node together with the label of
			/// the incoming edge.
			/// </summary>
			public Edge ParentLink
			{
				get { return m_parentLink; }
			}

			public void SetData(D d)
			{
				m_data = d;
				m_bDataValid = true;
			}

			public void RemoveData()
			{
				m_bDataValid = false;
			}

			public D Data
			{
				get
				{
					Debug.Assert(this.ContainsData);
					return m_data;
				}
			}

			public bool ContainsData
			{
				get { return m_bDataValid; }
			}

			/// <summary>
			/// Searches for a child node through an Edge with a certain label.
			/// </summary>
			/// <param name="t">The label of the Edge to the target node</param>
			/// <returns>The child node or null if none exists</returns>
			public Node GetChild(T t)
			{
				Node nd;
				if (m_children == null || !m_children.TryGetValue(t, out nd))
				{
					return null;
				}
				return nd;
			}

			/// <summary>
			/// Adds a child node.
			/// </summary>
			/// <param name="t">The label of the new Edge</param>
			/// <returns>The new node</returns>
			public Node AddChild(T t, IComparer<T> cmp)
			{
				Node nd = new Node(t, this);
				AddChild(t, cmp, nd);
				return nd;
			}

			public void AddChild(T t, IComparer<T> cmp,  Node nd)
			{
				if (m_children == null)
				{
					// Children are created lazily, so leaves carry no dictionary. A duplicate
					// label throws from SortedDictionary.Add.
					m_children = new SortedDictionary<T, Node>(cmp);
				}
				m_children.Add(t, nd);
				nd.m_parentLink = Edge.Create(t, this);
			}


			public void RemoveChild(T t)
			{
				Debug.Assert(NumChildren > 0);
				bool bRemoved = m_children.Remove(t);
				Debug.Assert(bRemoved);
			}

			public int NumChildren
			{
				get
				{
					if (m_children != null)
					{
						return m_children.Count;
					}
					return 0;
				}
			}

			/// <summary>
			/// Returns an enumerator of child nodes.
			/// </summary>
			/// <returns>An enumerator of child nodes</returns>
			public IEnumerable<Edge> Children
			{
				get
				{
					if (m_children == null)
					{
						// A leaf yields an empty sequence, so callers can iterate without a null
						// check.
						return Fun.Tuple(new Edge[] { });
					}
					else
					{
						return
							Fun.Map<KeyValuePair<T, Node>, Edge>(Edge.Create, m_children);
					}
				}
			}

			/// <summary>
			/// Reconstructs the associated seq to this node. (I.e. the sequence
			/// of labels on the Edges from the root to this node.)
			/// </summary>
			/// <returns>The seq</returns>
			public IList<T> GetSequence()
			{
				List<T> seq = new List<T>();
				Node nd = this;
				// Collects the labels from this node up to the root, then reverses them. The root
				// gives an empty list.
				while (nd.ParentLink.Target != null)
				{
					seq.Add(nd.ParentLink.Label);
					nd = nd.ParentLink.Target;
				}
				seq.Reverse();
				return seq;
			}

			public override string ToString()
			{
				StringBuilder sbdChildren = new StringBuilder();
				sbdChildren.Append("[");
				bool bFirst = true;
				foreach (Edge ch in this.Children)
				{
					if (!bFirst)
					{
						sbdChildren.Append(", ");
					}
					else bFirst = false;
					sbdChildren.Append(ch.Label.ToString());
				}
				sbdChildren.Append("]");
				return String.Format("ContainsData: {0}, data: {1}, children: {2}",
					this.ContainsData, this.ContainsData ? this.Data : default(D),
					sbdChildren.ToString());
			}
		} // end class Node

		internal struct Edge
		{
			private KeyValuePair<T, Node> m_kvp;

			public Edge(KeyValuePair<T, Node> kvp)
			{
				m_kvp = kvp;
			}

			public T Label
			{
				get { return m_kvp.Key; }
			}

			public Node Target
			{
				get { return m_kvp.Value; }
			}

			public static Edge Create(KeyValuePair<T, Node> kvp)
			{
				return new Edge(kvp);
			}

			public static Edge Create(T label, Node nd)
			{
				return new Edge(new KeyValuePair<T, Node>(label, nd));
			}

			public override string ToString()
			{
				return String.Format("label: {0}, target: {1}", this.Label, this.Target);
			}
		} // end of struct Edge

		/// <summary>
		/// Default comparer calls a given Comparison delegate
		/// </summary>
		private class Cmp : IComparer<T>
		{
			private Comparison<T> m_cmp;

			public Cmp(Comparison<T> cmp)
			{
				m_cmp = cmp;
			}
			#region IComparer<T> Members

			public int Compare(T x, T y)
			{
				return m_cmp(x, y);
			}

			#endregion
		} // end of class Cmp

		public interface ITrieNode
		{
			D Data { get; }
			IList<T> GetSequence();
		} // end of interface ITrieNode
	} // end of class Trie<T, D>
} // end of namespace PELTELOR.ElreVia.Utilities
