using System.Linq;
using System.Windows;
using CmdInterface;
using System.Reflection;
using IxreLor;
using EnvironmentCore;



namespace Controls {
/// <summary>
/// Holds a picked model point. Value is a fixed display label, not the point as text.
/// </summary>
public class PointBinding_c : ValueBinding_c {
 
    public PointBinding_c(): base(true) {
    }

    public override string Value {
        get { return m_string; }
        set {m_string = value;}
    }  // Value

    public CorePoint_s Point {
        get { return m_point; }
        set { 
        	m_point = value; 
            NotifyPropertyChanged("Value");
        }
    }  

    /// <summary>
    /// This method uses reflection to write the date to the data packet.
    /// </summary>
    /// <param name="setMethod"></param>
    /// <param name="dataPacket"></param>
    public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket){
        // The current point, which may be null, is written as is.
        setMethod.Invoke(dataPacket, new object[1] {m_point});
    }  // TransferParameterToPacket

    /// <summary>
    /// This method uses reflection to read the data from the data packet.
    /// </summary>
    /// <param name="getMethod"></param>
    /// <param name="dataPacket"></param>
    public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
    {
        object returnedValue = getMethod.Invoke(dataPacket, null);

        // A returned value that is not a CorePoint_s, including null, leaves the current point
        // unchanged.
        if (returnedValue is CorePoint_s)
        {
            m_point = returnedValue as CorePoint_s;
        }
    }  // TransferParameterFromPacket


    public override void TransferParameterToSettings(EnvironmentKey_c key) {
      
    }  // TransferParameterToSettings

   public override void TransferParameterFromSettings(EnvironmentKey_c key) {

    }  // TransferParameterFromSettings

   public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key) {
   }

   public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key) {
   }

   private CorePoint_s m_point;

   /// <summary>
   /// Display label shown in Value until it is set.
   /// </summary>
   private string m_string = "Point";

}  // PointBinding_c class

}  // Controls namespace
