using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Controls
{
	/// <summary> Provides the new value of a sub parameter. </summary>
	public delegate void NewValueHandler(ISubPara subPara, string oldValue, string newValue);
}
