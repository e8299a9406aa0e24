// Stand-in for the drive device object model behind DriveServiceTool's interfaces: one value of a
// parameter, held in the device's memory, with its read copy and range.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Interfaces;

namespace DriveDevice
{
    /// <summary>
    /// A sub-parameter. The device holds its value; AsString shows the copy read last. Setting
    /// AsString checks the text and keeps it until Flush writes it; Update reads the device again.
    /// </summary>
    public class SubPara : DmObject, ISubPara
    {
        private enum Kind { Number, List, Hex, Bin, Text }

        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        private readonly Kind kind;
        private readonly object defaultValue;
        private object deviceValue;
        private object readValue;
        private bool modified;

        private SubPara(uint id, string textId, string introduction, Kind kind, Type type, double min, double max, object value, string unit)
            : base(id, textId, introduction, 0)
        {
            this.kind = kind;
            NativeDataType = type;
            Min = min;
            Max = max;
            Unit = unit;
            defaultValue = deviceValue = readValue = value;
        }

        /// <summary> An integer or floating-point value between min and max. </summary>
        public static SubPara Number(uint id, string textId, string introduction, Type type, double min, double max, double value, string unit)
        {
            return new SubPara(id, textId, introduction, Kind.Number, type, min, max, value, unit);
        }

        /// <summary> One of the names, numbered up from 0. </summary>
        public static SubPara List(uint id, string textId, string introduction, string[] names, string[] descriptions, int value)
        {
            SubPara p = new SubPara(id, textId, introduction, Kind.List, typeof(ushort), 0, names.Length - 1, (double)value, "");
            p.RangeAsList = names;
            p.RangeIntroAsList = descriptions;
            return p;
        }

        /// <summary> An unsigned integer shown in hexadecimal digits. </summary>
        public static SubPara Hex(uint id, string textId, string introduction, Type type, double value)
        {
            return new SubPara(id, textId, introduction, Kind.Hex, type, 0, Math.Pow(2, 8 * Marshal.SizeOf(type)) - 1, value, "");
        }

        /// <summary> An unsigned integer shown in binary digits. </summary>
        public static SubPara Bin(uint id, string textId, string introduction, Type type, double value)
        {
            return new SubPara(id, textId, introduction, Kind.Bin, type, 0, Math.Pow(2, 8 * Marshal.SizeOf(type)) - 1, value, "");
        }

        /// <summary> A text of at most maxLength characters. </summary>
        public static SubPara Text(uint id, string textId, string introduction, int maxLength, string value)
        {
            SubPara p = new SubPara(id, textId, introduction, Kind.Text, typeof(string), 0, 0, value, "");
            p.textLength = maxLength;
            return p;
        }

        private int textLength;

        public override uint AccessLevel
        {
            get { return Parent == null ? 0 : Parent.AccessLevel; }
            set { }
        }

        public override string IconName
        {
            get
            {
                IPara para = Parent as IPara;
                return para == null || para.WriteLevel <= BService.Instance.GlobalUserLevel ? "SubParaEditable" : "SubParaNotEditable";
            }
        }

        public string AsString
        {
            get { return Format(readValue); }
            set
            {
                readValue = Parse(value);
                modified = true;
            }
        }

        public string DirectAsString
        {
            get
            {
                Update();
                return AsString;
            }
        }

        public string DefaultAsString
        {
            get { return Format(defaultValue); }
        }

        public string AsFormattedString(double value)
        {
            return Format(value);
        }

        public double Min { get; private set; }
        public double Max { get; private set; }

        public bool IsList
        {
            get { return kind == Kind.List; }
        }

        public string[] RangeAsList { get; private set; }
        public string[] RangeIntroAsList { get; private set; }

        public bool IsHex
        {
            get { return kind == Kind.Hex; }
        }

        public bool IsBin
        {
            get { return kind == Kind.Bin; }
        }

        public int ByteSize
        {
            get { return kind == Kind.Text ? textLength : Marshal.SizeOf(NativeDataType); }
        }

        public bool IsNumerical
        {
            get { return kind != Kind.Text; }
        }

        /// <summary> Characters the longest value takes. </summary>
        public int MaxStringLength
        {
            get { return kind == Kind.Text ? textLength : Math.Max(Format(Min).Length, Format(Max).Length); }
        }

        public Type NativeDataType { get; private set; }

        public uint ParaId
        {
            get { return Parent == null ? 0 : Parent.Id; }
        }

        public string Unit { get; private set; }

        public string DataTypeName
        {
            get { return kind == Kind.List ? "List" : NativeDataType.Name; }
        }

        /// <summary> Reads the device value, unless the device is offline. A value set but not flushed is dropped. </summary>
        public void Update()
        {
            if (!Online)
                return;
            readValue = deviceValue;
            modified = false;
        }

        /// <summary> Writes a value set through AsString to the device. </summary>
        public void Flush()
        {
            if (!modified)
                return;
            if (!Online)
                throw new InvalidOperationException(TextId + ": the device is offline");
            deviceValue = readValue;
            modified = false;
        }

        /// <summary> The device changes the value itself, as a drive does with its actual values. </summary>
        public void SetOnDevice(string text)
        {
            deviceValue = Parse(text);
        }

        private bool IsInteger
        {
            get { return NativeDataType != typeof(float) && NativeDataType != typeof(double); }
        }

        private string Format(object value)
        {
            if (kind == Kind.Text)
                return (string)value;
            double d = Convert.ToDouble(value, inv);
            switch (kind)
            {
                case Kind.List:
                    int i = (int)(d - Min);
                    return i >= 0 && i < RangeAsList.Length ? RangeAsList[i] : d.ToString(inv);
                case Kind.Hex:
                    return ((long)d).ToString("X" + 2 * ByteSize, inv) + "h";
                case Kind.Bin:
                    return Convert.ToString((long)d, 2).PadLeft(8 * ByteSize, '0') + "b";
            }
            return IsInteger ? ((long)d).ToString(inv) : d.ToString("0.0##", inv);
        }

        private object Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (kind == Kind.Text)
            {
                if (text.Length > textLength)
                    throw new ArgumentException(TextId + ": at most " + textLength + " characters");
                return text;
            }
            string t = text.Trim();
            double d;
            switch (kind)
            {
                case Kind.List:
                    int index = Array.FindIndex(RangeAsList, n => string.Equals(n, t, StringComparison.OrdinalIgnoreCase));
                    d = index >= 0 ? Min + index : double.Parse(t, inv);
                    break;
                case Kind.Hex:
                    d = Convert.ToInt64(t.TrimEnd('h', 'H'), 16);
                    break;
                case Kind.Bin:
                    d = Convert.ToInt64(t.TrimEnd('b', 'B'), 2);
                    break;
                default:
                    d = double.Parse(t, NumberStyles.Float, inv);
                    if (IsInteger && d != Math.Floor(d))
                        throw new FormatException(TextId + ": " + t + " is not a whole number");
                    break;
            }
            if (d < Min || d > Max)
                throw new ArgumentOutOfRangeException(TextId, t + " is outside " + Format(Min) + " .. " + Format(Max));
            return d;
        }
    }
}
