/*
 * Acts as the root of a UI Automation fragment tree. The constructor gives the base provider a
 * null parent and root, then points the root at itself so descendants can reach it. Hit testing
 * and focus return null, and the bounding rectangle is empty, unless a derived class overrides
 * them.
 */
using System.Windows.Automation.Provider;
using System.Runtime.InteropServices;

namespace PELTELOR.ElreVia.Controls.Common
{
	/// <summary>
	/// This class implements the IRawElementProviderFragmentRoot automation
	/// interface, representing the root element for a fragment-based UIAutomation tree.
	/// </summary>
	[ComVisible(true)]
	public abstract class AbstractFragmentRootProvider : AbstractFragmentProvider, IRawElementProviderFragmentRoot
	{
		public AbstractFragmentRootProvider()
			: base(null, null)
		{
			// The inherited _fragmentRoot can only be set after the base call, because the base
			// constructor received null for it.
			_fragmentRoot = this;
		}

		#region IRawElementProviderFragmentRoot Members

		public virtual IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			return null;
		}

		public virtual IRawElementProviderFragment GetFocus()
		{
			return null;
		}

		#endregion

		#region AbstractFragmentProvider Members

		public override System.Windows.Rect BoundingRectangle
		{
			get
			{
				return new System.Windows.Rect();
			}
		}

		// Unlike other RawElementProviders, the root element does not have a runtime ID.
		public override int[] GetRuntimeId()
		{
			return null;
		}

		#endregion
	}

}
