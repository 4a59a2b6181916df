#nullable disable
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Ingress.home
{
    /// <summary>
    /// Interaction logic for wAbout.xaml
    /// </summary>
    public partial class wAbout : DXWindow
    {
        public wAbout()
        {
            InitializeComponent();
            this.DataContext = this;
            // Removing the handler before adding it keeps it from being attached twice; in a fresh
            // constructor the removal has no effect.
            this.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(HandleESCKey);
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(HandleESCKey);
            CheckSoftwareVersion();
        }

        private void CheckSoftwareVersion() 
        {
            string sCurrentVersionText = string.Empty, sLatestVersionText = string.Empty;
            bool IsLatest = false;
            BitmapImage logo = null;

            try
            {
                this.Title = clsFuncs.PopulateMultilangual("Title.AboutSystem");
                tblCheckUpdates.Text = clsFuncs.PopulateMultilangual("Program.CheckingForUpdates");
                txtSoftware.Text = clsConst.Application_Name;
                txtCopyright.Text = clsFuncs.GetCopyright();
                txtLatestVersion.Text = "";
                marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                tblCheckUpdates.Visibility = Visibility.Visible;
                // The version text and icon stay hidden until the worker finishes, while the
                // progress bar and the checking message are shown.
                txtVersion.Visibility = Visibility.Hidden;
                imgVersion.Visibility = Visibility.Hidden;
              
                using (var bw = new BackgroundWorker())
                {
                    bw.DoWork += delegate
                    {
                        // Drops the first character of the full version string, so the rest can be
                        // compared as dot-separated parts.
                        string sCurrentVersion = clsConst.Application_FullVersion.Substring(1);
                        // An exception thrown inside DoWork does not reach the surrounding catch.
                        // BackgroundWorker passes it to RunWorkerCompleted, whose handler still
                        // runs with whatever values were set by then.
                        string sLatestVersion = ReadDatabase();

                        sCurrentVersionText = clsFuncs.PopulateMultilangual("Title.CurrentVersion") + ":" + sCurrentVersion;
                        IsLatest = this.VersionLatestest(sCurrentVersion, sLatestVersion);

                        sLatestVersionText = IsLatest ? clsFuncs.PopulateMultilangual("Title.YourSoftwareIsUpTodate") : clsFuncs.PopulateMultilangual("Title.LatestVersion") + ": " + sLatestVersion;
                        string sFileName = IsLatest ? "latest.png" : "needupdate.png";
                        logo = new BitmapImage();
                        logo.BeginInit();
                        logo.UriSource = new Uri(@"pack://application:,,,/images/" + sFileName);
                        logo.EndInit();
                        // Freezing lets the image, created on the worker thread, be assigned to
                        // the control on the UI thread.
                        logo.Freeze();
                    };
                    bw.RunWorkerCompleted += delegate
                    {
                        // All control updates go through the dispatcher so they run on the UI
                        // thread.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            txtLatestVersion.Text = sLatestVersionText;
                            txtVersion.Text = sCurrentVersionText;
                            imgVersion.Source = logo;
                            marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                            tblCheckUpdates.Visibility = Visibility.Hidden;
                            txtVersion.Visibility = Visibility.Visible;
                            imgVersion.Visibility = Visibility.Visible;
                        }), null);
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CheckSotwareVersion()", "new thread", ex.Message);
            }
        }

        /// <summary>
        /// Loads the XML feed over HTTP and scans the NewInit entries under the InitVersion root.
        /// It returns the version text of the first entry whose name equals the application name,
        /// or an empty string when no entry matches or the entry has no version element.
        /// </summary>
        string ReadDatabase()
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(@"http://updates.example/logs/init/init_ingress.xml");

            XmlElement root = doc.DocumentElement;
            XmlNodeList nodes = root.SelectNodes("/InitVersion/NewInit");

            foreach (XmlNode node in nodes)
            {
                if (node["name"].InnerText == clsConst.Application_Name)
                {
                    if (node["version"] == null) return string.Empty;
                    if (node["version"].InnerText == null) return string.Empty;

                    return node["version"].InnerText;
                }
            }
            return string.Empty;
        }

        private bool VersionLatestest(string currentVersion, string latestVersionText)
        {
            string[] xmlArray = new string[] { };
            string[] currentArray = new string[] { };

            if (!string.IsNullOrWhiteSpace(latestVersionText)) xmlArray = latestVersionText.Split('.');
            if (!string.IsNullOrWhiteSpace(currentVersion) ) currentArray = currentVersion.Split('.');

            // Unless both strings have exactly four parts, the result is false, which shows the
            // needs-update state. An empty feed value gives zero parts, so it also lands here.
            if (xmlArray.Length != 4 || currentArray.Length != 4) return false;

            for (int i = 0; i < 4; i++)
            {
                int j = clsCommon.ToInt(currentArray[i]);
                int k = clsCommon.ToInt(xmlArray[i]);

                if (j > k)
                {
                    // The first larger part settles the result, so later parts are ignored.
                    break;
                }
                else if (j < k)
                {
                    return false;
                }
            }

            return true;
        }

        private void HandleESCKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape) this.Close();
        }

        private void btnUpdateNow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // BaseDirectory normally ends with a separator, so GetParent yields the
                // application folder itself. Its Parent is the folder one level above it.
                DirectoryInfo d = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory ?? "");

                // The application name and its executable name are passed to the updater as two
                // arguments.
                Process.Start(d.Parent.FullName + "\\VideoOS\\InitUpdate\\AutomaticUpdateApp.exe", clsConst.Application_Name + " " + clsConst.Application_Name + ".exe");
                this.Close();
            }
            catch 
            {
                MainWindow.ShowMessageBox("Error: Please make sure that you have run the update software before.", SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
    }
}
