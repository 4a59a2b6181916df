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
        /// Saves the path of the export template chosen in mySelectedItem and writes one activity
        /// log entry for each save that reports success. Any exception is caught and written to the
        /// error log, so a failed save never reaches the caller and leaves no activity entry.
        /// </summary>
        private void UpdateExportTemplate() {
            try {
                // The export kind is read from element 3 of the object array in the selected
                // item's Tag. If Tag is not an object array, or has fewer than four elements, the
                // exception is caught below. A kind that matches no case saves nothing and logs
                // nothing.
                switch (((object[])mySelectedItem.Tag)[3].ToString()) {
                    case "Attendance Details": {
                        // Attendance Details and Attendance Summary save OutputPath. Their log
                        // entry pairs objExportOptions.ExportPath with OutputPath, where the
                        // payroll kinds pair a stored old path with the text box value.
                        if (clsSQL.ExportAttn_Details_UpdateSingleRecord(TDPHM7pUdBF.lstrTemplateID.ToString(), 
                            "", TDPHM7pUdBF.OutputPath)) {
                                // The log is written only when the update returns true, so a
                                // rejected save leaves no activity entry.
                                clsFuncs.WriteClientAttendanceLog("", TDPHM7pUdBF.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    TDPHM7pUdBF.objExportOptions.ExportPath, TDPHM7pUdBF.OutputPath);
                        }
                        break;
                    }
                    case "Attendance Summary": {
                        if (clsSQL.ExportAttn_Summary_UpdateSingleRecord(TDPHM7pUdBF.lstrTemplateID.ToString(), 
                            "", TDPHM7pUdBF.OutputPath)) {
                                clsFuncs.WriteClientAttendanceLog("", TDPHM7pUdBF.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    TDPHM7pUdBF.objExportOptions.ExportPath, TDPHM7pUdBF.OutputPath);
                        }
                        break;
                    }
                    case "e-Payroll": {
                        // e-Payroll saves z04HMZyQvZR.OutputPath, but the new value it logs is
                        // txtPathUBS.Text, trimmed. The two can differ if OutputPath is not taken
                        // from that box.
                        if (clsSQL.ExportAttn_Payroll_UpdateSingleRecord(z04HMZyQvZR.lstrTemplateID.ToString(), 
                            "", z04HMZyQvZR.OutputPath)) {
                                clsFuncs.WriteClientAttendanceLog("", z04HMZyQvZR.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    z04HMZyQvZR.oldpath, z04HMZyQvZR.txtPathUBS.Text.Trim());
                        }
                        break;
                    }
                    case "US Payroll": {
                        // The path is trimmed once for the save and again for the log. If the trim
                        // is removed in one place only, the stored path and the logged path can
                        // differ by surrounding spaces.
                        if (clsSQL.ExportAttn_USPayroll_UpdateSingleRecord(KGxHMCnHuVx.lstrTemplateID.ToString(), 
                            "", KGxHMCnHuVx.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", KGxHMCnHuVx.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    KGxHMCnHuVx.sPath_old, KGxHMCnHuVx.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Wc7 Payroll": {
                        if (Wc7Payroll.ExportAttn_Wc7Payroll_UpdateSingleRecord(t4aHMxqyfP9.lstrTemplateID.ToString(), 
                            "", t4aHMxqyfP9.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", t4aHMxqyfP9.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    t4aHMxqyfP9.sPath_old, t4aHMxqyfP9.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "SQL Payroll": {
                        // SQL Payroll has three paths: OT, Leave and Short. Each is saved by its
                        // own call with the same template ID, and each is logged only if its own
                        // save succeeds.
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(HxIHMoRurF3.lstrTemplateID.ToString(), 
                            "", HxIHMoRurF3.txtPathOT.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", HxIHMoRurF3.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    HxIHMoRurF3.sPathOT_old, HxIHMoRurF3.txtPathOT.Text.Trim());
                        }
                        // This save runs even if the OT save returned false, so the three paths
                        // can end up partly saved. Whether a later call replaces the earlier value
                        // for this template ID depends on
                        // ExportAttn_SQLPayroll_UpdateSingleRecord.
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(HxIHMoRurF3.lstrTemplateID.ToString(), 
                            "", HxIHMoRurF3.txtPathLeave.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", HxIHMoRurF3.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    HxIHMoRurF3.sPathLeave_old, HxIHMoRurF3.txtPathLeave.Text.Trim());
                        }
                        if (SqlPayroll.ExportAttn_SQLPayroll_UpdateSingleRecord(HxIHMoRurF3.lstrTemplateID.ToString(), 
                            "", HxIHMoRurF3.txtPathShort.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", HxIHMoRurF3.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    HxIHMoRurF3.sPathShort_old, HxIHMoRurF3.txtPathShort.Text.Trim());
                        }
                        break;
                    }
                    case "Million ePayroll": {
                        if (MillionPayroll.ExportAttn_MillionPayroll_UpdateSingleRecord(qibHMeZfkIp.lstrTemplateID.ToString(), 
                            "", qibHMeZfkIp.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", qibHMeZfkIp.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    qibHMeZfkIp.sPath_old, qibHMeZfkIp.txtPath.Text.Trim());
                        }
                        break;
                    }
                    // "e-Payroll (GARLERO)" is a separate case from "e-Payroll" because the switch
                    // compares the whole string. It uses GarleroPayroll and its old path is held in
                    // oldpath, not in sPath_old.
                    case "e-Payroll (GARLERO)": {
                        if (GarleroPayroll.ExportAttn_Payroll_UpdateSingleRecord(PQRHMWHHIN1.lstrTemplateID.ToString(), 
                            "", PQRHMWHHIN1.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", PQRHMWHHIN1.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    PQRHMWHHIN1.oldpath, PQRHMWHHIN1.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Unipay Payroll": {
                        if (UnipayPayroll.ExportAttn_UnipayPayroll_UpdateSingleRecord(xYwHMnN7LuM.lstrTemplateID.ToString(), 
                            "", xYwHMnN7LuM.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", xYwHMnN7LuM.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    xYwHMnN7LuM.sPath_old, xYwHMnN7LuM.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "MYOB Payroll": {
                        if (MyobPayroll.ExportAttn_MyobPayroll_UpdateSingleRecord(g0fHMjqLGJD.lstrTemplateID.ToString(), 
                            "", g0fHMjqLGJD.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", g0fHMjqLGJD.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    g0fHMjqLGJD.sPath_old, g0fHMjqLGJD.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Reckon Payroll": {
                        if (ReckonPayroll.ExportAttn_ReckonPayroll_UpdateSingleRecord(d8tHMwQs8ML.lstrTemplateID.ToString(), 
                            "", d8tHMwQs8ML.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", d8tHMwQs8ML.sTargetID, 
                                    "yyyy-MM-dd", "hh:mm:ss", 
                                    d8tHMwQs8ML.sPath_old, d8tHMwQs8ML.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Datev Payroll": {
                        if (Function.ExportAttn_DatevPayroll_UpdateSingleRecord(NstHMDhX9Yv.lstrTemplateID.ToString(), 
                            "", NstHMDhX9Yv.txtPath.Text.Trim())) {
                                clsFuncs.WriteClientAttendanceLog("", NstHMDhX9Yv.sTargetID,
                                    "yyyy-MM-dd", "hh:mm:ss",
                                    NstHMDhX9Yv.sPath_old, NstHMDhX9Yv.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "Pastel Payroll": {
                        // Pastel Payroll and VIP Data Payroll call UpdateSingleRecord with the
                        // same arguments as the other kinds: template ID, an empty string, and the
                        // trimmed path.
                        if (PastelPayroll.UpdateSingleRecord(s5IHMT5niuE.lstrTemplateID.ToString(),
                            "", s5IHMT5niuE.txtPath.Text.Trim())) {
                            clsFuncs.WriteClientAttendanceLog("", s5IHMT5niuE.sTargetID,
                                "yyyy-MM-dd", "hh:mm:ss",
                                s5IHMT5niuE.sPath_old, s5IHMT5niuE.txtPath.Text.Trim());
                        }
                        break;
                    }
                    case "VIP Data Payroll": {
                        if (VIPPayroll.UpdateSingleRecord(vW5HMhu0B51.lstrTemplateID.ToString(),
                            "", vW5HMhu0B51.txtPath.Text.Trim())) {
                            clsFuncs.WriteClientAttendanceLog("", vW5HMhu0B51.sTargetID,
                                "yyyy-MM-dd", "hh:mm:ss",
                                vW5HMhu0B51.sPath_old, vW5HMhu0B51.txtPath.Text.Trim());
                        }
                        break;
                    }
                }
            }
            catch (Exception ex) {
                // Only the full exception text goes to the error log, tagged with the module name.
                // Nothing is shown to the user from here.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "", "", ex.ToString());
            }
        }
    }
}
