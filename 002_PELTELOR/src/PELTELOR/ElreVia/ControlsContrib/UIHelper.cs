using System.Windows.Forms;

namespace PELTELOR.ElreVia.ControlsContrib.Common
{
	/// <summary>Helpers about the focused UI element.</summary>
	public static class UIHelper
	{
		/// <summary>
		/// The focused control of the active form, or its nearest parent, that is a
		/// <typeparamref name="T"/>; null when there is none.
		/// </summary>
		public static T GetFirstFocusedUiElement<T>() where T : Control
		{
			Control control = Form.ActiveForm;
			ContainerControl container = control as ContainerControl;
			while (container != null && container.ActiveControl != null)
			{
				control = container.ActiveControl;
				container = control as ContainerControl;
			}
			for (; control != null; control = control.Parent)
			{
				T element = control as T;
				if (element != null)
					return element;
			}
			return null;
		}
	}
}
