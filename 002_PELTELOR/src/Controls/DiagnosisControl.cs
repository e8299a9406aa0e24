/*
 * Offers a text box with a drop-down ListView that suggests diagnoses from the first table of a
 * supplied DataSet. Typed text is matched as a prefix of the Spell column, and each match shows
 * its Name with a hidden id. Typing refilters and shows the list, and Down moves focus into it.
 * Enter in either the box or the list copies the chosen Name into the box, stores its id for ID,
 * hides the list and tabs onward. Letters typed while the list has focus are routed back to the
 * box, so filtering continues. Suggestions appear only after a DataSet is given through the
 * constructor or DataSource.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
namespace Controls
{
	/// <summary>
	/// DiagnosisControl 的摘要说明。
	/// </summary>
	public class DiagnosisControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Read through Tables[0], which must have Spell, Name and id columns.
		/// </summary>
		private System.Data.DataSet dataSetDiagnosis;
		private System.Windows.Forms.TextBox textBoxDiagnosis;
		private System.Windows.Forms.ListView listViewDiagnosis;
		private System.Windows.Forms.ColumnHeader columnHeaderDiagnosis;
		/// <summary>
		/// Width 0 keeps the id hidden while it still sits in SubItems[1].
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeaderId;

		/// <summary>
		/// Set only when a suggestion is accepted; typing free text leaves the previous value, 0 at
		/// first.
		/// </summary>
		private int id;		// ID
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DiagnosisControl()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}
		public DiagnosisControl(System.Data.DataSet dataSet)
        {
            InitializeComponent();
            dataSetDiagnosis= dataSet;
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
		public int ID
		{
			get
			{
				return this.id;
			}
		}

		/// <summary>
		/// Keeps box and list the same width, with the name column 20 pixels narrower, so setting
		/// 200 gives a 180 column.
		/// </summary>
		public int Width
		{
			get
			{
				return this.textBoxDiagnosis.Width;
			}
			set
			{
				this.textBoxDiagnosis.Width=value;
				this.listViewDiagnosis.Width=value;
				this.columnHeaderDiagnosis.Width=value-20;
			}
		}
		public DataSet DataSource
		{
			set
			{
				this.dataSetDiagnosis=value;
			}
		}

		/// <summary>
		/// The setter resizes only the list: 160 with a 23-pixel box gives a 137-pixel list.
		/// </summary>
		public int Height
		{
			get
			{
				return this.textBoxDiagnosis.Height+this.listViewDiagnosis.Height;
			}
			set
			{
				this.listViewDiagnosis.Height=value-this.textBoxDiagnosis.Height;
			}
		}


		/// <summary>
		/// Hiding also clears the items, so a later Enter in the box finds none and only tabs.
		/// </summary>
		public void ShowPrompt(bool show)
		{
			this.listViewDiagnosis.Visible=show;
			if(!show)
				this.listViewDiagnosis.Items.Clear();
		}
		public override string Text
		{
			get
			{
				return this.textBoxDiagnosis.Text;
			}
			set
			{
				this.textBoxDiagnosis.Text=value;
			}
		}

		/// <summary>
		/// Wraps the LIKE wildcards and brackets in brackets so they match literally, and doubles
		/// single quotes so the value cannot end the quoted literal. Example: "a*b'" becomes
		/// "a[*]b''".
		/// </summary>
		private static string EscapeLikeValue(string value)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in value)
			{
				if(c=='*'||c=='%'||c=='['||c==']')
					sb.Append('[').Append(c).Append(']');
				else if(c=='\'')
					sb.Append("''");
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The trailing * makes a prefix match. Setting RowFilter on DefaultView changes the view
		/// of the shared table.
		/// </summary>
		private void AddDiagnosisTolistView(string str)
		{
			if(this.dataSetDiagnosis!=null)
			{
				// 清空列表提示框
				this.listViewDiagnosis.Items.Clear();

				// 先对表进行一次过滤
				// 创建默认视图实例
				DataView myView=this.dataSetDiagnosis.Tables[0].DefaultView;
				// 创建过滤器
				myView.RowFilter= "Spell Like '"+EscapeLikeValue(str)+"*'";

				// 重建列表提示框
				foreach(DataRowView rowView in myView)
				{
					// Name goes in column 0 and id in SubItems[1], which the Enter handlers parse
					// back.
					ListViewItem item=this.listViewDiagnosis.Items.Add(rowView["Name"].ToString().Trim());
					item.SubItems.Add(rowView["id"].ToString().Trim());
				}
			}
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxDiagnosis = new System.Windows.Forms.TextBox();
			this.listViewDiagnosis = new System.Windows.Forms.ListView();
			this.columnHeaderDiagnosis = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderId = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			//
			// textBoxDiagnosis
			//
			this.textBoxDiagnosis.Name = "textBoxDiagnosis";
			this.textBoxDiagnosis.Size = new System.Drawing.Size(120, 23);
			this.textBoxDiagnosis.TabIndex = 0;
			this.textBoxDiagnosis.Text = "";
			this.textBoxDiagnosis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDiagnosis_KeyPress);
			this.textBoxDiagnosis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxDiagnosis_KeyUp);
			//
			// listViewDiagnosis
			//
			this.listViewDiagnosis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewDiagnosis.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeaderDiagnosis,
																								 this.columnHeaderId});
			this.listViewDiagnosis.FullRowSelect = true;
			this.listViewDiagnosis.GridLines = true;
			this.listViewDiagnosis.Location = new System.Drawing.Point(0, 24);
			this.listViewDiagnosis.Name = "listViewDiagnosis";
			this.listViewDiagnosis.Size = new System.Drawing.Size(121, 136);
			this.listViewDiagnosis.TabIndex = 1;
			this.listViewDiagnosis.View = System.Windows.Forms.View.Details;
			this.listViewDiagnosis.Visible = false;
			this.listViewDiagnosis.VisibleChanged += new System.EventHandler(this.listViewDiagnosis_VisibleChanged);
			this.listViewDiagnosis.DoubleClick += new System.EventHandler(this.listViewDiagnosis_DoubleClick);
			this.listViewDiagnosis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewDiagnosis_KeyUp);
			//
			// columnHeaderDiagnosis
			//
			this.columnHeaderDiagnosis.Text = "项目名称";
			this.columnHeaderDiagnosis.Width = 99;
			//
			// columnHeaderId
			//
			this.columnHeaderId.Text = "id";
			this.columnHeaderId.Width = 0;
			//
			// DiagnosisControl
			//
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listViewDiagnosis,
																		  this.textBoxDiagnosis});
			this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.Name = "DiagnosisControl";
			this.Size = new System.Drawing.Size(121, 160);
			this.Load += new System.EventHandler(this.DiagnosisControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void DiagnosisControl_Load(object sender, System.EventArgs e)
		{
		

		}

		/// <summary>
		/// Resizes the box's parent, this control, so it grows to show the list below the box plus
		/// one pixel, and shrinks back to the box height when the list is hidden.
		/// </summary>
		private void listViewDiagnosis_VisibleChanged(object sender, System.EventArgs e)
		{
			if(this.listViewDiagnosis.Visible)
				this.textBoxDiagnosis.Parent.Height=this.textBoxDiagnosis.Height+this.listViewDiagnosis.Height+1;
			else
				this.textBoxDiagnosis.Parent.Height=this.textBoxDiagnosis.Height;
		}

		private void textBoxDiagnosis_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if((e.KeyChar==(char)Keys.Back)&(textBoxDiagnosis.Text.Trim()==""))
			{
				SendKeys.Send("+{TAB}");
			}
			else if(e.KeyChar=='\r')
			{
				// 如果拿出的提示框中有项目
				if(this.listViewDiagnosis.Items.Count>0)
				{
					// Enter in the box takes the first suggestion, whatever is selected.
					this.textBoxDiagnosis.Text=this.listViewDiagnosis.Items[0].SubItems[0].Text.Trim(); // 项目的文本信息
					this.id=int.Parse(this.listViewDiagnosis.Items[0].SubItems[1].Text.Trim());			// 项目的ID号
					this.ShowPrompt(false);
				}
	
				// Tabs onward whether or not a suggestion was taken.
				SendKeys.Send("{TAB}");
			}
		}

		/// <summary>
		/// Any key other than Down or Escape, with non-empty text, reopens the list and refilters
		/// it.
		/// </summary>
		private void textBoxDiagnosis_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.Down)
			{
				this.listViewDiagnosis.Focus();
				if(this.listViewDiagnosis.Items.Count>0)
				{
					this.listViewDiagnosis.Items[0].Selected=true;
					this.listViewDiagnosis.Items[0].Focused=true;
				}
				// 设置焦点

			}
			else if(e.KeyCode==System.Windows.Forms.Keys.Escape)
			{
			}
			else if(this.textBoxDiagnosis.Text.Trim()!="")
			{
				this.ShowPrompt(true);
				this.AddDiagnosisTolistView(textBoxDiagnosis.Text.Trim());
			}

		}
		private void listViewDiagnosis_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyCode values for A–Z and 0–9 equal their uppercase character codes, so the cast
			// yields the character, which is lowered before it is appended; a number-pad digit
			// appends its digit.
			if((e.KeyCode>=System.Windows.Forms.Keys.A && e.KeyCode<=System.Windows.Forms.Keys.Z) || (e.KeyCode>=System.Windows.Forms.Keys.D0 && e.KeyCode<=System.Windows.Forms.Keys.D9) || (e.KeyCode>=System.Windows.Forms.Keys.NumPad0 && e.KeyCode<=System.Windows.Forms.Keys.NumPad9))
			{
				// 如果是字母或数字就输入
				// 不要把输出和输入绑得太死，否则会有循环调用（不良后果）
				this.textBoxDiagnosis.Text+= e.KeyCode>=System.Windows.Forms.Keys.NumPad0 ? (char)('0'+(e.KeyCode-System.Windows.Forms.Keys.NumPad0)) : char.ToLower((char)e.KeyCode);
				this.textBoxDiagnosis.Focus();
				this.textBoxDiagnosis.SelectionStart=this.textBoxDiagnosis.Text.Trim().Length;
			}
			else if(e.KeyCode==System.Windows.Forms.Keys.Back)
			{
				// 如果是退格
				this.textBoxDiagnosis.Focus();				// 输入框获得焦点
				// Backspace only returns focus with the caret at the end; no character is deleted
				// here.
				this.textBoxDiagnosis.SelectionStart=this.textBoxDiagnosis.Text.Length;
			}
			else if(e.KeyCode==System.Windows.Forms.Keys.Enter)
			{
				// 如果拿出的提示框中有项目
				if(this.listViewDiagnosis.SelectedItems.Count>0)
				{
					// Here the selected item is used rather than the first.
					this.textBoxDiagnosis.Text=this.listViewDiagnosis.SelectedItems[0].SubItems[0].Text.Trim();							//项目的文本信息
					this.id=int.Parse(this.listViewDiagnosis.SelectedItems[0].SubItems[1].Text.Trim());								// 项目的ID号
				}
				ShowPrompt(false);
				SendKeys.Send("{TAB}");
			}

		}

		private void listViewDiagnosis_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click takes the same path as Enter.
			listViewDiagnosis_KeyUp(sender,new KeyEventArgs(System.Windows.Forms.Keys.Enter));
		}
		
	}
}
