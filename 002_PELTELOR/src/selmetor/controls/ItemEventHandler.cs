/*
 * Declares the handler signature for events carrying ItemEventArgs.
 */
namespace selmetor.controls {
	using System.Windows.Forms;
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);
}
