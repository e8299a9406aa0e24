/*
 * Carries no data; VerticalTabPage passes it when raising RefreshTabPage.
 */
namespace PELTELOR.ElreVia.Controls.Controls {
	using System;

	public class BehaviorEventArgs : EventArgs	{
		public BehaviorEventArgs() {}
	}
}
