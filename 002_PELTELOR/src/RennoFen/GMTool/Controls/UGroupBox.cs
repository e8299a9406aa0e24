/*
 * Provides a group box that takes a fixed blue rounded look once its window handle exists, and
 * only when Util.Instance.IsRun is true. The styling is hard-coded rather than read from UIConfig.
 * When the program is not running, setUI changes nothing and the base control's values stay in
 * place.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RennoFen.UI.Data;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    public class UGroupBox : RennoFen.UI.Controls.UGroupBox, IUControl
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public UGroupBox()
        {
            InitializeComponent();
            // Styling waits until the handle is created instead of running in the constructor. It
            // runs again whenever the handle is recreated, which overwrites any look changed in
            // code after creation.
            this.HandleCreated += new EventHandler(UGroupBox_HandleCreated);
        }

        private void UGroupBox_HandleCreated(object sender, EventArgs e)
        {
            setUI();
        }

        #region IUControl 멤버

        public void setUI()
        {
            // There is no else branch, so the base class defaults or designer-set values stay in
            // effect when IsRun is false.
            if (Util.Instance.IsRun) {
                this.InnerBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.InnerColor = System.Drawing.Color.WhiteSmoke;
                this.LineColor = System.Drawing.Color.SteelBlue;
                this.Style = RennoFen.UI.Controls.BoxStyle.RectangleRounded;
                this.TitleBG = true;
                this.TitleBGColor = System.Drawing.Color.LightSteelBlue;
                this.TitleBGStyle = RennoFen.UI.Controls.BoxStyle.RectangleRounded;
                this.TitleColor = System.Drawing.Color.Black;
            }
        }

        #endregion
    }
}
