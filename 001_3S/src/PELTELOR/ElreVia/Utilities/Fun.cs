using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// Small functional helpers over sequences.
	/// </summary>
	public static class Fun
	{
		public static T[] ToArr<T>(IEnumerable<T> seq)
		{
			return new List<T>(seq).ToArray();
		}

		public static bool IsEmpty<T>(IEnumerable<T> seq)
		{
			using (IEnumerator<T> e = seq.GetEnumerator())
				return !e.MoveNext();
		}

		public static IEnumerable<TResult> Map<T, TResult>(Converter<T, TResult> f, IEnumerable<T> seq)
		{
			foreach (T item in seq)
				yield return f(item);
		}

		/// <summary>A read-only collection of <paramref name="count"/> elements over a sequence.</summary>
		public static ICollection<T> CollFromEnum<T>(int count, IEnumerable<T> seq)
		{
			List<T> list = new List<T>(count);
			list.AddRange(seq);
			return list.AsReadOnly();
		}

		/// <summary>The elements of <paramref name="first"/> followed by those of <paramref name="second"/>, as a list.</summary>
		public static IEnumerable<T> Join<T>(IEnumerable<T> first, IEnumerable<T> second)
		{
			List<T> list = new List<T>(first);
			list.AddRange(second);
			return list;
		}

		/// <summary>The first <paramref name="n"/> elements of a sequence, as a list.</summary>
		public static IEnumerable<T> TakeN<T>(int n, IEnumerable<T> seq)
		{
			List<T> list = new List<T>();
			if (n <= 0)
				return list;
			foreach (T item in seq)
			{
				list.Add(item);
				if (list.Count == n)
					break;
			}
			return list;
		}

		/// <summary>A sequence of the given elements.</summary>
		public static IEnumerable<T> Tuple<T>(params T[] items)
		{
			return items;
		}
	}
}
