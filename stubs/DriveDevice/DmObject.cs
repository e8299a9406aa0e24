// Stand-in for the drive device object model behind DriveServiceTool's interfaces: a project, its
// coms, devices, parameter groups and parameters, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Interfaces;

namespace DriveDevice
{
    /// <summary> An object of the model with its children; adding and removing raise the events. </summary>
    public abstract class DmObject : IDmObject
    {
        private static readonly Dictionary<string, Image> icons = new Dictionary<string, Image>();
        private readonly List<DmObject> childs = new List<DmObject>();
        private DmObject parent;

        protected DmObject(uint id, string textId, string introduction, uint accessLevel)
        {
            Id = id;
            TextId = textId;
            Introduction = introduction;
            AccessLevel = accessLevel;
        }

        public virtual uint AccessLevel { get; set; }
        public virtual string TextId { get; set; }
        public uint Id { get; private set; }
        public string Introduction { get; set; }
        public abstract string IconName { get; }

        /// <summary> Online while the parent is online. </summary>
        public virtual bool Online
        {
            get { return parent == null || parent.Online; }
        }

        public IDmObject[] Childs
        {
            get { return childs.ToArray(); }
        }

        public IDmObject Parent
        {
            get { return parent; }
        }

        public int ChildCount
        {
            get { return childs.Count; }
        }

        /// <summary> A small image with the first letter of IconName, one per name. </summary>
        public Image Icon
        {
            get
            {
                lock (icons)
                {
                    Image image;
                    if (!icons.TryGetValue(IconName, out image))
                    {
                        Bitmap bmp = new Bitmap(16, 16);
                        using (Graphics g = Graphics.FromImage(bmp))
                        using (Font font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Bold))
                        {
                            g.Clear(Color.Transparent);
                            g.FillRectangle(IconName.EndsWith("NotEditable") ? Brushes.Silver : Brushes.LightSteelBlue, 1, 1, 14, 14);
                            g.DrawRectangle(Pens.DimGray, 1, 1, 13, 13);
                            g.DrawString(IconName.Substring(0, 1), font, Brushes.Black, 2, 2);
                        }
                        icons[IconName] = image = bmp;
                    }
                    return image;
                }
            }
        }

        public string IdRootPath
        {
            get
            {
                if (parent == null)
                    return "";
                string path = parent.IdRootPath;
                return path.Length == 0 ? Id.ToString() : path + "/" + Id;
            }
        }

        public bool IsChildOf(IDmObject obj)
        {
            for (DmObject p = parent; p != null; p = p.parent)
                if (p == obj)
                    return true;
            return false;
        }

        public IDmObject SearchBackward(Type type)
        {
            for (DmObject o = this; o != null; o = o.parent)
                if (type.IsInstanceOfType(o))
                    return o;
            return null;
        }

        public event DmObjectHandler AfterDmObjectAdded;
        public event DmObjectHandler BeforeDmObjectRemoved;
        public event DmObjectHandler AfterOnlineStateChanged;

        /// <summary> Adds a child; its id must be new among the children. </summary>
        public T Add<T>(T child) where T : DmObject
        {
            foreach (DmObject c in childs)
                if (c.Id == child.Id)
                    throw new ArgumentException("Id " + child.Id + " is already used below " + TextId);
            child.parent = this;
            childs.Add(child);
            if (AfterDmObjectAdded != null)
                AfterDmObjectAdded(child);
            return child;
        }

        public void Remove(DmObject child)
        {
            if (!childs.Contains(child))
                return;
            if (BeforeDmObjectRemoved != null)
                BeforeDmObjectRemoved(child);
            childs.Remove(child);
            child.parent = null;
        }

        protected void RaiseOnlineStateChanged()
        {
            if (AfterOnlineStateChanged != null)
                AfterOnlineStateChanged(this);
        }

        public override string ToString()
        {
            return TextId;
        }
    }

    public class Project : DmObject, IProject
    {
        public Project(string name) : base(0, name, "Project", 0) { }

        public string Name
        {
            get { return TextId; }
            set { TextId = value; }
        }

        public override string IconName
        {
            get { return "Project"; }
        }

        public IParaDevice[] Devices
        {
            get
            {
                List<IParaDevice> list = new List<IParaDevice>();
                Collect(this, list);
                return list.ToArray();
            }
        }

        private static void Collect(IDmObject obj, List<IParaDevice> list)
        {
            foreach (IDmObject child in obj.Childs)
                if (child is IParaDevice)
                    list.Add((IParaDevice)child);
                else
                    Collect(child, list);
        }

        /// <summary> Walks the ids of the path from the project down; null if one is missing. </summary>
        public IDmObject ChildAt(string idRootPath)
        {
            IDmObject obj = this;
            foreach (string part in idRootPath.Split('/'))
            {
                uint id;
                if (!uint.TryParse(part.Trim(), out id))
                    return null;
                IDmObject next = null;
                foreach (IDmObject child in obj.Childs)
                    if (child.Id == id)
                        next = child;
                if (next == null)
                    return null;
                obj = next;
            }
            return obj;
        }
    }

    public class ComManager : DmObject, IComManager
    {
        public ComManager(uint id, string textId) : base(id, textId, "Communication", 0) { }

        public override string IconName
        {
            get { return "ComManager"; }
        }
    }

    /// <summary> A line with devices on it. </summary>
    public class Com : DmObject, ICom
    {
        public Com(uint id, string textId) : base(id, textId, "Connection " + textId, 0) { }

        public override string IconName
        {
            get { return "Com"; }
        }

        public event DeviceHandler DeviceChanged;

        /// <summary> Puts a new device in the place of an old one. </summary>
        public void ReplaceDevice(ParaDevice oldDevice, ParaDevice newDevice)
        {
            Remove(oldDevice);
            Add(newDevice);
            if (DeviceChanged != null)
                DeviceChanged(this, oldDevice);
        }
    }

    /// <summary> A drive; it can be switched on- and offline and renamed. </summary>
    public class ParaDevice : DmObject, IParaDevice
    {
        private bool online = true;

        public ParaDevice(uint id, string name) : base(id, name, "Drive " + name, 0) { }

        public override string IconName
        {
            get { return "ParaDevice"; }
        }

        public string DeviceName
        {
            get { return TextId; }
            set
            {
                if (value == TextId)
                    return;
                TextId = value;
                if (DeviceNameChanged != null)
                    DeviceNameChanged(this);
            }
        }

        public event DeviceEvent DeviceNameChanged;

        public override bool Online
        {
            get { return online && base.Online; }
        }

        /// <summary> Switches the device's connection; raises AfterOnlineStateChanged on a change. </summary>
        public void SetOnline(bool value)
        {
            if (online == value)
                return;
            online = value;
            RaiseOnlineStateChanged();
        }
    }

    public class ParaGroup : DmObject, IParaGroup
    {
        public ParaGroup(uint id, string textId, string introduction, uint accessLevel)
            : base(id, textId, introduction, accessLevel) { }

        public override string IconName
        {
            get { return "ParaGroup"; }
        }
    }

    /// <summary> A parameter; it is seen at its read level and written at its write level. </summary>
    public class Para : DmObject, IPara
    {
        public Para(uint id, string textId, string introduction, uint readLevel, uint writeLevel)
            : base(id, textId, introduction, readLevel)
        {
            WriteLevel = writeLevel;
        }

        public uint ReadLevel
        {
            get { return AccessLevel; }
        }

        public uint WriteLevel { get; set; }

        public override string IconName
        {
            get { return WriteLevel <= BService.Instance.GlobalUserLevel ? "ParaEditable" : "ParaNotEditable"; }
        }

        public IEnumerator GetEnumerator()
        {
            return Childs.GetEnumerator();
        }
    }
}
