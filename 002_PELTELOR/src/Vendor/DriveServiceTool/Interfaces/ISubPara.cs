using System;

namespace Vendor.DriveServiceTool.Interfaces
{
    /// <summary>
    /// One value of a parameter. AsString is the value as last read; setting it keeps the new value
    /// until Flush writes it to the device, and Update reads the device value again.
    /// </summary>
    public interface ISubPara : IDmObject
    {
        string AsString { get; set; }
        /// <summary> Reads the value from the device now. </summary>
        string DirectAsString { get; }
        string DefaultAsString { get; }
        /// <summary> A number in the form AsString shows it. </summary>
        string AsFormattedString(double value);
        double Min { get; }
        double Max { get; }
        /// <summary> True when the value is one of RangeAsList, numbered up from Min. </summary>
        bool IsList { get; }
        string[] RangeAsList { get; }
        /// <summary> A description for each entry of RangeAsList. </summary>
        string[] RangeIntroAsList { get; }
        bool IsHex { get; }
        bool IsBin { get; }
        int ByteSize { get; }
        bool IsNumerical { get; }
        int MaxStringLength { get; }
        Type NativeDataType { get; }
        /// <summary> Id of the parameter the sub-parameter belongs to. </summary>
        uint ParaId { get; }
        string Unit { get; }
        string DataTypeName { get; }
        /// <summary> Reads the device value into AsString. </summary>
        void Update();
        /// <summary> Writes a value set through AsString to the device. </summary>
        void Flush();
    }
}
