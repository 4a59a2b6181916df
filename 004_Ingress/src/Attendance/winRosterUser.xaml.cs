using System;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Picks users to put on a roster: lists every user not yet in the roster's user table, and
    /// on OK adds the ticked ones to that table (in the columns of pnlRoster.Roster_GetUserDisplay)
    /// and shows it again in the roster's user grid.
    /// </summary>
    public partial class winRosterUser : DXWindow
    {
        GridControl gridRosterUser;
        DataTable dtRosterUser;
        DataTable dtUser;

        public winRosterUser()
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);
        }

        public void ShowPanel(GridControl gridUsers, DataTable dtUsers)
        {
            gridRosterUser = gridUsers;
            dtRosterUser = dtUsers;
            dtUser = Function.Roster_GetUserAll();
            dtUser.Columns.Add("Select", typeof(bool)).DefaultValue = false;
            foreach (DataRow row in dtUser.Select())
            {
                if (dtRosterUser != null && dtRosterUser.Select("UserID = " + clsCommon.ToInt(row["UserID"])).Length > 0)
                    row.Delete();
                else
                    row["Select"] = false;
            }
            dtUser.AcceptChanges();
            gridControl1.ItemsSource = dtUser;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dtRosterUser != null)
                {
                    foreach (DataRow row in dtUser.Rows)
                    {
                        if (!(row["Select"] is bool) || !(bool)row["Select"]) continue;
                        DataRow drDisplay = dtRosterUser.NewRow();
                        drDisplay["Flag"] = false;
                        drDisplay["EmployeeID"] = row["EmployeeID"].ToString();
                        drDisplay["Name"] = row["Name"].ToString();
                        drDisplay["LastName"] = row["LastName"].ToString();
                        drDisplay["Department"] = row["DepartmentName"].ToString();
                        drDisplay["UserGroup"] = row["GroupName"].ToString();
                        drDisplay["UserID"] = clsCommon.ToInt(row["UserID"]);
                        drDisplay["AdminFlag"] = 0;
                        dtRosterUser.Rows.Add(drDisplay);
                    }
                    gridRosterUser.ItemsSource = null;
                    gridRosterUser.ItemsSource = dtRosterUser;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winRosterUser.btnOK_Click", "Error", ex.Message);
            }
            Close();
        }
    }
}
