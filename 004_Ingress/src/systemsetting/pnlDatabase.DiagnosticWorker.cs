/*
 * Runs a fixed sequence of database diagnostic scans on a background worker and reports progress
 * through a progress bar. The completion handler then shows a final progress step, restores the
 * panel's controls, and tells the user whether scanning failed or completed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    using lib = AppLib.lib;
    public partial class pnlDatabase : UserControl
    {
        /// <summary>
        /// Its signature matches DependencyObject.SetValue, taking a dependency property and a
        /// value.
        /// </summary>
        delegate void UpdatePbDelegate(System.Windows.DependencyProperty dp, Object value);

        /// <summary>
        /// Each scan is preceded by a progress step numbered 1 to 11, so the bar shows which scan
        /// is running.
        /// </summary>
        void DoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
        {
            // Wraps the bar's SetValue so UpdateProgress can set the bar's value from this worker
            // method.
            UpdateProgressBarDelegate update = new UpdateProgressBarDelegate(barProgress.SetValue);

            UpdateProgress(update, 1);
            DatabaseDiagnostic.Scan_User();

            UpdateProgress(update, 2);
            DatabaseDiagnostic.Scan_UserGroup();

            UpdateProgress(update, 3);
            DatabaseDiagnostic.Scan_CardLog();

            UpdateProgress(update, 4);
            DatabaseDiagnostic.Scan_SystemSettings();

            UpdateProgress(update, 5);
            DatabaseDiagnostic.Scan_AccessGroup();

            UpdateProgress(update, 6);
            DatabaseDiagnostic.Scan_DayType();

            UpdateProgress(update, 7);
            DatabaseDiagnostic.Scan_DBCleaning();

            UpdateProgress(update, 8);
            DatabaseDiagnostic.Scan_DeviceGroup();

            UpdateProgress(update, 9);
            DatabaseDiagnostic.Scan_Schedule();

            UpdateProgress(update, 10);
            DatabaseDiagnostic.Scan_Roster();

            UpdateProgress(update, 11);
            DatabaseDiagnostic.Scan_DoorGroup();
        }

        /// <summary>
        /// Hides the bar, restores the arrow cursor and re-enables the buttons whether the scans
        /// succeeded or threw.
        /// </summary>
        void WorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UpdateProgressBarDelegate update = new UpdateProgressBarDelegate(barProgress.SetValue);
            // Step 12 follows the eleven scan steps and marks the end of the run.
            UpdateProgress(update, 12);
            // Blocks for half a second so the final progress value is visible before the bar is
            // hidden.
            System.Threading.Thread.Sleep(500);

            barProgress.Visibility = Visibility.Hidden;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            ButtonController(true);

            // A non-null Error means one of the scans threw, so an error box replaces the
            // completion message.
            if (e.Error != null)
                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("Database Scanning Error"), SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.None);
            else
                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("Database Scanning Completed"), SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.None);
        }
    }
}
