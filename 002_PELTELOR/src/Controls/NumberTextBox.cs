/*
 * Filters typed characters: numeric characters, space, plus, minus and period pass, backspace and
 * return pass untouched, and any other key sounds a short tone and is marked handled so it never
 * reaches the text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace Controls {
  public class NumberTextBox : System.Windows.Forms.TextBox {
    private System.ComponentModel.Container components = null;

    public NumberTextBox() {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumberTextBox_KeyPress);
    }

    private void NumberTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
      char k = e.KeyChar;
      switch (k) {
        case '\b': break; // backspace
        case '\r': break; // return
        default:
          // Char.IsNumber accepts any Unicode numeric character, not only 0 to 9, so those
          // characters also pass.
          if (!Char.IsNumber(k) &&
              (k != ' ') &&
              (k != '+') &&
              (k != '-') &&
              (k != '.')) {
            _InvalidBeep();
            // Setting Handled keeps the TextBox from inserting the rejected character.
            e.Handled = true;
          }
          break;
      }
    }

    protected static void _InvalidBeep() {
      // Blocks the UI thread until the 1000 Hz tone has played for 100 ms. kernel32 is there on Windows only.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        Win32Api.Win32.Beep(1000, 100);
    }
  }
}
