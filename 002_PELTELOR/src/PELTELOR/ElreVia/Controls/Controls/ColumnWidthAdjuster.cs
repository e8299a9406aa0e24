/*
 * Keeps each column of a tree table at a fixed percentage of the view's width. Resizing the view
 * reapplies the stored percentages. A column resized by hand instead updates the stored
 * percentages from the new widths, and a flag tells the two cases apart so the adjuster's own
 * width changes do not feed back. The defaults are copied in and then become the working
 * percentages.
 */
using System;
using System.Diagnostics;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ColumnWidthAdjuster
	{
		private int[] _colWidthPercentageDefaults;
		private int[] _colWidthPercentages;
		private readonly TreeTableView _ttv;
		/// <summary>
		/// Set only while SetColumnsWidths writes widths, so OnTreeTableViewColumnWidthChanged
		/// ignores the events those writes raise.
		/// </summary>
		private bool _bDuringAutomaticColumnWidthAdjustment = false;

		public ColumnWidthAdjuster(TreeTableView ttv, params int[] defaultColumnWidthPercentages)
		{
			if (ttv == null)
			{
				throw new ArgumentNullException("ttv");
			}
			if (defaultColumnWidthPercentages == null)
			{
				throw new ArgumentNullException("defaultColumnWidthPercentages");
			}

			this._ttv = ttv;
			_ttv.SizeChanged += OnTreeTableViewSizeChanged;
			_ttv.ColumnWidthChanged += OnTreeTableViewColumnWidthChanged;
			UpdateDefaultColumnWidthPercentages(defaultColumnWidthPercentages);
		}

		public void UpdateDefaultColumnWidthPercentages(params int[] defaultColumnWidthPercentages)
		{
			this._colWidthPercentageDefaults = new int[defaultColumnWidthPercentages.Length];
			Array.Copy(defaultColumnWidthPercentages, this._colWidthPercentageDefaults, this._colWidthPercentageDefaults.Length);
			// Resets the working percentages but does not resize any column; that waits for the
			// next size change or an explicit SetColumnsWidths call.
			SetDefaultColumnWidthsPercentages();
		}

		public void SetColumnsWidths()
		{
			if (_ttv.Columns.Count == 0)
			{
				return;
			}
			Debug.Assert(_ttv.Columns.Count == _colWidthPercentageDefaults.Length, string.Format("The number of elements in array {0} does not match the effective number of columns of {1}", this._colWidthPercentageDefaults, _ttv));
			float availableWidth = AvailableWidth;
			try
			{
				_bDuringAutomaticColumnWidthAdjustment = true;
				_ttv.BeginUpdate();
				for (int i = 0; i < _colWidthPercentages.Length; i++)
				{
					// Example: a view width of 405 gives 400 available, so percentages 50, 30 and
					// 20 give widths 200, 120 and 80, each truncated toward zero.
					_ttv.Columns[i].Width = (int)(availableWidth * _colWidthPercentages[i] / 100d);
				}
			}
			finally
			{
				_ttv.EndUpdate();
				_bDuringAutomaticColumnWidthAdjustment = false;
			}
		}

		private float AvailableWidth
		{
			get { return _ttv.Width - 5; }
		}

		private void SetDefaultColumnWidthsPercentages()
		{
			_colWidthPercentages = new int[_colWidthPercentageDefaults.Length];
			for (int i = 0; i < _colWidthPercentageDefaults.Length; i++)
			{
				_colWidthPercentages[i] = _colWidthPercentageDefaults[i];
			}
		}

		private void OnTreeTableViewSizeChanged(object sender, EventArgs e)
		{
			SetColumnsWidths();
		}

		private void OnTreeTableViewColumnWidthChanged(object sender, EventArgs e)
		{
			if (_bDuringAutomaticColumnWidthAdjustment == false)
			{
				float availableWidth = AvailableWidth;
				for (int i = 0, iCount = _ttv.Columns.Count; i < iCount; i++)
				{
                    float columnWidth = _ttv.Columns[i].Width * 100 / availableWidth;
					// Example: a column dragged to 130 pixels of 400 available gives 32.5, which
					// Math.Round rounds to the even value 32.
					_colWidthPercentages[i] = (int)Math.Round(columnWidth);
				}
			}
		}
	}
}
