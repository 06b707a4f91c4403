namespace PeldeVex.Properties
{
    /// <summary>
    /// The application settings class; the program keeps its settings in WinCan_Settings, so it
    /// declares none.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;
    }
}
