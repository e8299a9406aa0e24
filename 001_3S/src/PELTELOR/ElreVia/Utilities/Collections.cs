using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>The library's list type.</summary>
	public class LList<T> : List<T>
	{
		public LList() { }
		public LList(int capacity) : base(capacity) { }
		public LList(IEnumerable<T> collection) : base(collection) { }
	}

	/// <summary>The library's dictionary type.</summary>
	public class LDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		public LDictionary() { }
		public LDictionary(int capacity) : base(capacity) { }
		public LDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
	}

	/// <summary>The library's hash set type.</summary>
	public class LHashSet<T> : HashSet<T>
	{
		public LHashSet() { }
		public LHashSet(IEqualityComparer<T> comparer) : base(comparer) { }
		public LHashSet(IEnumerable<T> collection) : base(collection) { }
	}

	/// <summary>A set of unique elements.</summary>
	public class Set<T> : HashSet<T>
	{
		public Set() { }
		public Set(IEqualityComparer<T> comparer) : base(comparer) { }
		public Set(IEnumerable<T> collection) : base(collection) { }
	}
}
