/*
 * Declares a class with no state whose constructor does nothing.
 */
namespace Controls {
	using CoreInterface;
	using System.Resources;
	using System.Windows;

	public class LoadControls_c {
		public LoadControls_c(){
			// nothing
		}
	}
}
