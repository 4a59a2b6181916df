/*
 * Builds a dialog with start and end date fields and OK and Cancel buttons. It binds the dialog to
 * the shared main window object and sets its captions through a language lookup; Cancel closes it.
 */
using System.Windows;
using DevExpress.Xpf.Ribbon;
using AppLib.lib;

namespace Ingress.Attendance
{
    public partial class WinSelectDateRange
    {
        public WinSelectDateRange()
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.Apply(this);

            // Bindings in the window's markup resolve against the main window instance, so it must
            // already be set.
            DataContext = MainWindow.objMainWindow;

            Populate_Multilangual();

            datStart.DisplayDate_FirstDayOfMonth();
            datEnd.DisplayDate_LastDayOfMonth();
        }

        private void Populate_Multilangual()
        {
            // Each caption is passed in its source language, and the lookup returns the text to
            // show.
            Title = clsFuncs.PopulateMultilangual("میزان حضور از");
            tblStartDate.Text = clsFuncs.PopulateMultilangual("تاریخ شروع");
            tblEndDate.Text = clsFuncs.PopulateMultilangual("تاریخ پایان");
            btnOK.Content = clsFuncs.PopulateMultilangual("ایجاد گزارش");
            btnCancel.Content = clsFuncs.PopulateMultilangual("انصراف");
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
