/*
 * Declares shared alignment, direction and click-action enums, plus delegate signatures for graph
 * view events such as cell selection, content changes, caret updates, dirty state, errors and fold
 * level changes.
 */
using System;


namespace PELTELOR.ElreVia.Controls.Controls
{
	public enum Alignment
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// A delegate for the <see cref="GfxGraphView"/>
	/// event <see cref="GfxGraphView.AllowContentModifying"/>.
	/// </summary>
	public delegate void ContentModifyingEventHandler(object sender, System.ComponentModel.CancelEventArgs e);

	/// <summary>
	/// Removal and insertion share ContentChangedEventArgs but are separate delegate types, so a
	/// delegate instance of one type cannot be attached to an event of the other.
	/// </summary>
	public delegate void ContentRemovedEventHandler(object sender, ContentChangedEventArgs e);

	public delegate void ContentInsertedEventHandler(object sender, ContentChangedEventArgs e);

	public delegate void BehaviorEventHandler(object sender, BehaviorEventArgs e);


	/// <summary>
	/// Internal, so it can be used only inside this assembly.
	/// </summary>
	internal enum Direction
	{
		Forward,
		Reverse
	}

	public delegate void CaretUpdateEventHandler(object sender, EventArgs e);

	/// <summary>
	/// A delegate for the <see cref="GfxGraphView"/>
	/// event <see cref="EditorView.DirtyChanged"/>.
	/// </summary>
	public delegate void DirtyChangedEventHandler(object sender,  System.EventArgs e);

	/// <summary>
	/// A delegate for the <see cref="GfxGraphView"/>
	/// event <see cref="EditorView.OnError"/>.
	/// </summary>
	public delegate void ErrorEventHandler(object sender,	ErrorEventArgs e);

	/// <summary>
	/// A delegate for the
	/// <see cref="PELTELOR.ElreVia.Controls.Controls.GfxLineBox"/> event
	/// <see cref="PELTELOR.ElreVia.Controls.Controls.GfxLineBox.FoldLevelChanged"/>.
	/// </summary>
	public delegate void FoldLevelChangedEventHandler(object sender, FoldLevelChangedEventArgs e);


	public enum ClickAction
	{
		/// <summary>
		/// None is explicitly 0, the enum's default, so an unset ClickAction means no action; the
		/// others follow as 1, 2 and 3.
		/// </summary>
		None = 0,
		SelectFold,
		ToggleFold,
		ToggleFoldFully
	}


}
