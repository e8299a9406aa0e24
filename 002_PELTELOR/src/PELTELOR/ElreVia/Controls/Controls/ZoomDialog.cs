/*
 * Dialog that lets the user enter a zoom level as a percentage while the caller works with a
 * factor. The caller sets ZoomFactor before showing the dialog, and OnLoad writes the percentage
 * into the text box. Every edit re-parses the text back into the factor and enables OK only for
 * values in range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Summary description for ZoomDialog.
	/// </summary>
	public class ZoomDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox _textBox;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		/// <summary>
		/// Zoom held as a fraction, where 1.0 is shown as 100.
		/// </summary>
		private float _fZoomFactor;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region // Construction / Destruction

		/// <summary>
		/// zero argument constructor to ensure formdesigner support
		/// </summary>
		public ZoomDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region // Properties

		public float ZoomFactor
		{
			get { return _fZoomFactor; }
			set { _fZoomFactor = value; }
		}

		#endregion

		#region // Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// A factor of 1.25 appears as "125" in the text box.
			_textBox.Text = (100 * _fZoomFactor).ToString();
		}

		#endregion

		#region // Event handlers

		private void _textBox_TextChanged(object sender, System.EventArgs e)
		{
			// TryParse writes straight into the field, and the division below turns the percentage
			// into a factor. Typing "150" stores 1.5 and enables OK. Typing "500" stores 5.0 but
			// disables OK, because only 10 to 400 percent (0.1 to 4.0) is accepted. Unparsable
			// text leaves 0 and disables OK.
			_okButton.Enabled = float.TryParse(_textBox.Text, out _fZoomFactor) && _fZoomFactor >= 10 && _fZoomFactor <= 400;
			_fZoomFactor /= 100;
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomDialog));
			this._textBox = new System.Windows.Forms.TextBox();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// _textBox
			// 
			resources.ApplyResources(this._textBox, "_textBox");
			this._textBox.Name = "_textBox";
			this._textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// _okButton
			// 
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Name = "_okButton";
			this._okButton.UseVisualStyleBackColor = true;
			// 
			// ZoomDialog
			// 
			this.AcceptButton = this._okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(label1);
			this.Controls.Add(this._textBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoomDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
