/*
 * Fetches the update list in the background once the dialog has loaded, and hands it back through
 * SoftwareUpdateList with DialogResult true. Loaded starts the download, and
 * DownloadStringCompleted parses the reply into a four-column table. Any failure is shown as a
 * warning and ends the dialog with DialogResult false, while a cancellation caused by Closed
 * returns without touching the result.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Windows;
using AppSettings;

namespace IngressCheckUpdates
{
    /// <summary>
    /// Interaction logic for wCheckUpdates.xaml: fetches the list of available packages from
    /// Settings.PrimaryUrl, an XML document of Software elements (FileName, Version, Size,
    /// Description), and hands it back as SoftwareUpdateList.
    /// </summary>
    public partial class wCheckUpdates : Window
    {
        /// <summary>
        /// One client per dialog. Closed cancels it, so a reply that arrives after the window has
        /// gone comes back with e.Cancelled set and is ignored.
        /// </summary>
        private WebClient wc = new WebClient();
        public DataTable SoftwareUpdateList { get; private set; }

        public wCheckUpdates()
        {
            InitializeComponent();
            Title = MainWindow.sTitle;
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
            // Cancel, or closing the dialog otherwise, stops the fetch.
            Closed += delegate { wc.CancelAsync(); };
            Loaded += delegate
            {
                try
                {
                    // The window must be shown with ShowDialog, because ShowError and the
                    // completion handler both set DialogResult.
                    wc.DownloadStringAsync(new Uri(Settings.PrimaryUrl));
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                }
            };
        }

        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;
            try
            {
                if (e.Error != null)
                    throw e.Error;
                DataSet ds = new DataSet("Updates");
                DataTable dt = ds.Tables.Add("Software");
                dt.Columns.Add("FileName");
                dt.Columns.Add("Version");
                dt.Columns.Add("Size");
                dt.Columns.Add("Description");
                // IgnoreSchema reads into the columns declared above. Elements that match no
                // declared table or column are skipped, and every value arrives as a string
                // because the columns were added without a type.
                ds.ReadXml(new StringReader(e.Result), XmlReadMode.IgnoreSchema);
                SoftwareUpdateList = dt;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        void ShowError(string message)
        {
            MessageBox.Show(message, MainWindow.sTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            DialogResult = false;
        }
    }
}
