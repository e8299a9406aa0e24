using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A slider for the alpha (opacity) of a colour, 0 to 255: the bar runs from transparent to the
	/// opaque colour, a click or drag sets the value, the arrow keys step it by one (Page keys by 16).
	/// </summary>
	public class ColorAlphaControl : Control
	{
		public ColorAlphaControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			TabStop = true;
		}

		/// <summary>
		/// Places the slider and sets its colour and start value; a value that is no number gives 255.
		/// </summary>
		public void Initialize(Rectangle bounds, object value, Color color)
		{
			Bounds = bounds;
			_color = Color.FromArgb(255, color);
			int nValue = MAX;
			if (value is IConvertible)
			{
				try { nValue = Convert.ToInt32(value); }
				catch (FormatException) { }
				catch (InvalidCastException) { }
				catch (OverflowException) { }
			}
			_nValue = Clamp(nValue);
			Invalidate();
		}

		/// <summary>The alpha, 0 (transparent) to 255 (opaque).</summary>
		public int Value
		{
			get { return _nValue; }
			set
			{
				int nValue = Clamp(value);
				if (nValue == _nValue)
					return;
				_nValue = nValue;
				Invalidate();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}

		public event EventHandler ValueChanged;

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bar = BarBounds;
			if (bar.Width <= 0 || bar.Height <= 0)
				return;
			// Checkerboard under the bar so the transparency can be seen.
			using (HatchBrush checker = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White))
				e.Graphics.FillRectangle(checker, bar);
			using (LinearGradientBrush gradient = new LinearGradientBrush(bar, Color.FromArgb(0, _color), _color, LinearGradientMode.Horizontal))
				e.Graphics.FillRectangle(gradient, bar);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);
			int x = bar.Left + (int)Math.Round(_nValue * (bar.Width - 1) / (double)MAX);
			Rectangle thumb = new Rectangle(x - 2, 0, 5, Height - 1);
			e.Graphics.FillRectangle(SystemBrushes.Control, thumb);
			e.Graphics.DrawRectangle(Focused ? SystemPens.Highlight : SystemPens.ControlDarkDark, thumb);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button == MouseButtons.Left)
				Value = ValueAt(e.X);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left)
				Value = ValueAt(e.X);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Down:
					Value = _nValue - 1;
					break;
				case Keys.Right:
				case Keys.Up:
					Value = _nValue + 1;
					break;
				case Keys.PageDown:
					Value = _nValue - 16;
					break;
				case Keys.PageUp:
					Value = _nValue + 16;
					break;
				case Keys.Home:
					Value = 0;
					break;
				case Keys.End:
					Value = MAX;
					break;
			}
			base.OnKeyDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		private Rectangle BarBounds
		{
			get { return new Rectangle(2, 2, Width - 5, Height - 5); }
		}

		private int ValueAt(int x)
		{
			Rectangle bar = BarBounds;
			if (bar.Width <= 1)
				return _nValue;
			return Clamp((int)Math.Round((x - bar.Left) * MAX / (double)(bar.Width - 1)));
		}

		private static int Clamp(int nValue)
		{
			return Math.Max(0, Math.Min(MAX, nValue));
		}

		private const int MAX = 255;
		private Color _color = Color.Black;
		private int _nValue = MAX;
	}
}
