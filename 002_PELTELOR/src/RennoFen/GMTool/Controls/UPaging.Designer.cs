using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{
    public partial class UPaging
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
		this.lblFirst = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.lblPrev = new System.Windows.Forms.Label();
		this.lblPage1 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.lblPage2 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.lblPage3 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.lblPage4 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.lblPage5 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.lblNext = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.lblEnd = new System.Windows.Forms.Label();
		this.label9 = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// lblFirst
		// 
		this.lblFirst.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblFirst.Location = new System.Drawing.Point(3, 3);
		this.lblFirst.Name = "lblFirst";
		this.lblFirst.Size = new System.Drawing.Size(21, 21);
		this.lblFirst.TabIndex = 1;
		// 
		// label1
		// 
		this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label1.Location = new System.Drawing.Point(29, 3);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(2, 20);
		this.label1.TabIndex = 2;
		this.label1.Text = "label1";
		// 
		// lblPrev
		// 
		this.lblPrev.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPrev.Location = new System.Drawing.Point(37, 3);
		this.lblPrev.Name = "lblPrev";
		this.lblPrev.Size = new System.Drawing.Size(21, 21);
		this.lblPrev.TabIndex = 3;
		// 
		// lblPage1
		// 
		this.lblPage1.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPage1.Location = new System.Drawing.Point(71, 3);
		this.lblPage1.Name = "lblPage1";
		this.lblPage1.Size = new System.Drawing.Size(21, 21);
		this.lblPage1.TabIndex = 5;
		this.lblPage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// label3
		// 
		this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label3.Location = new System.Drawing.Point(63, 3);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(2, 20);
		this.label3.TabIndex = 4;
		this.label3.Text = "label3";
		// 
		// lblPage2
		// 
		this.lblPage2.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPage2.Location = new System.Drawing.Point(105, 3);
		this.lblPage2.Name = "lblPage2";
		this.lblPage2.Size = new System.Drawing.Size(21, 21);
		this.lblPage2.TabIndex = 7;
		this.lblPage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// label4
		// 
		this.label4.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label4.Location = new System.Drawing.Point(97, 3);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(2, 20);
		this.label4.TabIndex = 6;
		this.label4.Text = "label4";
		// 
		// lblPage3
		// 
		this.lblPage3.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPage3.Location = new System.Drawing.Point(139, 3);
		this.lblPage3.Name = "lblPage3";
		this.lblPage3.Size = new System.Drawing.Size(21, 21);
		this.lblPage3.TabIndex = 9;
		this.lblPage3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// label5
		// 
		this.label5.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label5.Location = new System.Drawing.Point(131, 3);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(2, 20);
		this.label5.TabIndex = 8;
		this.label5.Text = "label5";
		// 
		// lblPage4
		// 
		this.lblPage4.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPage4.Location = new System.Drawing.Point(173, 3);
		this.lblPage4.Name = "lblPage4";
		this.lblPage4.Size = new System.Drawing.Size(21, 21);
		this.lblPage4.TabIndex = 11;
		this.lblPage4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// label6
		// 
		this.label6.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label6.Location = new System.Drawing.Point(165, 3);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(2, 20);
		this.label6.TabIndex = 10;
		this.label6.Text = "label6";
		// 
		// lblPage5
		// 
		this.lblPage5.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblPage5.Location = new System.Drawing.Point(207, 3);
		this.lblPage5.Name = "lblPage5";
		this.lblPage5.Size = new System.Drawing.Size(21, 21);
		this.lblPage5.TabIndex = 13;
		this.lblPage5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// label7
		// 
		this.label7.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label7.Location = new System.Drawing.Point(199, 3);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(2, 20);
		this.label7.TabIndex = 12;
		this.label7.Text = "label7";
		// 
		// lblNext
		// 
		this.lblNext.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblNext.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lblNext.Location = new System.Drawing.Point(241, 3);
		this.lblNext.Name = "lblNext";
		this.lblNext.Size = new System.Drawing.Size(21, 21);
		this.lblNext.TabIndex = 15;
		// 
		// label8
		// 
		this.label8.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label8.Location = new System.Drawing.Point(233, 3);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(2, 20);
		this.label8.TabIndex = 14;
		this.label8.Text = "label8";
		// 
		// lblEnd
		// 
		this.lblEnd.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lblEnd.Location = new System.Drawing.Point(275, 3);
		this.lblEnd.Name = "lblEnd";
		this.lblEnd.Size = new System.Drawing.Size(21, 21);
		this.lblEnd.TabIndex = 17;
		// 
		// label9
		// 
		this.label9.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label9.Location = new System.Drawing.Point(267, 3);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(2, 20);
		this.label9.TabIndex = 16;
		this.label9.Text = "label9";
		// 
		// UPaging
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.lblEnd);
		this.Controls.Add(this.label9);
		this.Controls.Add(this.lblNext);
		this.Controls.Add(this.label8);
		this.Controls.Add(this.lblPage5);
		this.Controls.Add(this.label7);
		this.Controls.Add(this.lblPage4);
		this.Controls.Add(this.label6);
		this.Controls.Add(this.lblPage3);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.lblPage2);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.lblPage1);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.lblPrev);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.lblFirst);
		this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.Name = "UPaging";
		this.Size = new System.Drawing.Size(300, 26);
		this.ResumeLayout(false);

        }

        #endregion

            private System.Windows.Forms.Label lblFirst;
            private System.Windows.Forms.Label label1;
            private System.Windows.Forms.Label lblPrev;
            private System.Windows.Forms.Label lblPage1;
            private System.Windows.Forms.Label label3;
            private System.Windows.Forms.Label lblPage2;
            private System.Windows.Forms.Label label4;
            private System.Windows.Forms.Label lblPage3;
            private System.Windows.Forms.Label label5;
            private System.Windows.Forms.Label lblPage4;
            private System.Windows.Forms.Label label6;
            private System.Windows.Forms.Label lblPage5;
            private System.Windows.Forms.Label label7;
            private System.Windows.Forms.Label lblNext;
            private System.Windows.Forms.Label label8;
            private System.Windows.Forms.Label lblEnd;
            private System.Windows.Forms.Label label9;
    }
}
