/*
 * Handles the attendance sheet's view buttons. The short-minutes checkbox saves its state to the
 * executable's appSettings and shows or hides two grid columns. Holding Generate shows a total
 * text and disables the action buttons until the mouse is released. Edit and Cancel set isEditing,
 * redraw the current panel and reset the action buttons, and Expand/Collapse All open or close
 * master rows for records whose AttendStatus is "1". Every handler except the checkbox returns
 * early while suppressHandlers is true; the checkbox checks isSettingShortMin instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.Configuration;
using AppLib;
using AppLib.lib;
using Ingress;
using DevExpress.Xpf.Grid;
using AppLib.IngressLib;
using IngressLib = AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using NAudio.CoreAudioApi;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
        /// <summary>
        /// ShowAll_Checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ShowAll_Checked(object sender, RoutedEventArgs e)
        {
            // While isSettingShortMin is true, checkbox changes are ignored, so setting IsChecked from
            // code does not save the setting again.
            if (isSettingShortMin == true)
                return;
            try
            {
                // IsChecked is a nullable bool, so an indeterminate (null) state takes the else
                // branch and stores "0".
                if (chkShortMin.IsChecked == true) //true
                {
                    Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    // The indexer returns null when the ShortMin key is missing from the config
                    // file, so .Value then throws; the empty catch swallows it and the columns
                    // stay as they were.
                    configuration.AppSettings.Settings["ShortMin"].Value = "1";
                    // Save writes only the changed settings back to the executable's config file.
                    // RefreshSection drops the cached appSettings so the next
                    // ConfigurationManager.AppSettings read sees the new value.
                    configuration.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                    // The choice is also kept in a static on MainWindow, so other code can read it
                    // without reloading the config.
                    MainWindow.gShortMin_Visible = true;
                    grcShort.Visible = true;
                    // The sum column is shown only when showDailyTotals is set, while the unchecked
                    // branch always hides both columns.
                    grcSumShort.Visible = showDailyTotals ? true : false;
                }
                else //false
                {
                    Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    configuration.AppSettings.Settings["ShortMin"].Value = "0";
                    configuration.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                    MainWindow.gShortMin_Visible = false;
                    grcShort.Visible = false;
                    grcSumShort.Visible = false;
                }
            }
            catch { }
        }

        
        /// <summary>
        /// Generate_MouseLeftButtonDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Generate_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;
            try
            {
                // Everything runs on the UI thread, so the wait cursor shows only while
                // GetTotalText runs; the finally block restores the arrow even if that call
                // throws.
                Cursor = Cursors.Wait;
                // The total is shown only while the button is held down;
                // Generate_PreviewMouseLeftButtonUp hides it again on release.
                tblTotal.Text = GetTotalText();
                tblTotal.Visibility = Visibility.Visible;
                // All four action buttons are disabled while the total is visible. On release they
                // are re-enabled from the user's privileges, not from their earlier state.
                btnEdit.IsEnabled = false;
                btnExport.IsEnabled = false;
                btnGenerate.IsEnabled = false;
                btnDownload.IsEnabled = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "Generate_MouseLeftButtonDown", ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Generate_PreviewMouseLeftButtonUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Generate_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;
            try
            {
                tblTotal.Visibility = Visibility.Hidden;
                // Each button is enabled exactly when the user holds the matching Attendance
                // privilege, since the ternary yields the privilege flag itself.
                btnEdit.IsEnabled = UserPrivilege.Attendance.EditAttendance ? true : false;
                btnExport.IsEnabled = UserPrivilege.Attendance.ExportAttendance ? true : false;
                btnGenerate.IsEnabled = UserPrivilege.Attendance.GenerateAttendance ? true : false;
                btnDownload.IsEnabled = UserPrivilege.Attendance.DownloadTransactionLog ? true : false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnGenerate_PreviewMouseLeftButtonUp", ex.ToString());
            }
        }
        /// <summary>
        /// btnEdit_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;
            try
            {
                // After the redraw, the four buttons below are set from this flag, so all of them
                // end up disabled whatever the user's privileges.
                isEditing = true;
                // A date-range selection is redrawn as "New_Daily" over the stored m_dTimeStart to
                // m_dTimeEnd span; any other selection is redrawn by name through ShowPanel.
                if(m_sDateSelection != "New_DateRange")
                {
                    ShowPanel(m_sDateSelection, false, true);
                    Toggle_ShowSummary();
                }
                else
                {
                    ShowPanelDateRange("New_Daily", m_dTimeStart, m_dTimeEnd, false, true);
                    Toggle_ShowSummary();
                }
                btnEdit.IsEnabled = !isEditing;
                btnExport.IsEnabled = !isEditing;
                btnGenerate.IsEnabled = !isEditing;
                btnDownload.IsEnabled = !isEditing;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnEdit_Click", ex.ToString());
            }
        }
        /// <summary>
        /// btnCancel_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;
            try
            {
                // This mirrors btnEdit_Click with the flag cleared, so the same panel is redrawn
                // outside edit mode.
                isEditing = false;
                if (m_sDateSelection != "New_DateRange")
                {
                    ShowPanel(m_sDateSelection, false, true);
                    Toggle_ShowSummary();
                }
                else
                {
                    ShowPanelDateRange("New_Daily", m_dTimeStart, m_dTimeEnd, false, true);
                    Toggle_ShowSummary();
                }
                // Here isEditing is false, so !isEditing is true and each button simply follows
                // its privilege. For example, a user with ExportAttendance but not EditAttendance
                // gets Export enabled and Edit disabled.
                btnEdit.IsEnabled = UserPrivilege.Attendance.EditAttendance ? !isEditing : false;
                btnExport.IsEnabled = UserPrivilege.Attendance.ExportAttendance ? !isEditing : false;
                btnGenerate.IsEnabled = UserPrivilege.Attendance.GenerateAttendance ? !isEditing : false;
                btnDownload.IsEnabled = UserPrivilege.Attendance.DownloadTransactionLog ? !isEditing : false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnCancel_Click", ex.ToString());
            }
        }
        /// <summary>
        /// btnExpandAll_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;

            Cursor = Cursors.Wait;
            try
            {                
                // Rows are walked by visible index, and each index is turned into a row handle
                // before the grid is queried.
                for( int i = 0; i<gridControl1.VisibleRowCount;i++)
                {
                    int handleRow = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows are skipped because they carry no AttendStatus cell to read.
                    if(!gridControl1.IsGroupRowHandle(handleRow))
                    {
                        // A null cell value makes ToString throw. The catch logs it and ends the
                        // loop, leaving the rows before it expanded.
                        string strAttendStatus= gridControl1.GetCellValue(handleRow, "AttendStatus").ToString();
                        // Only records with AttendStatus "1" are expanded; every other record
                        // keeps its current state.
                        if(strAttendStatus == "1")
                        {
                            gridControl1.ExpandMasterRow(handleRow);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnExpandAll_Click", ex.ToString());
            }
            // The catch handles every exception, so this line is reached on both the normal and
            // the failing path.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// btnCollapseAll_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            if (suppressHandlers == true)
                return;

            Cursor = Cursors.Wait;
            try
            {
                // BeginDataUpdate holds back grid refreshes until EndDataUpdate, so the many
                // collapses are applied as one update.
                gridControl1.BeginDataUpdate();
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int handleRow = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(handleRow))
                    {
                        string strAttendStatus = gridControl1.GetCellValue(handleRow, "AttendStatus").ToString();
                        // The same AttendStatus "1" test as Expand All is used, so both buttons
                        // act on the same set of records.
                        if (strAttendStatus == "1")
                        {
                            gridControl1.CollapseMasterRow(handleRow);
                        }
                    }
                }
                gridControl1.EndDataUpdate();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this, "btnCollapseAll_Click", ex.ToString());
            }
            Cursor = Cursors.Arrow;
        }
    }
}
