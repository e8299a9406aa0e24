/*
 * Defines a combo item that holds text, an optional image and a tag, and a combo box that hands
 * its base a borderless TextBox as the edit control.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design.Serialization;

namespace selmetor.controls
{	
	public class GComboxItem {
		public object Tag;
		public Image Image;
		public string Text;
		public GComboxItem() {}
		public GComboxItem(string text) {this.Text = text;}
		public GComboxItem(string text, Image img) :this(text) {
			this.Image = img;
		}
		/// <summary>
		/// The displayed string is Text, which stays null after the parameterless constructor until
		/// it is set.
		/// </summary>
		public override string ToString() {
			return this.Text;
		}
	}

	public class GComboBox : GComboxBase {
		private TextBox tb;
		public GComboBox() : base() {
			tb = new TextBox();
			tb.BorderStyle = BorderStyle.None;
			EditControl = tb;
		}
	}
}
