/*
 * DateTimePicker that joins the IUControl family and offers its value with the seconds removed.
 */
using System;

using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    public class UDateTimePicker : System.Windows.Forms.DateTimePicker, IUControl
    {
        private System.ComponentModel.IContainer components = null;

        public UDateTimePicker()
        {
            InitializeComponent();

            this.setUI();
        }

        /// <summary>
        /// IUControl hook, run by the constructor; it does nothing here.
        /// </summary>
        public void setUI()
        { 
        }

        /// <summary>
        /// Subtracts only whole seconds: 10:15:42.500 gives 10:15:00.500, so milliseconds stay.
        /// </summary>
        public DateTime GetTrimValue()
        {
            DateTime dt = this.Value;
            dt = dt.AddSeconds(dt.Second * -1.0);
            return dt;
        }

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
            components = new System.ComponentModel.Container();
        }
    }
}
