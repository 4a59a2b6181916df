using System;
using System.Windows;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress
{
    /// <summary>
    /// Purges the punches (audit data) of a date range, after the user confirms. The callers add
    /// their own handler to btnOK to refresh what they show.
    /// </summary>
    public partial class winPurgeAtt
    {
        public winPurgeAtt()
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
            Title = clsFuncs.PopulateMultilangual("Purge Attendance");
            lblDateFrom.Text = clsFuncs.PopulateMultilangual("Date From");
            lblDateTo.Text = clsFuncs.PopulateMultilangual("Date To");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            dtpDateFrom.SelectedDate = DateTime.Today;
            dtpDateTo.SelectedDate = DateTime.Today;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (dtpDateFrom.SelectedDate == null || dtpDateTo.SelectedDate == null || dtpDateFrom.SelectedDate > dtpDateTo.SelectedDate)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid date range"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Purge the attendance data of the dates chosen?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            DateTime dateFrom = dtpDateFrom.SelectedDate.Value.Date;
            DateTime dateTo = dtpDateTo.SelectedDate.Value.Date.AddDays(1).AddSeconds(-1);
            if (AppLib.Data.Function.AuditData_RemoveByDate(dateFrom, dateTo))
            {
                clsFuncs.WriteAuditTrail("auditdata", "Purge", SystemSettings.SystemUserName,
                    Title, "Purge", dateFrom.ToString("yyyy-MM-dd"), dateTo.ToString("yyyy-MM-dd"), "Purge Completed !");
                DialogResult = true;
            }
            else
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Purge failed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
