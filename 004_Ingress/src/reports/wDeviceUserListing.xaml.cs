using System.ComponentModel;
using System.Data;
using System.Windows;
using AppLib.lib;

namespace Ingress.reports
{
    /// <summary>
    /// Reads the users of the chosen terminals for the device user listing. NormalExit is true when
    /// the window is closed before the reading is done (no report is made then); MergedUser holds
    /// the users read, sorted by the order (user ID, name) and direction chosen.
    /// </summary>
    public partial class wDeviceUserListing : Window
    {
        private readonly DataTable devices;
        private readonly string orderBy;
        private readonly string direction;

        public bool NormalExit { get; private set; } = true;
        public DataTable MergedUser { get; private set; } = new DataTable();

        public wDeviceUserListing(DataTable devices, string orderBy, string direction)
        {
            InitializeComponent();
            this.devices = devices;
            this.orderBy = orderBy;
            this.direction = direction;
            Title = clsFuncs.PopulateMultilangual("Device User Listing");
            lblStatus.Text = clsFuncs.PopulateMultilangual("Reading the users of the terminals...");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, a) => a.Result = DeviceUserReader.Read(devices);
            bw.RunWorkerCompleted += (s, a) =>
            {
                if (!IsVisible) return;
                DataTable users = a.Error == null ? (DataTable)a.Result : new DataTable();
                if (users.Columns.Contains("UserID"))
                    users.DefaultView.Sort = (clsCommon.ToInt(orderBy) == 1 ? "Name" : "UserID") + (clsCommon.ToInt(direction) == 0 ? " ASC" : " DESC");
                MergedUser = users.Columns.Count > 0 ? users.DefaultView.ToTable() : users;
                NormalExit = false;
                Close();
            };
            bw.RunWorkerAsync();
        }
    }
}
