/*
 * Provides a tab control whose colours and selected-tab border style are read from the TabControl
 * node of UIConfig. They are applied when its window handle is created, and only when
 * Util.Instance.IsRun is true. Each colour string goes through UIUtil.GetColor. The border style
 * text is parsed as a ButtonBorderStyle. Outside a run, setUI leaves every base value unchanged.
 */
using System;
using System.ComponentModel;
using RennoFen.UI.Controls;
using RennoFen.GMTool.CommonUtil;
using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{

    public class UTabControl : UI.Controls.UTabControl, IUControl
    {
        #region Initialize Members

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construct & Initialize

        public UTabControl()
        {
            InitializeComponent();
            // Deferring to HandleCreated applies the configuration on first display. It applies it
            // again whenever the handle is recreated, overwriting values set in code after that.
            this.HandleCreated += new EventHandler(UTabControl_HandleCreated);
        }
        private void UTabControl_HandleCreated(object sender, EventArgs e)
        {
            setUI();
        }
        #endregion

        #region IUControl 멤버
        public void setUI()
        {
            if (Util.Instance.IsRun)
            {
                // All five properties come from one node. An attribute that GetColor cannot
                // convert, or a style name Enum.Parse does not know, stops setUI partway through,
                // so the properties before it are set and the ones after it are not.
                this.BackColor = UIUtil.Instance.GetColor(UIConfig.Instance.TabControl.Attributes["backColor"].Value);
                this.BorderColor = UIUtil.Instance.GetColor(UIConfig.Instance.TabControl.Attributes["borderColor"].Value);
                this.SelectedBackColor = UIUtil.Instance.GetColor(UIConfig.Instance.TabControl.Attributes["selectedBackColor"].Value);
                this.UnSelectedBackColor = UIUtil.Instance.GetColor(UIConfig.Instance.TabControl.Attributes["unSelectedBackColor"].Value);
                this.SelectedBorderStype = (ButtonBorderStyle)Enum.Parse(typeof(ButtonBorderStyle), UIConfig.Instance.TabControl.Attributes["selectedBorderStyle"].Value);
            }
        }

        #endregion

        #region Implementation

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

        #endregion
    }
}
