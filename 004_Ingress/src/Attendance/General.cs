using System.Windows;

namespace Ingress.Attendance
{
    /// <summary>The owner of the module's dialogs: the main window.</summary>
    public static class General
    {
        public static Window owner => Application.Current.MainWindow;
    }
}
