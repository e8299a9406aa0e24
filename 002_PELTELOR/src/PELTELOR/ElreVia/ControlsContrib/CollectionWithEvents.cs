using System.Collections;

namespace PELTELOR.ElreVia.ControlsContrib.Collections
{
	public delegate void CollectionClearHandler();
	public delegate void CollectionChangeHandler(int index, object value);

	/// <summary>
	/// A collection that tells of its changes: Clearing before it is cleared, Inserted after an
	/// element is added, Removed after an element is removed (a replaced element is removed,
	/// then the new one inserted).
	/// </summary>
	public class CollectionWithEvents : CollectionBase
	{
		public event CollectionClearHandler Clearing;
		public event CollectionChangeHandler Inserted;
		public event CollectionChangeHandler Removed;

		protected override void OnClear()
		{
			base.OnClear();
			if (Clearing != null)
				Clearing();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (Inserted != null)
				Inserted(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (Removed != null)
				Removed(index, value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			if (Removed != null)
				Removed(index, oldValue);
			if (Inserted != null)
				Inserted(index, newValue);
		}
	}
}
