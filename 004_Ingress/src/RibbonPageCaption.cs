/*
 * Holds each ribbon page name as a constant whose value equals its own identifier.
 */
namespace Ingress
{
    /// <summary>The names of the main window's ribbon pages (MainWindow.GetSelectedPage).</summary>
    internal static class RibbonPageCaption
    {
        public const string pReal = "pReal";
        /// <summary>
        /// RibbonModuleType has no module name for this second real-time page; every other value
        /// here matches one of its values.
        /// </summary>
        public const string pReal2 = "pReal2";
        public const string pDevice = "pDevice";
        public const string pUser = "pUser";
        public const string pDoor = "pDoor";
        public const string pAccess = "pAccess";
        public const string pTime = "pTime";
        public const string pReport = "pReport";
        public const string pSystemSetting = "pSystemSetting";
    }
}
