using System.Windows.Controls;

namespace Ingress.systemsetting
{
    // Members of pnlDatabase that its pieces call and whose piece is lost.
    public partial class pnlDatabase : UserControl
    {
        /// <summary>Records that the database now is at the version the program expects, and shows it.</summary>
        private void UpdateDatabaseVersion()
        {
            if (AppLib.lib.clsFuncs.UpdateSystemSettings("DbFiles_DatabaseVersion", MainWindow.strDatabaseVersion))
                txtDbVersion.Text = MainWindow.strDatabaseVersion;
        }
    }
}
