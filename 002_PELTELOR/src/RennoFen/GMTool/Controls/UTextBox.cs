/*
 * Provides a text box styled in its constructor from the Textbox node of UIConfig, which gives the
 * background colour through UIUtil.GetColor and the border style parsed as a BorderStyle name.
 * This applies only while Util.Instance.IsRun is true. Otherwise the box uses the Window colour
 * and a Fixed3D border. UNumberField reads the same node, so both controls change together when
 * the configuration changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RennoFen.UI.Data;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    /// <summary>
    /// Summary description for TextBox.
    /// </summary>
    public class UTextBox : TextBox, IUControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public UTextBox()
        {
            InitializeComponent();
            setUI();
        }

        #region IUControl 멤버

        public void setUI()
        {
            if (Util.Instance.IsRun)
            {
                this.BackColor = UIUtil.Instance.GetColor(UIConfig.Instance.Textbox.Attributes["backColor"].Value);
                // Enum.Parse throws ArgumentException for text that is not a BorderStyle name, and
                // that exception comes out of the constructor.
                this.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), UIConfig.Instance.Textbox.Attributes["borderStyle"].Value);
            }
            else
            {
                this.BackColor = System.Drawing.SystemColors.Window;
                this.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        #endregion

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
    }
}
