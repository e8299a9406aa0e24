using System;
using System.Linq;


namespace Controls {
/// <summary>
/// Allow multiple could be very useful here.  However, you can't use the
/// constructor with additional parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public class RegistryParameterAttribute : EnvironmentAttribute   {
 
    public RegistryParameterAttribute(String dataPacketPath, String environmentPath)
        :base(null, environmentPath){

        m_keyPath = new RegistryEnvironmentKey_c(dataPacketPath, environmentPath);
        m_settingsUsage = RegistryUsage_e.eAlways;
    }

    public RegistryParameterAttribute(String dataPacketPath, String environmentPath, RegistryUsage_e usage)
        : base(null, environmentPath) {

        m_keyPath = new RegistryEnvironmentKey_c(dataPacketPath, environmentPath);
        m_settingsUsage = usage;
    }

    /// <summary>
    /// The type's full name becomes the packet path for the registry key.
    /// </summary>
    public RegistryParameterAttribute(System.Type dataPacketPath, String environmentPath, RegistryUsage_e usage)
        : base(dataPacketPath, environmentPath) {

        m_keyPath = new RegistryEnvironmentKey_c(dataPacketPath.ToString(), environmentPath);
        m_settingsUsage = usage;
    }

   /// <summary>
   /// This method copies data from the control to the registry
   /// </summary>
   public override void TransferDataToEnvironment() {
      Binding.TransferParameterToRegistry(m_keyPath);
   }

   /// <summary>
   /// This method copies data from the registry to the control
   /// </summary>
   public override void TransferDataFromEnvironment() {
      // Reads always with eAlways; with eOnCreateOnly only in create mode; with eOnCreateOnlyAuto
      // only in create mode and when auto-saved settings are on. Writes are not restricted.
      if( ( ( m_settingsUsage ==  RegistryUsage_e.eAlways ) ||
            ( Binding.Ui.IsCreate && ( m_settingsUsage == RegistryUsage_e.eOnCreateOnly)) ||
            (Binding.Ui.UseAutoSavedSettings && Binding.Ui.IsCreate && (m_settingsUsage == RegistryUsage_e.eOnCreateOnlyAuto)) )){
         Binding.TransferParameterFromRegistry(m_keyPath);
      }
   }

  
   /// <summary>
   /// This method copies the parameter from the application to the registry
   /// if the method is called from TransferDataToRegistry
   /// </summary>
   public override void TransferDataToRegistry() {
        Binding.TransferParameterToRegistry(m_keyPath);
   }

   /// <summary>
   /// This method copies the registry to the Parameter if it is called from
   /// TransferDataFromRegistry
   /// </summary>
   public override void TransferDataFromRegistry() {
       if ((m_settingsUsage == RegistryUsage_e.eAlways) ||
             (Binding.Ui.IsCreate && (m_settingsUsage == RegistryUsage_e.eOnCreateOnly)) || 
             (Binding.Ui.UseAutoSavedSettings && Binding.Ui.IsCreate && (m_settingsUsage == RegistryUsage_e.eOnCreateOnlyAuto))) {
            Binding.TransferParameterFromRegistry(m_keyPath);
       }
   }

   public RegistryUsage_e SettingsUsage {
      get { return m_settingsUsage; }
   }

   public RegistryEnvironmentKey_c RegEnvKey {
      get { return m_keyPath; }
   }

   /// <summary>
   /// Same usage rule as the read methods, exposed for callers.
   /// </summary>
   public bool getUseSettings(){
      if ((m_settingsUsage == RegistryUsage_e.eAlways) ||
            (Binding.Ui.IsCreate && (m_settingsUsage == RegistryUsage_e.eOnCreateOnly)) ||
            (Binding.Ui.UseAutoSavedSettings && Binding.Ui.IsCreate && (m_settingsUsage == RegistryUsage_e.eOnCreateOnlyAuto))) {
            return true;
      }
      return false;
   }

   private RegistryEnvironmentKey_c m_keyPath;
   private RegistryUsage_e m_settingsUsage;

} // RegistryParameterAttribute class

} // Controls namespace
