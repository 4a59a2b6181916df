/*
 * Saves the edited output path of the export template chosen in the window and, when the save
 * reports success, writes an attendance log entry with the old and new path. UpdateExportTemplate
 * reads the export type name from the selected item's Tag, picks the matching editor control field
 * and static update routine, and passes the template ID, an empty string and the new path. Each
 * case reads its values straight from that control's fields and text boxes, so the control must
 * already hold the user's edits. Any exception from the lookup, the save or the log write is
 * caught and sent to the error log.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;

namespace Ingress.Attendance {
    public partial class winTemplate : DXWindow {
        /// <summary>
        /// Returns nothing to the caller. Success shows only as a log entry. Failure shows either
        /// as a missing log entry, when the update returns false, or as an error log entry, when
        /// something throws. An export type name that matches no case does nothing at all.
        /// </summary>
        private void UpdateExportTemplate() {
            try {
                // Tag must be an object array with at least four items, and the fourth item names
                // the export type; otherwise the cast, the index or ToString throws and the catch
                // below logs it. The match is exact and case sensitive, so "US payroll" would fall
                // through every case.
                switch (((object[])mySelectedItem.Tag)[3].ToString()) {
                    case "Attendance Details": {
                        // The log call runs only when the update returns true; a false return
                        // skips logging with no error entry.
                        if (clsSQL.ExportAttn_Details_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), 
                            "", ucTemplateDetails.OutputPath)) {
                                // The value in the old-path position here is
                                // objExportOptions.ExportPath, not a stored old-path field, and
                                // the new value is OutputPath untrimmed. The date and time
                                // patterns are passed as literal strings, not as the formatted
                                // current time.
                                clsFuncs.WriteClientAttendanceLog("", ucTemplateDetails.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucTemplateDetails.objExportOptions.ExportPath, ucTemplateDetails.OutputPath);
                        }
                        break;
                    }
                    // Same steps as Attendance Details but with the summary update routine; it
                    // reads the same ucTemplateDetails fields.
                    case "Attendance Summary": {
                        if (clsSQL.ExportAttn_Summary_UpdateSingleRecord(ucTemplateDetails.lstrTemplateID.ToString(), 
                            "", ucTemplateDetails.OutputPath)) {
                                clsFuncs.WriteClientAttendanceLog("", ucTemplateDetails.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucTemplateDetails.objExportOptions.ExportPath, ucTemplateDetails.OutputPath);
                        }
                        break;
                    }
                    case "e-Payroll": {
                        // e-Payroll saves ucPayroll.OutputPath, but the new value it logs is
                        // txtPathUBS.Text, trimmed. The two can differ if OutputPath is not taken
                        // from that box.
                        if (clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), 
                            "", ucPayroll.OutputPath)) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayroll.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayroll.oldpath, ucPayroll.txtPathUBS.Text.Trim());
                        }
                        break;
                    }
                    case "US Payroll": {
                        // From here on each case saves the trimmed text of its own path box and
                        // logs that same trimmed text against the control's stored old path, so
                        // the saved and logged values match; for example "  out\pay.csv " is saved
                        // and logged as "out\pay.csv".
                        if (clsSQL.ExportAttn_USPayroll_UpdateSingleRecord(ucPayrollUSA.lstrTemplateID.ToString(), 
                            "", ucPayrollUSA.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollUSA.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollUSA.sPath_old, ucPayrollUSA.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Wc7 Payroll": {
                        // Wc7 Payroll saves through its own class rather than clsSQL, but keeps
                        // the same save-then-log order.
                        if (Wc7Payroll.ExportAttn_Wc7Payroll_UpdateSingleRecord(ucPayrollWc7.lstrTemplateID.ToString(), 
                            "", ucPayrollWc7.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollWc7.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollWc7.sPath_old, ucPayrollWc7.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "SQL Payroll": {
                        // SQL Payroll keeps three paths (OT, Leave, Short) under one template ID
                        // and saves each with a separate call. A false return from one call skips
                        // only its own log entry, and the next save still runs.
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), 
                            "", ucPayrollSQL.txtPathOT.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollSQL.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollSQL.sPathOT_old, ucPayrollSQL.txtPathOT.Text.Trim());
                        }
                        // Same template ID with a different path value; a successful save is
                        // logged against its matching old-path field, here sPathLeave_old.
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), 
                            "", ucPayrollSQL.txtPathLeave.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollSQL.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollSQL.sPathLeave_old, ucPayrollSQL.txtPathLeave.Text.Trim());
                        }
                        // If the first or second save throws, control jumps to the catch, so this
                        // third save never runs while the earlier ones stay saved.
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(ucPayrollSQL.lstrTemplateID.ToString(), 
                            "", ucPayrollSQL.txtPathShort.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollSQL.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollSQL.sPathShort_old, ucPayrollSQL.txtPathShort.Text.Trim());
                        }
                        break;
                    }
                    case "Million ePayroll": {
                        if (MillionPayroll.ExportAttn_MillionPayroll_UpdateSingleRecord(ucPayrollMillion.lstrTemplateID.ToString(), 
                            "", ucPayrollMillion.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollMillion.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollMillion.sPath_old, ucPayrollMillion.txtPath.Text.Trim());
                        }
                        break;
                    }
                    // "e-Payroll (GARLERO)" is a separate case from "e-Payroll" because the switch
                    // compares the whole string. It uses GarleroPayroll and its old path is held in
                    // oldpath, not in sPath_old.
                    case "e-Payroll (GARLERO)": {
                        if (GarleroPayroll.ExportAttn_Payroll_UpdateSingleRecord(ucPayrollGarlero.lstrTemplateID.ToString(), 
                            "", ucPayrollGarlero.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollGarlero.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollGarlero.oldpath, ucPayrollGarlero.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Unipay Payroll": {
                        if (UnipayPayroll.ExportAttn_UnipayPayroll_UpdateSingleRecord(ucPayrollUnipay.lstrTemplateID.ToString(), 
                            "", ucPayrollUnipay.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollUnipay.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollUnipay.sPath_old, ucPayrollUnipay.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "MYOB Payroll": {
                        if (MyobPayroll.ExportAttn_MyobPayroll_UpdateSingleRecord(ucPayrollMyob.lstrTemplateID.ToString(), 
                            "", ucPayrollMyob.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollMyob.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollMyob.sPath_old, ucPayrollMyob.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Reckon Payroll": {
                        if (ReckonPayroll.ExportAttn_ReckonPayroll_UpdateSingleRecord(ucPayrollReckon.lstrTemplateID.ToString(), 
                            "", ucPayrollReckon.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollReckon.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    ucPayrollReckon.sPath_old, ucPayrollReckon.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Datev Payroll": {
                        // Datev Payroll is saved through the Function class, with the same
                        // save-then-log steps as the other payroll cases.
                        if (Function.ExportAttn_DatevPayroll_UpdateSingleRecord(ucPayrollDatev.lstrTemplateID.ToString(), 
                            "", ucPayrollDatev.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", ucPayrollDatev.sTargetID,
                                    "yyyy-MM-dd", "hh:mm:ss",
                                    ucPayrollDatev.sPath_old, ucPayrollDatev.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Pastel Payroll": {
                        // Pastel and VIP Data call a routine named just UpdateSingleRecord, but it
                        // takes the same three arguments in the same order.
                        if (PastelPayroll.UpdateSingleRecord(ucPayrollPastel.lstrTemplateID.ToString(),
                            "", ucPayrollPastel.txtPath.Text.Trim())) {
                            clsFuncs.WriteClientAttendanceLog("", ucPayrollPastel.sTargetID,
                                "yyyy-MM-dd", "hh:mm:ss",
                                ucPayrollPastel.sPath_old, ucPayrollPastel.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "VIP Data Payroll": {
                        if (VIPPayroll.UpdateSingleRecord(ucPayrollVip.lstrTemplateID.ToString(),
                            "", ucPayrollVip.txtPath.Text.Trim())) {
                            clsFuncs.WriteClientAttendanceLog("", ucPayrollVip.sTargetID,
                                "yyyy-MM-dd", "hh:mm:ss",
                                ucPayrollVip.sPath_old, ucPayrollVip.txtPath.Text.Trim());
                        }
                        break;
                    }
                }
            }
            catch (Exception ex) {
                // Writes the full exception text, stack trace included, under the module name. The
                // method then returns normally, so the caller cannot tell that the save failed.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "", "", ex.ToString());
            }
        }
    }
}
