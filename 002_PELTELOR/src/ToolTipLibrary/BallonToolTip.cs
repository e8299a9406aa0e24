/*
 * A tooltip drawn as a balloon.
 */
using System.Windows.Forms;

namespace ToolTipLibrary
{
	public class BallonToolTip : ToolTip
	{
		public BallonToolTip()
		{
			IsBalloon = true;
		}
	}
}
