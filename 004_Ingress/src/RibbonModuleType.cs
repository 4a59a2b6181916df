namespace Ingress
{
    /// <summary>
    /// The module names that SystemSettings.ModuleName holds: the name of each module's ribbon
    /// page (MainWindow.GetSelectedPageByModuleName); schedules are on the time page.
    /// </summary>
    internal static class RibbonModuleType
    {
        public const string Real = "pReal";
        public const string Device = "pDevice";
        public const string User = "pUser";
        public const string Door = "pDoor";
        public const string Access = "pAccess";
        public const string Schedule = "pTime";
        public const string Report = "pReport";
        public const string SystemSetting = "pSystemSetting";
    }
}
