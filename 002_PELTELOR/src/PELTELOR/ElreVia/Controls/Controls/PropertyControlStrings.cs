using PELTELOR.ElreVia.UtilitiesContrib;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// The texts of the property grid and its editors, read from PropertyControlStrings.resx.
	/// </summary>
	internal static class PropertyControlStrings
	{
		internal static string DropDown_StyleValue { get { return Get("DropDown_StyleValue"); } }
		internal static string ElementAttributeError { get { return Get("ElementAttributeError"); } }
		internal static string InvalidInput_OutOfRange_Err { get { return Get("InvalidInput_OutOfRange_Err"); } }
		internal static string PropertyControl_Property { get { return Get("PropertyControl_Property"); } }
		internal static string PropertyControl_Value { get { return Get("PropertyControl_Value"); } }
		/// <summary>{0} the value, {1} the minimum, {2} the maximum.</summary>
		internal static string Range32Cell_OutOfRangeException_Text { get { return Get("Range32Cell_OutOfRangeException_Text"); } }

		private static string Get(string stId)
		{
			return ResourceHelper.LoadString(typeof(PropertyControlStrings), stId);
		}
	}
}
