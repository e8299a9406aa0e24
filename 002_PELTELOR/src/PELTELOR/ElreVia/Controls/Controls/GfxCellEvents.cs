/*
 * Delegates of the graphics-cell events and the kind of action that selects a cell.
 */
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Handles the addition or removal of a cell.
	/// </summary>
	public delegate void GfxCellEventHandler(object sender, GfxCellEventArgs e);

	/// <summary>
	/// Handles a change of one cell attribute.
	/// </summary>
	public delegate void GfxCellAttributesEventHandler(object sender, GfxCellAttributesEventArgs e);

	/// <summary>
	/// The user action that selects a cell.
	/// </summary>
	public enum GfxSelectionEvent
	{
		Mouse,
		Keyboard
	}

	/// <summary>
	/// A cell that shows content of its own gives it to UI Automation clients as name/value pairs.
	/// </summary>
	public interface IUiaVisibleContentProvider
	{
		Dictionary<string, string> GetSerializedRepresentation();
	}
}
