/*
 * Collects the report-schedule dialog's control values into an objReportOptions record, validates
 * the dialog and closes it on OK or Cancel, and maps DevExpress export formats to their option
 * objects and modes. btnOK_Click checks the schedule start time and, for report 23, the
 * attendance-summary checkboxes before calling StoreReport, whose result is kept in bReloadData;
 * btnCancel_Click clears that flag. Both then call Close, which raises Window_Closing, where the
 * close may be turned into hiding the window. GetStoreDataInfo stores most settings as strings,
 * converting booleans through clsCommon.ConvertBoolToInt, and returns null if any step throws.
 */
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AppLib.Data.model;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using System.Data.SqlClient;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DXWindow
    {
        /// <summary>
        /// Builds a new objReportOptions from the current state of the dialog's controls. All reads
        /// sit in one try block, so any failure, such as a value a helper cannot convert, yields
        /// null rather than a partly filled record, and callers must check for null.
        /// </summary>
        protected objReportOptions GetStoreDataInfo()
        {
            try
            {
                // EditValue is null when no report is chosen; the ?? turns that into an empty
                // string first, so ToString is never called on null. The id is stored back in its
                // string form.
                int reportId = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString());
                objReportOptions options = new objReportOptions();
                options.ReportName = reportId.ToString();
                // Combo boxes such as cboEvery and cboData are saved by SelectedIndex, not by
                // display text, so the stored values only keep their meaning while the item order
                // in each list stays the same.
                options.Every = cboEvery.SelectedIndex.ToString();
                options.Runtime = GetRunTime();
                options.Data = cboData.SelectedIndex.ToString();
                options.StartRun = GetStartRun().ToString();
                options.Enabled = GetCheckBoxValue(cboEnabled).ToString();
                options.Desc = txtDesc.Text.Trim();
                options.Opt_user = GetUser();
                options.Opt_department = GetDepartment();
                options.Opt_device = GetDevice();
                options.Opt_door = GetDoor();
                options.Opt_schedule = GetSchedule();
                options.Opt_roster = GetRoster();
                options.Opt_zone_type = GetZone();
                options.Opt_leavetype = GetLeaveType();
                options.Opt_event = GetEvent_Stand();
                options.Opt_event_ingressus = GetEvent_Controller();
                options.Opt_work_ot_total = GetCheckBoxValue(chkWorkOTTotal).ToString();
                // The original-clocking box is read through its own helper,
                // GetCheckBoxValue_OriginalClocking, rather than the shared GetCheckBoxValue used
                // for the other option checkboxes.
                options.Opt_ori_clocking = GetCheckBoxValue_OriginalClocking(chkOriClocking).ToString();
                options.Opt_remark = GetCheckBoxValue(chkRemark).ToString();
                options.Opt_clocking_count = GetCheckBoxValue(chkClockingCount).ToString();
                options.Opt_in_out_clocking = GetCheckBoxValue(chkInOutClocking).ToString();
                options.Opt_rate_hour = GetCheckBoxValue(chkRateHr).ToString();
                options.Opt_work_done_in_days = GetCheckBoxValue(chkWorkDoneInDays).ToString();
                options.Opt_sche_count = GetCheckBoxValue(chkScheduleCount).ToString();
                options.Opt_show_device_zone = GetCheckBoxValue(chkShowDevice).ToString();
                options.Opt_duty_user = GetCheckBoxValue(chkUser).ToString();
                options.Opt_job_cost = GetCheckBoxValue(chkJobCost).ToString();
                options.Opt_incompletepair = GetCheckBoxValue(chkIncompletePair).ToString();
                options.Opt_detailedshort = GetCheckBoxValue(chkDetailedShort).ToString();
                options.Opt_zero_hour = GetCheckBoxValue(chkShowZeroHour).ToString();
                options.Opt_leave_hour = GetCheckBoxValue(chkLeaveInHours).ToString();
                options.Opt_show_all_users = GetCheckBoxValue(chkShowAllUsers).ToString();
                options.Opt_disable_page_break = GetCheckBoxValue(chkDisablePageBreak).ToString();
                options.Opt_detailed_summary = GetCheckBoxValue(chkShowSummary).ToString();
                options.Opt_access_type = cboAccessType.SelectedIndex.ToString();
                options.Opt_module = cboModule.SelectedIndex.ToString();
                // Designation is the only option in this block saved through ReturnSelectedString
                // instead of an index or a Get helper.
                options.Opt_designation = cboDesignation.ReturnSelectedString;
                options.Opt_orderby = GetOrderBy().ToString();
                options.Opt_direction = GetDirection().ToString();
                options.Opt_groupby = GetCheckBoxValue(chkGroupBy).ToString();
                options.Opt_groupbyroster = GetCheckBoxValue(chkGroupByRoster).ToString();
                options.Opt_group_by_door = GetCheckBoxValue(chkGroupByDoor).ToString();

                // The tardiness filter is kept in two forms: the raw string in Tardiness and,
                // after splitting and parsing into a TardinessOptions, one field per flag. Each
                // boolean flag goes through ConvertBoolToInt and then ToString, while the operator
                // index is stringified and Total is assigned directly.
                options.Tardiness = GetTardinessWithFilter();
                string[] tardinessItems = GetTardinessOptionBySplit(GetTardinessWithFilter());
                TardinessOptions tardiness = GetTardinessOption(tardinessItems);
                options.Opt_tardiness_absent = clsCommon.ConvertBoolToInt(tardiness.Absent).ToString();
                options.Opt_tardiness_earlyout = clsCommon.ConvertBoolToInt(tardiness.EarlyOut).ToString();
                options.Opt_tardiness_extenedbreak = clsCommon.ConvertBoolToInt(tardiness.ExtendedBreak).ToString();
                options.Opt_tardiness_latein = clsCommon.ConvertBoolToInt(tardiness.LateIn).ToString();
                options.Opt_tardiness_mispunch = clsCommon.ConvertBoolToInt(tardiness.MissPunch).ToString();
                options.Opt_tardiness_onleave = clsCommon.ConvertBoolToInt(tardiness.OnLeave).ToString();
                options.Opt_tardiness_OT = clsCommon.ConvertBoolToInt(tardiness.Overtime).ToString();
                options.Opt_tardiness_rball = clsCommon.ConvertBoolToInt(tardiness.RadioButtonAll).ToString();
                options.Opt_tardiness_cbooperator = tardiness.ComboBoxOperatorIndex.ToString();
                options.Opt_tardiness_total = tardiness.Total;

                // Att_summary keeps the raw attendance-summary string. Each of the sixteen flags
                // below is read from it with GetAttSummaryOption at an even position from 0 to 30;
                // for example, position 4 feeds Opt_att_summary_Present and position 30 feeds
                // Opt_att_summary_OffdayOTA.
                options.Att_summary = GetAttSummaryOption();
                options.Opt_att_summary_Workrate = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 0)).ToString();
                options.Opt_att_summary_TotalDays = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 2)).ToString();
                options.Opt_att_summary_Present = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 4)).ToString();
                options.Opt_att_summary_WorkdayPresent = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 6)).ToString();
                options.Opt_att_summary_Restday = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 8)).ToString();
                options.Opt_att_summary_Offday = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 10)).ToString();
                options.Opt_att_summary_Absent = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 12)).ToString();
                options.Opt_att_summary_LeaveTaken = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 14)).ToString();
                options.Opt_att_summary_LateIn = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 16)).ToString();
                options.Opt_att_summary_EarlyOut = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 18)).ToString();
                options.Opt_att_summary_MissPunch = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 20)).ToString();
                options.Opt_att_summary_Sche = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 22)).ToString();
                options.Opt_att_summary_WorkdayOT = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 24)).ToString();
                options.Opt_att_summary_HolidatOT = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 26)).ToString();
                options.Opt_att_summary_RestdayOT = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 28)).ToString();
                options.Opt_att_summary_OffdayOTA = clsCommon.ConvertBoolToInt(GetAttSummaryOption(GetAttSummaryOption(), 30)).ToString();

                // Unlike the tardiness block, the split works from the value already stored in
                // options.HealthScreening, so the filter string is read only once here.
                options.HealthScreening = GetHealthScreeningWithFilter();
                string[] healthItems = GetHealthScreeningOptionBySplit(options.HealthScreening);
                HealthScreeningOption healthScreening = GetHealthScreeningOption(healthItems);
                options.Opt_healthscreening_rball = clsCommon.ConvertBoolToInt(healthScreening.RadioButtonAll).ToString();
                options.Opt_healthscreening_temperature = clsCommon.ConvertBoolToInt(healthScreening.OverTemperatureThreshold).ToString();
                options.Opt_healthscreening_mask = clsCommon.ConvertBoolToInt(healthScreening.WithoutMask).ToString();

                // Visitor fields are copied as typed, without the Trim applied to txtDesc above.
                options.Opt_VMS_Name = txtVName.Text;
                options.Opt_VMS_CompanyName = txtVCompanyName.Text;
                options.Opt_VMS_IDCardLicense = txtVIDCardLicense.Text;
                options.Opt_VMS_Email = txtVEmail.Text;
                options.Opt_VMS_Mobile = txtVMobile.Text;
                options.Opt_VMS_ReportOutput = cboVReportOutput.SelectedIndex.ToString();

                options.export_format = cboExportFormat.SelectedIndex.ToString();
                options.export_language = GetExportLanguage();
                options.email_subject = sEmailSubject;
                options.email_body = sEmailMessage;
                // Export settings are looked up in sExportOptions using the same selected format
                // index saved in export_format, so both fields describe one format.
                options.objExportOpt = Function.GetExportOptionValue(sExportOptions, cboExportFormat.SelectedIndex.ToString());

                // The send-email-to-user flag only counts while its checkbox is visible; a hidden
                // but checked box still saves 0. Comparing IsChecked with true also treats the
                // null third state as unchecked.
                int sendEmailUser = 0;
                if (chkSendEmailUser.Visibility == Visibility.Visible)
                {
                    sendEmailUser = chkSendEmailUser.IsChecked == true ? 1 : 0;
                }
                options.Opt_user_email = sendEmailUser.ToString();
                return options;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps a format string to a DevExpress ExportFormat; a string that matches none of the
        /// checks falls back to Pdf.
        /// </summary>
        private DevExpress.XtraPrinting.ExportFormat GetExportFormat(string format)
        {
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Pdf;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Mht;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Rtf;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Xls;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Xlsx;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Csv;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Txt;
            if (format == "")
                return DevExpress.XtraPrinting.ExportFormat.Image;
            return DevExpress.XtraPrinting.ExportFormat.Pdf;
        }

        /// <summary>
        /// Returns the export modes allowed for the given mode enum type as boxed values: RTF
        /// allows only SingleFilePageByPage, the others two or three modes. Any type not listed
        /// gets an empty array rather than null, so callers can enumerate the result directly.
        /// Being virtual, derived windows can change the lists.
        /// </summary>
        protected virtual object[] GetAvailableExportModes(Type exportModeType)
        {
            if (exportModeType == typeof(ImageExportMode))
                return new object[] { ImageExportMode.SingleFilePageByPage, ImageExportMode.DifferentFiles };
            else if (exportModeType == typeof(RtfExportMode))
                return new object[] { RtfExportMode.SingleFilePageByPage };
            else if (exportModeType == typeof(HtmlExportMode))
                return new object[] { HtmlExportMode.SingleFilePageByPage, HtmlExportMode.DifferentFiles };
            else if (exportModeType == typeof(XlsExportMode))
                return new object[] { XlsExportMode.SingleFile, XlsExportMode.DifferentFiles, XlsExportMode.SingleFilePageByPage };
            else if (exportModeType == typeof(XlsxExportMode))
                return new object[] { XlsxExportMode.SingleFile, XlsxExportMode.SingleFilePageByPage, XlsxExportMode.DifferentFiles };
            else
                return new object[0];
        }

        /// <summary>
        /// Returns the option object for one format from printingSystem.ExportOptions. Only the
        /// nine formats with a case are handled; any other ExportFormat value throws
        /// ArgumentException, so callers must pass one of them.
        /// </summary>
        private ExportOptionsBase GetExportOptions(DevExpress.XtraPrinting.ExportFormat format, DevExpress.Xpf.Printing.PrintingSystem printingSystem)
        {
            ExportOptions exportOptions = printingSystem.ExportOptions;
            switch (format)
            {
                case DevExpress.XtraPrinting.ExportFormat.Pdf:
                    return exportOptions.Pdf;
                case DevExpress.XtraPrinting.ExportFormat.Htm:
                    return exportOptions.Html;
                case DevExpress.XtraPrinting.ExportFormat.Mht:
                    return exportOptions.Mht;
                case DevExpress.XtraPrinting.ExportFormat.Rtf:
                    return exportOptions.Rtf;
                case DevExpress.XtraPrinting.ExportFormat.Xls:
                    return exportOptions.Xls;
                case DevExpress.XtraPrinting.ExportFormat.Xlsx:
                    return exportOptions.Xlsx;
                case DevExpress.XtraPrinting.ExportFormat.Csv:
                    return exportOptions.Csv;
                case DevExpress.XtraPrinting.ExportFormat.Txt:
                    return exportOptions.Text;
                case DevExpress.XtraPrinting.ExportFormat.Image:
                    return exportOptions.Image;
                default:
                    throw new ArgumentException("");
            }
        }

        /// <summary>
        /// Runs the checks below, saves through StoreReport and closes. Each failed check shows a
        /// message and returns, leaving the window open with its values intact.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Schedule choices at indexes 8 through 14 of cboEvery need an explicit start
                // time. For example, index 10 with an empty txtStartRun stops here, and the
                // message names the chosen schedule through cboEvery.DisplayText.
                if (cboEvery.SelectedIndex >= 8 && cboEvery.SelectedIndex <= 14)
                {
                    if (txtStartRun.DisplayDateTime == "")
                    {
                        MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName_NoBorder(clsFuncs.PopulateMultilangual(""), cboEvery.DisplayText), MessageBoxImage.Exclamation);
                        return;
                    }
                }

                // Report id 23 requires at least one ticked box in attSummaryCheckEdits; the loop
                // stops at the first checked one, and a null IsChecked counts as unticked.
                int reportId = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString());
                if (reportId == 23)
                {
                    bool hasChecked = false;
                    foreach (CheckEdit checkEdit in attSummaryCheckEdits)
                    {
                        if (checkEdit.IsChecked == true)
                        {
                            hasChecked = true;
                            break;
                        }
                    }
                    if (!hasChecked)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(""), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // bReloadData receives StoreReport's result before Close, so code reading it after
                // the dialog closes sees that outcome. Close raises Window_Closing, which may only
                // hide the window.
                bReloadData = StoreReport();
                this.Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; no message box is shown, and because the
                // exception skips Close, the window stays open.
                clsFuncs.WriteErrorLog("", "", "", ex.Message);
            }
        }

        /// <summary>
        /// Cancel clears bReloadData before closing. Because the window may be hidden rather than
        /// destroyed, this keeps a true left by an earlier OK from carrying over.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            bReloadData = false;
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // When ULG14rwKglj is null and SystemSettings.IsAllowCloseWindow is false, the close
            // is cancelled and the window is hidden instead, so the same instance and its control
            // values stay alive and can be shown again. In every other case the window closes
            // normally.
            if (ULG14rwKglj == null && !SystemSettings.IsAllowCloseWindow)
            {
                e.Cancel = true;
                this.Visibility = Visibility.Hidden;
            }
        }

        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            // The filter button hands all its work to ShowReportFilterOption.
            ShowReportFilterOption();
        }
    }
}
