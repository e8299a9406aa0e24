/*
 * A button that styles itself from shared UI configuration once its window handle exists. When
 * Util.Instance.IsRun is true it reads the back color, flat style, border and mouse colors, and
 * otherwise it falls back to standard system styling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
	public class UButton : Button, IUControl
	{
		private System.ComponentModel.IContainer components;

		public UButton()
		{
			InitializeComponent();
			// Styling waits for HandleCreated instead of running in the constructor, so it is
			// applied again each time the handle is recreated.
			HandleCreated += new System.EventHandler(UButton_HandleCreated);
		}

		public void setUI()
		{
			if (Util.Instance.IsRun)
			{
				BackColor = UIUtil.Instance.GetColor(UIConfig.Instance.Button.Attributes["backColor"].Value);

				// Enum.Parse throws if the configured value is not a FlatStyle member name.
				FlatStyle = (FlatStyle)System.Enum.Parse(typeof(FlatStyle), UIConfig.Instance.Button.Attributes["flatStyle"].Value);
                FlatAppearance.BorderColor = UIUtil.Instance.GetColor(UIConfig.Instance.Button.Attributes["borderColor"].Value);
				FlatAppearance.BorderSize = Convert.ToInt32(UIConfig.Instance.Button.Attributes["borderSize"].Value);
				FlatAppearance.MouseDownBackColor = UIUtil.Instance.GetColor(UIConfig.Instance.Button.Attributes["mouseDownBackColor"].Value);
				FlatAppearance.MouseOverBackColor = UIUtil.Instance.GetColor(UIConfig.Instance.Button.Attributes["mouseOverBackColor"].Value);
			}
			else
			{
				// Only the back color and flat style are reset here, and the border and mouse
				// colors keep their earlier values.
				BackColor = System.Drawing.SystemColors.Control;
				FlatStyle = FlatStyle.Standard;
			}
		}

		private void UButton_HandleCreated(object sender, System.EventArgs e)
		{
			setUI();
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
