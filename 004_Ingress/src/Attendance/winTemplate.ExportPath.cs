/*
 * Saves the output paths and UBS payroll column options edited in the template window's export
 * detail controls. SaveExportPath reads an export kind key from index 3 of the old selected item's
 * Tag. It writes the trimmed path from that kind's control through that kind's data call, and adds
 * an attendance audit entry with the old and new path only when the write returns true.
 * SaveUbsPayrollOptions compares seven incoming values with the control's stored comma-separated
 * old options. It collects the changed field names and values in two paired lists and sends them
 * in one multi-field update. Both methods catch every exception and write it to the error log
 * instead of passing it to the caller.
 */
using System;
using Ingress;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using AppLib;
using System.ServiceModel;
using Ingress.Attendance.Payroll;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DXWindow
    {
        /// <summary>
        /// Each case follows the same pattern: update one template record keyed by the control's
        /// lstrTemplateID, then log the change against the control's sTargetID.
        /// </summary>
        private void SaveExportPath()
        {
            try
            {
                // The kind is taken from mySelectedOldItem, while SaveUbsPayrollOptions reads
                // mySelectedItem. A null Tag, a Tag that is not an object[], or one with fewer
                // than four elements throws here and ends in the catch block.
                switch (((object[])mySelectedOldItem.Tag)[3].ToString())
                {
                    case "EXPORTDETAILS":
                        // The second argument names the record field and the third is the trimmed
                        // text box value, so surrounding spaces are never stored. The audit entry
                        // uses objExportOptions.ExportPath as the old value and is skipped when
                        // the update returns false.
                        if (clsSQL.ExportAttn_Details_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), "Enabled", ucTemplateDetails.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Record Details", ucTemplateDetails.sTargetID, "Output Path", "Record Details Export", ucTemplateDetails.objExportOptions.ExportPath, ucTemplateDetails.txtPath.Text.Trim());
                        break;
                    case "EXPORTSUMMARY":
                        if (clsSQL.ExportAttn_Summary_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), "Enabled", ucTemplateDetails.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Daily Summary", ucTemplateDetails.sTargetID, "Output Path", "Daily Summary Export", ucTemplateDetails.objExportOptions.ExportPath, ucTemplateDetails.txtPath.Text.Trim());
                        break;
                    case "EXPORTPAYROLL":
                        // This case writes ucPayroll.OutputPath. The log entry, however, takes its
                        // new value from txtPathUBS and its old value from oldpath, which are
                        // separate members of the control.
                        if (clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "Enabled", ucPayroll.OutputPath))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "Output Path", "Payroll Export", ucPayroll.oldpath, ucPayroll.txtPathUBS.Text.Trim());
                        break;
                    case "EXPORTWC7PAYROLL":
                        if (AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_UpdateSingleRecord(ucPayrollWc7.lstrTemplateID.ToString(), "Enabled", ucPayrollWc7.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Wc7)", ucPayrollWc7.sTargetID, "Output Path", "Payroll (WC7) Export", ucPayrollWc7.sPath_old, ucPayrollWc7.txtPath.Text.Trim());
                        break;
                    // The SQL payroll template holds three paths, for OT, leave and short, each
                    // saved by its own call. A false result on one does not stop the next, but an
                    // exception skips the remaining calls.
                    case "EXPORTSQLPAYROLL":
                        if (AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), "PathOT", ucPayrollSQL.txtPathOT.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (SQL)", ucPayrollSQL.sTargetID, "Output Path (OT)", "Payroll (SQL) Export", ucPayrollSQL.sPathOT_old, ucPayrollSQL.txtPathOT.Text.Trim());
                        // The same field-by-field pattern as the OT path, using the leave text box
                        // and sPathLeave_old as the logged old value.
                        if (AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), "PathLeave", ucPayrollSQL.txtPathLeave.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (SQL)", ucPayrollSQL.sTargetID, "Output Path (Leave)", "Payroll (SQL) Export", ucPayrollSQL.sPathLeave_old, ucPayrollSQL.txtPathLeave.Text.Trim());
                        // The same pattern for the short path, with sPathShort_old as the logged
                        // old value.
                        if (AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), "PathShort", ucPayrollSQL.txtPathShort.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (SQL)", ucPayrollSQL.sTargetID, "Output Path (Short)", "Payroll (SQL) Export", ucPayrollSQL.sPathShort_old, ucPayrollSQL.txtPathShort.Text.Trim());
                        break;
                    // Million, Garlero, Unipay, MYOB, Reckon, Datev, Pastel and VIP all write a
                    // single "Path" field, each through its own data class.
                    case "EXPORTMILLIONPAYROLL":
                        if (AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateSingleRecord(ucPayrollMillion.lstrTemplateID.ToString(), "Path", ucPayrollMillion.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Million Payroll (SQL)", ucPayrollMillion.sTargetID, "Output Path (OT)", "Payroll (Million) Export", ucPayrollMillion.sPath_old, ucPayrollMillion.txtPath.Text.Trim());
                        break;
                    case "EXPORTKAKIPAYROLL":
                        if (AppLib.Data.GarleroPayroll.ExportAttn_Payroll_UpdateSingleRecord(ucPayrollGarlero.lstrTemplateID.ToString(), "Path", ucPayrollGarlero.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Garlero)", ucPayrollGarlero.sTargetID, "Output Path", "Payroll (Garlero) Export", ucPayrollGarlero.oldpath, ucPayrollGarlero.txtPath.Text.Trim());
                        break;
                    // The US payroll case writes through clsSQL like the details, summary and UBS
                    // payroll cases, not through an AppLib.Data class.
                    case "EXPORTUSPAYROLL":
                        if (clsSQL.ExportAttn_USPayroll_UpdateSingleRecord(ucPayrollUSA.lstrTemplateID.ToString(), "Enabled", ucPayrollUSA.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (US)", ucPayrollUSA.sTargetID, "CSV Output Path", "Payroll (US) Export", ucPayrollUSA.sPath_old, ucPayrollUSA.txtPath.Text.Trim());
                        break;
                    case "EXPORTUNIPAYPAYROLL":
                        if (AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_UpdateSingleRecord(ucPayrollUnipay.lstrTemplateID.ToString(), "Path", ucPayrollUnipay.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Unipay)", ucPayrollUnipay.sTargetID, "Output Path", "Payroll (Unipay) Export", ucPayrollUnipay.sPath_old, ucPayrollUnipay.txtPath.Text.Trim());
                        break;
                    case "EXPORTMYOBPAYROLL":
                        if (AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_UpdateSingleRecord(ucPayrollMyob.lstrTemplateID.ToString(), "Path", ucPayrollMyob.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (MYOB)", ucPayrollMyob.sTargetID, "Output Path", "Payroll (MYOB) Export", ucPayrollMyob.sPath_old, ucPayrollMyob.txtPath.Text.Trim());
                        break;
                    case "EXPORTRECKONPAYROLL":
                        if (AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_UpdateSingleRecord(ucPayrollReckon.lstrTemplateID.ToString(), "Path", ucPayrollReckon.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Reckon)", ucPayrollReckon.sTargetID, "Output Path", "Payroll (Reckon) Export", ucPayrollReckon.sPath_old, ucPayrollReckon.txtPath.Text.Trim());
                        break;
                    case "EXPORTDATEVPAYROLL":
                        if (AppLib.Data.Function.ExportAttn_DatevPayroll_UpdateSingleRecord(ucPayrollDatev.lstrTemplateID.ToString(), "Path", ucPayrollDatev.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Datev)", ucPayrollDatev.sTargetID, "Output Path", "Payroll (Datev) Export", ucPayrollDatev.sPath_old, ucPayrollDatev.txtPath.Text.Trim());
                        break;
                    case "EXPORTPASTELPAYROLL":
                        if (AppLib.Data.PastelPayroll.UpdateSingleRecord(ucPayrollPastel.lstrTemplateID.ToString(), "Path", ucPayrollPastel.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Pastel)", ucPayrollPastel.sTargetID, "Output Path", "Payroll (Pastel) Export", ucPayrollPastel.sPath_old, ucPayrollPastel.txtPath.Text.Trim());
                        break;
                    case "EXPORTVIPPAYROLL":
                        if (AppLib.Data.VIPPayroll.UpdateSingleRecord(ucPayrollVip.lstrTemplateID.ToString(), "Path", ucPayrollVip.txtPath.Text.Trim()))
                            clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll (Pastel)", ucPayrollVip.sTargetID, "Output Path", "Payroll (Pastel) Export", ucPayrollVip.sPath_old, ucPayrollVip.txtPath.Text.Trim());
                        break;
                    // Any other key, including EXPORTUBS, saves no path here and writes no log.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller cannot tell whether any path
                // was saved; the last argument is the exception text.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemplate.cs", "f_btnSaveNew_Click()", ex.ToString());
            }
        }

        /// <summary>
        /// The UBS options are saved only when mySelectedItem's kind is EXPORTUBS. Only the first
        /// seven option values are compared and saved in this method. Example: with oldoptions
        /// "10,A,B,C,D,E,F" and rowCount "12", oldopts gets "RowCount", values gets "12", and the
        /// log records 10 as old and 12 as new.
        /// </summary>
        private void SaveUbsPayrollOptions(string rowCount, string reference, string surname, string firstName, string moa, string accountNo, string netPay, string option8, string option9, string option10, string option11, string option12, string option13)
        {
            // This placeholder array is replaced by the split result only when the selected kind
            // is EXPORTUBS.
            string[] arrRowCount = new string[3];
            // oldopts and values stay aligned by index: oldopts[i] names the field whose new value
            // is values[i]. The order of the checks below sets that order.
            List<string> oldopts = new List<string>();
            List<string> values = new List<string>();
            try
            {
                // oldoptions must split into at least seven entries. With fewer, one of the index
                // reads below throws IndexOutOfRangeException, which ends in the catch block, so
                // no update is sent even for fields already collected.
                if (((object[])mySelectedItem.Tag)[3].ToString() == "EXPORTUBS")
                    arrRowCount = ucPayroll.oldoptions.Split(',');

                // The key is read a second time here rather than reused from the check above, so
                // both reads must agree for the split array to be the one indexed.
                switch (((object[])mySelectedItem.Tag)[3].ToString())
                {
                    case "EXPORTUBS":
                        // The string != comparison is ordinal and case-sensitive, so "abc" against
                        // "ABC" counts as a change and is logged.
                        if (arrRowCount[0] != rowCount)
                        {
                            // The name added to oldopts is the field name passed to the update,
                            // which can differ from the log label (AccntNo below is the one
                            // spelled differently from its parameter).
                            oldopts.Add("RowCount");
                            values.Add(rowCount);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS RowCount", "UBS Payroll Export", arrRowCount[0], rowCount);
                        }
                        if (arrRowCount[1] != reference)
                        {
                            oldopts.Add("Reference");
                            values.Add(reference);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS Reference", "UBS Payroll Export", arrRowCount[1], reference);
                        }
                        if (arrRowCount[2] != surname)
                        {
                            oldopts.Add("Surname");
                            values.Add(surname);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS Surname", "UBS Payroll Export", arrRowCount[2], surname);
                        }
                        if (arrRowCount[3] != firstName)
                        {
                            oldopts.Add("FirstName");
                            values.Add(firstName);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS FirstName", "UBS Payroll Export", arrRowCount[3], firstName);
                        }
                        if (arrRowCount[4] != moa)
                        {
                            oldopts.Add("MOA");
                            values.Add(moa);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS MOA", "UBS Payroll Export", arrRowCount[4], moa);
                        }
                        if (arrRowCount[5] != accountNo)
                        {
                            // The field name here is "AccntNo" while the parameter is accountNo;
                            // both the update and the log label use the shortened form.
                            oldopts.Add("AccntNo");
                            values.Add(accountNo);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS AccntNo", "UBS Payroll Export", arrRowCount[5], accountNo);
                        }
                        if (arrRowCount[6] != netPay)
                        {
                            oldopts.Add("NetPay");
                            values.Add(netPay);
                            AppLib.lib.clsFuncs.WriteClientAttendanceLog("Export Settings - Payroll", ucPayroll.sTargetID, "UBS NetPay", "UBS Payroll Export", arrRowCount[6], netPay);
                        }
                        // The update is called even when nothing changed, with both lists empty.
                        // Each log entry is written before this call, so a field is logged as
                        // changed even if this update then throws.
                        clsSQL.ExportAttn_Payroll_UpdateMultiRecord(ucPayroll.lstrTemplateID.ToString(), oldopts, values);
                        break;
                    // Any kind other than EXPORTUBS saves nothing and leaves both lists empty.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The same logging catch as SaveExportPath: the failure is recorded with its
                // exception text and the method returns normally.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemplate.cs", "f_btnSaveNew_Click()", ex.ToString());
            }
        }
    }
}
