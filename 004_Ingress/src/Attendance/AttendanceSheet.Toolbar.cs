/*
 * These are the toolbar handlers of the attendance sheet. They cover editing, applying or
 * cancelling changes, exporting, generating sheets, downloading attendance and importing leave.
 * Several handlers redraw the view the same way: a selection other than "Month" goes to ShowPanel,
 * while "Month" goes to ShowPanelDateRange with the stored m_dTimeStart and m_dTimeEnd, and
 * EnabledController follows either way. Generation takes two steps: btnGenerate_OnClick opens a
 * GenerateSheet dialog kept in generate_sheet and hooks its OK button to btnOk_Click. That handler
 * then reads the dialog's controls, closes it and starts a BackgroundWorker. The isEditState flag
 * and the dialog fields are state shared with the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Windows.Threading;
using Ingress.Properties;
using DevExpress.Xpf.Core;
using AppLib.Data;
using DevExpress.Xpf.Editors.Settings;
using AppLib.IngressLib;
using AppLib.lib;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Documents;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only German and Kurdish change anything here, lowering the overtime labels to size 11.
        /// German shrinks tblDiffOT alone, while Kurdish shrinks both tblOvertime and tblDiffOT.
        /// Every other language keeps the sizes set in XAML.
        /// </summary>
        private void SetLanguageFontSizes()
        {
            #region Language
            if (AppLib.IngressLib.SystemSettings.LanguageCode == AppLib.lib.clsLanguage.LNG_GERMAN)
            {
                tblDiffOT.FontSize = 11;
            }

            if (AppLib.IngressLib.SystemSettings.LanguageCode == AppLib.lib.clsLanguage.LNG_KURDISH)
            {
                tblOvertime.FontSize = 11;
                tblDiffOT.FontSize = 11;
            }
            #endregion

        }

        /// <summary>
        /// When isEditState is already set, SetEditMode is called with false. Otherwise it is
        /// called with true and the flag is set.
        /// </summary>
        private void btnEdit_OnClick(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                SetEditMode(false);
            }
            else
            {
                SetEditMode(true);
                isEditState = true;
            }

        }

        /// <summary>
        /// This handler toggles the same way. It then reloads the view.
        /// </summary>
        private void btnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                SetEditMode(false);
            }
            else
            {
                SetEditMode(true);
            }

            // The edit-mode toggle above runs even when this check returns true and the reload
            // below is skipped.
            if (MainWindow.IsServerConfigurationChange()) return;

            if (m_sDateSelection != "Month")
            {
                ShowPanel(m_sDateSelection, false, false);

                EnabledController();
            }
            else
            {
                ShowPanelDateRange("Date Range", m_dTimeStart, m_dTimeEnd, false, false);

                EnabledController();
            }
            
        }

        private void btnApply_OnClick(object sender, RoutedEventArgs e)
        {
            // The check comes before ApplyChanged, so a true result means nothing is applied and
            // nothing is reloaded.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The panel is reloaded only after ApplyChanged, so the view shows the applied
                // changes. If ApplyChanged throws, the reload is skipped and only the log entry is
                // written.
                ApplyChanged();

                if (m_sDateSelection != "Month")
                {
                    ShowPanel(m_sDateSelection, false, false);

                    EnabledController();
                }
                else
                {
                    ShowPanelDateRange("Date Range", m_dTimeStart, m_dTimeEnd, false, false);

                    EnabledController();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet - btnRefresh_OnClick", ex.Message, ex.ToString());
            }
        }

        private void btnExport_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog is modal, and nothing on the sheet is reloaded after it closes.
            winExport winExport = new winExport();
            winExport.ShowDialog();
        }

        private void btnGenerate_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // While isEditState is set, the generate dialog is not opened.
                if (isEditState)
                    return;

                // Each click builds a new dialog, so btnOk_Click is attached once per instance.
                // The field keeps the dialog reachable so btnOk_Click can read its controls.
                generate_sheet = new GenerateSheet();
                generate_sheet.btnOK.Click += btnOk_Click;
                generate_sheet.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet - btnGenerate_OnClick", ex.Message, ex.ToString());
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Everything this handler needs is read from generate_sheet, so it must only run from
            // that dialog's OK button.
            bool isKeepModified = false;
            bool isConverted = false;
            int iCount = 1;
            int iUserCount = 0;
            DataTable dtUser = new DataTable();
            dtUser.Columns.Add("UserID", typeof(string));
            dtUser.Columns.Add("FirstName", typeof(string));
            dtUser.Columns.Add("LastName", typeof(string));
            dtUser.Columns.Add("CardSerialNo", typeof(string));
            dtUser.Columns.Add("profileImg", typeof(string));
            // With UserID as the primary key, adding a second row with the same UserID throws a
            // ConstraintException, which ends in the outer catch.
            dtUser.PrimaryKey = new DataColumn[] { dtUser.Columns["UserID"] };
            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;

            try
            {
                DataRow row;

                // For a preset selection, DateTime_Select fills both dates through ref from the
                // combo's text, and the order check below is not applied. Manually entered dates
                // must not have end before start; equal dates pass.
                if (generate_sheet.rdbDateSelection.IsChecked == true)
                {
                    AppLib.Data.Function.DateTime_Select(generate_sheet.cboDate.EditValue.ToString(), ref dTimeStart, ref dTimeEnd);
                }
                else
                {
                    dTimeStart = generate_sheet.datStart.DateTime;
                    dTimeEnd = generate_sheet.datEnd.DateTime;

                    if (dTimeEnd < dTimeStart)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("End date must not smaller than start date!")
                                            , AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        // Returning here leaves the dialog open, because it is closed only further
                        // down, so the user can correct the range.
                        return;
                    }
                }

                // Only visible rows are scanned and group rows are skipped. A user is taken only
                // when its Chk cell converts to true, so a Chk cell holding null fails in ToString
                // and lands in the catch.
                for (int i = 0; i < generate_sheet.gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = generate_sheet.gridControl1.GetRowHandleByVisibleIndex(i);
                    if (generate_sheet.gridControl1.IsGroupRowHandle(rHandle)) continue;

                    bool iChk = Convert.ToBoolean(generate_sheet.gridControl1.GetCellValue(rHandle, "Chk").ToString());
                    if (!iChk) continue;

                    row = dtUser.NewRow();
                    row["UserID"] = generate_sheet.gridControl1.GetCellValue(rHandle, "UserID");
                    row["FirstName"] = generate_sheet.gridControl1.GetCellValue(rHandle, "FirstName");
                    row["LastName"] = generate_sheet.gridControl1.GetCellValue(rHandle, "LastName");
                    row["CardSerialNo"] = generate_sheet.gridControl1.GetCellValue(rHandle, "CardSerialNo");
                    row["profileImg"] = generate_sheet.gridControl1.GetCellValue(rHandle, "profileImg");
                    dtUser.Rows.Add(row);
                }

                // For example, three checked rows give iUserCount 3. Zero shows the message and
                // returns with the dialog still open.
                iUserCount = dtUser.Rows.Count;
                if (iUserCount == 0)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("No user selected !")
                                        , AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The options are read before Close because these controls belong to the dialog.
                isKeepModified = generate_sheet.chkKeep.IsChecked == true;
                isConverted = generate_sheet.chkConvert.IsChecked == true;
                // There are three schedule slots, and a hidden combo gives -1. With only cboSche
                // visible and holding 5, the array is {5, -1, -1}.
                int[] scheduleId = new int[3];
                scheduleId[0] = (generate_sheet.cboSche.Visibility == Visibility.Visible) ? AppLib.lib.clsCommon.ToInt(generate_sheet.cboSche.EditValue) : -1;
                scheduleId[1] = (generate_sheet.cboSche2.Visibility == Visibility.Visible) ? AppLib.lib.clsCommon.ToInt(generate_sheet.cboSche2.EditValue) : -1;
                scheduleId[2] = (generate_sheet.cboSche3.Visibility == Visibility.Visible) ? AppLib.lib.clsCommon.ToInt(generate_sheet.cboSche3.EditValue) : -1;

                // Closing the dialog also lets ShowDialog in btnGenerate_OnClick return.
                generate_sheet.Close();

                Action updatePbDelegate = null;
                // The progress bar is reset to 0 and shown, and chkTotal is disabled before the
                // work starts.
                InitProgressBar(updatePbDelegate, 0);
                chkTotal.IsEnabled = false;
                barProgress.Visibility = Visibility.Visible;


                List<Task> _task = new List<Task>();
                BackgroundWorker worker = new BackgroundWorker();
                try
                {
                    worker.DoWork += new DoWorkEventHandler(w_DoWork);
                    worker.ProgressChanged += new ProgressChangedEventHandler(w_ProgressChanged);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(w_OnWorkCompleted);
                    worker.WorkerReportsProgress = true;
                    // RunWorkerAsync returns at once and w_DoWork runs on a thread-pool thread.
                    // Because the worker is started from the UI thread, w_ProgressChanged and
                    // w_OnWorkCompleted are raised back on the UI thread.
                    worker.RunWorkerAsync();
                }
                finally
                {
                    if (worker != null) worker.Dispose();
                }

                
                
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet - GenerateReport", ex.Message, ex.ToString());
            }
        }

        private void btnDownload_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // After the modal download window closes, the panel is reloaded only when the
                // window sets isAfterProcess.
                win_download_att = new winDownloadAtt();
                win_download_att.ShowDialog();

                if (win_download_att.isAfterProcess) ShowPanel(m_sDateSelection, false, false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet - DownLoading", ex.Message, ex.ToString());
            }
        }

        private void btnImportLeave_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                win_import = new winImportLeave();
                // Removing the handler before adding it leaves exactly one AddClick subscription
                // on the import button.
                win_import.btnImport.Click -= AddClick;
                win_import.btnImport.Click += AddClick;
                win_import.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet - AddClick ", ex.Message, ex.ToString());
            }
        }
    }
}
