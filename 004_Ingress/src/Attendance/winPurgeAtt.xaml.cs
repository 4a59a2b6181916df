using System;
using System.Windows;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;

namespace Ingress.Attendance
{
    /// <summary>
    /// Purges the attendance records (punches) taken before a chosen date, after a confirmation.
    /// </summary>
    public partial class winPurgeAtt : DXWindow
    {
        public winPurgeAtt()
        {
            InitializeComponent();
            Title = clsFuncs.PopulateMultilangual("btn_purge");
            tblBefore.Text = clsFuncs.PopulateMultilangual("Purge records before");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            datBefore.DisplayDate_Today();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Purge records before") + " " + datBefore.DateTime.ToString("yyyy-MM-dd") + "?",
                    SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            clsSQL.AuditData_DeleteBefore(datBefore.DateTime.Date);
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
