using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;

namespace Ingress.Attendance
{
    /// <summary>
    /// The attendance sheet's generate dialog: the period, the schedules and the users to
    /// generate the sheet for; AttendanceSheet reads the choices when OK is clicked.
    /// </summary>
    public partial class GenerateSheet : DXWindow
    {
        public GenerateSheet()
        {
            InitializeComponent();
            Title = clsFuncs.PopulateMultilangual("Generate");
            rdbDateSelection.Content = clsFuncs.PopulateMultilangual("Date selection");
            rdbDateRange.Content = clsFuncs.PopulateMultilangual("Date range");
            chkKeep.Content = clsFuncs.PopulateMultilangual("Keep modified");
            chkConvert.Content = clsFuncs.PopulateMultilangual("Convert");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            new System.Collections.Generic.List<SelectionDate>().Populate_DateSelection(cboDate);
            datStart.DisplayDate_FirstDayOfMonth();
            datEnd.DisplayDate_LastDayOfMonth();
            cboSche.ItemsSource = AttendanceSheet._scheCollection;
            cboSche.DisplayMember = "sSchedule";
            cboSche.ValueMember = "iSchedule";
            // Every user is offered, ticked (the sheet's load offers the sheet's users instead).
            DataTable users = NewUserList();
            foreach (DataRow user in clsSQL.User_GetUser().Rows)
                users.Rows.Add(true, user["UserID"], user["FirstName"], user["LastName"], user["CardNo"], string.Empty);
            gridControl1.ItemsSource = users;
        }

        // The users the dialog offers: the tick, and the fields OK reads of each.
        private static DataTable NewUserList()
        {
            DataTable users = new DataTable();
            users.Columns.Add("Chk", typeof(bool));
            foreach (string column in new[] { "UserID", "FirstName", "LastName", "CardSerialNo", "profileImg" }) users.Columns.Add(column);
            return users;
        }

        // Takes the sheet's period and users: every user of the sheet is offered, ticked.
        public void ShowPanel(string dateSelection, DataTable dtSheet, DateTime dateStart, DateTime dateEnd, bool isCheckingDecimal, bool isCheckingTime, bool isLimit)
        {
            cboDate.EditValue = dateSelection;
            datStart.DisplayDate(dateStart);
            datEnd.DisplayDate(dateEnd);
            DataTable users = NewUserList();
            if (dtSheet != null && dtSheet.Columns.Contains("UserID"))
                foreach (string id in dtSheet.AsEnumerable().Select(r => r["UserID"].ToString()).Distinct())
                    users.Rows.Add(true, id, string.Empty, string.Empty, string.Empty, string.Empty);
            gridControl1.ItemsSource = users;
        }

        // The choice that OK confirms: the IDs of the ticked users shown, and the period (a preset
        // period's dates, else the two pickers').
        public List<string> GetChoice(ref DateTime start, ref DateTime end)
        {
            if (rdbDateSelection.IsChecked == true) AppLib.Data.Function.DateTime_Select(cboDate.EditValue.ToString(), ref start, ref end);
            else { start = datStart.DateTime; end = datEnd.DateTime; }
            List<string> users = new List<string>();
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int row = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(row) && Convert.ToBoolean(gridControl1.GetCellValue(row, "Chk").ToString())) users.Add(gridControl1.GetCellValue(row, "UserID").ToString());
            }
            return users;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
