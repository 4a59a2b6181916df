namespace Ingress
{
    public partial class MainWindow
    {
        // The attendance module's selected sub item (cleared when a tree node is chosen in AttendanceManagement).
        public static string sCurrentSubItem = "";
    }
}
