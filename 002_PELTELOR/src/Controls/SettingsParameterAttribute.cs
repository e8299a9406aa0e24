using System;
using System.Linq;
using IxreLor;


namespace Controls {
/// <summary>
/// Allow multiple could be very useful here.  However, you can't use the
/// constructor with additional parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public class SettingsParameterAttribute : EnvironmentAttribute   {

   /// <summary>
   /// Constructor - doesn't work with AllowMultiple = true
   /// </summary>
   /// <param name="dataPacketType"></param>
   /// <param name="propertyPath"></param>
   /// <param name="usage"></param>
    public SettingsParameterAttribute(System.Type dataPacketType, String propertyPath, SettingsUsage_e usage)
        :base(dataPacketType, propertyPath){
        m_settingsUsage = usage;
    }

   /// <summary>
   /// This method copies data from the control to the settings
   /// </summary>
   public override void TransferDataToEnvironment() {
      Binding.TransferParameterToSettings(this.EnvironmentKey);
   }

   /// <summary>
   /// This method copies data from the settings to the Control
   /// </summary>
   public override void TransferDataFromEnvironment() {
      // Reads follow the same usage rules as the registry attribute. Registry transfers do nothing
      // for settings attributes.
      if ((m_settingsUsage == SettingsUsage_e.eAlways) ||
         (Binding.Ui.IsCreate && (m_settingsUsage == SettingsUsage_e.eOnCreateOnly)) ||
         (Binding.Ui.UseAutoSavedSettings && Binding.Ui.IsCreate && (m_settingsUsage == SettingsUsage_e.eOnCreateOnlyAuto))) {
            Binding.TransferParameterFromSettings(this.EnvironmentKey);
      }
   }

    public override void TransferDataToRegistry() {
        
    }

    public override void TransferDataFromRegistry() {
        
    }

   public SettingsUsage_e SettingsUsage {
      get { return m_settingsUsage; }
   }

   private SettingsUsage_e m_settingsUsage;
}
} // namespace
