using System;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Core;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// The auto-schedule dialog of the roster panels: one grid row a weekday (in the order that
    /// clsFuncs.Roster_GetOrderFirstDayOfWeek gives, from SystemSettings.FirstDayOfWeek) whose
    /// order column holds the code to put on that weekday, the weeks of the month that take the
    /// alternate rest day (chkRestDay1-5) and the alternate rest weekday (0 = Sunday). The caller
    /// hooks btnOK.Click and reads the controls after OK. Only the alternate rest day
    /// of the other arguments shows in the dialog.
    /// </summary>
    public partial class AutoSchedule : DXWindow
    {
        public AutoSchedule(int year, string mode, int days, string alternateRestday, int rosterID, bool shift,
            string code1, string code2, string code3, string code4, string code5)
        {
            InitializeComponent();
            DataTable dtWeek = new DataTable();
            dtWeek.Columns.Add(global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ID, typeof(int));
            dtWeek.Columns.Add(global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_NAME, typeof(string));
            dtWeek.Columns.Add(global::Ingress.Properties.Settings.Default.ROSTER_GRIDCOLUMN_ORDER, typeof(string));
            DataTable dtRestday = new DataTable();
            dtRestday.Columns.Add("ID", typeof(int));
            dtRestday.Columns.Add("Name", typeof(string));
            for (int i = 0; i < 7; i++)
            {
                int iDay = ((int)SystemSettings.FirstDayOfWeek + i) % 7;
                dtWeek.Rows.Add(iDay, clsFuncs.ReturnStringWeekday(iDay + 1), string.Empty);
                dtRestday.Rows.Add(iDay, clsFuncs.ReturnStringWeekday(iDay + 1));
            }
            gridControl1.ItemsSource = dtWeek;
            cboAlternateRestday.ItemsSource = dtRestday;
            cboAlternateRestday.DisplayMember = "Name";
            cboAlternateRestday.ValueMember = "ID";
            if (!string.IsNullOrEmpty(alternateRestday))
                cboAlternateRestday.EditValue = clsCommon.ToInt(alternateRestday);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
