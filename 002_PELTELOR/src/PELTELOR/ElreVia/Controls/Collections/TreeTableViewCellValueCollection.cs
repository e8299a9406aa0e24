/*
 * Stores one display value per column and raises Changed after every clear, insert, remove or set
 * through the list, and when Placeholder flips. ReplacementValues swaps in a temporary set of
 * values while keeping the original ones, and setting it to null restores them. The swap works on
 * InnerList, so it raises no Changed event.
 */
using System;
using System.Collections;

namespace PELTELOR.ElreVia.Controls.Collections
{
	/// <summary>
	/// Represents a collection of objects displayed in a
	/// <see cref="TreeTableViewNode">TreeTableViewNode</see>, one for
	/// each visible <see cref="TableViewColumn">TableViewColumn</see>.
	/// The objects are stored in order of <see cref="TreeTableViewColumn">
	/// TreeTableViewColumn</see>.view index, which is the original index
	/// of the columns on the table, before they are moved or removed.
	/// </summary>
	public class TreeTableViewCellValueCollection: CollectionBase
	{
		#region Constructors and destructors

		public TreeTableViewCellValueCollection()
		{ }

		#endregion

		//--// Fields and properties /////////////////////////////////////

		public event EventHandler Changed;

		bool _placeholder;
		
		ArrayList _replacementBackup;

		internal bool Placeholder
		{
			get { return _placeholder; }
			set
			{
				// Changed is raised only when the flag actually changes.
				if (value != _placeholder)
				{
					_placeholder = value;
					this.OnChanged();
				}
			}
		}

		public IList ReplacementValues
		{
			set
			{
				if (value != null)
				{
					// A backup is taken only on the first replacement. Later replacements change
					// the shown values but keep that backup, so null always returns to the values
					// held before any replacement.
					if (_replacementBackup == null)
					{
						_replacementBackup = new ArrayList();
						_replacementBackup.AddRange(this.InnerList);
					}
					this.InnerList.Clear();
					this.InnerList.AddRange(value);
				}
				else
				{
					// Null with no active replacement does nothing.
					if (_replacementBackup == null)
						return;
					this.InnerList.Clear();
					this.InnerList.AddRange(_replacementBackup);
					_replacementBackup = null;
				}
			}
		}

		//--// List accessors ////

		public object this[int nModelColumnIndex]
		{
			// Going through List rather than InnerList makes CollectionBase call the completion
			// hooks below, which raise Changed.
			get { return this.List[nModelColumnIndex]; }
			set { this.List[nModelColumnIndex] = value; }
		}

		public int Add(object value)
		{
			return this.List.Add(value);
		}
		
		protected virtual void OnChanged()
		{
			if (this.Changed != null)
				this.Changed(this, EventArgs.Empty);
		}


		protected override void OnClearComplete()
		{
			this.OnChanged();
		}		
		protected override void OnInsertComplete(int nIndex, object value)
		{
			this.OnChanged();
		}		
		protected override void OnRemoveComplete(int nIndex, object value)
		{
			this.OnChanged();
		}		
		protected override void OnSetComplete(int nIndex, object oldValue, object newValue)
		{
			this.OnChanged();
		}
	}
}
