namespace AppLib
{
    /// <summary>
    /// The module name of the integrated edition (SystemSettings.ModuleName) and the real-time
    /// view of its monitoring screen, under which the main window also refreshes the maps' event
    /// grids.
    /// </summary>
    public static class GlobalConstants
    {
        public const string ModuleIntegriti = "ModuleIntegriti";
        public const string REALTIME_ENVIMONITORING = "REALTIME_ENVIMONITORING";
        // The module name under which the user import runs as the user service (ReadFromFile).
        public const string UserServiceLibraryAPI = "UserServiceLibraryAPI";
    }
}
