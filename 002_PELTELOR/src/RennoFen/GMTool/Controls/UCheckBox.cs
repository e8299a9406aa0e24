/*
 * Provides a check box whose FlatStyle is applied once, in the constructor. When
 * Util.Instance.IsRun is true, the style is read from the CheckBox node of the shared UIConfig.
 * Otherwise it falls back to Standard. Changing the configuration later does not restyle existing
 * boxes unless setUI is called again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    public class UCheckBox : CheckBox, RennoFen.GMTool.CommonUtil.IUControl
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public UCheckBox()
        {
            InitializeComponent();
            setUI();
        }

        #region IUControl 멤버

        public void setUI()
        {
            if (Util.Instance.IsRun)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException if the configured
                // text is not a FlatStyle name, so the constructor fails for that value.
                this.FlatStyle = (FlatStyle)Enum.Parse(typeof(FlatStyle),UIConfig.Instance.CheckBox.Attributes["FlatStyle"].Value);
            }
            else
                this.FlatStyle = FlatStyle.Standard;
        }

        #endregion
    }
}
