namespace Controls
{ 
	/// <summary>
	/// When a parameter is read from and written to user settings.
	/// </summary>
	public enum SettingsUsage_e
	{
		eAlways,           // Parameter always read and written
        eOnCreateOnly,     // Parameter written first time and read forever after
        eOnCreateOnlyAuto  // Parameter read each time a command is issued and written to settings
	}
}
