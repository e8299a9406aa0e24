/*
 * Declares GToolTip as a subclass of BallonToolTip, adding no members.
 */
using ToolTipLibrary;

namespace selmetor.controls
{
    public class GToolTip : BallonToolTip
    {
    }
}
