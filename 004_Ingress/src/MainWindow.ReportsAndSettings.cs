using System.IO;
using System.Linq;
using System.Windows;

namespace Ingress
{
    // The members of MainWindow that the reports and system settings modules use.
    public partial class MainWindow
    {
        /// <summary>The database version (yyyyMMdd) this build of the program expects: the date the program was built.</summary>
        public static string strDatabaseVersion
        {
            get { return File.GetLastWriteTime(typeof(MainWindow).Assembly.Location).ToString("yyyyMMdd"); }
        }

        /// <summary>A report item of the ribbon opens its report: its Tag is the report's name in LoadUI_Report.</summary>
        private void bbiReport_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            currentScreenName = (string)e.Item.Tag;
            LoadUI_Report();
        }

        /// <summary>
        /// Tells the open child windows that the database changed ("update"): they are closed, so
        /// none goes on with records read before the change.
        /// </summary>
        public static void callChildWindowAccessFunction(string action)
        {
            if (action != "update" || Application.Current == null) return;
            foreach (Window window in Application.Current.Windows.OfType<Window>().ToList())
                if (window != Application.Current.MainWindow)
                    window.Close();
        }
    }
}
