using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace PELTELOR.ElreVia.Controls.Common
{
	/// <summary>
	/// Base of the providers that are elements of a fragment tree: navigation goes to the parent
	/// given at construction and to the children and siblings that derived classes create.
	/// </summary>
	[ComVisible(true)]
	public abstract class AbstractFragmentProvider : AbstractSimpleProvider, IRawElementProviderFragment
	{
		protected IRawElementProviderFragment _fragmentParent;
		protected IRawElementProviderFragmentRoot _fragmentRoot;

		protected AbstractFragmentProvider(IRawElementProviderFragment fragmentParent, IRawElementProviderFragmentRoot fragmentRoot)
		{
			_fragmentParent = fragmentParent;
			_fragmentRoot = fragmentRoot;
		}

		protected virtual IRawElementProviderFragment GetFirstChild()
		{
			return null;
		}

		protected virtual IRawElementProviderFragment GetLastChild()
		{
			return null;
		}

		protected virtual IRawElementProviderFragment GetNextSibling()
		{
			return null;
		}

		protected virtual IRawElementProviderFragment GetPreviousSibling()
		{
			return null;
		}

		#region IRawElementProviderFragment Members

		public abstract System.Windows.Rect BoundingRectangle { get; }

		public virtual int[] GetRuntimeId()
		{
			return new int[] { AutomationInteropProvider.AppendRuntimeId, GetHashCode() };
		}

		public virtual void SetFocus()
		{
		}

		public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
		{
			return null;
		}

		public IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			switch (direction)
			{
				case NavigateDirection.Parent: return _fragmentParent;
				case NavigateDirection.FirstChild: return GetFirstChild();
				case NavigateDirection.LastChild: return GetLastChild();
				case NavigateDirection.NextSibling: return GetNextSibling();
				case NavigateDirection.PreviousSibling: return GetPreviousSibling();
				default: return null;
			}
		}

		public IRawElementProviderFragmentRoot FragmentRoot
		{
			get { return _fragmentRoot; }
		}

		#endregion
	}
}
