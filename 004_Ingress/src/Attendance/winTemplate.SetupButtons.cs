/*
 * Event handlers for the template window's tree view and its setup toolbar. Each toolbar handler
 * first returns early when MainWindow.IsServerConfigurationChange() is true, then works on the
 * selected tree node, whose Tag is an object array holding the template id at index 0, a display
 * name at index 1 and a type key at index 3. The tree mouse-down handler sets mySelectedItem and
 * iSelectedTemplateID, which the later handlers read, so a node must be selected before delete,
 * export, modify or reset can use its Tag. The edit, collapse and delete handlers keep isEditMode
 * and SystemSettings.IsEditState in step, and the close handler checks that global flag before
 * closing.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Ingress.Attendance.Payroll;
using Ingress.reports.scheduler;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DXWindow
    {
        /// <summary>
        /// Selects the tree node under the mouse and records it as the window's current template.
        /// </summary>
        private void treeProcessItems_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This returns before the wait cursor is set, so the cursor is left unchanged in that
            // case.
            if (MainWindow.IsServerConfigurationChange()) return;
            Cursor = Cursors.Wait;
            try
            {
                // Walks up the visual tree from the clicked element; when it returns null, the
                // selection and the template id are left as they were.
                var item = AppLib.lib.clsFuncs.VisualUpwardSearch(e.OriginalSource as DependencyObject);

                if (item != null)
                {
                    // Before the selection moves, GoTreeActive(false) runs for the item being
                    // left, but only if one is already chosen (nonzero id) and isRenaming is set.
                    if (iSelectedTemplateID != 0 && isRenaming) GoTreeActive(false);

                    mySelectedItem = item;
                    // Tag[0] is turned into a string and passed to clsCommon.ToInt, so a Tag of
                    // {"12", ...} gives template id 12.
                    iSelectedTemplateID = clsCommon.ToInt(((object[]) item.Tag)[0].ToString());
                    item.Focus();
                    item.IsSelected = true;
                    // Marking the event handled stops the mouse-down from being processed further
                    // once this code has set the selection itself.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // This log entry uses the fixed module name "Attendance", while the toolbar
                // handlers below use SystemSettings.ModuleName.
                AppLib.lib.clsFuncs.WriteErrorLog("Attendance", "myTreeView_MouseDown", "Load selected tree", ex.ToString());
            }

            // Runs after both the normal path and the catch, so the wait cursor is always reset
            // here.
            Cursor = Cursors.Arrow;
        }


        /// <summary>
        /// Calls Close() only when SystemSettings.IsEditState is false; while editing, it shows the
        /// localized message from PopulateMultilangual and leaves the window open.
        /// </summary>
        private void MainWindow_Closed(object sender, RoutedEventArgs e)
        {
            if (SystemSettings.IsEditState)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("请保存或取消您所做的更改"),
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else Close();
        }

        private void uiCollapseSetup_Click(object sender, RoutedEventArgs e)
        {
            // This works as a toggle. The detail panels, the controls, isEditMode and the global
            // SystemSettings.IsEditState always flip together, so the close check above sees the
            // same state.
            if (isEditMode)
            {
                ReloadDetailsEnabled(false);
                EnabledController(false);
                isEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                ReloadDetailsEnabled(true);
                EnabledController(true);
                isEditMode = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Toggles edit mode in the same way as the collapse handler, then reloads the detail
        /// panel.
        /// </summary>
        private void uiEditSetup_Click(object sender, RoutedEventArgs e)
        {
            if (isEditMode)
            {
                ReloadDetailsEnabled(false);
                EnabledController(false);
                isEditMode = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                ReloadDetailsEnabled(true);
                EnabledController(true);
                isEditMode = true;
                SystemSettings.IsEditState = true;
            }

            // The toggle above has already run when this check returns early, so edit state can
            // flip without ReloadDetails being called.
            if (MainWindow.IsServerConfigurationChange()) return;
            ReloadDetails();
        }

        /// <summary>
        /// Starts a new blank template and refreshes the detail panel only if that succeeds.
        /// </summary>
        private void uiAddSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // ReloadDetails runs only when LoadAddNewFromBlank returns true; on false the
                // panel is left as it is.
                if (LoadAddNewFromBlank())
                {
                    ReloadDetails();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiAddSetup_Click", "Load new Details", ex.ToString());
            }
        }

        /// <summary>
        /// Saves straight away with SaveUI, with no confirmation, unlike the modify handler below.
        /// </summary>
        private void uiSaveSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                SaveUI();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiSaveSetup_Click", "Save Details", ex.ToString());
            }
        }

        /// <summary>
        /// Asks for confirmation, leaves edit mode if needed, then removes the selected template
        /// from the tree.
        /// </summary>
        private void uiDeleteSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // The "@@" placeholder in the localized text is replaced by the node's name from
                // Tag[1], without the quotes that the modify handler adds.
                string sMessage = AppLib.lib.clsFuncs.PopulateMultilangual("是否确定要删除")
                    .Replace("@@", ((object[]) mySelectedItem.Tag)[1].ToString());
                if (MainWindow.ShowMessageBox(sMessage, SystemSettings.SoftwareName,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Only in edit mode, the panel that matches the node's type key is disabled
                    // and the window's edit flags are cleared, so IsEditState is false before the
                    // node is deleted.
                    if (isEditMode)
                    {
                        switch (((object[]) mySelectedItem.Tag)[3].ToString())
                        {
                            case "attendance":
                                ucTemplateDetails.EnabledController(false);
                                break;
                            case "payroll":
                                ucPayroll.EnabledController(false);
                                break;
                            case "payroll_usa":
                                ucPayrollUSA.EnabledController(false);
                                break;
                            case "payroll_wc7":
                                ucPayrollWc7.EnabledController(false);
                                break;
                            case "payroll_unipay":
                                ucPayrollUnipay.EnabledController(false);
                                break;
                            case "payroll_myob":
                                ucPayrollMyob.EnabledController(false);
                                break;
                            case "payroll_reckon":
                                ucPayrollReckon.EnabledController(false);
                                break;
                            case "payroll_sql":
                                ucPayrollSQL.EnabledController(false);
                                break;
                            case "payroll_million":
                                ucPayrollMillion.EnabledController(false);
                                break;
                            case "payroll_garlero":
                                ucPayrollGarlero.EnabledController(false);
                                break;
                            case "payroll_pastel":
                                ucPayrollPastel.EnabledController(false);
                                break;
                            case "payroll_vip":
                                ucPayrollVip.EnabledController(false);
                                break;
                            // attendance_summary shares the attendance panel ucTemplateDetails.
                            case "attendance_summary":
                                ucTemplateDetails.EnabledController(false);
                                break;
                            // Keys not listed here, export_scheduler among them, disable no panel,
                            // yet the edit flags below are still cleared.
                            default:
                                break;
                        }

                        EnabledController(false);
                        isEditMode = false;
                        SystemSettings.IsEditState = false;
                    }

                    // Runs after a Yes answer whether or not the window was in edit mode.
                    DeleteTemplateTreeView();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiDeleteSetup_Click", "Delete Details",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Builds a one-row export schedule for the selected template and opens the export options
        /// dialog with it.
        /// </summary>
        private void btnExportToCSV_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            Cursor = Cursors.Wait;
            try
            {
                // Only row 0 of the default table is filled in below, so that table is expected to
                // hold at least one row.
                DataTable dt_schedule = Function.GetExportSchedulerDefaultDataTable();

                switch (((object[]) mySelectedItem.Tag)[3].ToString())
                {
                    // For most types the type key is copied unchanged into message_template_type.
                    // payroll_garlero, export_scheduler and unknown keys leave whatever value the
                    // default table already holds.
                    case "attendance":
                        dt_schedule.Rows[0]["message_template_type"] = "attendance";
                        break;
                    case "payroll":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll";
                        break;
                    case "payroll_usa":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_usa";
                        break;
                    case "payroll_wc7":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_wc7";
                        break;
                    case "payroll_unipay":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_unipay";
                        break;
                    case "payroll_myob":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_myob";
                        break;
                    case "payroll_reckon":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_reckon";
                        break;
                    case "payroll_sql":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_sql";
                        break;
                    case "payroll_million":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_million";
                        break;
                    case "payroll_garlero":
                        break;
                    case "payroll_pastel":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_pastel";
                        break;
                    case "payroll_vip":
                        dt_schedule.Rows[0]["message_template_type"] = "payroll_vip";
                        break;
                    case "attendance_summary":
                        dt_schedule.Rows[0]["message_template_type"] = "attendance_summary";
                        break;
                    case "export_scheduler":
                        break;
                    default:
                        break;
                }

                // The template id from Tag[0] is written as a string, not run through
                // clsCommon.ToInt as in the tree handler.
                dt_schedule.Rows[0]["message_template_id"] = ((object[]) mySelectedItem.Tag)[0].ToString();
                dt_schedule.Rows[0]["is_enabled"] = "1";
                // The CSV output path starts empty and is left for the export dialog to fill.
                dt_schedule.Rows[0]["output_csv_path"] = "";

                var wExportOptions = new wExportOptions();
                // The schedule table is handed over with LoadAddFromWinTemplate before LoadUI(""),
                // so the dialog is built from the prefilled row.
                wExportOptions.LoadAddFromWinTemplate(dt_schedule);
                wExportOptions.LoadUI("");
                // The normal cursor is restored before the modal dialog opens, so the dialog isn't
                // shown with the wait cursor.
                Cursor = Cursors.Arrow;
                // ShowDialog returns a nullable bool; comparing with true treats both false and
                // null as cancelled.
                bool bRes = wExportOptions.ShowDialog() == true;
                if (bRes)
                {
                    // The success message appears only when the dialog set ReloadData; a confirmed
                    // dialog without it shows nothing.
                    if (wExportOptions.ReloadData)
                    {
                        MainWindow.ShowMessageBox(
                            AppLib.lib.clsFuncs.PopulateMultilangual("EXPORTED_TO_CSV_SUCCESSFULLY"),
                            MessageBoxImage.Asterisk);
                    }
                }
            }
            catch
            {
            }

            // Also runs after the catch, so the cursor goes back to the arrow even when the export
            // fails.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Reloads the selected template's details from Refresh, discarding whatever the panel
        /// shows.
        /// </summary>
        private void uiResetSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                Refresh();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiResetSetup_Click", "Reset Load Details",
                    ex.ToString());
            }
        }

        /// <summary>
        /// After a Yes answer, saves the panel through the same SaveUI path as the save button.
        /// </summary>
        private void uiModifySetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Here the name from Tag[1] is wrapped in curly quotes before it replaces "@@".
                string sMessage = AppLib.lib.clsFuncs.PopulateMultilangual("是否确定要修改")
                    .Replace("@@", "“" + ((object[]) mySelectedItem.Tag)[1] + "”");
                if (MainWindow.ShowMessageBox(sMessage, SystemSettings.SoftwareName,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    SaveUI();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiModifySetup_Click", "Update Details",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Reactivates the selected tree node through GoTreeActive(true).
        /// </summary>
        private void uiRefreshSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Unlike the other toolbar handlers, this checks for a selection first and skips
                // nodes without a parent, so nothing happens before a node is chosen.
                if (mySelectedItem != null && mySelectedItem.Parent != null)
                {
                    GoTreeActive(true);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiRefreshSetup_Click", "Refresh Details",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Reloads details for the selected node; an id of "0" in Tag[0] sends control to
        /// CallTreeView(false, 0) instead of loading a template.
        /// </summary>
        private void Refresh()
        {
            if (((object[]) mySelectedItem.Tag)[0].ToString() != "0")
            {
                switch (((object[]) mySelectedItem.Tag)[3].ToString())
                {
                    case "payroll":
                    case "payroll_usa":
                    case "payroll_wc7":
                    case "payroll_unipay":
                    case "payroll_myob":
                    case "payroll_reckon":
                    case "payroll_sql":
                    case "payroll_million":
                    case "payroll_garlero":
                    case "payroll_pastel":
                    case "payroll_vip":
                    case "export_scheduler":
                        // For payroll types and export_scheduler, the node's own type key is
                        // passed as the second argument, e.g. id 7 with key "payroll_vip" calls
                        // StoreAttendanceDetailsCallPanel(7, "payroll_vip").
                        StoreAttendanceDetailsCallPanel(clsCommon.ToInt(((object[]) mySelectedItem.Tag)[0].ToString()),
                            ((object[]) mySelectedItem.Tag)[3].ToString());
                        break;
                    default:
                        // Every other type, such as attendance and attendance_summary, passes the
                        // current sStatus of the ucTemplateDetails panel instead of the type key.
                        StoreAttendanceDetailsCallPanel(clsCommon.ToInt(((object[]) mySelectedItem.Tag)[0].ToString()),
                            ucTemplateDetails.sStatus);
                        break;
                }
            }
            else CallTreeView(false, 0);
        }

        /// <summary>
        /// Does the same as the reset handler; only the method and action names in the error log
        /// differ.
        /// </summary>
        private void uiReloadSetup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                Refresh();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uiReloadSetup_Click", "Reload Details",
                    ex.ToString());
            }
        }
    }
}
