using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// A multicast delegate that holds the targets of its handlers weakly, so a subscriber that
	/// is no longer referenced elsewhere can be collected. A handler that is already in the list
	/// (same target, same method) is not added again. Handlers without a target (static methods)
	/// are held strongly.
	/// </summary>
	public sealed class WeakMulticastDelegate
	{
		private sealed class Entry
		{
			public readonly WeakReference Target;
			public readonly Delegate StaticHandler;
			public readonly MethodInfo Method;

			public Entry(Delegate handler)
			{
				Method = handler.Method;
				if (handler.Target == null)
					StaticHandler = handler;
				else
					Target = new WeakReference(handler.Target);
			}

			public bool IsAlive
			{
				get { return StaticHandler != null || Target.IsAlive; }
			}

			public bool Matches(Delegate handler)
			{
				if (Method != handler.Method)
					return false;
				if (StaticHandler != null)
					return handler.Target == null;
				return ReferenceEquals(Target.Target, handler.Target);
			}
		}

		private readonly List<Entry> _entries = new List<Entry>();

		/// <summary>
		/// Adds the handlers of <paramref name="value"/> that are not in <paramref name="wmd"/> yet.
		/// Creates the list when <paramref name="wmd"/> is null.
		/// </summary>
		public static WeakMulticastDelegate CombineUnique(WeakMulticastDelegate wmd, Delegate value)
		{
			if (value == null)
				return wmd;
			if (wmd == null)
				wmd = new WeakMulticastDelegate();
			wmd.Purge();
			foreach (Delegate handler in value.GetInvocationList())
			{
				if (!wmd.Contains(handler))
					wmd._entries.Add(new Entry(handler));
			}
			return wmd;
		}

		/// <summary>
		/// Removes the handlers of <paramref name="value"/>; returns null when no handler is left.
		/// </summary>
		public static WeakMulticastDelegate Remove(WeakMulticastDelegate wmd, Delegate value)
		{
			if (wmd == null)
				return null;
			if (value != null)
			{
				foreach (Delegate handler in value.GetInvocationList())
					wmd._entries.RemoveAll(e => e.Matches(handler));
			}
			wmd.Purge();
			return wmd._entries.Count == 0 ? null : wmd;
		}

		/// <summary>
		/// Calls every handler whose target is still alive with the given arguments, in the
		/// order they were added. Handlers of collected targets are dropped.
		/// </summary>
		public void Invoke(params object[] args)
		{
			Entry[] entries = _entries.ToArray();
			foreach (Entry entry in entries)
			{
				object target = null;
				if (entry.StaticHandler == null)
				{
					target = entry.Target.Target;
					if (target == null)
					{
						_entries.Remove(entry);
						continue;
					}
				}
				try
				{
					entry.Method.Invoke(target, args);
				}
				catch (TargetInvocationException ex) when (ex.InnerException != null)
				{
					ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				}
			}
		}

		private bool Contains(Delegate handler)
		{
			foreach (Entry entry in _entries)
			{
				if (entry.Matches(handler))
					return true;
			}
			return false;
		}

		private void Purge()
		{
			_entries.RemoveAll(e => !e.IsAlive);
		}
	}
}
