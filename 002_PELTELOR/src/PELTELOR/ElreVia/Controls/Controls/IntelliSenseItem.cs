/*
 * Models code-completion entries and the filtering behind a completion list. IntelliSenseItem
 * holds display, insertion and description text plus the scopes it belongs to, and items sort by
 * main text. IntellisenseItemProvider collects the distinct scopes from all items and keeps a
 * filtered list driven by the typed search text and the chosen scope. It answers counts, items by
 * index, highlight rectangles and scope navigation state for drawing. A caller sets the scope with
 * UpdateScopeFilter, reads ScopeChanged once, passes it with the current text to CheckFilter, and
 * redraws when CheckFilter reports it; the full item array is used whenever the filtered list is
 * empty.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Common;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region Intellisense EventArgs Class
	/// <summary>
	/// Carries the item chosen in the completion list to event handlers.
	/// </summary>
	public class IntelliSenseEventArgs : EventArgs
	{
		#region // Members

		private IntelliSenseItem _selectedItem = null;
		#endregion

		public IntelliSenseEventArgs(IntelliSenseItem selectedItem)
		{
			_selectedItem = selectedItem;
		}

		public IntelliSenseItem SelectedItem
		{
			get { return _selectedItem; }
		}
	}
	#endregion


	#region IntelliSense Items
	public class IntelliSenseItem : IComparable
	{
		#region // Members

		private string _insertionText;
		private string _mainText;
		private string _decorationText;
		private string _description;
		private string[] _filterScope;
		private Icon _icon;
		#endregion


		#region // Construction

		/// <summary>
		/// filterScope may be null, in which case the item only appears while the 'all' scope is
		/// selected.
		/// </summary>
		public IntelliSenseItem(Icon icon, string mainText, string decorationText, string insertionText, string description, string[] filterScope)
		{
			_icon = icon;
			_mainText = mainText;
			_decorationText = decorationText;
			_insertionText = insertionText;
			_description = description;
			_filterScope = filterScope;
		}

		/// <summary>
		/// The main text doubles as the insertion text, with no decoration and no scopes.
		/// </summary>
		public IntelliSenseItem(Icon icon, string mainText, string description)
			: this(icon, mainText, null, mainText, description)
		{ }

		public IntelliSenseItem(Icon icon, string mainText, string decorationText, string insertionText, string description)
			: this(icon, mainText, decorationText, insertionText, description, null)
		{ }
		#endregion

		#region // Properties

		/// <summary>
		/// The typical image that represents this auto listitem
		/// </summary>
		public Icon Icon
		{
			get { return _icon; }
		}

		/// <summary>
		/// The main listitem text
		/// </summary>
		public string MainText
		{
			get { return _mainText; }
		}

		/// <summary>
		/// Item description text
		/// </summary>
		public string DecorationText
		{
			get { return _decorationText; }
		}

		/// <summary>
		/// The final intellisense text that gets inserted when user chooses this item
		/// </summary>
		public string InsertionText
		{
			get { return _insertionText; }
		}

		/// <summary>
		/// The long description
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// The intended scopes for search filtering
		/// </summary>
		public string[] FilterScopes
		{
			get { return _filterScope; }
		}

		#endregion

		#region // Methods

		public virtual int CompareTo(object obj)
		{
			// Items are ordered by main text using the culture-sensitive string comparison, with
			// null treated as empty. A non-item or null argument throws.
			string a = this.MainText;
			if (a == null) a = String.Empty;
			string b = ((IntelliSenseItem)obj).MainText ?? String.Empty;
			return a.CompareTo(b);
		}
		#endregion
	}
	#endregion

	#region IntelliSense Items provider
	internal class IntellisenseItemProvider
	{
		/// <summary>
		/// Localized name of the 'all' scope, always stored at index 0 of _availableScopes. Scopes
		/// are matched by string equality, so an item scope with this same text is not listed a
		/// second time.
		/// </summary>
		private string stScopeAll = Strings.GetString("IntellisenseView_FilterName_All");

		#region // code insight stuff: private members, override and helper functions.
		private IntelliSenseItem[] _items;
		/// <summary>
		/// Subset of _items that matches the current scope and search text. When empty, no filter
		/// is applied and the full array is used.
		/// </summary>
		private LList<IntelliSenseItem> _filteredItems;
		private LList<string> _availableScopes;
		/// <summary>
		/// Index into _availableScopes, where 0 is the 'all' scope.
		/// </summary>
		private int _currentScopeFilterIndex = 0;
		private bool _bEnableFilter = false;
		/// <summary>
		/// Set when a scope change matched nothing. It makes ItemCount 0 and GetItemAtIndex return
		/// a placeholder item.
		/// </summary>
		private bool _bScopeFilterReturnedNull = false;
		/// <summary>
		/// One-shot flag that the ScopeChanged getter reads and clears.
		/// </summary>
		private bool _bScopeRecentlyChanged = false;
		#endregion

		public IntellisenseItemProvider(IntelliSenseItem[] items, bool bEnableFiltering)
		{
			_items = items;
			_filteredItems = new LList<IntelliSenseItem>();
			_bEnableFilter = bEnableFiltering;
			LastSearchText = string.Empty;
			_currentScopeFilterIndex = 0;
			_availableScopes = new LList<string>();
			_availableScopes.Add(stScopeAll); //add default scope which means 'all'
			// Scopes are collected in first-seen order, skipping null, empty and repeated names.
			// Items with scopes {"A","B"} and {"B","C"} give [all, A, B, C]. Neither the array nor
			// any element may be null.
			foreach (IntelliSenseItem i in items)
			{
				if (i.FilterScopes != null)
					foreach (string s in i.FilterScopes)
						if (!String.IsNullOrEmpty(s) && !_availableScopes.Contains(s))
							_availableScopes.Add(s);
			}
		}

		internal string LastSearchText { get; set; }

		#region Filtering
		internal IEnumerable GetEnumerable()
		{
			// Falls back to all items when the filtered list is empty, even when ItemCount reports
			// 0 after an empty scope result.
			return (_filteredItems.Count == 0) ? (IEnumerable)_items : (IEnumerable)(_filteredItems);
		}

		/// <summary>
		/// In case of special circumstances (scope filter returns 0) the return value is a custom item with decoration text "&lt;&lt; ??? &gt;&gt;".
		/// </summary>
		/// <param name="index">Index of the current item.</param>
		/// <returns></returns>
		internal IntelliSenseItem GetItemAtIndex(int index)
		{
			// A negative index or an empty scope result yields a new placeholder with "<< ??? >>"
			// decoration and empty insertion text instead of throwing.
			if (index < 0 || (_bScopeFilterReturnedNull && _filteredItems.Count == 0))
				return new IntelliSenseItem(null, null, "<< ??? >>", "", null);
			
			if (IsFilterActive)
			{
				// Out-of-range indexes are clamped only here. With 3 filtered items, index 7
				// returns item 2, while the unfiltered path below indexes the array directly.
				if (index > _filteredItems.Count - 1) // if not, scrolling does weird things, at least wfAutoListBox has this bug
					index = _filteredItems.Count - 1;
				return _filteredItems[index];
			}
			return _items[index];
		}

		internal bool IsFilterActive
		{
			get { return (_bEnableFilter && _filteredItems.Count > 0); }
		}

		internal void HighlightSearchString(int currentIndex, Font font, Rectangle currentTextRectangle, TextFormatFlags formatFlags, Graphics g, Brush highlightBrush)
		{
			if (IsFilterActive)
			{
				int indexOfSearch = -1;
				string text = _filteredItems[currentIndex].MainText;
				indexOfSearch = text.IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase);
				// Highlighting needs at least two characters of search text, and the match ignores
				// case.
				if (indexOfSearch >= 0 && LastSearchText.Length > 1)
				{
					string left = text.Substring(0, indexOfSearch);
					string search = text.Substring(indexOfSearch, LastSearchText.Length);

					// Each width is measured with angle brackets around the text, minus the width
					// of "<>" alone. This cancels TextRenderer's padding and counts spaces at the
					// ends. If "<ab>" measures 30 and "<>" measures 12, the offset is 18.
					int xOffset = TextRenderer.MeasureText("<" + left + ">", font, currentTextRectangle.Size, formatFlags).Width - TextRenderer.MeasureText("<>", font, currentTextRectangle.Size, formatFlags).Width;
					int length = TextRenderer.MeasureText("<" + search + ">", font, currentTextRectangle.Size, formatFlags).Width - TextRenderer.MeasureText("<>", font, currentTextRectangle.Size, formatFlags).Width;
					// The rectangle starts 2 pixels below the top and ends at the text rectangle's
					// bottom. Intersecting it keeps the fill inside the text area when the text is
					// clipped.
					Rectangle rect = new Rectangle(currentTextRectangle.X + xOffset, currentTextRectangle.Y + 2, length, currentTextRectangle.Height - 2);
					rect.Intersect(currentTextRectangle);
					g.FillRectangle(highlightBrush, rect);
				}
			}
		}

		private bool IsFilterEnabled
		{
			get { return _bEnableFilter; }
		}

		private void ResetFilter()
		{
			// Emptying the list makes the filter inactive, so counts and lookups fall back to the
			// full array.
			if (_filteredItems != null)
				_filteredItems.Clear();
		}

		internal int ItemCount
		{
			get
			{
				// An empty scope result reports 0 items. Otherwise the count is the filtered count
				// while filtering is active, and the full array length when it is not.
				if (_bScopeFilterReturnedNull && _filteredItems.Count == 0)
					return 0;
				
				if (this.IsFilterActive)
					return _filteredItems.Count;
				
				return _items.Length;
			}
		}

		/// <summary>
		/// changes, removes and adds entries to the filtered items based on search text action
		/// </summary>
		/// <param name="stSearchString">The current search text</param>
		/// <param name="bRefreshControl">out variable: let caller know if Drawing state changed, depends on the search string.</param>
		/// <param name="bScopeChanged">FilterIndex changed.</param>
		private void AdaptFilter(string stSearchString, out bool bRefreshControl, bool bScopeChanged)
		{
			// The caller only repaints when this out value ends up true.
			bRefreshControl = false;
			int oldCount = _filteredItems.Count;

			if (bScopeChanged)
			{
				// On a scope change the list is rebuilt from all items. Search text under two
				// characters admits every item in scope: with scope "A", text "x" keeps all A
				// items, while "ab" keeps only A items whose main text contains "ab", ignoring
				// case.
				_filteredItems.Clear(); //clear existing filter
				foreach (IntelliSenseItem item in _items)
				{
					if (this.IsItemPartOfCurrentScope(item))
					{
						if (stSearchString.Length < 2) //do not check for search text if search text is 1 or fewer characters
							_filteredItems.Add(item);
						else if (item.MainText.IndexOf(stSearchString, StringComparison.OrdinalIgnoreCase) >= 0)
							_filteredItems.Add(item);
					}
				}
				bRefreshControl = true;	//force update because of new scope.
				_bScopeFilterReturnedNull = (_filteredItems.Count == 0);
			}
			else if (!IsFilterActive)
			{
				//adding items
				//filter is enabled, but wasn't active (overall count < threshold).
				//probably because search string is very short and count exceeds theshold.
				foreach (IntelliSenseItem item in _items)
				{
					if (this.IsItemPartOfCurrentScope(item))
					{
				        if (stSearchString.Length < 2) //do not check for search text if search text is 1 or fewer characters
				            _filteredItems.Add(item);
				        else if (item.MainText.IndexOf(stSearchString, StringComparison.OrdinalIgnoreCase) >= 0)
				            _filteredItems.Add(item);
					}
				}
			}
			else
			{
				// Kept so the previous matches can be restored below if the new text matches
				// nothing.
				LList<IntelliSenseItem> oldFilteredItems = new LList<IntelliSenseItem>();
				oldFilteredItems.AddRange(_filteredItems);

				//filtering has been active: check for deleting and adding, remove identifiers without the search text in them.
				for (int i = _filteredItems.Count - 1; i >= 0; i--)
				{
					// Iterating backwards keeps RemoveAt from shifting entries not yet checked.
					// Scope membership is not rechecked, since every entry already passed it.
					if (_filteredItems[i].MainText.IndexOf(stSearchString, StringComparison.OrdinalIgnoreCase) < 0) //not found
						_filteredItems.RemoveAt(i);
				}

				// a) When user enters characters not found in the identifier pool, the scope filter won't display anything.
				// b) When user removes characters until the list shows all entries, the scope filter will kick in and not display anything.
				// c) but when user wanted to have a filtered list with >= 1 entries but < {threshold) entries, then scope filter kicks in.
				// hence this check with the count: if (b) then revert to previous found items in order to show results again.
				if (_filteredItems.Count == 0)
					_filteredItems.AddRange(oldFilteredItems);
			}

			// Only an unchanged count with no scope change leaves the refresh flag false.
			if (oldCount != _filteredItems.Count || bScopeChanged)
				bRefreshControl = true;
		}

		/// <summary>
		/// checks if a filter is to be applied and initiates it, also answers if control repaint is required.
		/// </summary>
		/// <param name="stSearchString">The search string used for filtering, usually user input</param>
		/// <param name="bRefreshControl">should the complete list be repainted or scrolled in case of keyboard entry</param>
		/// <param name="bScopeChanged">FilterIndex changed.</param>
		internal void CheckFilter(string stSearchString, out bool bRefreshControl, bool bScopeChanged)
		{
			// With filtering disabled, nothing changes and no refresh is requested.
			bRefreshControl = false;

			if (IsFilterEnabled)
			{
				// we might need to clear the filter if the user removes chars using backspace key
				if (LastSearchText.Length > stSearchString.Length) // current search string (search text) is shorter than the one before
					ResetFilter();

				// apply filter for identifiers containing search string: characters >= 2 or scope change
				if (stSearchString.Length > 1 || bScopeChanged || _currentScopeFilterIndex != 0)
				{
					// only apply if did not type 1 char with filter active: that case requires a full repaint
					if (!(stSearchString.Length == 1 && _currentScopeFilterIndex == 0))
					{
						// With the 'all' scope, empty or one-character text resets the filter,
						// while "ab" adapts it. With any other scope selected, even one character
						// adapts, so the scope restriction stays in force.
						AdaptFilter(stSearchString, out bRefreshControl, bScopeChanged);
						return;
					}
				}
				//remove filter and inform the control to cancel next rendering cycle
				ResetFilter();
				_bScopeFilterReturnedNull = false;
				// Every reset path asks for a full repaint.
				bRefreshControl = true;
			}
		}

		private bool IsItemPartOfCurrentScope(IntelliSenseItem item)
		{
			// The current scope name is looked up again for each item. Items with null scopes only
			// pass under 'all'.
			string currentScope = this.CurrentScopeName();
			if (currentScope == stScopeAll)
				return true;
			else
			{
				if (item.FilterScopes != null)
					foreach (string scope in item.FilterScopes)
						if (scope == currentScope)
							return true;
			}

			return false;
		}
		#endregion

		#region Scope
		#region public Scope interface

		/// <summary>
		/// To be called by external input. Also sets the ScopeChanged flag when the scope changes.
		/// </summary>
		/// <param name="filterindex">filter index in _availableScopes list</param>
		/// <returns></returns>
		internal void UpdateScopeFilter(int filterindex)
		{
			// No range check is done here. An index outside the scope list makes CurrentScopeName
			// return an empty name.
			_currentScopeFilterIndex = filterindex;
			ScopeChanged = true;
		}

		/// <summary>
		/// signals caller that filter changed. getter automatically resets on request similar to MouseUp mechanism.
		/// </summary>
		internal bool ScopeChanged
		{
			get
			{
				// Reading returns the flag and clears it, so a second read gives false until the
				// next UpdateScopeFilter. Callers must read it once and keep the value.
				bool rtn = _bScopeRecentlyChanged;
				_bScopeRecentlyChanged = false;
				return rtn;
			}

			private set { _bScopeRecentlyChanged = value; }
		}

		internal int ScopeCount
		{
			get
			{
				return _availableScopes.Count;
			}
		}

		internal IEnumerable RegisteredScopes
		{
			get
			{
				// Enumerates scopes in the order the constructor collected them, with the 'all'
				// scope first.
				return _availableScopes;
			}
		}
		#endregion Scope

		#region internal Scope interface

		internal string CurrentScopeName()
		{
			// An index outside the list yields an empty name.
			if (_availableScopes.Count > _currentScopeFilterIndex && _currentScopeFilterIndex >= 0)
				return _availableScopes[_currentScopeFilterIndex];
			else
				return "";
		}

		/// <summary>
		/// Make Navigation decision and answer Counter label value to Paint.
		/// </summary>
		/// <param name="bLeft"></param>
		/// <param name="bRight"></param>
		/// <param name="currentItemCounter"></param>
		internal void DetermineNavigation(out bool bLeft, out bool bRight, out int currentItemCounter)
		{
			// Arrows and counter follow the scope index, and the counter is 1-based. With four
			// scopes, index 0 gives left off, right on and counter 1; index 3 gives left on, right
			// off and counter 4; index 1 gives both on and counter 2.
			if (_currentScopeFilterIndex == 0)
			{
				bLeft = false; //reached first entry
				bRight = _availableScopes.Count > 1;
			}
			else if (_currentScopeFilterIndex == _availableScopes.Count - 1)
			{
				bLeft = true;
				bRight = false; // reached last entry
			}
			else
			{
				bLeft = true;
				bRight = true;
			}
			currentItemCounter = _currentScopeFilterIndex + 1;
		}
		#endregion Scope helper functions
		#endregion Scope
	}
	#endregion
}
