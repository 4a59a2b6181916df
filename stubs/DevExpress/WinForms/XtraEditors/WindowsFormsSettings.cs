// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.WindowsFormsSettings).
namespace DevExpress.XtraEditors
{
    public static class WindowsFormsSettings
    {
        public static bool IsPerMonitorDpiAware { get; private set; }

        // Marks the application as DPI aware; the scaling itself is left to Windows Forms.
        public static void SetPerMonitorDpiAware()
        {
            IsPerMonitorDpiAware = true;
        }
    }
}
