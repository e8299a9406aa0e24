/*
 * Shows a borderless pop-up list owned by an editor control, while keyboard focus stays in that
 * control and thread-local keyboard and mouse hooks drive the list. Initialize must run first: it
 * copies and sorts the items, wraps them in an IntellisenseItemProvider that filters them by
 * search text and scope, and sets theme brushes shared by all instances. Show sizes and places the
 * window, installs the hooks and selects the first row, and the public SetSelection overloads then
 * move the selection as the user types. Each selection change updates scrolling, repainting and
 * the description tooltip, and every way of closing raises Done with the chosen item or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELTELOR.ElreVia.ControlsContrib.Common;
using PELTELOR.ElreVia.PInvoke;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Summary description for IntelliSenseView.
	/// </summary>
	public class IntelliSenseView : Form
	{
		/// <summary>
		/// The editor control that owns the pop-up; its Move and MouseWheel events are followed
		/// until the handle is destroyed.
		/// </summary>
		private Control _control;
		/// <summary>
		/// Sorted private copy of the items passed to Initialize; the caller's array is never
		/// reordered.
		/// </summary>
		private IntelliSenseItem[] _items;
		/// <summary>
		/// Client point in the editor where the list opens downward; SetLocation turns it into
		/// screen coordinates again each time the editor moves.
		/// </summary>
		private Point _primaryLocationDropDown;
		/// <summary>
		/// Optional client point for opening upward; Point.Empty means that SetLocation falls back
		/// to a fixed offset above the primary point.
		/// </summary>
		private Point _secondaryLocationDropUp;
		/// <summary>
		/// Provider index of the row drawn at the top, kept in step with the scroll bar by
		/// OnScrollBarValueChanged and OnScrollBarScroll.
		/// </summary>
		private int _nFirstItem;
		/// <summary>
		/// Provider index of the selected row, or -1 before anything is selected or when the
		/// provider has no items.
		/// </summary>
		private int _nSelectedItem = -1;
		/// <summary>
		/// True when the selection was made deliberately (arrow keys, click, exact prefix match);
		/// false for a tentative match, which is only outlined and cannot be accepted with Enter,
		/// Tab or a double click.
		/// </summary>
		private bool _bTrulySelected;
		/// <summary>
		/// Hook handles from SetWindowsHookEx; IntPtr.Zero means no hook is installed, which
		/// OnHandleDestroyed checks before unhooking.
		/// </summary>
		private IntPtr _keyboardHookHandle = IntPtr.Zero;
		private IntPtr _mouseHookHandle = IntPtr.Zero;
		/// <summary>
		/// Pinned delegates passed to the native hooks, so the garbage collector cannot collect
		/// them while Windows still calls them.
		/// </summary>
		private GCHandle _keyboardHookProcHandle;
		private GCHandle _mouseHookProcHandle;
		private const int MAX_VISIBLE_ITEMS = 10;
		/// <summary>
		/// Row height in pixels; Initialize recomputes it from the font, which is why it is not
		/// const.
		/// </summary>
		private int ITEM_HEIGHT = 16;
		private IntelliSenseToolTip _toolTip = new IntelliSenseToolTip();

		/// <summary>
		/// Static drawing resources are shared by every view, so each Initialize call restyles all
		/// open instances.
		/// </summary>
		private static Brush s_selectionBrush;
		private static Pen s_selectionPen;
		private static Brush s_highlightBrush;
		private static Brush s_backgroundBrush;
		private static Color s_foreGroundTextColor;
		private static Color s_foreGroundTextColorDecoration;
		private static readonly StringFormat s_stringFormat;
		private static readonly TextFormatFlags s_textFormatFlags;
		private static readonly int GWL_HWNDPARENT;


		/// <summary>
		/// Holds the sorted items and exposes the filtered, scoped view that all row indexes in
		/// this class refer to.
		/// </summary>
		private IntellisenseItemProvider _itemProvider;
		/// <summary>
		/// True only when the provider reports two or more scopes; it decides whether the filter
		/// panel is shown and whether Left and Right change scope.
		/// </summary>
		private bool _bEnabledScopeFilter = false;
		private System.Windows.Forms.Label labelFilterText;
		/// <summary>
		/// Zero-based index of the active scope, kept inside 0..ScopeCount-1 by
		/// ChangeScopeSelection.
		/// </summary>
		private int _currentScopeSelection;
		private System.Windows.Forms.Label labelNaviRight;
		private System.Windows.Forms.Label labelNaviLeft;
		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilter;
		private System.Windows.Forms.Panel panelFilter;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNavi;
		private System.Windows.Forms.VScrollBar _scrollBar;

		[DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
		private static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr pValue);


		/// <summary>
		/// Builds the shared text formats once; s_textFormatFlags is used by every TextRenderer
		/// call in OnPaint, so long entries end in an ellipsis and stay vertically centred in their
		/// row.
		/// </summary>
		static IntelliSenseView()
		{
			GWL_HWNDPARENT = -8;
			s_stringFormat = new StringFormat(StringFormat.GenericDefault);
			s_stringFormat.Alignment = StringAlignment.Near;
			s_stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			s_stringFormat.HotkeyPrefix = HotkeyPrefix.None;
			s_stringFormat.LineAlignment = StringAlignment.Center;
			s_stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			s_textFormatFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoClipping | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
		}

		/// <summary>
		/// The form paints its own background and items: with Opaque and AllPaintingInWmPaint,
		/// OnPaint must fill the whole client area or stale pixels would show. Selectable is off so
		/// the editor keeps the focus.
		/// </summary>
		public IntelliSenseView()
		{
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.UserPaint, true);
		}

		

		/// <summary>
		/// Initializes the intellisense view with some data.
		/// </summary>
		/// <param name="control">The &lt;see cref="Control"/> to which the intellisense view belongs.</param>
		/// <param name="items">An array of &lt;see cref="IntelliSenseItem"/>s (i.e. the intellisense data).</param>
		public void Initialize(Control control, IntelliSenseItem[] items, ThemeProperties themeProperties = null)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			// Row height is the measured text height plus 3 pixels; for example, text 13 pixels
			// high gives 16-pixel rows.
			ITEM_HEIGHT = TextRenderer.MeasureText("MeasureMe", this.Font).Height + 3;

			// make the intellisense window a child of the edit control (off Windows: owned by its form)
			if (User32.IsWindows)
				SetWindowLong(this.Handle, GWL_HWNDPARENT, control.Handle);
			else
				Owner = control.FindForm();

			_control = control;
			// The pop-up follows the editor when it moves, and wheel turns over the editor scroll
			// this list instead.
			_control.Move += new EventHandler(OnControlMove);
			_control.MouseWheel += new MouseEventHandler(OnControlMouseWheel);

			_items = new IntelliSenseItem[items.Length];
			Array.Copy(items, _items, _items.Length);
			// The binary search in SetSelection(string, bool, bool) depends on the provider's
			// items staying in this sorted order.
			Array.Sort(_items);

			_toolTip.Owner = this;
			_toolTip.Initialize(control);

			_itemProvider = new IntellisenseItemProvider(_items, true);

			// Placeholder counter shown until RefreshNavigation writes the real scope position.
			labelFilter.Text = string.Format("({0}/{1})", 1, 1);

			this._bEnabledScopeFilter = (_itemProvider.ScopeCount >= 2);

			InitializeTheme(themeProperties);
		}

		/// <summary>
		/// Always sets every shared brush and colour, using system and fixed colours when no
		/// initialized theme is given, so OnPaint never finds a null brush.
		/// </summary>
		private void InitializeTheme(ThemeProperties themeProperties)
		{
			
			// other members must be initialized even if themeProperties is null
			s_selectionPen = SystemPens.Highlight;

			DisposeOwnedBrush(s_selectionBrush);
			DisposeOwnedBrush(s_backgroundBrush);
			DisposeOwnedBrush(s_highlightBrush);

			if (themeProperties == null || !themeProperties.IsInitialized())
			{
				s_selectionBrush = new SolidBrush(ColorHelper.GetVSNetSelectionColor());
				s_foreGroundTextColor = Color.Black;
				s_foreGroundTextColorDecoration = SystemColors.ControlDark;
				s_backgroundBrush = SystemBrushes.Window;
				s_highlightBrush = Brushes.Yellow;
			}
			else
			{
				s_selectionBrush = new SolidBrush(themeProperties.SelectionColor);
				s_foreGroundTextColor = themeProperties.TextForeColor;
				s_foreGroundTextColorDecoration = themeProperties.TextDecorationForeColor;
				s_backgroundBrush = new SolidBrush(themeProperties.TextBackColor);
				s_highlightBrush = new SolidBrush(themeProperties.HighlightColor);
			}
		}

		/// <summary>
		/// Disposes a brush created by InitializeTheme; shared system and stock brushes are left alone.
		/// </summary>
		private static void DisposeOwnedBrush(Brush brush)
		{
			if (brush != null && brush != SystemBrushes.Window && brush != Brushes.Yellow)
			{
				brush.Dispose();
			}
		}

		/// <summary>
		/// Shows the intellisense list.
		/// </summary>
		/// <param name="location">The position at which to show the list (in client coordinates
		/// relative to the edit control; it will be adjusted so that the entire list is visible).</param>
		public void Show(Point location)
		{
			Show(location, 0);
		}

		/// <summary>
		/// Shows the intellisense list.
		/// </summary>
		/// <param name="location">The position at which to show the list (in client coordinates
		/// relative to the edit control; it will be adjusted so that the entire list is visible).</param>
		/// <param name="maxWidth">The maximum width of the list.</param>
		public void Show(Point location, int maxWidth)
		{
			Show(location, Point.Empty, maxWidth);
		}

		/// <summary>
		/// Shows the intellisense list.
		/// </summary>
		/// <param name="primaryLocationDropDown">The position at which to show the list when it extends in downward direction (in client coordinates
		/// relative to the edit control; it will be adjusted so that the entire list is visible).</param>
		/// <param name="secondaryLocationDropUp">If given, is the position at which to show the list when it extends in upward direction</param>
		/// <param name="maxWidth">The maximum width of the list.</param>
		public void Show(Point primaryLocationDropDown, Point secondaryLocationDropUp, int maxWidth)
		{
			// Both points are stored because SetLocation runs again later from OnControlMove.
			_primaryLocationDropDown = primaryLocationDropDown;
			_secondaryLocationDropUp = secondaryLocationDropUp;

			// The window is shown with SW_SHOWNA so it appears without taking activation from the
			// editor; the tooltip is handled the same way.
			if (!Created)
			{
				CreateControl();
				User32.ShowWindow(Handle, User32.SW_SHOWNA);
			}

			if (!_toolTip.Created)
			{
				_toolTip.CreateControl();
				User32.ShowWindow(_toolTip.Handle, User32.SW_SHOWNA);
			}

			// Height fits at most MAX_VISIBLE_ITEMS rows plus the padding; for example, 25 items
			// with 16-pixel rows and 4-pixel padding give 160 + 8 = 168 pixels, plus the filter
			// panel or 2 pixels.
			int nVisibleItems = Math.Min(_itemProvider.ItemCount, MAX_VISIBLE_ITEMS);
			Height = ITEM_HEIGHT * nVisibleItems + DockPadding.Top + DockPadding.Bottom;
			int nMaxTextWidth = 0;
			
			if (_bEnabledScopeFilter)			
			{
				panelFilter.Visible = true;
				this.Height += panelFilter.Height + panelFilter.Padding.Vertical + 2;
				RefreshNavigation();					
			}
			else
			{
				panelFilter.Visible = false;
				Height += 2;
			}

			// Width covers the widest entry: main text plus italic decoration text, each measured
			// and widened by one pixel per character, the same extra spacing OnPaint adds between
			// the two parts.
			int tempMax = 0;
			using (Font fontItalic = new Font(Font, FontStyle.Italic))
			{
				foreach (IntelliSenseItem item in _itemProvider.GetEnumerable())
				{
					int textWidth = 0;
					if (item.MainText != null)
					{						
						textWidth += TextRenderer.MeasureText(item.MainText, Font).Width;
						textWidth += item.MainText.Length;
					}
					if (item.DecorationText != null)
					{
						textWidth += TextRenderer.MeasureText(item.DecorationText, fontItalic).Width;
						textWidth += item.DecorationText.Length;
					}
					tempMax = Math.Max(tempMax, textWidth);
				}				
			}

			// When scopes are shown, the list must also be wide enough for the longest scope name
			// plus the two arrow labels and the counter.
			if (this._bEnabledScopeFilter)
			{
				int maxScopeTextWitdh = 0;
				foreach (string scopeName in _itemProvider.RegisteredScopes)
				{
					if (scopeName != null)
					{
						maxScopeTextWitdh = Math.Max(maxScopeTextWitdh, TextRenderer.MeasureText(scopeName, Font).Width);
					}
				}
				
				maxScopeTextWitdh += labelNaviLeft.Width + labelNaviLeft.Padding.Horizontal + labelFilter.Width + labelFilter.Padding.Horizontal + labelNaviRight.Width + labelNaviRight.Padding.Horizontal;
						
				tempMax = Math.Max(tempMax, maxScopeTextWitdh);
			}

			nMaxTextWidth = tempMax;
			// Adds 16 pixels for the icon column, then the scroll bar and side padding; a positive
			// maxWidth caps the result.
			int nWidth = nMaxTextWidth + 16 + _scrollBar.Width + DockPadding.Left + DockPadding.Right;
			if (maxWidth > 0 && nWidth > maxWidth) nWidth = maxWidth;
			Width = nWidth;

			SetLocation();
			RefreshScrollBar();
			// Thread-local hooks on the UI thread let the pop-up see keys and clicks meant for the
			// editor; the GCHandles keep the delegates alive until OnHandleDestroyed frees them.
			User32.HookProc keyboardHookProc = new User32.HookProc(OnKeyboardHook);
			_keyboardHookProcHandle = GCHandle.Alloc(keyboardHookProc);
			_keyboardHookHandle = User32.SetWindowsHookEx(User32.WindowHookType.WH_KEYBOARD, keyboardHookProc, IntPtr.Zero, Kernel32.GetCurrentThreadId());
			User32.HookProc mouseHookProc = new User32.HookProc(OnMouseHook);
			_mouseHookProcHandle = GCHandle.Alloc(mouseHookProc);
			_mouseHookHandle = User32.SetWindowsHookEx(User32.WindowHookType.WH_MOUSE, mouseHookProc, IntPtr.Zero, Kernel32.GetCurrentThreadId());
			// Starts with the first row truly selected, which also fills the tooltip.
			SetSelection(0, true);
		}

		/// <summary>
		/// Sets the current selection as indicated by a search text.
		/// </summary>
		/// <param name="stText">The search text.</param>
		/// <param name="bCaseSensitive">Whether case shall be considered when comparing the search string
		/// against the &lt;see cref="IntelliSenseItem"/> names.</param>
		public void SetSelection(string stText, bool bCaseSensitive)
		{
			if (stText == null)
			{
				throw new ArgumentNullException("stText");
			}

			// The provider reapplies its filter for the new text and reports whether the visible
			// item count changed enough that the scroll bar range must be rebuilt.
			bool refreshScrollBar;
			_itemProvider.CheckFilter(stText, out refreshScrollBar, _itemProvider.ScopeChanged);

			if (refreshScrollBar == true)
			{
				RefreshScrollBar();
			}

			// The search runs only after the filter is updated, because it searches the filtered
			// items; LastSearchText is stored last, for Backspace and scope changes.
			SetSelection(stText, bCaseSensitive, true);
			_itemProvider.LastSearchText = stText;
		}

		/// <summary>
		/// Sets the current selection as indicated by a search text, without
		/// updating the filter or the last search text.
		/// </summary>
		/// <param name="stText">The search text.</param>
		/// <param name="bCaseSensitive">Whether case shall be considered when comparing the search string
		/// against the &lt;see cref="IntelliSenseItem"/> names.</param>
		public void SetPreSelection(string stText, bool bCaseSensitive)
		{
			if (stText == null)
			{
				throw new ArgumentNullException("stText");
			}

			SetSelection(stText, bCaseSensitive, true);
		}

		/// <summary>
		/// Finds the first item whose MainText starts with stText by binary search, then walks back
		/// over earlier matches. If nothing matches, it retries with the last character removed and
		/// marks the result tentative. Example with Add, Apply, Bind and "Apz": middle Apply sorts
		/// before "Apz", so the search moves right; Bind sorts after, so the range empties. The
		/// retry with "Ap" hits Apply, Add does not match, and row 1 is selected but not truly.
		/// </summary>
		private void SetSelection(string stText, bool bCaseSensitive, bool bSelectTruly)
		{
			Debug.Assert(stText != null);

			// Empty text, which the retries also reach, falls back to a tentative selection of the
			// first row.
			if (stText.Length == 0 || _items == null || _items.Length == 0)
			{
				SetSelection(0, false);
				RefreshScrollBar();
				return;
			}

			int nFirst = 0;
			int nLast = _itemProvider.ItemCount - 1;
			int nMiddle = nLast >> 1;
			for (;  ; )
			{
				string stMainText = _itemProvider.GetItemAtIndex(nMiddle).MainText ?? string.Empty;
				bool bItemMatchesPreviousChars
				 = stMainText.Length >= stText.Length && string.Compare(stMainText, 0, stText, 0, stText.Length, !bCaseSensitive) == 0;
				if (bItemMatchesPreviousChars)
				{
					// Items sharing the prefix are next to each other in sorted order, so stepping
					// back until the first non-match finds the lowest matching index; if the loop
					// runs out at -1, SetSelection clamps it to 0.
					int nItem = nMiddle-1;
					for (;  nItem >= 0; --nItem)
					{
						stMainText = _itemProvider.GetItemAtIndex(nItem).MainText ?? string.Empty;
						if (stMainText.Length < stText.Length || string.Compare(stMainText, 0, stText, 0, stText.Length, !bCaseSensitive) != 0)
						{
							++nItem;
							break;
						}
					}
					SetSelection(nItem, bSelectTruly);
					return;
				}
				else if (string.Compare(stMainText, stText, !bCaseSensitive) > 0)
				{
					nLast = nMiddle - 1;
				}
				else
				{
					nFirst = nMiddle + 1;
				}

				if (nLast < nFirst)
				{
					break;
				}
				nMiddle = (nLast + nFirst) >> 1;
			}

			// Every retry passes bSelectTruly false, so only an exact prefix match on the full
			// text gives a filled selection.
			if (stText.Length > 0)
			{
				SetSelection(stText.Substring(0, stText.Length - 1), bCaseSensitive, false);
			}
		}

		/// <summary>
		/// Moves the scope one step and stops at both ends, then reapplies the last search text
		/// case-insensitively so the selection matches the newly scoped items.
		/// </summary>
		public void ChangeScopeSelection(bool bToRight)
		{
			if (_itemProvider == null)
			{
				return;
			}

			if (bToRight)
			{
				_currentScopeSelection = Math.Min(_itemProvider.ScopeCount - 1, _currentScopeSelection + 1);				
			}
			else
			{
				_currentScopeSelection = Math.Max(0, _currentScopeSelection - 1);				
			}

			_itemProvider.UpdateScopeFilter(_currentScopeSelection);
			RefreshNavigation();
			SetSelection(_itemProvider.LastSearchText, false);
		}

		/// <summary>
		/// A direction that is not possible is hidden by painting its arrow in the label's
		/// background colour, so the layout width stays the same.
		/// </summary>
		private void RefreshNavigation()
		{
			if (!_bEnabledScopeFilter) return;

			labelFilterText.Text = _itemProvider.CurrentScopeName();

			bool possibleNaviLeft, possibleNaviRight;
			int scopePosition;
			_itemProvider.DetermineNavigation(out possibleNaviLeft, out possibleNaviRight, out scopePosition);			
			
			if (possibleNaviLeft)
			{
				labelNaviLeft.ForeColor = SystemColors.ControlText;
			}
			else
			{
				labelNaviLeft.ForeColor = labelNaviRight.BackColor;
			}

			if (possibleNaviRight)
			{
				labelNaviRight.ForeColor = SystemColors.ControlText;
			}
			else
			{
				labelNaviRight.ForeColor = labelNaviRight.BackColor;
			}

			labelFilter.Text = string.Format("({0}/{1})", scopePosition, _itemProvider.ScopeCount);
		}

		/// <summary>The list opens without taking the focus from the editor.</summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		/// <summary>Whether the Windows keyboard and mouse hooks feed the list.</summary>
		internal bool HooksInstalled
		{
			get { return _keyboardHookHandle != IntPtr.Zero; }
		}

		/// <summary>
		/// A key the editor forwards where the hooks are not installed; true when the list used it.
		/// </summary>
		internal bool HandleForwardedKey(Keys keyData)
		{
			return !HooksInstalled && HandleKeyboardMessage(keyData, 0);
		}

		/// <summary>
		/// Throws rather than returning null, so focus and event code fails with a clear message
		/// when Initialize was never called.
		/// </summary>
		private Control Control
		{
			get
			{
				if (_control == null)
				{
					throw new InvalidOperationException("This IntelliSense view has not been initialized yet.");
				}
				return _control;
			}
		}

		/// <summary>
		/// Handles mouse down events.
		/// </summary>
		/// <param name="e">A &lt;see cref="MouseEventArgs"/> that contains information regarding
		/// the mouse down event.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				// The row is found by dividing the click's offset from the top of the item area by
				// the row height and adding the first visible index; SetSelection clamps clicks
				// below the last row.
				Rectangle itemArea = new Rectangle(DockPadding.Left, DockPadding.Right, Width - DockPadding.Right - DockPadding.Left, Height - DockPadding.Bottom - DockPadding.Top);
				if (itemArea.Contains(e.X, e.Y))
				{
					int nItem = _nFirstItem + ((e.Y - itemArea.Top) / ITEM_HEIGHT);
					SetSelection(nItem, true);

					// A double click accepts only a truly selected row; the first click of the
					// pair has already made it so.
					if (e.Clicks == 2)
					{
						if (_nSelectedItem >= 0 && _nSelectedItem < _itemProvider.ItemCount && _bTrulySelected)
						{
							Close();
							OnDone(new IntelliSenseEventArgs(_itemProvider.GetItemAtIndex(_nSelectedItem)));
						}
					}
				}
			}

			// Focus goes back to the editor after every click, so typing continues there.
			Control.Focus();
		}

		/// <summary>
		/// Handles paint events.
		/// </summary>
		/// <param name="e">A &lt;see cref="PaintEventArgs"/> that contains information regarding
		/// the paint event.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Paints the grey frame and raised border, then the item background inside the
			// padding; Opaque style means nothing else clears this area.
			e.Graphics.FillRectangle(SystemBrushes.Control, 0, 0, Width, Height);
			ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, Height, Border3DStyle.Raised);

			e.Graphics.FillRectangle(s_backgroundBrush
				, DockPadding.Left
				, DockPadding.Top
				, Width - DockPadding.Left - DockPadding.Right
				, Height - DockPadding.Top - DockPadding.Bottom);

			int nVisibleItems = Math.Min(_itemProvider.ItemCount, MAX_VISIBLE_ITEMS);
			int nTextWidth = Width - _scrollBar.Width - DockPadding.Left - DockPadding.Right;
			// Draws at most MAX_VISIBLE_ITEMS rows starting at _nFirstItem and stops early at the
			// end of the filtered items.
			for (int i = _nFirstItem; i < _nFirstItem + nVisibleItems; i++)
			{
				if (i >= _itemProvider.ItemCount)
				{
					break;
				}

				// Each row has a 16-pixel icon cell at the left edge, with the text starting 4
				// pixels after it.
				Rectangle textRect = new Rectangle(
					DockPadding.Left + 16 + 4, 
					(i - _nFirstItem) * ITEM_HEIGHT + DockPadding.Top, 
					nTextWidth - 17, 
					ITEM_HEIGHT);

				Rectangle iconRect = new Rectangle(
					DockPadding.Left, 
					(i - _nFirstItem) * ITEM_HEIGHT + DockPadding.Top, 
					16, 
					ITEM_HEIGHT);

				Rectangle selectionRect = new Rectangle(textRect.X - 2, textRect.Y, textRect.Width + 2, ITEM_HEIGHT);
				// A tentative selection gets only the outline; a true selection is filled and
				// outlined.
				if (i == _nSelectedItem)
				{
					if (_bTrulySelected)
					{
						e.Graphics.FillRectangle(s_selectionBrush, selectionRect);
					}
					e.Graphics.DrawRectangle(s_selectionPen, selectionRect);
				}


				if (_itemProvider.GetItemAtIndex(i).Icon != null)
				{
					e.Graphics.DrawIcon(_itemProvider.GetItemAtIndex(i).Icon, iconRect);
				}

				// The search-string highlight is drawn before the text, so the text stays on top
				// of it.
				if (_itemProvider.GetItemAtIndex(i).MainText != null)
				{
					// background higlight
					_itemProvider.HighlightSearchString(i, this.Font, textRect, s_textFormatFlags, e.Graphics, s_highlightBrush);

					// text
					string mainText = _itemProvider.GetItemAtIndex(i).MainText;
					TextRenderer.DrawText(e.Graphics, mainText, Font, textRect, s_foreGroundTextColor, s_textFormatFlags);

					// Moves the text rectangle past the main text, measured plus one pixel per
					// character, so the italic decoration text follows it on the same line.
					Size measureTextSize = TextRenderer.MeasureText(e.Graphics, mainText, Font, textRect.Size, s_textFormatFlags);
					int textBoundWidth = measureTextSize.Width;
					
					textBoundWidth += 1 * _itemProvider.GetItemAtIndex(i).MainText.Length;
					textRect.X += textBoundWidth;
					textRect.Width -= textBoundWidth;

				}
				if (_itemProvider.GetItemAtIndex(i).DecorationText != null)
				{
					using (Font fontItalic = new Font(Font, FontStyle.Italic))
					{
						TextRenderer.DrawText(e.Graphics, _itemProvider.GetItemAtIndex(i).DecorationText, fontItalic, textRect, s_foreGroundTextColorDecoration, s_textFormatFlags);
					}
				}
			}
		}

		/// <summary>
		/// Undoes what Initialize and Show set up. Each hook is removed before its delegate handle
		/// is freed, so Windows no longer calls a delegate that may be collected, and each handle
		/// is cleared so a second pass does nothing.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			_control.Move -= new EventHandler(OnControlMove);
			_control.MouseWheel -= new MouseEventHandler(OnControlMouseWheel);
			if (_keyboardHookHandle != IntPtr.Zero)
			{
				User32.UnhookWindowsHookEx(_keyboardHookHandle);
				_keyboardHookProcHandle.Free();
				_keyboardHookHandle = IntPtr.Zero;
			}
			if (_mouseHookHandle != IntPtr.Zero)
			{
				User32.UnhookWindowsHookEx(_mouseHookHandle);
				_mouseHookProcHandle.Free();
				_mouseHookHandle = IntPtr.Zero;
			}

			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Turns the stored client point into screen coordinates. If the list would pass the right
		/// edge of the editor's screen, it is moved left by its own width. If it would pass the
		/// bottom of the editor's screen's working area, it opens upward: above the secondary point
		/// when one was given, otherwise Height plus 50 pixels higher.
		/// </summary>
		private void SetLocation()
		{
			Point viewPosition = _control.PointToScreen(_primaryLocationDropDown);
			Screen screen = Screen.FromControl(_control);

			if (viewPosition.X + Width > screen.WorkingArea.Width + screen.WorkingArea.X)
			{
				viewPosition.X -= Width;
			}
			if (viewPosition.Y + Height > screen.WorkingArea.Bottom)
			{
				if (_secondaryLocationDropUp == Point.Empty)
				{
					viewPosition.Y -= (Height + 50);
				}
				else
				{
					viewPosition.Y = _control.PointToScreen(_secondaryLocationDropUp).Y - Height;
				}
			}

			this.Location = viewPosition;
		}

		/// <summary>
		/// Clamps the index into the provider's range; with no items both checks run and the index
		/// ends at -1.
		/// </summary>
		private void SetSelection(int nSelectedItem, bool bTrulySelected)
		{
			if (nSelectedItem < 0)
			{
				nSelectedItem = 0;
			}
			if (nSelectedItem >= _itemProvider.ItemCount)
			{
				nSelectedItem = _itemProvider.ItemCount - 1;
			}
			// With an active filter the rows may have changed under an unchanged index, so a
			// repaint is forced even when nothing else changes.
			if (_itemProvider.IsFilterActive && nSelectedItem == _nSelectedItem)
			{
				Invalidate();
			}

			if (nSelectedItem != _nSelectedItem || bTrulySelected != _bTrulySelected)
			{
				_nSelectedItem = nSelectedItem;
				_bTrulySelected = bTrulySelected;
				// Scrolls only when the selection leaves the visible window: moving below it puts
				// the row at the bottom, for example selection 14 with rows 0 to 9 visible gives
				// value 14 - 10 + 1 = 5, showing 5 to 14; moving above it puts the row at the top.
				if (_nSelectedItem >= _nFirstItem + MAX_VISIBLE_ITEMS)
				{
					int newValue = (_nSelectedItem - MAX_VISIBLE_ITEMS + 1);
					if(newValue > _scrollBar.Maximum)
					{
						// scroll bar should not set Value > max value (maybe cause assert)
						_scrollBar.Value = _scrollBar.Maximum;
					}
					else
					{
						_scrollBar.Value = newValue;
					}

					
				}
				else if (_nSelectedItem < _nFirstItem)
				{
					_scrollBar.Value = Math.Max(0, _nSelectedItem);
				}
				Invalidate();
			}

			// The tooltip always shows the description of the current row, or nothing when there
			// is no valid row; a filter may have put another item under an unchanged index.
			if (_nSelectedItem >= 0 && _nSelectedItem < _itemProvider.ItemCount)
			{
				string generatedPlainText = GetPlainText(_itemProvider.GetItemAtIndex(_nSelectedItem).Description);
				_toolTip.SetToolTip(generatedPlainText);
			}
			else
			{
				_toolTip.SetToolTip(string.Empty);
			}
		}

		/// <summary>
		/// Returns a plain text version of a comment
		/// The following manipulations are done with the comment:
		/// * all HTML tags (surrounded by '&lt;' and '&gt;') are removed
		/// * for each line: remove all leading and trailing whitespaces are removed
		/// * multiple whitespaces are replaced by one
		/// * in front empty lines are removed
		/// * lines which are too long are broken
		/// </summary>
		/// <param name="comment">Comment</param>
		/// <returns>Plain text version of comment</returns>
		private string GetPlainText(string comment)
		{
			// Null becomes empty; the per-line cleanup of whitespace and empty lines runs only
			// when removing tags changed the text.
			string result = comment ?? string.Empty;

			// remove all HTML tags, means all parts surrounded by '<' and '>'
			result = Regex.Replace(result, "<.*?>", string.Empty);

			if (comment != result)
			{
				var description = new StringBuilder();
				using (StringReader descriptionReader = new StringReader(result))
				{
					string line;
					while ((line = descriptionReader.ReadLine()) != null)
					{
						line = line.Trim();
						while (line.Contains("  "))
						{
							// replace all multiple whitespaces with one
							line = line.Replace("  ", " ");
						}
						if (line.Length > 0)
						{
							// copy only lines which are not empty
							description.AppendLine(line);
						}
					}
				}
				result = description.ToString();
			}

			// split string into array of lines, tab characters are replaced by four space characters
			var resultLines = System.Text.RegularExpressions.Regex.Split(result, "\r\n|\r|\n").Select(line => line.Trim().Replace("\t", "    ")).ToList();

			// max. number of chars for eacht line, at least 25 chars can be used
			int maxChars = _toolTip.CharsPerLine;
			int processedLines = 0;

			// copy lines from split array to the start of the array
			// - remove empty lines before first line with content
			// - break lines which are too long
			bool allowEmptyLine = false;
			bool linesWereCutted = false;
			// Walks the lines in place: leading empty lines are removed, and after that every line
			// is kept; more than 21 processed lines stops the walk and marks the text as cut.
			while (processedLines < resultLines.Count)
			{
				if(processedLines > 20)
				{
					// Only the first X lines should be displayed. The tooltip can not manage all lines and is invisible after it..
					linesWereCutted = true;
					break;
				}

				string line = resultLines[processedLines];
				if (allowEmptyLine == false && string.IsNullOrEmpty(line))
				{
					resultLines.RemoveAt(processedLines);
				}
				else
				{
					allowEmptyLine = true;

					if (line.Length > maxChars)
					{
						// break current line, because it is too long
						int breakPosition = line.Substring(0, maxChars).LastIndexOf(' ');
						if (breakPosition++ < 0)
						{
							// no space in first part of this line, so do a hard break
							breakPosition = maxChars;
						}
						resultLines[processedLines] = line.Substring(0, breakPosition);
						if (processedLines > resultLines.Count)
						{
							resultLines.Add(line.Substring(breakPosition));
						}
						else
						{
							resultLines.Insert(processedLines + 1, line.Substring(breakPosition));
						}
					}
					processedLines ++;
				}
			}

			// Only the processed lines are joined, so lines after the cut are dropped.
			result = string.Join("\n", resultLines.ToArray(), 0, processedLines);

			if (linesWereCutted == true)
			{
				// When the text was cut, its last six characters are replaced by " [...]".
				result = result.Substring(0, result.Length - 6) + " [...]";
			}

			return result;
		}

		private IntPtr OnKeyboardHook(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode == User32.HC_ACTION)
			{
				// The virtual key from wParam is combined with the current modifier keys, so for
				// example Shift+Up does not match Keys.Up and goes on to the editor.
				Keys keyData = (Keys)(wParam.ToInt64() | (long)ModifierKeys);
				if (HandleKeyboardMessage(keyData, lParam.ToInt64()))
				{
					// Returning non-zero swallows the key; otherwise it is passed on to the next
					// hook and reaches the editor.
					return new IntPtr(1);
				}
			}
			return User32.CallNextHookEx(_keyboardHookHandle, nCode, wParam, lParam);
		}

		private IntPtr OnMouseHook(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode == User32.HC_ACTION)
			{
				// Only the target window handle from the mouse hook structure is used;
				// HandleMouseMessage always returns false, so no mouse message is swallowed.
				MOUSEHOOKSTRUCT mouseHookStructure = (MOUSEHOOKSTRUCT) Marshal.PtrToStructure(
					lParam,
					typeof(MOUSEHOOKSTRUCT));
				if (HandleMouseMessage(mouseHookStructure.hwnd))
				{
					return new IntPtr(1);
				}
			}
			return User32.CallNextHookEx(_mouseHookHandle, nCode, wParam, lParam);
		}

		private bool HandleKeyboardMessage(Keys keyData, long nFlags)
		{
			// Keys are handled only when the top bit of the hook's lParam flags is clear; messages
			// with it set go on unhandled.
			if ((nFlags & 0x80000000L) == 0)
			{
				switch (keyData)
				{
					case Keys.Up:
						
						// The first Up or Down after a tentative match only makes that row a true
						// selection; later presses move it.
						if (!_bTrulySelected)
						{
							this.SetSelection(_nSelectedItem, true);
						}
						else
						{
							this.SetSelection(_nSelectedItem - 1, true);
						}
						return true;
					case Keys.Down:
						if (!_bTrulySelected)
						{	
							this.SetSelection(_nSelectedItem, true);
						}
						else
						{
							this.SetSelection(_nSelectedItem + 1, true);
						}
						return true;
					case Keys.PageUp:
						// Page keys move by MAX_VISIBLE_ITEMS - 1 rows, so one row of the old page
						// stays visible; SetSelection clamps at both ends.
						SetSelection(_nSelectedItem - MAX_VISIBLE_ITEMS + 1, true);
						return true;
					case Keys.PageDown:
						SetSelection(_nSelectedItem + MAX_VISIBLE_ITEMS - 1, true);
						return true;
					case Keys.Home:
						SetSelection(0, true);
						return true;
					case Keys.End:
						SetSelection(_itemProvider.ItemCount - 1, true);
						return true;
					case Keys.Back:
						// Shortens the stored search text by one character to match what the
						// editor will show after its own Backspace; a text of one character is
						// left for the editor alone.
						if (_itemProvider.LastSearchText.Length > 1)
						{
							SetSelection(_itemProvider.LastSearchText.Substring(0, _itemProvider.LastSearchText.Length - 1), false);
						}
						return false; // File edit component does handle backspace as well -> do not tell windows to ignore the key
					case Keys.Left:
						if (this._bEnabledScopeFilter)
						{
							ChangeScopeSelection(false);
							return true;
						}
						else
							return false;						
					case Keys.Right:
						if (this._bEnabledScopeFilter)
						{
							ChangeScopeSelection(true);
							return true;
						}
						else
							return false;
					// Escape closes without a chosen item and is always swallowed.
					case Keys.Escape:
						Close(true);
						return true;
					case Keys.Tab:
					case Keys.Enter:
						// Enter and Tab are swallowed only when a truly selected item was
						// accepted; otherwise the key reaches the editor as usual.
						return Close(false);				
				}
			}

			return false;
		}

		/// <summary>
		/// Close the intellisense window
		/// </summary>
		/// <param name="bEscape">True if the window is closed due to an Escape key (i.e. no intellisense item was selected)</param>
		/// <returns>True if an intellisense item was selected.</returns>
		public bool Close(bool bEscape)
		{
			Close();
			IntelliSenseItem wantedSelectedItem = null;
			if (!bEscape && _nSelectedItem >= 0 && _nSelectedItem < _itemProvider.ItemCount && _bTrulySelected)
			{
				wantedSelectedItem = _itemProvider.GetItemAtIndex(_nSelectedItem);				
			}
			OnDone(new IntelliSenseEventArgs(wantedSelectedItem));

			return wantedSelectedItem != null;
		}

		private bool HandleMouseMessage(IntPtr hWnd)
		{
			// A left or right press on any window other than the list, its scroll bar or the
			// tooltip closes the list without a choice; the click itself still reaches its target.
			if (MouseButtons == MouseButtons.Left || MouseButtons == MouseButtons.Right)
			{
				if (hWnd != Handle && hWnd != _scrollBar.Handle && hWnd != _toolTip.Handle)
				{
					Close();
					OnDone(new IntelliSenseEventArgs(null));
				}
			}
			return false;
		}

		/// <summary>
		/// Raises the done event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnDone(IntelliSenseEventArgs e)
		{
			if (_ehDone != null)
			{
				_ehDone.Invoke(new object[] { this, e });
			}
		}

		private WeakMulticastDelegate _ehDone;
		/// <summary>
		/// Raised when the the user is done working with the IntelliSense dialog
		/// (Mouse click outside the dialog, Enter, Escape ...).
		/// </summary>
		public event IntelliSenseEventHandler Done
		{
			add
			{
				_ehDone = WeakMulticastDelegate.CombineUnique(_ehDone, value);
			}
			remove
			{
				_ehDone = WeakMulticastDelegate.Remove(_ehDone, value);
			}
		}

		private void InitializeComponent()
		{
			this._scrollBar = new System.Windows.Forms.VScrollBar();
			this.labelFilterText = new System.Windows.Forms.Label();
			this.labelFilter = new System.Windows.Forms.Label();
			this.labelNaviRight = new System.Windows.Forms.Label();
			this.labelNaviLeft = new System.Windows.Forms.Label();
			this.flowLayoutPanelFilter = new System.Windows.Forms.FlowLayoutPanel();
			this.panelFilter = new System.Windows.Forms.Panel();
			this.tableLayoutPanelNavi = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanelFilter.SuspendLayout();
			this.panelFilter.SuspendLayout();
			this.tableLayoutPanelNavi.SuspendLayout();
			this.SuspendLayout();
			// 
			// _scrollBar
			// 
			this._scrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this._scrollBar.Location = new System.Drawing.Point(179, 4);
			this._scrollBar.Name = "_scrollBar";
			this._scrollBar.Size = new System.Drawing.Size(17, 142);
			this._scrollBar.TabIndex = 0;
			this._scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollBarScroll);
			this._scrollBar.ValueChanged += new System.EventHandler(this.OnScrollBarValueChanged);
			// 
			// labelFilterText
			// 
			this.labelFilterText.AutoSize = true;
			this.labelFilterText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelFilterText.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle) ((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFilterText.Location = new System.Drawing.Point(9, 0);
			this.labelFilterText.Name = "labelFilterText";
			this.labelFilterText.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.labelFilterText.Size = new System.Drawing.Size(3, 13);
			this.labelFilterText.TabIndex = 1;
			this.labelFilterText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelFilter
			// 
			this.labelFilter.AutoSize = true;
			this.labelFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFilter.Location = new System.Drawing.Point(3, 0);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.Size = new System.Drawing.Size(0, 13);
			this.labelFilter.TabIndex = 6;
			this.labelFilter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelNaviRight
			// 
			this.labelNaviRight.AutoSize = true;
			this.labelNaviRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.labelNaviRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelNaviRight.Location = new System.Drawing.Point(138, 0);
			this.labelNaviRight.Name = "labelNaviRight";
			this.labelNaviRight.Size = new System.Drawing.Size(34, 13);
			this.labelNaviRight.TabIndex = 4;
			this.labelNaviRight.Text = "==>";
			this.labelNaviRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelNaviLeft
			// 
			this.labelNaviLeft.AutoSize = true;
			this.labelNaviLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.labelNaviLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelNaviLeft.Location = new System.Drawing.Point(3, 0);
			this.labelNaviLeft.Name = "labelNaviLeft";
			this.labelNaviLeft.Size = new System.Drawing.Size(34, 13);
			this.labelNaviLeft.TabIndex = 5;
			this.labelNaviLeft.Text = "<==";
			this.labelNaviLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// flowLayoutPanelFilter
			// 
			this.flowLayoutPanelFilter.AutoSize = true;
			this.flowLayoutPanelFilter.Controls.Add(this.labelFilter);
			this.flowLayoutPanelFilter.Controls.Add(this.labelFilterText);
			this.flowLayoutPanelFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelFilter.Location = new System.Drawing.Point(43, 0);
			this.flowLayoutPanelFilter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.flowLayoutPanelFilter.Name = "flowLayoutPanelFilter";
			this.flowLayoutPanelFilter.Size = new System.Drawing.Size(15, 13);
			this.flowLayoutPanelFilter.TabIndex = 3;
			// 
			// panelFilter
			// 
			this.panelFilter.AutoSize = true;
			this.panelFilter.Controls.Add(this.tableLayoutPanelNavi);
			this.panelFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelFilter.Location = new System.Drawing.Point(4, 133);
			this.panelFilter.Name = "panelFilter";
			this.panelFilter.Size = new System.Drawing.Size(175, 13);
			this.panelFilter.TabIndex = 4;
			// 
			// tableLayoutPanelNavi
			// 
			this.tableLayoutPanelNavi.AutoSize = true;
			this.tableLayoutPanelNavi.ColumnCount = 3;
			this.tableLayoutPanelNavi.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelNavi.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelNavi.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelNavi.Controls.Add(this.flowLayoutPanelFilter, 1, 0);
			this.tableLayoutPanelNavi.Controls.Add(this.labelNaviLeft, 0, 0);
			this.tableLayoutPanelNavi.Controls.Add(this.labelNaviRight, 2, 0);
			this.tableLayoutPanelNavi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelNavi.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelNavi.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelNavi.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelNavi.Name = "tableLayoutPanelNavi";
			this.tableLayoutPanelNavi.RowCount = 1;
			this.tableLayoutPanelNavi.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelNavi.Size = new System.Drawing.Size(175, 13);
			this.tableLayoutPanelNavi.TabIndex = 5;
			// 
			// IntelliSenseView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(200, 150);
			this.Controls.Add(this.panelFilter);
			this.Controls.Add(this._scrollBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IntelliSenseView";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.ShowInTaskbar = false;
			this.Text = "IntelliSenseView";
			this.flowLayoutPanelFilter.ResumeLayout(false);
			this.flowLayoutPanelFilter.PerformLayout();
			this.panelFilter.ResumeLayout(false);
			this.panelFilter.PerformLayout();
			this.tableLayoutPanelNavi.ResumeLayout(false);
			this.tableLayoutPanelNavi.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Sets the first visible row straight from the scroll bar value when the user drags the
		/// scroll bar, and gives focus back to the editor.
		/// </summary>
		private void OnScrollBarScroll(object sender, ScrollEventArgs e)
		{
			Control.Focus();
			_nFirstItem = _scrollBar.Value;
			Invalidate();
		}

		private void OnControlMove(object sender, EventArgs e)
		{
			// reposition the intellisense list
			SetLocation();
		}

		/// <summary>
		/// Each wheel event moves the scroll bar one step in the direction of the delta's sign:
		/// negative scrolls down, positive up. Going past the scroll bar's range throws, and the
		/// catch ignores it. Marking the event handled keeps the editor from scrolling its own
		/// text.
		/// </summary>
		private void OnControlMouseWheel(object sender, MouseEventArgs e)
		{
			try
			{
				int n = Math.Sign(e.Delta);
				if (n < 0)
				{
					for (int i = 0; i < -n; i++)
					{
						_scrollBar.Value++;
					}
				}
				else
				{
					for (int i = 0; i < n; i++)
					{
						_scrollBar.Value--;
					}
				}

				if (e is HandledMouseEventArgs)
				{
					((HandledMouseEventArgs)e).Handled = true;
				}
			}
			catch
			{
			}
		}

		private void ScrollDownLine()
		{
			if (!_bTrulySelected)			
				SetSelection(_nSelectedItem, true);			
			else
				SetSelection(_nSelectedItem + 1, true);
		}

		private void ScrollUpLine()
		{
			if (!_bTrulySelected)
				SetSelection(_nSelectedItem, true);
			else
				SetSelection(_nSelectedItem - 1, true);
		}

		/// <summary>
		/// Keeps the last page full: when the value would show rows past the end, the first row
		/// becomes Maximum + 1 - MAX_VISIBLE_ITEMS. For example, 25 items give Maximum 24, so value
		/// 20 shows rows 15 to 24.
		/// </summary>
		private void OnScrollBarValueChanged(object sender, EventArgs e)
		{
			Control.Focus();
			if (_itemProvider.ItemCount <= MAX_VISIBLE_ITEMS)
			{
				_nFirstItem = _scrollBar.Minimum;
			}
			else if (_scrollBar.Value + MAX_VISIBLE_ITEMS > _scrollBar.Maximum)
			{
				_nFirstItem = (_scrollBar.Maximum + 1 - MAX_VISIBLE_ITEMS);
			}
			else
			{
				_nFirstItem = _scrollBar.Value;
			}

			Invalidate();
		}

		/// <summary>
		/// The scroll bar is shown only when the filtered items do not fit in MAX_VISIBLE_ITEMS
		/// rows, with one scroll position per item.
		/// </summary>
		private void RefreshScrollBar()
		{
			if (_itemProvider.ItemCount > MAX_VISIBLE_ITEMS)
			{
				if (!_scrollBar.Visible)
				{
					_scrollBar.Show();
				}
				_scrollBar.Minimum = 0;
				_scrollBar.Maximum = (_itemProvider.ItemCount - 1);
			}
			else
			{
				_scrollBar.Hide();
			}
			
			Invalidate();
		}
	}
}
