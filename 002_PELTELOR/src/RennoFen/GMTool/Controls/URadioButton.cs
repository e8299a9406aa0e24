/*
 * A radio button whose flat style comes from shared UI configuration when Util.Instance.IsRun is
 * true and is standard otherwise, applied once from the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
	public class URadioButton : RadioButton, IUControl
	{
		private System.ComponentModel.IContainer components;

		public URadioButton()
		{
			InitializeComponent();
			setUI();
		}

		public void setUI()
		{
			if (Util.Instance.IsRun)
			{
				// Enum.Parse is case-sensitive here and throws if the configured value is not a
				// FlatStyle name.
				FlatStyle = (FlatStyle)System.Enum.Parse(typeof(FlatStyle), UIConfig.Instance.RadioButton.Attributes["FlatStyle"].Value);
			}
			else
			{
				FlatStyle = FlatStyle.Standard;
			}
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
