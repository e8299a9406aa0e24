using System;
using System.Collections.Generic;
using System.Linq;


namespace Controls {
public class RegistryEnvironmentKey_c {

    public RegistryEnvironmentKey_c(string dataPacketPath, string propertyPath)
    {
        m_dataPacketPath = dataPacketPath;
        m_uniqueID = propertyPath;
    }

    public string PropertyPath {
        get { return m_uniqueID;}
    } // PropertyPath

    public string Value {
        get {
            // Dots and plus signs become backslashes. For example, packet "A.B" with property
            // "C+D" gives "A\B\C\D".
            string value = m_dataPacketPath + "\\";
            value += m_uniqueID;
            while (value.Contains(".")) {
                int firstDot = value.IndexOf(".");
                string newPath = value.Remove(firstDot);
                newPath += "\\";
                string restOfPath = value.Substring(firstDot + 1);
                value = newPath + restOfPath;
            }
            while (value.Contains("+")) {
                int firstDot = value.IndexOf("+");
                string newPath = value.Remove(firstDot);
                newPath += "\\";
                string restOfPath = value.Substring(firstDot + 1);
                value = newPath + restOfPath;
            }
            return value;
          }
    } // Value


   /// <summary>
   /// Objects that are key to various lookup tables must define
   /// GetHashCode and Equals.  Here GetHashCode returns the XOR
   /// of the hashcodes ofall string fields.
   /// </summary>
   /// <returns></returns>
    public override bool Equals(object obj) {
        RegistryEnvironmentKey_c rhs = obj as RegistryEnvironmentKey_c;
        if (rhs == null) {
            return false;
        }

        if ((m_dataPacketPath == null && rhs.m_dataPacketPath != null) || (m_dataPacketPath != null &&  rhs.m_dataPacketPath == null)) {
            return false;
        }

        if(m_dataPacketPath == null && rhs.m_dataPacketPath == null){
             // The property path must not be null, because Equals and GetHashCode call it
             // directly.
             return m_uniqueID.Equals(rhs.m_uniqueID);
        }
        else{
            return m_uniqueID.Equals(rhs.m_uniqueID) && m_dataPacketPath.Equals(rhs.m_dataPacketPath);
        }        
    }

    public override int GetHashCode() {
        int hashCode = m_uniqueID.GetHashCode();
        // A null packet path hashes to 0, consistent with Equals treating two nulls as equal.
        int hashCode2 = (m_dataPacketPath == null) ? 0 : m_dataPacketPath.GetHashCode();
        return hashCode2  ^ hashCode ;
    }   // GetHashCode


    /// <summary>
    /// The Property Information and the Data Packet Type uniquely define
    /// the path in the data packet.
    /// </summary>
    string m_dataPacketPath;
    string m_uniqueID;
} // RegistryEnvironmentKey_c class

} // Controls namespace
