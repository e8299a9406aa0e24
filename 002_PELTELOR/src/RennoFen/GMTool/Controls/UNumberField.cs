/*
 * Provides a number field styled in its constructor. It uses the same Textbox node of UIConfig
 * that UTextBox reads, so number fields and text boxes share their background colour and border
 * style. When Util.Instance.IsRun is false, it uses the Window colour and a Fixed3D border. The
 * look is applied once, so later configuration changes need another setUI call.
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
    /// NumberField에 대한 요약 설명입니다.
    /// </summary>
    public class UNumberField : UI.Controls.UNumberField, IUControl
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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

        public UNumberField()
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
                // Enum.Parse throws ArgumentException for text that is not a BorderStyle name,
                // which makes the constructor fail.
                this.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), UIConfig.Instance.Textbox.Attributes["borderStyle"].Value);
            }
            else
            {
                // These are the fixed values used outside a run. They match UTextBox's fallback.
                this.BackColor = System.Drawing.SystemColors.Window;
                this.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        #endregion
    }
}
