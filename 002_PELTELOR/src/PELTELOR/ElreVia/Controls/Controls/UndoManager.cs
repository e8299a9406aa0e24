/*
 * Records text edits on a Buffer as undoable actions and replays them. ContentInserted and
 * ContentRemoved either merge an edit into the last action or create a new one. New actions go
 * into the open compound action, or through AddAction into a list where _nUndoPos is the undo
 * point and _nUndoCount the number of live entries. Undo moves the position back and Redo moves it
 * forward, each returning a cursor offset. Begin/EndCompoundAction calls nest by a counter and
 * must be balanced before Undo or Redo. Only the newest clear-dirty action keeps that flag.
 */
using System;
using System.Collections;

namespace PELTELOR.ElreVia.Controls.Controls
{
	internal class UndoManager
	{
		public UndoManager(Buffer buffer)
		{
			_buffer = buffer;
		}

		public void Clear()
		{
			_undoList.Clear();
			_compoundAction = null;
			_nUndoPos = 0;
			_nUndoCount = 0;
		}

		public bool CanUndo { get { return _nUndoPos != 0; } }

		public bool CanRedo { get { return _nUndoPos != _nUndoCount; } }

		public int Undo()
		{
			if (InsideCompoundAction)
				throw new InvalidOperationException("Unbalanced BeginCompundAction()/EndCompoundAction()");

			if (_nUndoPos == 0)
				return -1;

			// Pre-decrement: at position 3, entry 2 is undone and the position becomes 2, so Redo
			// can replay it.
			return ((UndoableAction)_undoList[--_nUndoPos]).Undo();
		}

		public int Redo()
		{
			if (InsideCompoundAction)
				throw new InvalidOperationException("Unbalanced BeginCompundAction()/EndCompoundAction()");

			if (_nUndoPos == _nUndoCount)
				return -1;

			// Post-increment replays the entry that Undo most recently stepped back over.
			return ((UndoableAction)_undoList[_nUndoPos++]).Redo();
		}

		public void BeginCompoundAction()
		{
			// Only the outermost Begin creates the collector; nested calls raise the depth, so
			// their actions join the same compound.
			if (_nCompoundActionCount == 0)
				_compoundAction = new CompoundAction();
			_nCompoundActionCount++;
		}

		public void EndCompoundAction()
		{
			if (_nCompoundActionCount == 0)
				throw new InvalidOperationException("Unbalanced BeginCompundAction()/EndCompoundAction()");

			if (_nCompoundActionCount == 1)
			{
				int nCount = _compoundAction.UndoList.Count;
				if (nCount != 0)
				{
					// A single collected action is stored on its own, so later typing can still
					// merge with it; an empty compound is dropped.
					if (nCount == 1)
						AddAction((UndoableAction)_compoundAction.UndoList[0]);
					else
						AddAction(_compoundAction);
				}
				_compoundAction = null;
			}

			_nCompoundActionCount--;
		}

		public bool InsideCompoundAction		{ get { return _nCompoundActionCount != 0; } }

		public void ContentInserted(int nOffset, int nLength, string stText, bool bClearDirty)
		{
			UndoableAction undoableAction = LastAction;
			InsertAction action;
			// Example: the last insert is at offset 10 with length 3. Typing 2 characters at
			// offset 13 extends it to length 5, and an insert at offset 10 is prepended. A
			// clear-dirty insert never merges, so its flag stays on its own action.
			if (!bClearDirty && undoableAction is InsertAction)
			{
				action = (InsertAction)undoableAction;
				if (action.Offset == nOffset)
				{
					action.Text = stText + action.Text;
					action.Length += nLength;
					return;
				}

				if ((action.Offset + action.Length) == nOffset)
				{
					action.Text += stText;
					action.Length += nLength;
					return;
				}
			}

			action = new InsertAction(this, nOffset, nLength, stText, bClearDirty);

			if (bClearDirty)
			{
				// Moving the flag here means undoing back to this action marks the buffer clean.
				if (_clearDirtyAction != null)
					_clearDirtyAction.ClearDirty = false;
				_clearDirtyAction = action;
			}

			if (_compoundAction != null)
				_compoundAction.UndoList.Add(action);
			else
				AddAction(action);
		}

		public void ContentRemoved(int nOffset, int nLength, string stText, bool bClearDirty)
		{
			UndoableAction undoableAction = LastAction;
			RemoveAction action;
			if (!bClearDirty && undoableAction is RemoveAction)
			{
				action = (RemoveAction)undoableAction;
				if (action.Offset == nOffset)
				{
					action.Text += stText;
					action.Length += nLength;
					return;
				}

				// Backspace case: removing 1 character at offset 9 before a removal at 10 prepends
				// the text and moves the offset to 9. A removal at the same offset, as with the
				// delete key, appends instead.
				if ((nOffset + nLength) == action.Offset)
				{
					action.Text = stText + action.Text;
					action.Length += nLength;
					action.Offset = nOffset;
					return;
				}
			}

			action = new RemoveAction(this, nOffset, nLength, stText, bClearDirty);

			if (bClearDirty)
			{
				if (_clearDirtyAction != null)
					_clearDirtyAction.ClearDirty = false;
				_clearDirtyAction = action;
			}

			if (_compoundAction != null)
				_compoundAction.UndoList.Add(action);
			else
				AddAction(action);
		}

		public void BufferSaved()
		{
			if (_clearDirtyAction != null)
			{
				_clearDirtyAction.ClearDirty = false;
				_clearDirtyAction = null;
			}
		}

		internal Buffer								Buffer { get { return _buffer; } }

		private void AddAction(UndoableAction action)
		{
			_undoList.Insert(_nUndoPos++, action);

			// This discards the redo tail. Example: with count 5 and position 2, the insert leaves
			// position 3, and entries 5 down to 3 are removed, leaving 3.
			for (int i = _nUndoCount; i >= _nUndoPos; i--)
				_undoList.RemoveAt(i);

			// The oldest entry is dropped once the list passes the buffer's UndoCount setting.
			if (_nUndoPos > _buffer.Properties.UndoCount)
			{
				_undoList.RemoveAt(0);
				_nUndoPos--;
			}
			_nUndoCount = _nUndoPos;
		}

		private UndoableAction				LastAction
		{
			get
			{
				if (_compoundAction != null)
				{
					int nCount = _compoundAction.UndoList.Count;
					return (nCount != 0) ? (UndoableAction)_compoundAction.UndoList[nCount - 1] : null;
				}
				else if (_nUndoCount == 0 || _nUndoPos == 0 || _nUndoPos != _nUndoCount)
					return null;
				else
				{
					UndoableAction action = (UndoableAction)_undoList[_nUndoPos - 1];
					if (action is CompoundAction)
					{
						CompoundAction compoundAction = (CompoundAction)action;
						// Returning the compound's last member lets typing right after a compound
						// extend that member.
						return (UndoableAction)compoundAction.UndoList[compoundAction.UndoList.Count - 1];
					}
					else
						return action;
				}
			}
		}

		private Buffer _buffer = null;
		private ArrayList _undoList = new ArrayList(100);
		private int _nUndoPos = 0;
		private int _nUndoCount = 0;
		private int _nCompoundActionCount = 0;
		private CompoundAction _compoundAction = null;
		private UndoableAction _clearDirtyAction = null;
	}

	internal abstract class UndoableAction
	{
		public abstract int Undo();
		public abstract int Redo();

		public bool ClearDirty	{ get { return _bClearDirty; } set { _bClearDirty = value; } }

		private bool _bClearDirty = false;
	}

	internal class InsertAction : UndoableAction
	{ 
		public InsertAction(UndoManager undoMgr, int nOffset, int nLength, string stText, bool bClearDirty)
		{
			_undoMgr = undoMgr;
			Offset = nOffset;
			Length = nLength;
			Text = stText;
			ClearDirty = bClearDirty;
		}

		public int							Offset	{ get { return _nOffset; } set { _nOffset = value; } }
		public int							Length	{ get { return _nLength; } set { _nLength = value; } }
		public string						Text	{ get { return _stText; } set { _stText = value; } }

		public override int Undo()
		{
			_undoMgr.Buffer.Remove(Offset, Length);
			if (ClearDirty)
				_undoMgr.Buffer.Dirty = false;

			// Undoing an insert puts the cursor at its start; Redo puts it after the reinserted
			// text.
			return _nOffset;
		}

		public override int Redo()
		{
			_undoMgr.Buffer.Insert(Offset, Text);

			return _nOffset + _nLength;
		}

		private UndoManager				_undoMgr = null;
		private int						_nOffset = 0;
		private int						_nLength = 0;
		private string					_stText = null;
	}

	internal class RemoveAction : UndoableAction
	{ 
		public RemoveAction(UndoManager undoMgr, int nOffset, int nLength, string stText, bool bClearDirty)
		{
			_undoMgr = undoMgr;
			Offset = nOffset;
			Length = nLength;
			Text = stText;
			ClearDirty = bClearDirty;
		}

		public int							Offset	{ get { return _nOffset; } set { _nOffset = value; } }
		public int							Length	{ get { return _nLength; } set { _nLength = value; } }
		public string						Text	{ get { return _stText; } set { _stText = value; } }

		public override int Undo()
		{
			_undoMgr.Buffer.Insert(Offset, Text);
			if (ClearDirty)
				_undoMgr.Buffer.Dirty = false;

			// Undoing a removal reinserts the text and puts the cursor after it.
			return _nOffset + _nLength;
		}

		public override int Redo()
		{
			_undoMgr.Buffer.Remove(Offset, Length);
			
			return _nOffset;
		}

		private UndoManager				_undoMgr = null;
		private int						_nOffset = 0;
		private int						_nLength = 0;
		private string					_stText = null;
	}

	internal class CompoundAction : UndoableAction
	{
		public ArrayList UndoList	{ get { return _undoList; } }

		public override int Undo()
		{
			int nCursorPos = -1;
			// Members are undone in reverse order, so each one sees the buffer as it left it. The
			// earliest member's cursor is returned, or -1 if the compound is empty.
			for (int i = _undoList.Count - 1; i >= 0; i--)
				nCursorPos = ((UndoableAction)_undoList[i]).Undo();
			return nCursorPos;
		}

		public override int Redo()
		{
			int nCursorPos = -1;
			for (int i = 0; i < _undoList.Count; i++)
				nCursorPos = ((UndoableAction)_undoList[i]).Redo();
			return nCursorPos;
		}

		private ArrayList _undoList = new ArrayList();
	}
}
