using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// Base of the tool's forms: a message strip in the top padding that shows the status message
    /// of UIUtil.SetMessage, and styling from the interface settings when the form loads.
    /// </summary>
    public class FrmBase : Form
    {
        private Label lblMessage;

        public FrmBase()
        {
            lblMessage = new Label();
            lblMessage.Location = new Point(3, 2);
            lblMessage.Size = new Size(ClientSize.Width - 6, 18);
            lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            lblMessage.Name = "lblMessage";
            Padding = new Padding(3, 23, 3, 3);
            Controls.Add(lblMessage);
            UIUtil.Instance.MessageChanged += new EventHandler(UIUtil_MessageChanged);
        }

        private void UIUtil_MessageChanged(object sender, EventArgs e)
        {
            lblMessage.Text = UIUtil.Instance.Message;
            lblMessage.ForeColor = UIUtil.Instance.MessageColor;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (Util.Instance.IsRun)
                setUI();
            base.OnLoad(e);
        }

        /// <summary>
        /// Styles the form's controls again from the interface settings.
        /// </summary>
        protected virtual void setUI()
        {
            setUI(Controls);
        }

        private static void setUI(Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                if (ctl is IUControl)
                    (ctl as IUControl).setUI();
                setUI(ctl.Controls);
            }
        }

        /// <summary>
        /// Applies a form's settings node: its backColor attribute colours the form.
        /// </summary>
        protected void setBasicUI(XmlNode node)
        {
            if (node != null && node.Attributes["backColor"] != null)
                BackColor = UIUtil.Instance.GetColor(node.Attributes["backColor"].Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                UIUtil.Instance.MessageChanged -= new EventHandler(UIUtil_MessageChanged);
            base.Dispose(disposing);
        }
    }
}
