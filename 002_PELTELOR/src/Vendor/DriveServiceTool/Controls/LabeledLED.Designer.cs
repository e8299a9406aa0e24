namespace Vendor.DriveServiceTool.Controls
{
    partial class LabeledLED
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabeledLED));
            this.imageList_Led = new System.Windows.Forms.ImageList( this.components );
            this.imageList_Direction = new System.Windows.Forms.ImageList( this.components );
            this.LED_label = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            this.Name_label = new System.Windows.Forms.Label();
            this.Blink_timer = new System.Windows.Forms.Timer( this.components );
            this.SuspendLayout();
            //
            // imageList_Led
            //
            PlaceholderImages.Fill( this.imageList_Led, System.Drawing.Color.DarkGray, System.Drawing.Color.Lime, System.Drawing.Color.Red );
            this.imageList_Led.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Led.Images.SetKeyName( 0, "LED0.bmp" );
            this.imageList_Led.Images.SetKeyName( 1, "LED1.bmp" );
            this.imageList_Led.Images.SetKeyName( 2, "LED2.bmp" );
            //
            // imageList_Direction
            //
            PlaceholderImages.Fill( this.imageList_Direction, System.Drawing.Color.SkyBlue, System.Drawing.Color.Orange, System.Drawing.Color.MediumPurple );
            this.imageList_Direction.TransparentColor = System.Drawing.Color.White;
            this.imageList_Direction.Images.SetKeyName( 0, "15-5 Input.bmp" );
            this.imageList_Direction.Images.SetKeyName( 1, "15-5 Output.bmp" );
            this.imageList_Direction.Images.SetKeyName( 2, "15-5 InOut.bmp" );
            //
            // LED_label
            //
            this.LED_label.ImageIndex = 0;
            this.LED_label.ImageList = this.imageList_Led;
            this.LED_label.Location = new System.Drawing.Point( 6, 3 );
            this.LED_label.Name = "LED_label";
            this.LED_label.Size = new System.Drawing.Size( 17, 11 );
            this.LED_label.TabIndex = 4;
            //
            // toolTip1
            //
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 100000000;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 1;
            this.toolTip1.UseFading = false;
            //
            // Name_label
            //
            this.Name_label.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) 
                        | System.Windows.Forms.AnchorStyles.Left ) 
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.Name_label.AutoEllipsis = true;
            this.Name_label.Location = new System.Drawing.Point( 31, 2 );
            this.Name_label.Name = "Name_label";
            this.Name_label.Size = new System.Drawing.Size( 128, 14 );
            this.Name_label.TabIndex = 6;
            //
            // Blink_timer
            //
            this.Blink_timer.Interval = 1000;
            this.Blink_timer.Tick += new System.EventHandler(this.Blink_timer_Tick);
            //
            // LabeledLED
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.Name_label );
            this.Controls.Add( this.LED_label );
            this.Margin = new System.Windows.Forms.Padding( 0 );
            this.Name = "LabeledLED";
            this.Size = new System.Drawing.Size( 159, 17 );
            this.ResumeLayout( false );
        }

        #endregion

        private System.Windows.Forms.ImageList imageList_Led;
        private System.Windows.Forms.ImageList imageList_Direction;
        private System.Windows.Forms.Label LED_label;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label Name_label;
        private System.Windows.Forms.Timer Blink_timer;
    }
}
