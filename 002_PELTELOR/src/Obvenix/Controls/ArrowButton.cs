/*
 * Draws a button face as a single arrow whose direction and colours follow two flags: whether the
 * pointer is over the control and whether the button has been toggled selected. Mouse enter and
 * leave set the hover flag, and a click flips the selection when AutoSelect is on and raises
 * ArrowDirectionChanged. Each change invalidates the control, so OnPaint picks the matching
 * direction and colour set for GraphicsTools.DrawArrow.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obvenix.Controls
{
	/// <summary>
	/// 箭头按钮
	/// </summary>
	[DefaultProperty("DefaultDirection")]
	[DefaultEvent("ArrowDirectionChanged")]
	public class ArrowButton : Button
	{
		/// <summary>
		/// True between OnMouseEnter and OnMouseLeave; in OnPaint it switches the arrow to the
		/// hover colours.
		/// </summary>
		private bool isMouseMove;
		
		/// <summary>
		/// 构造
		/// </summary>
		public ArrowButton()
			: base()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// 当控件绘制时发生
		/// </summary>
		/// <param name="pevent">控件图形属性</param>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			Graphics graph = pevent.Graphics;
			// The face is cleared to white after the base button has painted, so only the arrow
			// drawn next stays visible over the standard button look.
			graph.Clear(Color.White);
			graph.SmoothingMode = SmoothingMode.AntiAlias;

			// Selection picks SelectedDirection over DefaultDirection. Without hover the
			// background is BackColor. Hovering uses FocusForeColor and FocusBackColor when
			// unselected, and SelectedForeColor with SelectedBackColor when selected.
			if (!isMouseMove && !this.IsSelected)
			{
				GraphicsTools.DrawArrow(
					graph,
					pevent.ClipRectangle,
					this.DefaultDirection,
					this.InitialForeColor,
					this.BackColor);
			}
			else if (!isMouseMove && this.IsSelected)
			{
				GraphicsTools.DrawArrow(
					graph,
					pevent.ClipRectangle,
					this.SelectedDirection,
					this.SelectedForeColor,
					this.BackColor);
			}
			else if (isMouseMove && !this.IsSelected)
			{
				GraphicsTools.DrawArrow(
					graph,
					pevent.ClipRectangle,
					this.DefaultDirection,
					this.FocusForeColor,
					this.FocusBackColor);
			}
			else if (isMouseMove && this.IsSelected)
			{
				GraphicsTools.DrawArrow(
					graph,
					pevent.ClipRectangle,
					this.SelectedDirection,
					this.SelectedForeColor,
					this.SelectedBackColor);
			}
			
			return;
		}
		
		/// <summary>
		/// 默认属性
		/// </summary>
		protected void InitializeComponent()
		{
			Cursor = Cursors.Hand;

			this.AutoSelect = true;
			Size = new Size(9, 9);
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.DefaultDirection = ArrowDirection.Left;
			this.SelectedDirection = ArrowDirection.LeftBottom;
			this.InitialForeColor = Color.FromArgb(159, 159, 159);
			this.SelectedForeColor = Color.FromArgb(30, 199, 247);
			this.SelectedBackColor = Color.FromArgb(128, 216, 248);
			this.FocusForeColor = Color.FromArgb(29, 31, 32);
			this.FocusBackColor = Color.FromArgb(95, 95, 95);
		}

		/// <summary>
		/// 定义默认状态按钮箭头方向
		/// </summary>
		[Description("定义默认状态按钮箭头方向。"), Category("Arrow"), DefaultValue(ArrowDirection.Left)]
		public ArrowDirection DefaultDirection
		{
			get;set;
		}

		/// <summary>
		/// 定义选中状态按钮箭头方向
		/// </summary>
		[Description("定义选中状态按钮箭头方向。"), Category("Arrow"), DefaultValue(ArrowDirection.LeftBottom)]
		public ArrowDirection SelectedDirection
		{
			get;set;
		}

		/// <summary>
		/// 按钮是否可控制箭头方向
		/// </summary>
		[Category("Arrow"), Browsable(true)]
		public bool AutoSelect
		{
			get;set;
		}

		/// <summary>
		/// 按钮是否被选中
		/// </summary>
		[Category("Arrow"), Browsable(true)]
		public bool IsSelected
		{
			// Starts false and changes only through a click while AutoSelect is true, so code
			// outside the class cannot set it.
			get;private set;
		}

		/// <summary>
		/// Synchronized makes adding and removing handlers lock on the instance; the event is
		/// raised once per toggle and passes the click's own EventArgs through.
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		[Category("Action"), Browsable(true)]
		public event EventHandler ArrowDirectionChanged;

		/// <summary>
		/// 当鼠标经过控件时发生
		/// </summary>
		/// <param name="e">控件参数</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			isMouseMove = true;
			Invalidate();
		}

		/// <summary>
		/// 当鼠标离开控件时发生
		/// </summary>
		/// <param name="e">控件参数</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			isMouseMove = false;
			Invalidate();
		}

		/// <summary>
		/// 当控件被点击时发生
		/// </summary>
		/// <param name="e">控件参数</param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			
			// With AutoSelect off, a click does nothing beyond the base Click event. With it on,
			// the selection flips and listeners run before the repaint is queued, so they already
			// see the new IsSelected.
			if (this.AutoSelect)
			{
				this.IsSelected = !this.IsSelected;
				this.OnArrowDirectionChanged(e);
				this.Invalidate();
			}
		}

		/// <summary>
		/// 触发箭头方向改变
		/// </summary>
		/// <param name="e"></param>
		protected void OnArrowDirectionChanged(EventArgs e)
		{
			if(this.ArrowDirectionChanged != null)
			{
				this.ArrowDirectionChanged(this, e);
			}
		}

		/// <summary>
		/// 定义默认状态箭头图标颜色
		/// </summary>
		[Category("ArrowColor"), Browsable(true)]
		public Color InitialForeColor
		{
			get;set;
		}

		/// <summary>
		/// 定义选中状态箭头图标颜色
		/// </summary>
		[Category("ArrowColor"), Browsable(true)]
		public Color SelectedForeColor
		{
			get;set;
		}

		/// <summary>
		/// 定义选中状态箭头背景颜色
		/// </summary>
		[Category("ArrowColor"), Browsable(true)]
		public Color SelectedBackColor
		{
			get;set;
		}

		/// <summary>
		/// 定义鼠标经过按钮箭头图标颜色
		/// </summary>
		[Category("ArrowColor"), Browsable(true)]
		public Color FocusForeColor
		{
			get;set;
		}

		/// <summary>
		/// 定义鼠标经过按钮箭头背景颜色
		/// </summary>
		[Category("ArrowColor"), Browsable(true)]
		public Color FocusBackColor
		{
			get;set;
		}
	}
}
