/*
 * Renames a template format record in the database and writes an audit entry for the rename. Each
 * of the two methods reads a kind code from element 3 of a selected item's Tag array. The code
 * selects the detail control that holds the template ID, the old name and the edited name,
 * together with the table name and the log text. The two methods differ only in which selected
 * item they read, mySelectedItem or mySelectedOldItem, and in the labels they pass to the error
 * log. Both read the same shared control instances, so those controls must already hold the
 * template being renamed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DXWindow
    {
        /// <summary>
        /// Renames the template behind mySelectedItem. It returns nothing, so the caller cannot
        /// tell a successful update from a failed one or from a caught exception.
        /// </summary>
        private void saveNewNameTemplate()
        {
            // These empty defaults survive when the kind code matches no case. In that case the
            // update call below still runs, with ID "0", an empty table name and an empty new
            // name.
            string TabeName="", strLog="",OldName="",strNewName="";
            // Stays 0 unless a case assigns it, so ToString later yields "0" for an unmatched
            // kind.
            int TempID = 0;

            try
            {
                // Tag must be an object[] with at least four elements. A null item, a different
                // Tag type or a shorter array throws, the catch below logs it, and nothing is
                // updated. The switch compares the whole string exactly and is case-sensitive, so
                // "Bank" or "bank " matches no case.
                switch (((object[])mySelectedItem.Tag)[3].ToString())
                {
                    // "side" and "bank" read from the same ucTemplateDetails instance and differ only in
                    // table and log text. Its lstrTemplateID and oldname must match whichever of
                    // the two kinds is being edited.
                    case "side":
                        TempID = ucTemplateDetails.lstrTemplateID;
                        TabeName = "Template_Side";
                        strLog = "تغییر نام فرمت - سایر";
                        OldName = ucTemplateDetails.oldname;
                        // Trim strips leading and trailing whitespace, so typing "  Payroll A  "
                        // stores and logs "Payroll A". An all-space entry becomes an empty name,
                        // and nothing here rejects it.
                        strNewName = ucTemplateDetails.txtName.Text.Trim();
                        break;
                    case "bank":
                        TempID = ucTemplateDetails.lstrTemplateID;
                        TabeName = "Template_Bank2";
                        strLog = "تغییر نام فرمت - انتقال به بانک";
                        OldName = ucTemplateDetails.oldname;
                        strNewName = ucTemplateDetails.txtName.Text.Trim();
                        break;
                    case "pay":
                        // Only "pay", "side", "bank" and "garlero" read the old name from a field
                        // called oldname. The other controls expose it as sName_old, so the field
                        // has to be checked per control when a case is added.
                        TempID = ucPayroll.lstrTemplateID;
                        TabeName = "Template_Pay";
                        strLog = "تغییر نام فرمت - پی ول";
                        OldName = ucPayroll.oldname;
                        strNewName = ucPayroll.txtName.Text.Trim();
                        break;
                    case "usa":
                        TempID = ucPayrollWc7.lstrTemplateID;
                        TabeName = "Template_USA";
                        strLog = "تغییر نام فرمت - بانک کانادا/امریکا";
                        OldName = ucPayrollWc7.sName_old;
                        strNewName = ucPayrollWc7.txtName.Text.Trim();
                        break;
                    // The kind code only selects a row of this mapping. The table name and the
                    // control are fixed per case, not derived from the code text.
                    case "sql":
                        TempID = ucPayrollSQL.lstrTemplateID;
                        TabeName = "Template_SQL";
                        strLog = "تغییر نام فرمت - حقوق رس";
                        OldName = ucPayrollSQL.sName_old;
                        strNewName = ucPayrollSQL.txtName.Text.Trim();
                        break;
                    case "mil":
                        TempID = ucPayrollMillion.lstrTemplateID;
                        TabeName = "Template_Pay_Million";
                        strLog = "تغییر نام فرمت - پی ول میلیونر";
                        OldName = ucPayrollMillion.sName_old;
                        strNewName = ucPayrollMillion.txtName.Text.Trim();
                        break;
                    case "vip":
                        TempID = ucPayrollVip.lstrTemplateID;
                        TabeName = "Template_Vip";
                        strLog = "تغییر نام فرمت - ویپس";
                        OldName = ucPayrollVip.sName_old;
                        strNewName = ucPayrollVip.txtName.Text.Trim();
                        break;
                    case "nst":
                        TempID = ucPayrollDatev.lstrTemplateID;
                        TabeName = "Template_Datev";
                        strLog = "تغییر نام فرمت - نست";
                        OldName = ucPayrollDatev.sName_old;
                        strNewName = ucPayrollDatev.txtName.Text.Trim();
                        break;
                    case "pst":
                        TempID = ucPayrollPastel.lstrTemplateID;
                        TabeName = "Template_Pastel";
                        strLog = "تغییر نام فرمت - پاستل فاکس";
                        OldName = ucPayrollPastel.sName_old;
                        strNewName = ucPayrollPastel.txtName.Text.Trim();
                        break;
                    // The garlero control, like ucPayroll and ucTemplateDetails, exposes its
                    // previous name as oldname rather than sName_old.
                    case "garlero":
                        TempID = ucPayrollGarlero.lstrTemplateID;
                        TabeName = "Template_Garlero";
                        strLog = "تغییر نام فرمت - کاکی";
                        OldName = ucPayrollGarlero.oldname;
                        strNewName = ucPayrollGarlero.txtName.Text.Trim();
                        break;
                    // "usapay" and "usa" are separate cases because the switch matches whole
                    // strings. "usapay" goes to Template_Pay_USA through ucPayrollUSA, and "usa"
                    // goes to Template_USA through ucPayrollWc7.
                    case "usapay":
                        TempID = ucPayrollUSA.lstrTemplateID;
                        TabeName = "Template_Pay_USA";
                        strLog = "تغییر نام فرمت - پی ول امریکا";
                        OldName = ucPayrollUSA.sName_old;
                        strNewName = ucPayrollUSA.txtName.Text.Trim();
                        break;
                    case "unipay":
                        TempID = ucPayrollUnipay.lstrTemplateID;
                        TabeName = "Template_Unipay";
                        strLog = "تغییر نام فرمت - یونی پی";
                        OldName = ucPayrollUnipay.sName_old;
                        strNewName = ucPayrollUnipay.txtName.Text.Trim();
                        break;
                    case "omy":
                        TempID = ucPayrollMyob.lstrTemplateID;
                        TabeName = "Template_Myob";
                        strLog = "تغییر نام فرمت - او ام وای";
                        OldName = ucPayrollMyob.sName_old;
                        strNewName = ucPayrollMyob.txtName.Text.Trim();
                        break;
                    // The code "means" maps to ucPayrollReckon and Template_Reckon. The link
                    // between this code and that table exists only in this switch, and the same
                    // link is repeated in saveOldNameTemplate.
                    case "means":
                        TempID = ucPayrollReckon.lstrTemplateID;
                        TabeName = "Template_Reckon";
                        strLog = "تغییر نام فرمت - رکن";
                        OldName = ucPayrollReckon.sName_old;
                        strNewName = ucPayrollReckon.txtName.Text.Trim();
                        break;
                }
                // The update always targets the TemplateName column of the chosen table. For
                // example, kind "pay" with ID 42 and text "Weekly" asks Template_Pay row "42" to
                // set TemplateName to "Weekly". The returned bool alone decides whether the audit
                // entry is written.
                if (clsSQL.ExportAttn_Template_UpdateSingleRecord(TempID.ToString(), TabeName, "TemplateName", strNewName))
                {
                    // The target ID in the log always comes from ucTemplateDetails, whichever format
                    // kind was renamed. The log entry is written only when the update returns
                    // true, so a failed update leaves no audit row.
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog(strLog, ucTemplateDetails.sTargetID, "ویرایش", "تغییر نام فرمت", OldName, strNewName);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the Tag cast, from reading a control or from the update ends
                // up here. The exception is logged in full and not rethrown, so the window keeps
                // running and the rename silently does not happen.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Page_winTemplate_saveNewNameTemplate", "saveNewNameTemplate()", ex.ToString());
            }
        }
        /// <summary>
        /// Same rename as saveNewNameTemplate, but the kind code comes from mySelectedOldItem. The
        /// ID and names are still read from the same control instances, so they reflect whatever
        /// those controls currently hold, not data stored on the old item.
        /// </summary>
        private void saveOldNameTemplate()
        {
            // The same empty defaults apply: an unmatched kind leads to an update call with ID "0"
            // and an empty table name.
            string TabeName = "", strLog = "", OldName = "", strNewName = "";
            int TempID = 0;

            try
            {
                // The same Tag layout is required as in saveNewNameTemplate: an object[] whose
                // element 3 holds the kind code. A wrong shape throws, and the catch below handles
                // it.
                switch (((object[])mySelectedOldItem.Tag)[3].ToString())
                {
                    // This switch duplicates the mapping in saveNewNameTemplate case for case. A
                    // new kind or a table rename has to be applied in both methods, or the two
                    // paths will write to different tables.
                    case "side":
                        TempID = ucTemplateDetails.lstrTemplateID;
                        TabeName = "Template_Side";
                        strLog = "تغییر نام فرمت - سایر";
                        OldName = ucTemplateDetails.oldname;
                        // The edited name is trimmed here too, so both rename paths store
                        // identical text for the same input.
                        strNewName = ucTemplateDetails.txtName.Text.Trim();
                        break;
                    case "bank":
                        TempID = ucTemplateDetails.lstrTemplateID;
                        TabeName = "Template_Bank2";
                        strLog = "تغییر نام فرمت - انتقال به بانک";
                        OldName = ucTemplateDetails.oldname;
                        strNewName = ucTemplateDetails.txtName.Text.Trim();
                        break;
                    case "pay":
                        TempID = ucPayroll.lstrTemplateID;
                        TabeName = "Template_Pay";
                        strLog = "تغییر نام فرمت - پی ول";
                        OldName = ucPayroll.oldname;
                        strNewName = ucPayroll.txtName.Text.Trim();
                        break;
                    case "usa":
                        TempID = ucPayrollWc7.lstrTemplateID;
                        TabeName = "Template_USA";
                        strLog = "تغییر نام فرمت - بانک کانادا/امریکا";
                        OldName = ucPayrollWc7.sName_old;
                        strNewName = ucPayrollWc7.txtName.Text.Trim();
                        break;
                    case "sql":
                        TempID = ucPayrollSQL.lstrTemplateID;
                        TabeName = "Template_SQL";
                        strLog = "تغییر نام فرمت - حقوق رس";
                        OldName = ucPayrollSQL.sName_old;
                        strNewName = ucPayrollSQL.txtName.Text.Trim();
                        break;
                    // "mil" targets Template_Pay_Million, a table separate from Template_Pay even
                    // though both names begin alike.
                    case "mil":
                        TempID = ucPayrollMillion.lstrTemplateID;
                        TabeName = "Template_Pay_Million";
                        strLog = "تغییر نام فرمت - پی ول میلیونر";
                        OldName = ucPayrollMillion.sName_old;
                        strNewName = ucPayrollMillion.txtName.Text.Trim();
                        break;
                    case "vip":
                        TempID = ucPayrollVip.lstrTemplateID;
                        TabeName = "Template_Vip";
                        strLog = "تغییر نام فرمت - ویپس";
                        OldName = ucPayrollVip.sName_old;
                        strNewName = ucPayrollVip.txtName.Text.Trim();
                        break;
                    case "nst":
                        TempID = ucPayrollDatev.lstrTemplateID;
                        TabeName = "Template_Datev";
                        strLog = "تغییر نام فرمت - نست";
                        OldName = ucPayrollDatev.sName_old;
                        strNewName = ucPayrollDatev.txtName.Text.Trim();
                        break;
                    case "pst":
                        TempID = ucPayrollPastel.lstrTemplateID;
                        TabeName = "Template_Pastel";
                        strLog = "تغییر نام فرمت - پاستل فاکس";
                        OldName = ucPayrollPastel.sName_old;
                        strNewName = ucPayrollPastel.txtName.Text.Trim();
                        break;
                    case "garlero":
                        TempID = ucPayrollGarlero.lstrTemplateID;
                        TabeName = "Template_Garlero";
                        strLog = "تغییر نام فرمت - کاکی";
                        // As in the other method, garlero reads oldname while most payroll
                        // controls read sName_old.
                        OldName = ucPayrollGarlero.oldname;
                        strNewName = ucPayrollGarlero.txtName.Text.Trim();
                        break;
                    case "usapay":
                        TempID = ucPayrollUSA.lstrTemplateID;
                        TabeName = "Template_Pay_USA";
                        strLog = "تغییر نام فرمت - پی ول امریکا";
                        OldName = ucPayrollUSA.sName_old;
                        strNewName = ucPayrollUSA.txtName.Text.Trim();
                        break;
                    case "unipay":
                        TempID = ucPayrollUnipay.lstrTemplateID;
                        TabeName = "Template_Unipay";
                        strLog = "تغییر نام فرمت - یونی پی";
                        OldName = ucPayrollUnipay.sName_old;
                        strNewName = ucPayrollUnipay.txtName.Text.Trim();
                        break;
                    case "omy":
                        TempID = ucPayrollMyob.lstrTemplateID;
                        TabeName = "Template_Myob";
                        strLog = "تغییر نام فرمت - او ام وای";
                        OldName = ucPayrollMyob.sName_old;
                        strNewName = ucPayrollMyob.txtName.Text.Trim();
                        break;
                    case "means":
                        TempID = ucPayrollReckon.lstrTemplateID;
                        TabeName = "Template_Reckon";
                        strLog = "تغییر نام فرمت - رکن";
                        OldName = ucPayrollReckon.sName_old;
                        strNewName = ucPayrollReckon.txtName.Text.Trim();
                        break;
                }
                // Only the kind code's source differs from the other method; the update and its
                // success check are the same.
                if (clsSQL.ExportAttn_Template_UpdateSingleRecord(TempID.ToString(), TabeName, "TemplateName", strNewName))
                {
                    // As above, the target ID comes from ucTemplateDetails for every kind, and logging
                    // happens only after a successful update.
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog(strLog, ucTemplateDetails.sTargetID, "ویرایش", "تغییر نام فرمت", OldName, strNewName);
                }
            }
            catch (Exception ex)
            {
                // The labels passed here name saveOldNameTemplate, so error-log entries show which
                // of the two rename paths failed. As before, the exception is swallowed after it
                // is logged.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Page_winTemplate_saveOldNameTemplate", "saveOldNameTemplate()", ex.ToString());
            }
        }
    }
}
