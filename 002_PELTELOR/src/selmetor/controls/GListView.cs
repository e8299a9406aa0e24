/*
 * Declares the handler signature for draw-item events carrying GListViewDrawItemEventArgs.
 */
namespace selmetor.controls
{
	public delegate void DrawItemEventHandler(object sender, GListViewDrawItemEventArgs e);

}
