/*
 * Event data holding one settable error text, the argument type of VerticalTabPage's ErrorDetected
 * and ErrorResolved handlers.
 */
namespace PELTELOR.ElreVia.Controls.Controls {
	using System;

	public class ErrorEventArgs : EventArgs {
		private string  _errorText;
	
		public ErrorEventArgs() {}
		public ErrorEventArgs(string errorText) : this() {
			ErrorText = errorText;
		}
	
		public string ErrorText {
			get {return _errorText;}
			set {_errorText = value;}
		}
	}
}
