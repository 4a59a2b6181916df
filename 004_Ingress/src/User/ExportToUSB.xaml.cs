using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// The USB page of winExportUser: the users to tick, the USB folder, the file format (colour,
    /// black-and-white, ADMS, key lock with its door), the terminal model and the data to write.
    /// </summary>
    public partial class ExportToUSB : UserControl
    {
        public ExportToUSB()
        {
            InitializeComponent();
            LoadUsers();
            LoadKeylocks();
        }

        /// <summary>The employed users, none ticked (Selected, ID, UserID, Name, Category, ID_Card, FaceIndex, Picture, Contact, Address).</summary>
        void LoadUsers()
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add("Selected", typeof(bool));
            tbl.Columns.Add("ID", typeof(string));
            tbl.Columns.Add("UserID", typeof(string));
            tbl.Columns.Add("Name", typeof(string));
            tbl.Columns.Add("Category", typeof(int));
            tbl.Columns.Add("ID_Card", typeof(string));
            tbl.Columns.Add("FaceIndex", typeof(int));
            tbl.Columns.Add("Picture", typeof(int));
            tbl.Columns.Add("Contact", typeof(string));
            tbl.Columns.Add("Address", typeof(string));
            using (DataTable users = clsFuncs.GetAllUser(true))
            {
                if (users != null)
                    foreach (DataRow r in users.Rows)
                        tbl.Rows.Add(false, r["UserID"].ToString(), r["UserID"].ToString(), r["Name"].ToString(), clsCommon.ToInt(r["Privilege"]),
                            r["CardNo"].ToString(), clsCommon.ToInt(r["FaceCount"]), string.IsNullOrEmpty(r["Photo"].ToString()) ? 0 : 1, r["Phone"].ToString(), r["Address"].ToString());
            }
            gridControl1.ItemsSource = tbl;
        }

        /// <summary>The doors of key lock devices (the value is the door's ID).</summary>
        void LoadKeylocks()
        {
            DataTable doors = new DataTable();
            using (DataTable all = clsFuncs.GetAllDoorDevice())
            {
                if (all != null)
                {
                    doors = all.Clone();
                    foreach (DataRow r in all.Rows)
                        if (clsFuncs.IsKeylock(r["device_model"].ToString()))
                            doors.ImportRow(r);
                }
            }
            cboKeylock.ItemsSource = doors.DefaultView;
            cboKeylock.DisplayMember = "DoorName";
            cboKeylock.ValueMember = "door_id";
        }

        private void btnUSBPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Ingress.Resources.FolderSelectDialog USBPath = new Ingress.Resources.FolderSelectDialog();
                if (USBPath.ShowDialog(IntPtr.Zero) && !string.IsNullOrWhiteSpace(USBPath.FileName))
                    txtUSBPath.Text = USBPath.FileName;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ExportToUSB", "btnUSBPath_Click", ex.ToString());
            }
        }
    }
}
