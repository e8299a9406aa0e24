/*
 * Identifies a data node bound to a control by packet type, dotted property path, attribute type
 * and item index, and derives resource names and path segments from them. Equals and GetHashCode
 * use the same four fields, so keys work in dictionaries and sets. ParentAttrType and DataProperty
 * travel with a key but never affect its identity.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Controls;
using Serialization;

namespace Controls
{
  public class DataNodeKey_c
  {
    #region data members

    /// <summary>
    /// Dotted path such as a.b.c. ParentPath, FullParentPath and Leaf split it at its first or last
    /// dot.
    /// </summary>
    string m_propertyPath = "";
    System.Reflection.PropertyInfo m_dataProperty;
    System.Type m_parentAttrType;
    System.Type m_attributeType;
    System.Type m_dataPacketType;
    /// <summary>
    /// Separates keys that share a path and types, and takes part in both equality and the hash.
    /// </summary>
    int m_itemIndex; 
    /// <summary>
    /// Empty means not yet computed; ResourceName fills it on first read and reuses it afterwards.
    /// </summary>
    string m_resourceName = "";
    #endregion data members

    #region constructors
    public DataNodeKey_c(Type dataPacketType, string propertyPath, Type attributeType)
    {
      m_attributeType = attributeType;
      m_dataPacketType = dataPacketType;
      m_propertyPath = propertyPath;
      // The fields are assigned before this check so that the exception message, which is built
      // from ToString, shows the path and packet type.
      if (m_attributeType == null)
      {
        throw new System.ApplicationException(String.Format("Attribute types must be defined: {0}", this));
      }
    }

    public DataNodeKey_c(DataNodeKey_c d)
    {
      m_parentAttrType = d.m_parentAttrType;
      m_attributeType = d.m_attributeType;
      m_dataPacketType = d.m_dataPacketType;
      m_propertyPath = d.m_propertyPath;
      m_itemIndex = d.m_itemIndex;
    }

    #endregion constructors

    #region properties

    public System.Type ParentAttrType
    {
      get { return m_parentAttrType; }
      set { m_parentAttrType = value; }
    }

    public int ItemIndex
    {
      get { return m_itemIndex; }
      set { m_itemIndex = value; }
    }

    public System.Type AttributeType
    {
      get { return m_attributeType; }
      set { m_attributeType = value; }
    }

    public System.Type DataPacketType
    {
      get { return m_dataPacketType; }
      set { m_dataPacketType = value; }
    }

    public string ResourceName
    {
      get 
      {
        // Type.ToString gives the full name with '+' between nested types. The namespace prefix is
        // stripped and '+' becomes '.', so a nested type Outer+Inner reads Outer.Inner.
        if (m_resourceName == "")
        {
          m_resourceName = m_dataPacketType.ToString();
          m_resourceName = m_resourceName.Replace("SolidCore.", "");
          m_resourceName = m_resourceName.Replace('+', '.');
        }

        return m_resourceName;
      }
  }

    public string DataPath
    {
      get { return m_propertyPath; }
    }

    public System.Reflection.PropertyInfo DataProperty
    {
      get { return m_dataProperty; }
      set { m_dataProperty = value; }
    }

    public string UniqueName
    {
      // Concatenating a PropertyInfo uses its string form, and a null property adds nothing, so
      // with no property and index 3 the result is just 3.
      get { return m_dataProperty + m_itemIndex.ToString(); }
    }

    public string ParentPath
    {
      get 
      { 
        // Only the first segment is kept, so a.b.c gives a. A path with no dot has no parent, so
        // the result is empty.
        if (!m_propertyPath.Contains(".")) return "";
        return m_propertyPath.Remove(m_propertyPath.IndexOf(".")); 
      }
    }

    public string FullParentPath
    {
      get
      {
        // Keeps everything before the last dot, so a.b.c gives a.b. Unlike ParentPath, a path with
        // no dot is returned whole.
        if (!m_propertyPath.Contains(".")) return m_propertyPath;
        return m_propertyPath.Remove(m_propertyPath.LastIndexOf("."));
      }
    }


    public string Leaf
    {
      get 
      { 
        // Keeps everything after the first dot, so a.b.c gives b.c rather than only the last
        // segment.
        if (!m_propertyPath.Contains(".")) return m_propertyPath;
        return m_propertyPath.Substring(m_propertyPath.IndexOf(".")+1); 
      }
    }
    #endregion
    #region Methods

    public override bool Equals(object obj)
    {
      DataNodeKey_c o = obj as DataNodeKey_c;

      if (o == null)
        return false;

      // The cheap index comparison runs first. ParentAttrType and DataProperty are never compared.
      if (o.m_itemIndex != m_itemIndex)
        return false;

      // A key with a packet type never equals one without. When both lack it, only the path and
      // the attribute type decide.
      if ((m_dataPacketType == null) && (o.m_dataPacketType != null) || (m_dataPacketType != null) && (o.m_dataPacketType == null))
        return false;

      if ((m_dataPacketType == null) && (o.m_dataPacketType == null))
        return m_propertyPath.Equals(o.m_propertyPath) && m_attributeType.Equals(o.m_attributeType);

      return m_propertyPath.Equals(o.m_propertyPath) && m_dataPacketType.Equals(o.m_dataPacketType) && m_attributeType.Equals(o.m_attributeType);
    }
    
    public override int GetHashCode()
    {
      //note that I am excluding m_parentAttrType here, but should not be an issue
      int propertyPathHash = m_propertyPath.GetHashCode();
      int dataPacketTypeHash = m_dataPacketType == null ? 0 : m_dataPacketType.GetHashCode();
      int attributeTypeHash = m_attributeType == null ? 0 :  m_attributeType.GetHashCode();
      int itemIndexHash = m_itemIndex.GetHashCode();
      // XOR over the same fields that Equals compares keeps equal keys on equal hashes. A missing
      // type contributes 0.
      return dataPacketTypeHash ^ propertyPathHash ^ attributeTypeHash ^ itemIndexHash;
    }

    public override string ToString()
    {
      // A null packet type, which the first constructor allows, formats as an empty string.
      return String.Format("{0}:{1}", m_propertyPath, m_dataPacketType);
    }
    #endregion //Methods
  }
  //use to track properties bound to control - used to set values from packet, from regsitry, from environment
  class DataProp_c
  {
    #region data members
    System.Type m_type;
    System.Reflection.PropertyInfo m_prop;
    #endregion //data members

    #region constructors
    public DataProp_c(System.Type dataType, System.Reflection.PropertyInfo propInfo)
    {
      m_type = dataType;
      m_prop = propInfo;
    }
    #endregion //constructors
    #region properties
    public System.Type DataType
    {
      get { return m_type; }
    }

    public System.Reflection.PropertyInfo Property
    {
      get { return m_prop; }
    }
    #endregion //properties

  }
}
