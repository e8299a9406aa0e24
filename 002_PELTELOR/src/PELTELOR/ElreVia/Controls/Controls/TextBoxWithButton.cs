/*
 * Pairs a text box with a "..." button, laying the button flush right and letting the text box
 * fill the remaining width. The control's height follows the text box, so a font change that
 * resizes the text box also resizes the button and the whole control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// This Windows Forms User Control implements a 32 pixel wide Ellipsisbutton and a TextBox.
	/// </summary>
	public class TextBoxWithButton : System.Windows.Forms.UserControl
	{
		#region Fields
		private System.Windows.Forms.TextBox _textBox;
		private System.Windows.Forms.Button _button;
		#endregion	// *** end of region Fields ***


		#region Generated

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes a new instance of the TextBoxWithButton class.
		/// </summary>
		public TextBoxWithButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The encapsulated TextBox.
		/// </summary>
		public TextBox TextBox => _textBox;

		/// <summary>
		/// The encapsulated Button.
		/// </summary>
		public Button Button => _button;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this._textBox = new System.Windows.Forms.TextBox();
			this._button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _textBox
			// 
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(152, 20);
			this._textBox.TabIndex = 0;
			this._textBox.Text = "";
			this._textBox.SizeChanged += new System.EventHandler(this.OnTextBoxSizeChanged);
			// 
			// _button
			// 
			this._button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._button.Location = new System.Drawing.Point(152, 0);
			this._button.Name = "_button";
			this._button.Size = new System.Drawing.Size(32, 20);
			this._button.TabIndex = 1;
			this._button.Text = "...";
			// 
			// TextBoxWithButton
			// 
			this.Controls.Add(this._button);
			this.Controls.Add(this._textBox);
			this.Name = "TextBoxWithButton";
			this.Size = new System.Drawing.Size(184, 20);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion	// *** end of region Generated ***


		#region Overrides

		/// <summary>
		/// Override onSizeChanged and adjust encapsulated TextBox size.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			
			// The button keeps its 32-pixel width and the text box takes the remainder. At width
			// 184 the text box gets 152 and the button starts at 152.
			_textBox.Width  = this.Width  - _button.Width;
			_button.Left = this.Width - _button.Width;
		}
		#endregion // *** end of region Overrides ***


		#region EventHandlers

		private void OnTextBoxSizeChanged(object sender, System.EventArgs e)
		{
			// A text box resize, such as from a font change, sets the height of both the control
			// and the button.
			this.Height = _textBox.Height;
			_button.Height = _textBox.Height;
		}
		#endregion // ** end of region EventHandlers ***
	}
}
