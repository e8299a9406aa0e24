/*
 * A combo box that takes its drop-down style and flat style from shared UI configuration when
 * Util.Instance.IsRun is true, and otherwise uses a drop-down list with standard styling.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
	public class UComboBox : ComboBox, IUControl
	{
		private System.ComponentModel.IContainer components;

		public UComboBox()
		{
			InitializeComponent();
			// Unlike the button, styling runs once in the constructor, so a later configuration
			// change needs an explicit setUI call.
			setUI();
		}

		public void setUI()
		{
			if (Util.Instance.IsRun)
			{
				DropDownStyle = (ComboBoxStyle)System.Enum.Parse(typeof(ComboBoxStyle), UIConfig.Instance.ComboBox.Attributes["DropDownStyle"].Value);
				FlatStyle = (FlatStyle)System.Enum.Parse(typeof(FlatStyle), UIConfig.Instance.ComboBox.Attributes["FlatStyle"].Value);
			}
			else
			{
				DropDownStyle = ComboBoxStyle.DropDownList;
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
