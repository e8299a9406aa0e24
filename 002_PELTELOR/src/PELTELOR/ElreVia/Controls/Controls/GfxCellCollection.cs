/*
 * Holds an ordered list of GfxCell items owned either by a GfxEdControl or by a parent GfxCell.
 * Each insert or replace sets the cell's Container to this collection and raises CellAdded on the
 * owner; each removal raises CellRemoved and then clears Container. The constructor that copies an
 * existing collection fills the list and then locks it as read-only. That copy has no owner, so it
 * sets no Container and raises no events. Three event-argument classes carry a cell, an attribute
 * change and a text change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region --- GfxCellCollection ---
	public class GfxCellCollection : IList<GfxCell>
	{
		#region Init
		/// <summary>
		/// Builds a read-only copy; _modifiable is set to true only for the duration of the fill
		/// loop.
		/// </summary>
		internal GfxCellCollection(ICollection<GfxCell> c)
		{
			if (c == null)
				throw new ArgumentNullException("c");
			this._modifiable = true;
			foreach(GfxCell cell in c)
				this.Add(cell);
			this._modifiable = false;
		}

		/// <summary>
		/// Editable collection whose events are raised through the control.
		/// </summary>
		internal GfxCellCollection(GfxEdControl control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			this._owningControl = control;
			this._modifiable = true;
		}

		/// <summary>
		/// Editable collection of child cells whose events are raised through the parent cell.
		/// </summary>
		internal GfxCellCollection(GfxCell cell)
		{
			if (cell == null)
				throw new ArgumentNullException("cell");
			this._owningCell = cell;
			this._modifiable = true;
		}

		#endregion
		#region Internal Properties
		internal GfxEdControl OwningControl
		{
			get { return this._owningControl; }
		}

		internal GfxCell OwningCell
		{
			get { return this._owningCell; }
		}
		#endregion

		#region Insert/Remove

		public int IndexOf(GfxCell item)
		{
			return this._inner.IndexOf(item);
		}

		/// <summary>
		/// AttachCell runs first, so CellAdded handlers see the cell before it is in the list. A
		/// null item is inserted without any event.
		/// </summary>
		public void Insert(int index, GfxCell item)
		{
			if (this._modifiable == false)
				throw new InvalidOperationException("This collection is read-only.");
			AttachCell(item);
			this._inner.Insert(index, item);
		}

		/// <summary>
		/// The removal event is raised while the cell is still in the list.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (this._modifiable == false)
				throw new InvalidOperationException("This collection is read-only.");
			GfxCell cell = this[index];
			DetachCell(cell);
			this._inner.RemoveAt(index);
		}

		public GfxCell this[int index]
		{
			get { return this._inner[index]; }
			set 
			{ 
				if (this._modifiable == false)
					throw new InvalidOperationException("This collection is read-only.");
				// The old cell gets its removal event before the new one is attached and stored.
				DetachCell(this._inner[index]);
				AttachCell(value);
				this._inner[index] = value;
			}
		}

		public void Add(GfxCell item)
		{
			this.Insert(this.Count, item);
		}

		public void Clear()
		{
			// Removes items one at a time from the front so each cell gets its own removal event.
			while(this.Count > 0)
				this.RemoveAt(0);
		}

		public bool Contains(GfxCell item)
		{
			return this._inner.Contains(item);
		}

		public void CopyTo(GfxCell[] array, int arrayIndex)
		{
			this._inner.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return this._inner.Count; }
		}

		public bool IsReadOnly
		{
			get { return !this._modifiable; }
		}

		public bool Remove(GfxCell item)
		{
			// Only the first matching entry is removed.
			int index = IndexOf(item);
			if (index < 0)
				return false;
			RemoveAt(index);
			return true;
		}

		public IEnumerator<GfxCell> GetEnumerator()
		{
			return this._inner.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._inner.GetEnumerator();
		}
		#endregion

		#region Attach/Detach Cell

		void AttachCell(GfxCell cell)
		{
			if (cell == null)
				return;
			// An owning cell takes precedence over an owning control; with neither, the cell's
			// Container is left unchanged.
			if (this._owningCell != null)
			{
				cell.Container = this;
				this._owningCell.RaiseCellAdded(new GfxCellEventArgs(cell));
			}
			else if (this._owningControl != null)
			{
				cell.Container = this;
				this._owningControl.RaiseCellAdded(new GfxCellEventArgs(cell));
			}
		}

		void DetachCell(GfxCell cell)
		{
			if (cell == null)
				return;
			if (this._owningCell != null)
			{
				// The event is raised before Container is cleared, so handlers can still read it.
				this._owningCell.RaiseCellRemoved(new GfxCellEventArgs(cell));
				cell.Container = null;	
			}
			else if (this._owningControl != null)
			{
				this._owningControl.RaiseCellRemoved(new GfxCellEventArgs(cell));
				cell.Container = null;	
			}			
			
		}
		#endregion

		#region inner fields
		private GfxEdControl					_owningControl = null;
		private GfxCell							_owningCell = null;
		private LList<GfxCell>					_inner = new LList<GfxCell>();
		/// <summary>
		/// False only for the read-only copy once its constructor has finished.
		/// </summary>
		private bool							_modifiable;
		#endregion
	}
	#endregion

	#region --- GfxCellEventArgs ---
	public class GfxCellEventArgs : EventArgs
	{
		public GfxCellEventArgs(GfxCell cell)
		{
			this._cell = cell;
		}

		public GfxCell Cell
		{
			get { return this._cell; }
		}

		private GfxCell _cell;
	}
	#endregion

	#region --- GfxCellAttributeEventArgs ---
	public class GfxCellAttributesEventArgs : EventArgs
	{
		/// <summary>
		/// The attribute and both values are untyped, so receivers must know which attribute they
		/// are handling.
		/// </summary>
		public GfxCellAttributesEventArgs(GfxCellAttributes attrs, object attribute, object oldValue, object newValue)
		{
			this._attrs = attrs;
			this._attribute = attribute;
			this._oldValue = oldValue;
			this._newValue = newValue;
		}

		public GfxCellAttributes Attrs
		{
			get { return this._attrs; }
		}

		public object Attribute
		{
			get { return this._attribute; }
		}

		public object OldValue
		{
			get { return this._oldValue; }
		}

		public object NewValue
		{
			get { return this._newValue; }
		}

		private GfxCellAttributes _attrs;
		private object _attribute;
		private object _oldValue;
		private object _newValue;
	}
	#endregion

	#region --- GfxCellTextChangedEventArgs ---
	public class GfxCellTextChangedEventArgs : EventArgs
	{
		public GfxCellTextChangedEventArgs(GfxCell cell, string oldText, string newText)
		{
			this._cell = cell;
			this._oldText = oldText;
			this._newText = newText;
		}

		public GfxCell Cell
		{
			get { return this._cell; }
		}

		public string OldText
		{
			get { return this._oldText; }
		}

		public string NewText
		{
			get { return this._newText; }
		}

		private GfxCell _cell;
		private string _oldText;
		private string _newText;
	}
	#endregion
}
