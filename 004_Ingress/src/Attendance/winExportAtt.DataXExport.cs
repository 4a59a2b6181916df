/*
 * Fills an export table with one formatted value per audit record on a background worker. The
 * worker updates barProgress as it goes. When it finishes, the table is written to the path in
 * txtPath in a format chosen by the file extension, or a no-data message is shown.
 * DatxExportData_list sends a prepared table to an ODBC export instead. The two progress helpers
 * marshal progress-bar changes onto the window's dispatcher so worker-thread code can call them.
 */
using System;
using System.Windows;
using AppLib;
using DevExpress.Xpf.Core;
using System.Data;
using System.Collections.Generic;
using System.Windows.Controls;
using AppLib.IngressLib;
using DevExpress.Data;
using AppLib.lib;
using Microsoft.Office.Interop.Excel;
using DataTable = System.Data.DataTable;
using System.ComponentModel;
using System.Diagnostics;
using AppLib.Data;
using DevExpress.Xpf.Printing;
using Rectangle = System.Drawing.Rectangle;
using System.Linq;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using Microsoft.CSharp;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DXWindow
    {
        #region Function

        /// <summary>
        /// Returns at once and does the work asynchronously. Rows are appended to dTableExport,
        /// which must already have a "Select" column; existing rows are not cleared, so they count
        /// toward the no-data check and are exported too.
        /// </summary>
        private void DataXExportAuditData(DataColumn[] c, DataTable dTableExport, string sUserList, string sDeviceList, string sDateFrom, string sDateTo, bool bIsInvalid, List<string> _strField)
        {
            DataRow dRowExport = null;
            DependencyPropertySetter updatePbDelegate = new DependencyPropertySetter(barProgress.SetValue);
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
            worker.WorkerReportsProgress = true;

            worker.DoWork += delegate
            {
                // Device, user and audit tables are loaded inside DoWork, so the queries stay off
                // the UI thread; all three are disposed when the loop ends.
                using (DataTable dtDevice = AppLib.lib.clsSQL.AuditData_GetExportDevice(""))
                using (DataTable dtUser = Function.AuditData_GetExportUser(sUserList))
                using (DataTable dtData = Function.AuditData_GetAuditDataType2(sUserList, sDeviceList, sDateFrom, sDateTo, bIsInvalid))
                {
                    // The maximum is the row count because ReportProgress is passed row numbers,
                    // not percentages: with 250 records the maximum becomes 250 and the last
                    // report is 250.
                    SetProgressMaximum(updatePbDelegate, dtData.Rows.Count);
                    for (int i = 0; i < dtData.Rows.Count; i++)
                    {
                        // The table is filled on the worker thread and only bound to gridControl2
                        // in the completed handler, after all rows exist.
                        dRowExport = dTableExport.NewRow();
                        dRowExport["Select"] = Function.ExportAuditData_GetRow(dtData.Rows[i], dtDevice, dtUser, _strField);
                        dTableExport.Rows.Add(dRowExport);
                        worker.ReportProgress(i + 1);
                    }
                }
            };

            // When the worker is started from the UI thread, this handler runs there, so the bar
            // can be set directly.
            worker.ProgressChanged += delegate(object s, ProgressChangedEventArgs args)
            {
                barProgress.Value = args.ProgressPercentage;
            };

            worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs args)
             {
                 // On failure the user sees the short message while the log gets the full
                 // exception text, and nothing is exported.
                 if (args.Error != null)
                 {
                     barProgress.Visibility = Visibility.Hidden;
                     MainWindow.ShowMessageBox(args.Error.Message);
                     clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ErrorLogFunctionName.Attendance_ModuleWindow, "",
                         args.Error.ToString());
                     return;
                 }
                 if (dTableExport.Rows.Count > 0)
                 {
                     string sPath = txtPath.Text.Trim();
                     string[] sYar = sPath.Split('\\');
                     // The extension is whatever follows the last dot of the last path segment:
                     // "C:\out\att.data.XLSX" gives "XLSX". A name with no dot yields the whole
                     // name, which reaches the default case.
                     string[] sCount = sYar[sYar.Length - 1].Split('.');
                     string strtype;

                     // The checkbox decides which type string is passed to RidTextFile; it only
                     // matters for the txt branch.
                     if (chkAppend.IsChecked == true) strtype = "dat";
                     else strtype = "txt";

                     // Binding the table to the grid gives printCont something to export when the
                     // NPOI export returns false for xls or xlsx.
                     gridControl2.ItemsSource = dTableExport;
                     gridControl2.View.CommitEditing();
                     PrintableControlLink printCont = new PrintableControlLink((DevExpress.Xpf.Grid.TableView)gridControl2.View);
                     string strExtension = sCount[sCount.Length - 1];
                     // Comparison ignores case; any other extension falls to default and
                     // writes no file.
                     switch (strExtension.ToLowerInvariant())
                     {
                         case "txt":
                             RidTextFile(dTableExport, sPath, "", strtype, '\t');
                             break;
                         case "xls":
                             if (Function.ExportWithNPOI.ExportToExcel(dTableExport,sPath) == false)
                             {
                                 printCont.ExportToXls(sPath, new XlsExportOptions { SheetName = "Sheet1" });
                             }
                             break;
                         case "csv":
                             Ingress_Migration.ToCSV(dTableExport, sPath);
                             break;
                         case "xlsx":
                             if (Function.ExportWithNPOI.ExportToExcel(dTableExport, sPath) == false)
                             {
                                 printCont.ExportToXlsx(sPath, new XlsxExportOptions { SheetName = "Sheet1" });
                             }
                             break;
                         default:
                             barProgress.Visibility = Visibility.Hidden;
                             return;
                     }

                     barProgress.Visibility = Visibility.Hidden;

                     // Only Yes opens the written file with its associated program; No and Cancel
                     // just close the prompt.
                     if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(GlobalSecurity.OperationOK + " Open ?"), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information) == MessageBoxResult.Yes)
                     {
                         System.Diagnostics.Process.Start(sPath);
                     }
                 }
                 else
                 {
                     MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(GlobalSecurity.NoDataToExport), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                     barProgress.Visibility = Visibility.Hidden;
                 }
             };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. The success message appears only when the
        /// ODBC export returns true; false shows nothing. An exception shows its full text to the
        /// user but logs only its message.
        /// </summary>
        private void DatxExportData_list(DataTable dTableExport)
        {
            try
            {
                if (Function.ExportAuditDataToOdbc(dTableExport, chkAppend.IsChecked == true))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(GlobalSecurity.OperationOK), MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(ex.ToString());
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ErrorLogFunctionName.Attendance_ModuleWindow, "",
                    ex.Message);
            }
        }

        /// <summary>
        /// Ignores the delegate passed in and binds a new one to barProgress.SetValue.
        /// Dispatcher.Invoke blocks the calling thread until the UI thread applies the value at
        /// Background priority. Errors are logged, not rethrown.
        /// </summary>
        private void SetProgressValue(DependencyPropertySetter updatePbDelegate, int iValue)
        {
            try
            {
                updatePbDelegate = new DependencyPropertySetter(barProgress.SetValue);
                Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background,
                      new object[] { RangeBaseEdit.ValueProperty, Convert.ToDouble(iValue) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ErrorLogFunctionName.Attendance_ModuleWindow, "",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as SetProgressValue but sets MaximumProperty; the worker blocks here until
        /// the maximum is applied, so the bar's range is set before the first progress report is
        /// raised.
        /// </summary>
        private void SetProgressMaximum(DependencyPropertySetter updatePbDelegate, int iMaximum)
        {
            try
            {
                updatePbDelegate = new DependencyPropertySetter(barProgress.SetValue);
                Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background,
                      new object[] { RangeBaseEdit.MaximumProperty, Convert.ToDouble(iMaximum) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ErrorLogFunctionName.Attendance_ModuleWindow, "",
                    ex.ToString());
            }
        }

        #endregion

    }
}
