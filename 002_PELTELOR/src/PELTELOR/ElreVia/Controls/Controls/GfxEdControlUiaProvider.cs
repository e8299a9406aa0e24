/*
 * Exposes the graphical editor control to UI Automation as a fragment root. The constructor
 * registers fixed property values with the base class. Child elements are cell providers built on
 * demand from the control's cell list, and this same object answers the selection pattern.
 * GetFirstChild, GetLastChild and GetSelection each create fresh cell provider objects on every
 * call, so no child element is cached. Hit testing by point finds no element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using PELTELOR.ElreVia.Controls.Common;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class GfxEdControlUiaProvider : AbstractFragmentRootProvider, ISelectionProvider
	{
		#region // members
		/// <summary>
		/// Wrapped control. The window handle, name, cells and selection are all read from it.
		/// </summary>
		GfxEdControl _control;
		#endregion

		#region initialization

		/// <summary>
		/// The AutomationId is copied from the control's Name once here, so renaming the control
		/// later does not change the value reported to clients.
		/// </summary>
		public GfxEdControlUiaProvider(GfxEdControl control)
		{
			_control = control;

			//Add static properties.
			AddStaticProperty(AutomationElementIdentifiers.ControlTypeProperty.Id, ControlType.Custom.Id);
			AddStaticProperty(AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "GfxEdControl");
			AddStaticProperty(30107, "UI Automation Provider for GfxEdControl");
			AddStaticProperty(AutomationElementIdentifiers.HelpTextProperty.Id, "GfxEdControl is a common container control for graphical languages");
			AddStaticProperty(AutomationElementIdentifiers.AutomationIdProperty.Id, _control.Name);
			AddStaticProperty(AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsControlElementProperty.Id, true);
			AddStaticProperty(AutomationElementIdentifiers.IsContentElementProperty.Id, true);
		}

		protected override string GetName()
		{
			return "GfxEdControl";
		}
		#endregion

		#region // overrides

		//Called by AutomationInteropProvider--this can be overridden to test for additional control patterns.
		public override object GetPatternProvider(int patternId)
		{
			// Returning this object for the selection pattern makes the ISelectionProvider members
			// below answer selection requests. Every other pattern falls through to the base
			// class.
			if (patternId == SelectionPatternIdentifiers.Pattern.Id)
			{
				return this;
			}

			return base.GetPatternProvider(patternId);
		}

		protected override IntPtr GetWindowHandle()
		{
			return _control.Handle;
		}
		#endregion

		#region Excpectatinos of Microsoft that our GfxControlHost and GfxHostControl would implement

		public override object GetPropertyValue(int propertyId)
		{
			// base.GetPropertyValue() should handle all relevant properties
			return base.GetPropertyValue(propertyId);
		}

		protected override IRawElementProviderFragment GetFirstChild()
		{
			// A child provider is only built when HasChildren is true. Otherwise null tells the
			// client there is no child.
			if (_control.HasChildren)
			{
				int index = 0;
				// The first cell sits at index 0 and is passed with an empty list as the last
				// argument.
				return new GfxCellUiaProvider(_control.Cells[index], this, index, new List<int>());
			}
			return null;
		}

		protected override IRawElementProviderFragment GetLastChild()
		{
			if (_control.HasChildren)
			{
				// For a control with three cells this is 2, the last position in Cells.
				int index = _control.Cells.Count - 1;
				return new GfxCellUiaProvider(_control.Cells[index], this, index, new List<int>());
			}
			return null;
		}

		public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			// Every point yields null, so point-based lookup never finds an element in this
			// control.
			return null;
		}
		#endregion

		#region ISelectionProvider Members

		public bool CanSelectMultiple
		{
			// Clients are told several cells may be selected at once. IsSelectionRequired below
			// allows an empty selection.
			get { return true; }
		}


		public IRawElementProviderSimple[] GetSelection()
		{
			// One new provider is created per selected cell, in the order of SelectedCells. An
			// empty selection returns an empty array, not null.
			List<IRawElementProviderSimple> result = new List<IRawElementProviderSimple>();

			foreach (GfxCell cell in _control.SelectedCells)
			{
				IRawElementProviderSimple simple = new GfxCellUiaProvider(cell, this, _control.Cells.IndexOf(cell), new List<int>());
				result.Add(simple);
			}
			return result.ToArray();
		}

		public bool IsSelectionRequired
		{
			get { return false; }
		}
		#endregion
	}
}
