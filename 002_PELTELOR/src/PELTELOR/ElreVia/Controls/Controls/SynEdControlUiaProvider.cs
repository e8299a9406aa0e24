/*
 * Exposes the editor control to UI Automation as a custom control with the Value pattern. Fixed
 * properties are registered once in the constructor. Reads and writes of the value go straight to
 * the control's Text, and the window handle comes from the control.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls {
    internal class SynEdControlUiaProvider : Common.AbstractSimpleProvider, System.Windows.Automation.Provider.IValueProvider {
        private SynEdControl _control;

        public SynEdControlUiaProvider(SynEdControl control) {
            if (control == null) throw new ArgumentNullException(nameof(control));
            _control = control;

            // The class and localized type names are fixed strings; the automation id follows the
            // control's Name at construction time.
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id, (System.Windows.Automation.ControlType.Custom.Id));
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.ClassNameProperty.Id, "SynEdControl");
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.LocalizedControlTypeProperty.Id, "SynEdControl");
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.AutomationIdProperty.Id, _control.Name);

            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id, true);
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.IsControlElementProperty.Id, true);
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.IsContentElementProperty.Id, true);
            AddStaticProperty(System.Windows.Automation.AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id, true);
        }

        protected override IntPtr GetWindowHandle() => _control.Handle;

        public override object GetPatternProvider(int patternId) {
            // Only the Value pattern is served here; other patterns fall back to the base
            // provider.
            if (patternId == System.Windows.Automation.ValuePatternIdentifiers.Pattern.Id) return this;
            return base.GetPatternProvider(patternId);
        }

        public bool IsReadOnly => false;

        /// <summary>
        /// The value is never read-only, so automation clients replace the whole text.
        /// </summary>
        public void SetValue(string value) {
            _control.Text = value;
        }

        public string Value => _control.Text;
    }
}
