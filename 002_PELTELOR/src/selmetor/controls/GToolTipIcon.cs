/*
 * Lists tooltip icon choices; GTooltipEX.Show sends the chosen value's ordinal as the title icon.
 */
namespace selmetor.controls
{
	public enum GToolTipIcon 
	{
		Null,
		Info,
		Warning,
		Error
	}
}
