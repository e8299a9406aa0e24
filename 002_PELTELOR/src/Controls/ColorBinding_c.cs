/*
 * Maps an integer read from a data packet to a background brush for a bound label. ConnectBinding
 * binds a Label's Background to this node's newColor by path. TransferParameterFromPacket calls
 * the packet getter, picks a brush and assigns newColor, whose setter raises the change
 * notification that refreshes the binding. Writing to packets, settings or the registry does
 * nothing.
 */
namespace Controls {
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	public class ColorBinding_c : BindingNode_c {
		protected SolidColorBrush m_state;

		public ColorBinding_c() : base(true) { }

		public override void ConnectBinding(FrameworkElement element) {
			base.ConnectBinding(element);

			if (element is Label) {
				// The path is the node's Name plus ".newColor" (for Name "Status",
				// "Status.newColor"), so the label's data context must expose this node under that
				// name.
				element.SetBinding(Control.BackgroundProperty, string.Format("{0}.newColor", this.Name));
			}
		}

		public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket) { }

		public SolidColorBrush newColor {
			get { return m_state; }
			set {
				m_state = value;
				NotifyPropertyChanged("newColor");
			}
		}

		public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket) {
			object o = getMethod.Invoke(dataPacket, null);
			// The result is unboxed straight to int, so a getter returning another type throws
			// InvalidCastException. Values other than 0 to 3 leave the current brush unchanged.
			int match = (int)o;

			if (match == 0) {
				newColor = new SolidColorBrush(Colors.White);
			}
			else if (match == 1) {
				Color c = System.Windows.Media.Color.FromArgb(255, 255, 255, 128);
				newColor = new System.Windows.Media.SolidColorBrush(c);
			}
			else if (match == 2) {
				Color c = System.Windows.Media.Color.FromArgb(255, 128, 255, 128);
				newColor = new System.Windows.Media.SolidColorBrush(c);
			}
			else if (match == 3) {
				Color c = System.Windows.Media.Color.FromArgb(255, 255, 128, 128);
				newColor = new System.Windows.Media.SolidColorBrush(c);
			}
		}

		public override void TransferParameterToSettings(EnvironmentKey_c key) { }
		public override void TransferParameterFromSettings(EnvironmentKey_c key) { }
		public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key) { }
		public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key) { }
	}
}
