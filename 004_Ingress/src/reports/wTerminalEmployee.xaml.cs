using System.ComponentModel;
using System.Data;
using System.Windows;
using AppLib.lib;

namespace Ingress.reports
{
    /// <summary>
    /// Reads the employees enrolled on the chosen terminals for the terminal employee listing; OK
    /// (DialogResult true) hands back dtToParent, the employees read, sorted by the order (user ID,
    /// name) and direction chosen. Closed before the reading is done, it hands back nothing.
    /// </summary>
    public partial class wTerminalEmployee : Window
    {
        private readonly DataTable devices;
        private readonly string orderBy;
        private readonly string direction;

        public DataTable dtToParent { get; private set; } = new DataTable();

        public wTerminalEmployee(DataTable devices, string orderBy, string direction)
        {
            InitializeComponent();
            this.devices = devices;
            this.orderBy = orderBy;
            this.direction = direction;
            Title = clsFuncs.PopulateMultilangual("Terminal Employee Listing");
            lblStatus.Text = clsFuncs.PopulateMultilangual("Reading the users of the terminals...");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, a) => a.Result = DeviceUserReader.Read(devices);
            bw.RunWorkerCompleted += (s, a) =>
            {
                if (!IsVisible || a.Error != null) return;
                DataTable users = (DataTable)a.Result;
                users.DefaultView.Sort = (clsCommon.ToInt(orderBy) == 1 ? "Name" : "UserID") + (clsCommon.ToInt(direction) == 0 ? " ASC" : " DESC");
                dtToParent = users.DefaultView.ToTable();
                DialogResult = true;
            };
            bw.RunWorkerAsync();
        }
    }
}
