using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace PELTELOR.ElreVia.Controls.Common
{
	/// <summary>
	/// Base of the library's UI Automation providers: answers property requests from a table of
	/// static properties and from <see cref="GetName"/>, and hosts itself in the window that
	/// <see cref="GetWindowHandle"/> gives.
	/// </summary>
	[ComVisible(true)]
	public abstract class AbstractSimpleProvider : IRawElementProviderSimple
	{
		private readonly Dictionary<int, object> _staticProperties = new Dictionary<int, object>();

		protected void AddStaticProperty(int propertyId, object value)
		{
			_staticProperties[propertyId] = value;
		}

		protected virtual string GetName()
		{
			return null;
		}

		protected virtual IntPtr GetWindowHandle()
		{
			return IntPtr.Zero;
		}

		#region IRawElementProviderSimple Members

		public virtual object GetPatternProvider(int patternId)
		{
			return null;
		}

		public virtual object GetPropertyValue(int propertyId)
		{
			object value;
			if (_staticProperties.TryGetValue(propertyId, out value))
				return value;
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
				return GetName();
			return null;
		}

		public virtual IRawElementProviderSimple HostRawElementProvider
		{
			get
			{
				IntPtr hwnd = GetWindowHandle();
				return hwnd == IntPtr.Zero ? null : AutomationInteropProvider.HostProviderFromHandle(hwnd);
			}
		}

		public virtual ProviderOptions ProviderOptions
		{
			get { return ProviderOptions.ServerSideProvider; }
		}

		#endregion
	}
}
