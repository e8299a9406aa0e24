using System;
using System.Drawing;

namespace Vendor.DriveServiceTool.Interfaces
{
    /// <summary> Tells about an object of the device model, such as an added, removed or changed one. </summary>
    public delegate void DmObjectHandler(IDmObject obj);

    /// <summary> Tells that a com got another device; the old device is passed. </summary>
    public delegate void DeviceHandler(ICom com, IParaDevice device);

    /// <summary> Tells about a change of a device, such as its name. </summary>
    public delegate void DeviceEvent(IParaDevice device);

    /// <summary>
    /// An object of the device model: project, com manager, com, device, parameter group,
    /// parameter or sub-parameter.
    /// </summary>
    public interface IDmObject
    {
        /// <summary> Level a user needs to see the object. </summary>
        uint AccessLevel { get; }
        /// <summary> True while the object can be reached on its device. </summary>
        bool Online { get; }
        IDmObject[] Childs { get; }
        IDmObject Parent { get; }
        int ChildCount { get; }
        Image Icon { get; }
        string IconName { get; }
        /// <summary> Number of the object, unique among its siblings. </summary>
        uint Id { get; }
        /// <summary> Path of ids from the project down to the object; IProject.ChildAt finds the object by it. </summary>
        string IdRootPath { get; }
        string Introduction { get; }
        string TextId { get; }
        /// <summary> True if obj is a parent, grandparent or further ancestor of this object. </summary>
        bool IsChildOf(IDmObject obj);
        /// <summary> The object itself or its nearest ancestor that is of the given type, else null. </summary>
        IDmObject SearchBackward(Type type);

        /// <summary> Raised by an object after a child was added to it; the child is passed. </summary>
        event DmObjectHandler AfterDmObjectAdded;
        /// <summary> Raised by an object before a child is removed from it; the child is passed. </summary>
        event DmObjectHandler BeforeDmObjectRemoved;
        /// <summary> Raised by an object after its online state changed; the object is passed. </summary>
        event DmObjectHandler AfterOnlineStateChanged;
    }
}
