/*
 * Resolves a property path on a packet or wrapper type, via reflection, into an ordered list of
 * DataProp_c entries, one per path segment. Each concrete finder checks the root type in its
 * constructor, stores the type and path, and then drains its own lazy scanProperties iterator into
 * DataProperties. A missing property or a wrong intermediate type therefore throws during
 * construction. The two finders differ only in the base type they require of the root and of every
 * segment but the last. LeafProperty reads the final entry, which is the property the whole path
 * names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SolidCore;

namespace Controls
{
    abstract class PropertyFinder_c
    {
        /// <summary>
        /// Root type the path starts from; the subclass constructor sets it before scanning.
        /// </summary>
        Type m_type;
        string m_path;
        DataProps m_properties;
        public class DataProps : List<DataProp_c>
        {
        }
        /// <summary>
        /// Implemented as a lazy iterator that yields one entry per path segment, in path order; it
        /// reads PacketType and Path, so both must be set before it is enumerated.
        /// </summary>
        protected abstract IEnumerable<DataProp_c> scanProperties();

        public PropertyFinder_c()
        {
            m_properties = new DataProps();
        }
        protected Type PacketType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
        protected string Path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }
        public PropertyInfo LeafProperty
        {
            get
            {
                // For "A.B.C" this is C's property. The constructors always add at least one
                // entry, but an empty list supplied through the DataProperties setter makes this
                // index -1 and throws.
                return m_properties[m_properties.Count-1].Property;
            }
        }
        public DataProps DataProperties
        {
            get
            {
                return m_properties;
            }
            set
            {
                m_properties  = value;
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive name against the public properties from GetProperties
        /// and returns the first hit; an empty name, or an empty segment as in "A..B", finds
        /// nothing and throws instead of returning null.
        /// </summary>
        protected PropertyInfo getProperty(Type dataType, string name)
        {
            foreach (PropertyInfo each in dataType.GetProperties())
            {
                if (each.Name == name)
                {
                    return each;
                }
            }
            throw new ApplicationException(String.Format("Failed to find property {0} in {1}",name,dataType.ToString()));
        }
    }

    class PacketPropertyFinder_c : PropertyFinder_c
    {
        public PacketPropertyFinder_c(Type packetType, string path)
        {
            // IsSubclassOf is strict, so DataPacket_c itself is rejected as well as unrelated
            // types.
            if (packetType.IsSubclassOf(typeof(DataPacket_c)))
            {
                PacketType = packetType;
                Path = path;
                // Enumerating here runs the iterator to the end, so a bad segment throws from the
                // constructor rather than on later use.
                foreach (DataProp_c each in scanProperties())
                {
                    DataProperties.Add(each);
                }
            }
            else
            {
                throw new ApplicationException(String.Format("{0} is  not a subclass of {1}", packetType.ToString(),
                                typeof(DataPacket_c).ToString()));
            }
        }
        protected override IEnumerable<DataProp_c> scanProperties()
        {
            if (Path.Contains("."))
            {
                Type dataType = PacketType;
                string[] splits = Path.Split('.');
                for (int i = 0; i < splits.Length; ++i)
                {
                    string propName = splits[i];
                    PropertyInfo prop = getProperty(dataType, propName);
                    // The entry records the type the segment was found on, captured before
                    // dataType moves on to the segment's return type.
                    DataProp_c dataProp = new DataProp_c(dataType, prop);
                    // Every segment of a dotted path but the last must return a
                    // SubDataPacket_c subclass, or the scan throws.
                    if (prop.GetGetMethod().ReturnType.IsSubclassOf(typeof(SubDataPacket_c)))
                    {
                        // Example: for path "Sub.Value" on packet P, where Sub returns a
                        // SubDataPacket_c subclass S, Sub is looked up on P and dataType becomes
                        // S. Value is then found on S and, being the last segment, needs no such
                        // return type, so two entries result.
                        dataType = prop.GetGetMethod().ReturnType;
                    }
                    else if (i < splits.Length - 1)
                    {
                        throw new ApplicationException(String.Format("{0} is  not a subclass of {1}", dataType.ToString(),
                                        typeof(SubDataPacket_c).ToString()));
                    }
                    yield return dataProp;
                }
            }
            else
            {
                // A path without dots yields exactly one entry, and its return type is not
                // checked.
                yield return new DataProp_c(PacketType, getProperty(PacketType, Path));
            }
        }
    }
    class WrapperPropertyFinder_c : PropertyFinder_c
    {
        public WrapperPropertyFinder_c(Type packetType, string path)
        {
            // Same strict check, against CoreWrapper_w, so CoreWrapper_w itself is rejected.
            if (packetType.IsSubclassOf(typeof(CoreWrapper_w)))
            {
                PacketType = packetType;
                Path = path;
                foreach (DataProp_c each in scanProperties())
                {
                    DataProperties.Add(each);
                }
            }
            else
            {
                throw new ApplicationException(String.Format("{0} is  not a subclass of {1}", packetType.ToString(),
                                typeof(CoreWrapper_w).ToString()));
            }
        }
        /// <summary>
        /// Same walk as the packet finder, except that every segment but the last must return a CoreWrapper_w
        /// subclass.
        /// </summary>
        protected override IEnumerable<DataProp_c> scanProperties()
        {
            if (Path.Contains("."))
            {
                Type dataType = PacketType;
                string[] splits = Path.Split('.');
                for (int i = 0; i < splits.Length; ++i)
                {
                    string propName = splits[i];
                    PropertyInfo prop = getProperty(dataType, propName);
                    DataProp_c dataProp = new DataProp_c(dataType, prop);
                    // A wrapper-typed segment moves the lookup onto its return type; any other
                    // type is allowed only on the last segment.
                    if (prop.GetGetMethod().ReturnType.IsSubclassOf(typeof(CoreWrapper_w)))
                    {
                        dataType = prop.GetGetMethod().ReturnType;
                    }
                    else if (i < splits.Length - 1)
                    {
                        throw new ApplicationException(String.Format("{0} is  not a subclass of {1}", dataType.ToString(),
                                        typeof(CoreWrapper_w).ToString()));
                    }
                    yield return dataProp;
                }
            }
            else
            {
                yield return new DataProp_c(PacketType, getProperty(PacketType, Path));
            }
        }
    }
}
