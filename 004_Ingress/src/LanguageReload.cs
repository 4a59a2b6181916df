namespace Ingress
{
    /// <summary>
    /// Which modules must reload their texts after the language has changed: each is set when
    /// the language changes and cleared when that module has reloaded (MainWindow.language).
    /// </summary>
    internal class LanguageReload
    {
        public bool gLangauge_Reload_Report;
        public bool gLanguage_Reload_AccessLevels;
        public bool gLanguage_Reload_Attendance;
        public bool gLanguage_Reload_Device;
        public bool gLanguage_Reload_Door;
        public bool gLanguage_Reload_Monitoring;
        public bool gLanguage_Reload_Personnel;
        public bool gLanguage_Reload_SystemManage;
        public bool gLanguage_Reload_User;
    }
}
