using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Provides a simple editor for table cells containing <see cref="string"/> objects representing file names which shows a <see cref="FileDialog"/>.
	/// </summary>
	public class FileDialogTableCellEditor : DialogTableCellEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileDialogTableCellEditor"/> class.
		/// </summary>
		/// <param name="fileDialog">The <see cref="FileDialog"/> to show when the end user clicks the button.</param>
		public FileDialogTableCellEditor(FileDialog fileDialog)
		{
			if (fileDialog == null)
				throw new ArgumentNullException("fileDialog");
			_fileDialog = fileDialog;
		}

		protected override void HandleButtonClick(TextBoxWithButton control)
		{
			_fileDialog.FileName = control.TextBox.Text;
			if (_fileDialog.ShowDialog(control) == DialogResult.OK)
			{
				control.TextBox.Text = _fileDialog.FileName;
				control.TextBox.SelectAll();
				control.TextBox.Focus();
			}
		}

		private FileDialog _fileDialog;
	}
}
