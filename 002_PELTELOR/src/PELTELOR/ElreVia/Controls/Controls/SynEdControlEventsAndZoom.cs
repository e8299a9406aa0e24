/*
 * Provides the editor's drag-and-drop, drop-text, zoom-change and recent-component events, and
 * implements zooming. Zoom requests arrive from Ctrl with the mouse wheel, from preset entries in
 * the zoom button's context menu, and from ZoomDialog, and all of them end in the ZoomFactor
 * setter. When the value changes, that setter notifies Properties, raises ZoomFactorChanged,
 * updates the margin, relays out and repaints. On every set it also rewrites the percentage label
 * and rebuilds the context menu. ZoomButtonBounds and ZoomValueBounds place the button in the
 * bottom-right corner with the label to its left.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ControlsContrib.CommandBar;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Input;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public partial class SynEdControl : UserControl
	{
		#region BeginDragDrop event

		public event EventHandler<BeginDragDropEventArgs> TextAreaBeginDragDrop
		{
			add
			{
				_ehTextAreaBeginDragDrop = WeakMulticastDelegate.CombineUnique(_ehTextAreaBeginDragDrop, value);
			}
			remove
			{
				_ehTextAreaBeginDragDrop = WeakMulticastDelegate.Remove(_ehTextAreaBeginDragDrop, value);
			}
		}

		protected virtual void OnBeginDragDrop(BeginDragDropEventArgs e)
		{
			_ehTextAreaBeginDragDrop?.Invoke(this, e);
		}

		#endregion

		#region QueryTextToDrop event

		public event EventHandler<QueryTextToDropEventArgs> TextAreaQueryTextToDrop
		{
			add
			{
				_ehTextAreaQueryTextToDrop = WeakMulticastDelegate.CombineUnique(_ehTextAreaQueryTextToDrop, value);
			}
			remove
			{
				_ehTextAreaQueryTextToDrop = WeakMulticastDelegate.Remove(_ehTextAreaQueryTextToDrop, value);
			}
		}

		protected virtual void OnTextAreaQueryTextToDrop(QueryTextToDropEventArgs e)
		{
			_ehTextAreaQueryTextToDrop?.Invoke(this, e);
		}

		#endregion

		#region ZoomButton & ZoomValue

		private struct IconInfo
		{
#pragma warning disable 0649
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
#pragma warning restore 0649
		}

		Rectangle ZoomButtonBounds
		{
			get
			{
				// Starts as a 20x20 square in the bottom-right corner, then moves up past a
				// visible horizontal bar and left past a visible vertical bar, so it lands in the
				// corner square between them.
				var bounds = new Rectangle(Width - 20, Height - 20, 20, 20);
				if (_horzScrollBar.Visible)
				{
					bounds.Offset(0, -SystemInformation.HorizontalScrollBarHeight);
				}
				if (_vertScrollBar.Visible)
				{
					bounds.Offset(-SystemInformation.VerticalScrollBarWidth, 0);
				}
				return bounds;
			}
		}

		Rectangle ZoomValueBounds
		{
			get
			{
				// A negative width means it has not been measured yet. It is measured once with
				// the widest expected label, "10000 %", in the current Font, and the cached width
				// is reused after that.
				if (_zoomValueWidth < 0)
				{
					using (CreateGraphics())
					{
						_zoomValueWidth = TextRenderer.MeasureText("10000 %", Font).Width;
					}
				}
				var rect = ZoomButtonBounds;
				return new Rectangle(rect.Left - _zoomValueWidth, rect.Top, _zoomValueWidth, rect.Height);
			}
		}

		protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			_ehZoomFactorChanged?.Invoke(this, e);
		}

		public event EventHandler ZoomFactorChanged
		{
			add
			{
				_ehZoomFactorChanged = WeakMulticastDelegate.CombineUnique(_ehZoomFactorChanged, value);
			}
			remove
			{
				_ehZoomFactorChanged = WeakMulticastDelegate.Remove(_ehZoomFactorChanged, value);
			}
		}

		void OnCustomZoomClick(object sender, EventArgs e)
		{
			(sender as CommandBarCheckBox).IsChecked = true;
		}

		void OnDefaultZoomClick(object sender, EventArgs e)
		{
			var checkbox = sender as CommandBarCheckBox;
			checkbox.IsChecked = true;
			float fZoomFactor;
			// Only menu items created from DefaultZoomValues keys get this handler, so the item
			// text is always a key and the lookup finds its factor.
			DefaultZoomValues.TryGetValue(checkbox.Text, out fZoomFactor);
			ZoomFactor = fZoomFactor;
		}

		void OnZoomArbitrary(object sender, EventArgs e)
		{
			var dialog = new ZoomDialog();
			dialog.ZoomFactor = ZoomFactor;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				ZoomFactor = dialog.ZoomFactor;
			}
		}

		static ZoomDirection GetZoomDirection(System.Windows.Forms.MouseEventArgs e)
		{
			if (Math.Sign(e.Delta) < 0)
				return ZoomDirection.Down;
			else if (Math.Sign(e.Delta) > 0)
				return ZoomDirection.Up;
			return ZoomDirection.None;
		}

		void ZoomByMouseWheel(ZoomDirection zoomDirection)
		{
			if (ShowZoomButtons)
			{
				// Rounding to one decimal absorbs drift from repeated 0.1f steps, and the clamps
				// below keep the result within 0.1 to 4.0. For example, 3.94 rounds to 3.9, so it
				// steps up to 4.04 and is then clamped to 4.0.
				double dRoundedZoomFactor = Math.Round(ZoomFactor, 1);

				if (zoomDirection == ZoomDirection.Down)
				{
					// This literal is 0.1f widened to double.
					if (dRoundedZoomFactor > 0.10000000149011612)
						ZoomFactor -= 0.1f;
				}
				else if (zoomDirection == ZoomDirection.Up)
				{
					if (dRoundedZoomFactor < 4.0)
						ZoomFactor += 0.1f;
				}

				if (ZoomFactor > 4)
					ZoomFactor = 4.0f;

				if (ZoomFactor < 0.1)
					ZoomFactor = 0.1f;
			}
		}

		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			// Ctrl with the wheel only zooms, so the event is not passed to base and the text does
			// not scroll.
			if ((ModifierKeys & Keys.Control) != 0)
			{
				var zoomDirection = SynEdControl.GetZoomDirection(e);
				ZoomByMouseWheel(zoomDirection);
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}

		public float ZoomFactor
		{
			get { return _fZoomFactor; }
			set
			{
				if (value <= 0f)
				{
					throw new ArgumentOutOfRangeException("Zoom factor must be positive.");
				}
				// The expensive updates run only on an actual change, but the label and menu
				// rebuild below run on every set, even when the value is equal.
				if (value != _fZoomFactor)
				{
					_fZoomFactor = value;
					Properties.HandleZoomFactorChanged();
					OnZoomFactorChanged(EventArgs.Empty);
					_margin.ZoomFactorChanged();
					DoLayout();
					Refresh();
				}

				float floatZoomFactorValue = 0;
				_zoomValue.Text = string.Format("{0:d} %", (int)Math.Round((double)(_fZoomFactor * 100f)));
				// Rounding to two decimals lets the exact comparison with preset values tolerate
				// float error.
				floatZoomFactorValue = (float)Math.Round(_fZoomFactor, 2);

				_zoomContextMenu.Items.Clear();
				
				bool addedTempCheckbox = false;

				// Presets are added in dictionary order. If one equals the current factor, that
				// preset is checked. Otherwise a checked entry for the current percentage goes
				// before the first preset whose value is lower. For example, with presets 2.0,
				// 1.5, 1.0 and a factor of 1.25, the menu reads 200%, 150%, 125% (checked), 100%.
				foreach (KeyValuePair<string, float> kvPair in DefaultZoomValues)
				{
					if (floatZoomFactorValue > kvPair.Value && !addedTempCheckbox)
					{
						int currentZoomFactor = (int)Math.Round(ZoomFactor * 100);
						CommandBarCheckBox tempZoomCheckbox = _zoomContextMenu.Items.AddCheckBox(String.Format("{0:d}%", currentZoomFactor));
						tempZoomCheckbox.IsChecked = true;
						tempZoomCheckbox.Click += OnCustomZoomClick;
						addedTempCheckbox = true;
					}

					CommandBarCheckBox zoomCheckbox = _zoomContextMenu.Items.AddCheckBox(kvPair.Key);
					zoomCheckbox.Click += OnDefaultZoomClick;

					if (floatZoomFactorValue == kvPair.Value && !addedTempCheckbox)
					{
						addedTempCheckbox = true;
						zoomCheckbox.IsChecked = true;
					}
				 }

				// When no preset matched and none was lower, the checked current-percentage entry
				// is appended at the end, without a click handler.
				if (!addedTempCheckbox)
				{
					int currentZoomFactor = (int)Math.Round(ZoomFactor * 100);
					var checkBox = _zoomContextMenu.Items.AddCheckBox(String.Format("{0:d}%", currentZoomFactor));
					checkBox.IsChecked = true;
				}

				_zoomContextMenu.Items.AddSeparator();
				_zoomContextMenu.Items.AddButton("...", OnZoomArbitrary);
			}
		}

		void OnZoomButtonClick(object sender, EventArgs e)
		{
			// The menu opens at the cursor, converted to client coordinates.
			var point = PointToClient(MousePosition);
			_zoomContextMenu.Show(this, point);
		}

		public bool ShowZoomButtons
		{
			get
			{
				return _bShowZoomButtons;
			}
			set
			{
				// ZoomByMouseWheel checks this flag, so hiding the buttons also turns off
				// Ctrl+wheel zooming.
				_bShowZoomButtons = value;
				_zoomButton.Visible
					= _zoomValue.Visible
					= _bShowZoomButtons;
			}
		}

		#endregion ZoomButton & ZoomValue

		#region RegisterRecentIntellisenseComponent event

		public event EventHandler<RegisterRecentIntellisenseComponentEventArgs> RegisterRecentIntellisenseComponent
		{
			add
			{
				_ehIntellisenseRecentComponentRegistry = WeakMulticastDelegate.CombineUnique(_ehIntellisenseRecentComponentRegistry, value);
			}
			remove
			{
				_ehIntellisenseRecentComponentRegistry = WeakMulticastDelegate.Remove(_ehIntellisenseRecentComponentRegistry, value);
			}
		}

		void OnRegisterRecentIntellisenseComponent(RegisterRecentIntellisenseComponentEventArgs e)
		{
			_ehIntellisenseRecentComponentRegistry?.Invoke(this, e);
		}

		#endregion RegisterRecentIntellisenseComponent event

		public delegate void QueuedJob();

	}

} //namespace PELTELOR.ElreVia.Controls
