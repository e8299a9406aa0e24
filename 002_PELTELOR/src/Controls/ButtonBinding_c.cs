/*
 * Turns clicks on a bound button into a property-change notification named "Click" on this node,
 * so listeners to the node's change events learn of each click. The packet, settings and registry
 * transfer overrides are empty, so the node stores no value.
 */
namespace Controls {
	using System.Reflection;
	using System.Resources;
	using System.Windows;
	using System.Windows.Media.Animation;
	using System.Windows.Controls;

	public class ButtonBinding_c : BindingNode_c {
		public ButtonBinding_c() : base(true) { }

		public override void ConnectBinding(FrameworkElement element) {
			base.ConnectBinding(element);

			if (element is Button) {
				Button b = element as Button;
				// Only a Button gets the handler, and each ConnectBinding call on the same button
				// adds another one, so one click would then notify once per subscription.
				b.Click += button_Click;
			}
		}

		void button_Click(object sender, RoutedEventArgs e) {
			NotifyPropertyChanged("Click");
		}

		public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket) { }
		public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket) { }
		public override void TransferParameterToSettings(EnvironmentKey_c key) { }
		public override void TransferParameterFromSettings(EnvironmentKey_c key) { }
		public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key) { }
		public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key) { }
	}
}
