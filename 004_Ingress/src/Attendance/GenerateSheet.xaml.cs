using System;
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
        }

        // Takes the sheet's period and users: every user of the sheet is offered, ticked.
        public void ShowPanel(string dateSelection, DataTable dtSheet, DateTime dateStart, DateTime dateEnd, bool isCheckingDecimal, bool isCheckingTime, bool isLimit)
        {
            cboDate.EditValue = dateSelection;
            datStart.DisplayDate(dateStart);
            datEnd.DisplayDate(dateEnd);
            DataTable users = new DataTable();
            users.Columns.Add("Chk", typeof(bool));
            foreach (string column in new[] { "UserID", "FirstName", "LastName", "CardSerialNo", "profileImg" }) users.Columns.Add(column);
            if (dtSheet != null && dtSheet.Columns.Contains("UserID"))
                foreach (string id in dtSheet.AsEnumerable().Select(r => r["UserID"].ToString()).Distinct())
                    users.Rows.Add(true, id, string.Empty, string.Empty, string.Empty, string.Empty);
            gridControl1.ItemsSource = users;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
