using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using UpdateChecker;

namespace IngressCheckUpdates
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: hosts the update list, and the download view in its
    /// place while packages are downloaded and installed.
    /// </summary>
    public partial class MainWindow : Window
    {
        // Downloaded packages are saved here before they are unpacked; the path ends with a separator.
        public static string strSavePath = Path.GetTempPath();
        public static string sTitle = "Software Update";
        public static string S_HIGHER_VERSION = " is running.\r\n";
        public static string S_INSTALLED = " updater is running.\r\n";
        public static string S_INFOR_INSTALLED = " server is running.\r\n";
        // Prefix of the version line in the version files; its 8 characters are cut off when read.
        public static string sProductVersion = "Version=";
        public static bool bIsNeedRunDBInstaller = false;
        public static Grid gGrid;
        private static SoftwareUpdate pnlSoftwareUpdate;
        public string gInstalledPath_Ingress = string.Empty;
        public string gInstalledPath_Server = string.Empty;

        public MainWindow()
        {
            InitializeComponent();
            Title = sTitle;
            // Each setting of AppSettings.Settings is read from the appSettings entry of its name.
            foreach (FieldInfo field in typeof(AppSettings.Settings).GetFields(BindingFlags.Public | BindingFlags.Static))
                field.SetValue(null, ConfigurationManager.AppSettings[field.Name]);
            UpdateHelper.ConfigurePaths();
            gGrid = grdMain;
            pnlSoftwareUpdate = new SoftwareUpdate(this);
            ShowUpdatePanel();
        }

        public static void ShowUpdatePanel()
        {
            gGrid.Children.Clear();
            gGrid.Children.Add(pnlSoftwareUpdate);
        }
    }
}
