namespace Vendor.DriveServiceTool.Interfaces
{
    /// <summary> The root of the device model. </summary>
    public interface IProject : IDmObject
    {
        /// <summary> Name of the project, shown in the trees; can be renamed. </summary>
        string Name { get; set; }
        /// <summary> All devices of all coms. </summary>
        IParaDevice[] Devices { get; }
        /// <summary> The object at an IdRootPath, else null. </summary>
        IDmObject ChildAt(string idRootPath);
    }

    /// <summary> Holds the coms of a project. </summary>
    public interface IComManager : IDmObject
    {
    }

    /// <summary> A connection to the devices on one line. </summary>
    public interface ICom : IDmObject
    {
        /// <summary> Raised when the com got another device; the old device is passed. </summary>
        event DeviceHandler DeviceChanged;
    }

    /// <summary> A drive with parameter groups. </summary>
    public interface IParaDevice : IDmObject
    {
        /// <summary> Name of the device, shown in the trees; can be renamed. </summary>
        string DeviceName { get; set; }
        event DeviceEvent DeviceNameChanged;
    }

    /// <summary> A group of parameters, or of further groups. </summary>
    public interface IParaGroup : IDmObject
    {
    }

    /// <summary> A parameter; enumerating it gives its sub-parameters. </summary>
    public interface IPara : IDmObject, System.Collections.IEnumerable
    {
        /// <summary> Level a user needs to read the parameter. </summary>
        uint ReadLevel { get; }
        /// <summary> Level a user needs to write the parameter. </summary>
        uint WriteLevel { get; }
    }
}
