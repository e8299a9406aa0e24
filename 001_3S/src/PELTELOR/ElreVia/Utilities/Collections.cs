using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>The library's list type.</summary>
	public class LList<T> : List<T>
	{
		public LList() { }
		public LList(int capacity) : base(capacity) { }
	}

	/// <summary>The library's dictionary type.</summary>
	public class LDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		public LDictionary() { }
		public LDictionary(int capacity) : base(capacity) { }
	}

	/// <summary>The library's hash set type.</summary>
	public class LHashSet<T> : HashSet<T>
	{
		public LHashSet() { }
	}

	/// <summary>A set of unique elements.</summary>
	public class Set<T> : HashSet<T>
	{
		public Set(IEqualityComparer<T> comparer) : base(comparer) { }
	}
}
