/*
 * Collects an age as separate year, month and day boxes and turns it into either a display string
 * or an estimated birth date. All three boxes share one keyboard scheme: letters, punctuation and
 * separators are swallowed, Enter moves focus forward with a simulated Tab, and Backspace in an
 * empty box moves focus back with Shift+Tab. Age and Birthday read the boxes fresh on each call,
 * so they can be called in any order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Controls
{
	/// <summary>
	/// AgeControl 的摘要说明。
	/// </summary>
	public class AgeControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labelYear;
		
		public System.Windows.Forms.TextBox textBoxYear;
		public System.Windows.Forms.TextBox textBoxMonth;
		public System.Windows.Forms.TextBox textBoxDay;
		private System.Windows.Forms.Label labelMonth;
		private System.Windows.Forms.Label labelDay;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AgeControl()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxYear = new System.Windows.Forms.TextBox();
			this.labelYear = new System.Windows.Forms.Label();
			this.textBoxMonth = new System.Windows.Forms.TextBox();
			this.labelMonth = new System.Windows.Forms.Label();
			this.textBoxDay = new System.Windows.Forms.TextBox();
			this.labelDay = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// textBoxYear
			//
			this.textBoxYear.Location = new System.Drawing.Point(1, 1);
			this.textBoxYear.Name = "textBoxYear";
			this.textBoxYear.Size = new System.Drawing.Size(39, 23);
			this.textBoxYear.TabIndex = 0;
			this.textBoxYear.Text = "";
			this.textBoxYear.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxYear_KeyPress);
			//
			// labelYear
			//
			this.labelYear.AutoSize = true;
			this.labelYear.Location = new System.Drawing.Point(40, 4);
			this.labelYear.Name = "labelYear";
			this.labelYear.Size = new System.Drawing.Size(20, 16);
			this.labelYear.TabIndex = 1;
			this.labelYear.Text = "岁";
			this.labelYear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// textBoxMonth
			//
			this.textBoxMonth.Location = new System.Drawing.Point(56, 1);
			this.textBoxMonth.Name = "textBoxMonth";
			this.textBoxMonth.Size = new System.Drawing.Size(39, 23);
			this.textBoxMonth.TabIndex = 2;
			this.textBoxMonth.Text = "";
			this.textBoxMonth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMonth_KeyPress);
			//
			// labelMonth
			//
			this.labelMonth.AutoSize = true;
			this.labelMonth.Location = new System.Drawing.Point(96, 4);
			this.labelMonth.Name = "labelMonth";
			this.labelMonth.Size = new System.Drawing.Size(20, 16);
			this.labelMonth.TabIndex = 3;
			this.labelMonth.Text = "月";
			//
			// textBoxDay
			//
			this.textBoxDay.Location = new System.Drawing.Point(112, 1);
			this.textBoxDay.Name = "textBoxDay";
			this.textBoxDay.Size = new System.Drawing.Size(39, 23);
			this.textBoxDay.TabIndex = 4;
			this.textBoxDay.Text = "";
			this.textBoxDay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDay_KeyPress);
			//
			// labelDay
			//
			this.labelDay.AutoSize = true;
			this.labelDay.Location = new System.Drawing.Point(152, 4);
			this.labelDay.Name = "labelDay";
			this.labelDay.Size = new System.Drawing.Size(20, 16);
			this.labelDay.TabIndex = 5;
			this.labelDay.Text = "天";
			//
			// AgeControl
			//
			this.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelDay,
																		  this.textBoxDay,
																		  this.labelMonth,
																		  this.textBoxMonth,
																		  this.labelYear,
																		  this.textBoxYear});
			this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.Name = "AgeControl";
			this.Size = new System.Drawing.Size(168, 24);
			this.ResumeLayout(false);

		}
		#endregion

		private void textBoxYear_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Rejecting punctuation also blocks '-', so negatives cannot be typed, but symbols
			// such as '+' are not rejected, so the text may still fail int.Parse; Age and Birthday
			// tolerate that.
			if(char.IsLetter(e.KeyChar)|char.IsPunctuation(e.KeyChar)|char.IsSeparator(e.KeyChar))
			{
				e.Handled=true;
			}
			else if(e.KeyChar=='\r')
			{
				// Enter moves to the next control in tab order, so Enter in the day box leaves
				// this control.
				SendKeys.Send("{TAB}");
			}
			else if((e.KeyChar==(char)Keys.Back)&(textBoxYear.Text.Trim().Length==0))
				SendKeys.Send("+{TAB}");
		
		}

		private void textBoxMonth_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(char.IsLetter(e.KeyChar)|char.IsPunctuation(e.KeyChar)|char.IsSeparator(e.KeyChar))
			{
				e.Handled=true;
			}
			else if(e.KeyChar=='\r')
			{
				SendKeys.Send("{TAB}");
			}
			else if((e.KeyChar==(char)Keys.Back)&(textBoxMonth.Text.Trim().Length==0))
			{
				SendKeys.Send("+{TAB}");
			}
		}

		private void textBoxDay_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(char.IsLetter(e.KeyChar)|char.IsPunctuation(e.KeyChar)|char.IsSeparator(e.KeyChar))
			{
				e.Handled=true;
			}
			else if(e.KeyChar=='\r')
				SendKeys.Send("{TAB}");
			else if((e.KeyChar==(char)Keys.Back)&(textBoxDay.Text.Trim().Length==0))
				SendKeys.Send("+{TAB}");
		}

		/// <summary>
		/// Appends each part whose trimmed text parses to a positive int, with its unit; zero,
		/// negative or unparsable parts are skipped, and all-empty input returns "". Example: year
		/// "2", month "0", day "5" gives "2岁5天".
		/// </summary>
		public string Age()
		{
			string str="";
			if(textBoxYear.Text.Trim()!="")
			{
				try
				{
					if(int.Parse(textBoxYear.Text.Trim())>0)
						str=textBoxYear.Text.Trim()+"岁";
				}
				catch
				{}
			}
			if(textBoxMonth.Text.Trim()!="")
			{
				try
				{
					if(int.Parse(textBoxMonth.Text.Trim())>0)
						str=str+textBoxMonth.Text.Trim()+"月";
				}
				catch
				{}
			}
			if(textBoxDay.Text.Trim()!="")
			{
				try
				{
					if(int.Parse(textBoxDay.Text.Trim())>0)
						str=str+textBoxDay.Text.Trim()+"天";
				}
				catch
				{}
			}
			
			return str;
		}
		
		/// <summary>
		/// Subtracts 365 days per year, 30 per month and 1 per day from today's date with the time
		/// removed; if all boxes are empty it returns today. Example: 1 year, 2 months, 3 days is
		/// 365+60+3 = 428 days before today.
		/// </summary>
		public DateTime Birthday()
		{
			DateTime dtmBirthday=DateTime.Now.Date;
			System.TimeSpan span;
			if((textBoxYear.Text.Trim()=="")&(textBoxMonth.Text.Trim()=="")&(textBoxDay.Text.Trim()==""))
			{
			}
			else
			{
				span=new TimeSpan(0,0,0,0,0);
				if(textBoxYear.Text.Trim()!="")
				{
					try
					{
						span=new TimeSpan(365*int.Parse(textBoxYear.Text.Trim()) ,0,0,0,0);
					}
					catch
					{}
					// If the year fails to parse, span is still the zero span set above, so the
					// date is unchanged.
					dtmBirthday=dtmBirthday-span;
				}
				if(textBoxMonth.Text.Trim()!="")
				{
					span=new TimeSpan(0,0,0,0,0);
					try
					{
						span=new TimeSpan(30*int.Parse(textBoxMonth.Text.Trim()),0,0,0,0);
					}
					catch{}
					dtmBirthday=dtmBirthday-span;

				}
				if(textBoxDay.Text.Trim()!="")
				{
					span=new TimeSpan(0,0,0,0,0);
					try
					{
						span=new TimeSpan(int.Parse(textBoxDay.Text.Trim()),0,0,0,0);
					}
					catch{}
					dtmBirthday=dtmBirthday-span;
				}
			}
			return dtmBirthday;
		}
	}
}
