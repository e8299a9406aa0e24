/*
 * Arranges a radio button, an icon, a title label, a launch button and a surrounding group box in
 * one panel, and exposes the first four through properties so callers can set their images, text
 * and handlers. On every resize it scales each child from fixed pixel positions in a reference
 * layout 630 wide and 143 high.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Com.Pelvitia.PC.AtMenu.Controls.Properties;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    public class StateImagePictureRadioButton : UserControl
    {
        #region Designer generated code
        private System.ComponentModel.IContainer components;
        private StateImageRadioButton StateRadioButton;
        private System.Windows.Forms.PictureBox IconPictureBox;
        private VariableFontLabel TitleLabel;
        private StateImageButton LaunchButton;
        private System.Windows.Forms.GroupBox GroupBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.IconPictureBox = new System.Windows.Forms.PictureBox();
            this.GroupBox = new System.Windows.Forms.GroupBox();
            this.TitleLabel = new Com.Pelvitia.PC.AtMenu.Controls.VariableFontLabel();
            this.LaunchButton = new Com.Pelvitia.PC.AtMenu.Controls.StateImageButton();
            this.StateRadioButton = new Com.Pelvitia.PC.AtMenu.Controls.StateImageRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // IconPictureBox
            // 
            this.IconPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.IconPictureBox.Location = new System.Drawing.Point(17, 60);
            this.IconPictureBox.Name = "IconPictureBox";
            this.IconPictureBox.Size = new System.Drawing.Size(62, 62);
            this.IconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.IconPictureBox.TabIndex = 1;
            this.IconPictureBox.TabStop = false;
            // 
            // GroupBox
            // 
            this.GroupBox.BackColor = System.Drawing.Color.Transparent;
            this.GroupBox.Location = new System.Drawing.Point(0, 10);
            this.GroupBox.Name = "GroupBox";
            this.GroupBox.Size = new System.Drawing.Size(630, 126);
            this.GroupBox.TabIndex = 4;
            this.GroupBox.TabStop = false;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TitleLabel.Location = new System.Drawing.Point(85, 56);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.RowCount = 2;
            this.TitleLabel.Size = new System.Drawing.Size(397, 70);
            this.TitleLabel.TabIndex = 2;
            this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TitleLabel.TextRow1 = 0F;
            this.TitleLabel.TextRow2 = 100F;
            this.TitleLabel.TextRow3 = 0F;
            // 
            // LaunchButton
            // 
            this.LaunchButton.BackColor = System.Drawing.Color.Transparent;
            this.LaunchButton.BackgroundImage = global::Com.Pelvitia.PC.AtMenu.Controls.Properties.Resources.navi_use_sw_n;
            this.LaunchButton.ForeColor = System.Drawing.Color.White;
            this.LaunchButton.Location = new System.Drawing.Point(486, 65);
            this.LaunchButton.Name = "LaunchButton";
            this.LaunchButton.Size = new System.Drawing.Size(114, 54);
            this.LaunchButton.TabIndex = 3;
            this.LaunchButton.Text = "使う";
            this.LaunchButton.UseVisualStyleBackColor = false;
            // 
            // StateRadioButton
            // 
            this.StateRadioButton.Checked = false;
            this.StateRadioButton.DisableTextColor = System.Drawing.SystemColors.GrayText;
            this.StateRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.StateRadioButton.Location = new System.Drawing.Point(15, 0);
            this.StateRadioButton.Name = "StateRadioButton";
            this.StateRadioButton.Size = new System.Drawing.Size(600, 46);
            this.StateRadioButton.TabIndex = 0;
            this.StateRadioButton.UseVisualStyleBackColor = true;
            // 
            // StateImagePictureRadioButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.IconPictureBox);
            this.Controls.Add(this.LaunchButton);
            this.Controls.Add(this.StateRadioButton);
            this.Controls.Add(this.GroupBox);
            this.DoubleBuffered = true;
            this.Name = "StateImagePictureRadioButton";
            this.Size = new System.Drawing.Size(630, 140);
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        public StateImagePictureRadioButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These return the child controls themselves, so changes made through them act on the
        /// panel directly.
        /// </summary>
        public StateImageRadioButton RadioButton
        {
            get
            {
                return(this.StateRadioButton);
            }
        }

        public PictureBox PictureBox
        {
            get
            {
                return (this.IconPictureBox);
            }
        }

        /// <summary>
        /// Exposes the title through the base Label type.
        /// </summary>
        public Label Label
        {
            get
            {
                return (this.TitleLabel);
            }
        }

        public StateImageButton PushButton
        {
            get
            {
                return (this.LaunchButton);
            }
        }

        /// <summary>
        /// Each coordinate is multiplied by the client size before it is divided by the reference
        /// size, which keeps integer division precise. With a 315×286 client, the icon goes to
        /// (15,126) and is sized 31×124.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.StateRadioButton.Location = new System.Drawing.Point(15 * this.ClientRectangle.Width / 630, 0);
            this.StateRadioButton.Size = new System.Drawing.Size(600 * this.ClientRectangle.Width / 630, 46 * this.ClientRectangle.Height / 143); ;

            this.GroupBox.Location = new System.Drawing.Point(0, 10 * this.ClientRectangle.Height / 143);
            this.GroupBox.Size = new System.Drawing.Size(630 * this.ClientRectangle.Width / 630, 133 * this.ClientRectangle.Height / 143); ;

            this.IconPictureBox.Location = new System.Drawing.Point(30 * this.ClientRectangle.Width / 630, 63 * this.ClientRectangle.Height / 143);
            this.IconPictureBox.Size = new System.Drawing.Size(62 * this.ClientRectangle.Width / 630, 62 * this.ClientRectangle.Height / 143);

            this.TitleLabel.Location = new System.Drawing.Point(104 * this.ClientRectangle.Width / 630, 56 * this.ClientRectangle.Height / 143);
            this.TitleLabel.Size = new System.Drawing.Size(382 * this.ClientRectangle.Width / 630, 70 * this.ClientRectangle.Height / 143);

            this.LaunchButton.Location = new System.Drawing.Point(486 * this.ClientRectangle.Width / 630, 67 * this.ClientRectangle.Height / 143);
            this.LaunchButton.Size = new System.Drawing.Size(114 * this.ClientRectangle.Width / 630, 54 * this.ClientRectangle.Height / 143);

            base.OnSizeChanged(e);
        }
    }
}
