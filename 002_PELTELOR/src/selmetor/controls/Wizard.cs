/*
 * Lays out a wizard form: a picture box pinned to the left edge, a rounded, solid-bordered panel
 * that stretches with the form, and three rounded buttons anchored to the bottom-right corner. The
 * constructor only builds and positions these controls and attaches no behaviour to them.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace selmetor.controls
{
	public class Wizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private GPanel gPanel1;
		private GButton gButton1;
		private GButton gButton2;
		private GButton gButton3;

		public Wizard()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}



		private System.ComponentModel.Container components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.gPanel1 = new GPanel();
			this.gButton1 = new GButton();
			this.gButton2 = new GButton();
			this.gButton3 = new GButton();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox1.Location = new System.Drawing.Point(8, 24);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(112, 224);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// gPanel1
			// 
			this.gPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gPanel1.GBorderStyle = GBorderStyle.Solid;
			this.gPanel1.IsRound = true;
			this.gPanel1.Location = new System.Drawing.Point(128, 16);
			this.gPanel1.Name = "gPanel1";
			this.gPanel1.Size = new System.Drawing.Size(288, 216);
			this.gPanel1.TabIndex = 1;
			// 
			// gButton1
			// 
			this.gButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.gButton1.GBorderStyle = GBorderStyle.Solid;
			this.gButton1.IsRound = true;
			this.gButton1.Location = new System.Drawing.Point(224, 243);
			this.gButton1.Name = "gButton1";
			this.gButton1.Size = new System.Drawing.Size(60, 20);
			this.gButton1.TabIndex = 2;
			// 
			// gButton2
			// 
			this.gButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.gButton2.GBorderStyle = GBorderStyle.Solid;
			this.gButton2.IsRound = true;
			this.gButton2.Location = new System.Drawing.Point(288, 243);
			this.gButton2.Name = "gButton2";
			this.gButton2.Size = new System.Drawing.Size(60, 20);
			this.gButton2.TabIndex = 3;
			// 
			// gButton3
			// 
			this.gButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.gButton3.GBorderStyle = GBorderStyle.Solid;
			this.gButton3.IsRound = true;
			this.gButton3.Location = new System.Drawing.Point(352, 243);
			this.gButton3.Name = "gButton3";
			this.gButton3.Size = new System.Drawing.Size(60, 20);
			this.gButton3.TabIndex = 4;
			// 
			// Wizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(424, 269);
			this.Controls.Add(this.gButton3);
			this.Controls.Add(this.gButton2);
			this.Controls.Add(this.gButton1);
			this.Controls.Add(this.gPanel1);
			this.Controls.Add(this.pictureBox1);
			this.Name = "Wizard";
			this.Text = "Wizard";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
