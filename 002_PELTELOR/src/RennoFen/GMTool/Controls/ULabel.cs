/*
 * Provides a label whose background is set when its handle is created. When Util.Instance.IsRun is
 * true, the colour comes from the backColor attribute of the Label node in UIConfig, converted by
 * UIUtil.GetColor. Otherwise the background is Transparent. Recreating the handle applies the
 * colour again, replacing any BackColor set in between.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{
    /// <summary>
    /// Summary description for Label.
    /// </summary>
    public class ULabel : Label, RennoFen.GMTool.CommonUtil.IUControl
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
        public ULabel()
        {
            InitializeComponent();
            this.HandleCreated += new EventHandler(ULabel_HandleCreated);
        }

        #region IUControl 멤버

        public void setUI()
        {
            if (RennoFen.GMTool.CommonUtil.Util.Instance.IsRun)
            {
                // The attribute holds colour text that GetColor turns into a Color. Its exact
                // format is defined by UIUtil.
                this.BackColor = CommonUtil.UIUtil.Instance.GetColor(CommonUtil.UIConfig.Instance.Label.Attributes["backColor"].Value);
            }
            else
                this.BackColor = Color.Transparent;
        }

        #endregion

        private void ULabel_HandleCreated(object sender, EventArgs e)
        {
            setUI();
        }
    }
}
