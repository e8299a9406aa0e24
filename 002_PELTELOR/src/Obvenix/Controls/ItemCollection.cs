/*
 * Keeps an ordered list of items and raises paired before-and-after events around adding,
 * inserting, removing and clearing. The public collection stores everything in one private
 * List<T>, and the enumerator class walks that same list by index instead of a copy. Add and
 * Insert reject null items. Removal events carry the item's index before removal and -1 afterward.
 * Subclasses can hook every change by overriding the protected On* methods, each of which invokes
 * its event only when handlers are attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Obvenix.Controls
{
    /// <summary>
    /// Walks the given list by position with no version check, so Current reads whatever the list
    /// holds at that index right now.
    /// </summary>
    class ItemCollectionEnmuerator<T> : IEnumerator<T>
    {
        private List<T> items;
        private int postion = -1;
        public ItemCollectionEnmuerator(List<T> items)
        {
            this.items = items;
            postion = -1;
        }

        #region IEnumerator<T> 成员

        public T Current
        {
            get {
                return items[postion];
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Dispose only rewinds the position; the enumerator holds nothing else to release.
        /// </summary>
        public void Dispose()
        {
            postion = -1;
        }

        #endregion

        #region IEnumerator 成员

        object IEnumerator.Current
        {
            get {
                return items[postion];
            }
        }
		/// <summary>
		/// Advances only while a further index exists: for 3 items the position goes 0, 1, 2, and
		/// the fourth call returns false and leaves it at 2.
		/// </summary>
		public bool MoveNext()
		{
			if (postion < items.Count - 1)
			{
				postion++;
				return true;
			}
			return false;
		}

		public void Reset()
		{
			postion = -1;
		}

        #endregion
    }

    public class ItemCollection<T> : CollectionBase, IList<T>, IList
    {
        /// <summary>
        /// Every member of the collection reads and writes this list, and GetEnumerator hands it
        /// straight to the enumerator.
        /// </summary>
        private List<T> cache;

        #region Constractor
        public ItemCollection()
        {
            cache = new List<T>();
        }
        #endregion Constractor

        #region EventHandlers
        public event EventHandler<ItemCollectionAddEventArgs<T>> ItemAdding;
        public event EventHandler<ItemCollectionAddEventArgs<T>> ItemAdded;
        public event EventHandler<ItemCollectionRemoveEventArgs<T>> ItemRemoving;
        public event EventHandler<ItemCollectionRemoveEventArgs<T>> ItemRemoved;
        public event EventHandler<ItemCollectionUpdateEventArgs<T>> ItemUpdating;
        public event EventHandler<ItemCollectionUpdateEventArgs<T>> ItemUpdated;
        public event EventHandler ItemClearBefore;
        public event EventHandler ItemClearAfter;
        #endregion EventHandlers

        #region IList<T> 成员

		/// <summary>
		/// ItemAdding gets the index the item is about to take (the current count) and ItemAdded
		/// its actual index; with 2 existing items both report 2.
		/// </summary>
		public void Add(T item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			OnItemAdding(new ItemCollectionAddEventArgs<T>() { NewIndex = cache.Count, NewItem = item });
			cache.Add(item);
			OnItemAdded(new ItemCollectionAddEventArgs<T>() { NewIndex = cache.Count - 1, NewItem = item });
		}

		/// <summary>
		/// Handlers of ItemClearBefore can still see every item, while ItemClearAfter runs on an
		/// empty list.
		/// </summary>
		public void Clear()
		{
			OnItemClearBefore(new EventArgs());
			cache.Clear();
			OnItemClearAfter(new EventArgs());
		}

		public bool Contains(T item)
		{
			return cache.Contains(item);
		}

		public int Count
		{
			get
			{
				return cache.Count;
			}
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			cache.CopyTo(array, arrayIndex);
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// ItemRemoving gets the item's current index, or -1 if it is absent, and ItemRemoved
		/// always gets -1. Both events fire even when nothing matched, so callers must check the
		/// returned bool.
		/// </summary>
		public bool Remove(T item)
		{
			OnItemRemoving(new ItemCollectionRemoveEventArgs<T>() { RemoveIndex = IndexOf(item), RemoveItem = item });
			bool result = cache.Remove(item);
			OnItemRemoved(new ItemCollectionRemoveEventArgs<T>() { RemoveIndex = -1, RemoveItem = item });
			return result;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return new ItemCollectionEnmuerator<T>(cache);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int IndexOf(T item)
		{
			return cache.IndexOf(item);
		}

		/// <summary>
		/// Reads the item first so both events can carry it; an out-of-range index throws here
		/// before any event fires. The new modifier hides the CollectionBase RemoveAt.
		/// </summary>
		public new void RemoveAt(int index)
		{
			T item = cache[index];
			OnItemRemoving(new ItemCollectionRemoveEventArgs<T>() { RemoveIndex = index, RemoveItem = item });
			cache.RemoveAt(index);
			OnItemRemoved(new ItemCollectionRemoveEventArgs<T>() { RemoveIndex = -1, RemoveItem = item });
		}

		/// <summary>
		/// Same null check and event pair as Add, but both events report the caller's index. A bad
		/// index throws from List.Insert after ItemAdding has already fired.
		/// </summary>
		public void Insert(int index, T item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			OnItemAdding(new ItemCollectionAddEventArgs<T>() { NewIndex = index, NewItem = item });
			cache.Insert(index, item);
			OnItemAdded(new ItemCollectionAddEventArgs<T>() { NewIndex = index, NewItem = item });
		}

		/// <summary>
		/// Assigning through the indexer replaces the stored item directly, with no null check and
		/// no event.
		/// </summary>
		public T this[int index]
		{
			get
			{
				return cache[index];
			}
			set
			{
				cache[index] = value;
			}
		}

		object IList.this[int index]
		{
			get
			{
				return cache[index];
			}
			set
			{
				// A value that isn't a T makes the cast throw before the list changes.
				cache[index] = (T)value;
			}
		}
		#endregion

		#region EventBind
		/// <summary>
		/// Each On* method invokes its event only when at least one handler is attached. Overriding
		/// one lets a subclass act before the handlers run or instead of them.
		/// </summary>
		protected virtual void OnItemAdding(ItemCollectionAddEventArgs<T> e)
		{
			if (ItemAdding != null)
			{
				ItemAdding(this, e);
			}
		}

		protected virtual void OnItemAdded(ItemCollectionAddEventArgs<T> e)
		{
			if (ItemAdded != null)
			{
				ItemAdded(this, e);
			}
		}

		protected virtual void OnItemRemoving(ItemCollectionRemoveEventArgs<T> e)
		{
			if (ItemRemoving != null)
			{
				ItemRemoving(this, e);
			}
		}

		protected virtual void OnItemRemoved(ItemCollectionRemoveEventArgs<T> e)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved(this, e);
			}
		}

		protected virtual void OnItemUpdating(ItemCollectionUpdateEventArgs<T> e)
		{
			if (ItemUpdating != null)
			{
				ItemUpdating(this, e);
			}
		}

		protected virtual void OnItemUpdated(ItemCollectionUpdateEventArgs<T> e)
		{
			if (ItemUpdated != null)
			{
				ItemUpdated(this, e);
			}
		}

		protected virtual void OnItemClearBefore(EventArgs e)
		{
			if (ItemClearBefore != null)
			{
				ItemClearBefore(this, e);
			}
		}

		protected virtual void OnItemClearAfter(EventArgs e)
		{
			if (ItemClearAfter != null)
			{
				ItemClearAfter(this, e);
			}
		}

		#endregion
	}

	/// <summary>
	/// Removal events set RemoveIndex to the position before removal on the "removing" side and to
	/// -1 on the "removed" side.
	/// </summary>
	public class ItemCollectionRemoveEventArgs<T> : EventArgs
	{
		public T RemoveItem { get; set; }
		public int RemoveIndex { get; set; }
    }
}
