/*
 * Saves the export template chosen in the tree by reading its kind from the selected item's Tag
 * and writing the matching options panel back to storage. Every kind follows one sequence:
 * validate the trimmed name, rename through TemplateNameHelper and reload the template list,
 * refresh the attendance grid paths when a path changed, write the kind's settings, switch the
 * window and panel between edit and view mode, and send a new name to the attendance call panel.
 * The old* and *_old fields on each panel are the baseline for every change test. The steps do not
 * form a transaction, so a failure after the rename or a settings write leaves those writes in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using AppLib.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        #region Export With Options

        /// <summary>
        /// Saves the template selected in the tree, choosing the options panel by the kind name
        /// stored at index 3 of the item's Tag array. Returns false when the name is empty, when
        /// the new name is already used, or when any step throws. Returns true otherwise, including
        /// for a kind no branch handles, which saves nothing. Every successful save flips the
        /// window between edit and view mode.
        /// </summary>
        private bool SaveTemplate()
        {
            // Any exception is logged and turns into a false return. Steps that already ran before
            // the failure, such as a rename or a settings write, are not undone.
            try
            {
                // Attendance file exports and text-file exports share one options panel and one
                // save path. They differ only in the terminal ID length set below.
                if (((System.Object[])this.mySelectedItem.Tag)[3].ToString() == "ExportWithOptions" || ((System.Object[])this.mySelectedItem.Tag)[3].ToString() == "ExportTextFileOptions")
                {
                    // A name made only of spaces counts as empty, because every name check and the
                    // rename use the trimmed text.
                    if (string.IsNullOrEmpty(this.ucExportWithOptions.txtName.Text.Trim()))
                    {
                        // The message text goes through PopulateMultilangual before it is shown,
                        // with the software name as the box title. Every branch below uses the
                        // same two messages.
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                            AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // Putting the stored name back keeps the text box in line with what is
                        // saved, so the next comparison with oldname does not see a pending
                        // rename.
                        this.ucExportWithOptions.txtName.Text = this.ucExportWithOptions.oldname;
                        // An empty name ends the save here, before any rename or settings write,
                        // and leaves isEditMode and IsEditState as they were.
                        return false;
                    }
                    else
                    {
                        // The rename runs first so that a duplicate name stops the whole save
                        // before any option or path is written.
                        if (this.ucExportWithOptions.oldname != this.ucExportWithOptions.txtName.Text.Trim())
                        {
                            // A false result means the name is already taken. Nothing is renamed
                            // in that case, and the method leaves with the old name restored.
                            if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportWithOptions.txtName.Text.Trim()))
                            {
                                // RenameTemplate receives the trimmed text, so the stored name
                                // never keeps leading or trailing spaces, even when the text box
                                // still shows them.
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                    "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportWithOptions.txtName.Text = this.ucExportWithOptions.oldname;
                                // This exit comes before the path refresh and
                                // UpdateAttendanceSettings, so a name that is already taken leaves
                                // every stored option unchanged.
                                return false;
                            }
                            else
                            {
                                //  เปลี่ยนชื่อใหม่
                                this.LoadAttendanceTemplate();
                            }
                        }

                        // The attendance grid path column is refreshed only when the output path
                        // differs from the one held in the loaded options.
                        if (this.ucExportWithOptions.objExportOptions.ExportPath != this.ucExportWithOptions.OutputPath)
                        {
                            // The refresh runs before UpdateAttendanceSettings, so it still
                            // happens when that later write throws and the method returns false.
                            this.SetGridAttendance_Path_NotCheck();
                        }

                        // The object is filled only from the panel controls below, and nothing is
                        // copied from the loaded objExportOptions. Any property not set here keeps
                        // its ExportAttnOptions default.
                        AppLib.Data.model.ExportAttnOptions objExportOptions = new AppLib.Data.model.ExportAttnOptions();

                        // Flags are stored as the strings "TRUE" and "FALSE", not as booleans. An
                        // unchecked or indeterminate check box (IsChecked false or null) stores
                        // "FALSE".
                        objExportOptions.Delimited = this.ucExportWithOptions.chkDelimited.IsChecked == true ? "TRUE" : "FALSE";
                        objExportOptions.Hundredth = this.ucExportWithOptions.chkHundredth.IsChecked == true ? "TRUE" : "FALSE";
                        objExportOptions.Append = this.ucExportWithOptions.chkAppend.IsChecked == true ? "TRUE" : "FALSE";
                        objExportOptions.JobCosting = this.ucExportWithOptions.chkJobCosting.IsChecked == true ? "TRUE" : "FALSE";
                        // SplitTerminalID is its own flag, stored apart from the Before/After
                        // placement chosen below. The two do not affect each other here.
                        objExportOptions.SplitTerminalID = this.ucExportWithOptions.chkTerIDSplit.IsChecked == true ? "TRUE" : "FALSE";
                        // LeaveHour is the last plain check box flag. Terminal ID placement, which
                        // follows, is a three-way value rather than "TRUE"/"FALSE".
                        objExportOptions.LeaveHour = this.ucExportWithOptions.chkLeaveHour.IsChecked == true ? "TRUE" : "FALSE";

                        // "None" is the default. When both Before and After are checked, Before
                        // wins because it is tested first.
                        objExportOptions.TerminalID = "None";
                        if (this.ucExportWithOptions.chkTerIDBefore.IsChecked == true)
                        {
                            objExportOptions.TerminalID = "Before";
                        }
                        else if (this.ucExportWithOptions.chkTerIDAfter.IsChecked == true)
                        {
                            objExportOptions.TerminalID = "After";
                        }

                        // A combo box with nothing selected stores an empty string instead of
                        // failing on a null EditValue.
                        objExportOptions.Separated = (this.ucExportWithOptions.cboSeparated.EditValue ?? "").ToString();
                        objExportOptions.HourFormat = (this.ucExportWithOptions.cboHourFormat.EditValue ?? "").ToString();
                        // The date format is stored as the selected EditValue text. No check
                        // against a list of allowed formats is made here.
                        objExportOptions.DateFormat = (this.ucExportWithOptions.cboDateFormat.EditValue ?? "").ToString();

                        // Text-file exports always store a terminal ID length of "5". Other
                        // exports take the typed length as it is, with no number check here.
                        objExportOptions.TerminalIDLength = ((System.Object[])this.mySelectedItem.Tag)[3].ToString() == "ExportTextFileOptions" ? "5" : this.ucExportWithOptions.txtTerminalLength.Text.Trim();

                        // When the ODBC text already begins with the Jet provider prefix, only
                        // that prefix is kept. Otherwise the prefix ending in "Data Source=" is
                        // used. If ODBC is not chosen, the prefix with "Data Source=" is always
                        // stored.
                        string _path = this.ucExportWithOptions.txtPathOdbc.Text.Trim().StartsWith("Provider=Microsoft.Jet.OLEDB.4.0;") ? "Provider=Microsoft.Jet.OLEDB.4.0;" : "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
                        // Either way only a fixed provider prefix is stored. No part of the typed
                        // ODBC text beyond that prefix is copied into MDB.
                        objExportOptions.MDB = this.ucExportWithOptions.rdOdbc.IsChecked == true ? _path : "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
                        objExportOptions.ColumnHeader = this.ucExportWithOptions.chkHeader.IsChecked == true ? "TRUE" : "FALSE";
                        // A checked box stores "Decimal". An unchecked one stores the hour pattern
                        // "Hourddd:dd".
                        objExportOptions.HourLength = this.ucExportWithOptions.chkHourFormat.IsChecked == true ? "Decimal" : "Hourddd:dd";
                        // GroupBy is the last value set before the object is written. Anything
                        // added to ExportAttnOptions later must be filled before the
                        // UpdateAttendanceSettings call, or it keeps its default.
                        objExportOptions.GroupBy = (this.ucExportWithOptions.cboGroupBy.EditValue ?? "").ToString();

                        // The options are written before the grid is reloaded, so the grid shows
                        // the saved values.
                        this.UpdateAttendanceSettings(objExportOptions);

                        this.SetGridAttendance();

                        // Saving acts as a toggle. A save while editing returns to view mode, and
                        // a save in view mode enters edit mode. The global IsEditState always
                        // follows the window's isEditMode.
                        if (this.isEditMode)
                        {
                            // The window and the panel are switched together, so their controls
                            // always share one enabled state. The same four steps appear in every
                            // branch.
                            this.EnabledController(false);
                            this.ucExportWithOptions.EnabledController(false);
                            this.isEditMode = false;
                            AppLib.IngressLib.SystemSettings.IsEditState = false;
                        }
                        else
                        {
                            this.EnabledController(true);
                            this.ucExportWithOptions.EnabledController(true);
                            this.isEditMode = true;
                            AppLib.IngressLib.SystemSettings.IsEditState = true;
                        }

                        // oldname still holds the name from before this save, so this test is true
                        // exactly when the rename above succeeded. The call panel is then updated
                        // with the new name.
                        if (this.ucExportWithOptions.oldname != this.ucExportWithOptions.txtName.Text.Trim())
                        {
                            //  update ชื่อ Template ลง Call Panel Attendance
                            this.StoreAttendanceDetailsCallPanel(this.ucExportWithOptions.lstrTemplateID, this.ucExportWithOptions.sStatus);
                        }
                    }
                }
                else
                {
                    // Every remaining kind has its own panel. Each one repeats the same steps in
                    // order: check the name, rename, refresh paths, save, toggle the mode, and
                    // update the call panel.
                    string template = ((System.Object[])this.mySelectedItem.Tag)[3].ToString();

                    // The match is exact and case-sensitive. A kind whose casing differs from a
                    // case label is treated as unhandled.
                    switch (template)
                    {
                        case "ExportPayrollOptions":
                            // The payroll branch does not use one save call. It writes each group
                            // of settings separately, and only when that group differs from the
                            // value captured when the template was loaded.
                            if (string.IsNullOrEmpty(this.ucExportPayrollOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportPayrollOptions.txtName.Text = this.ucExportPayrollOptions.oldname;
                                // An empty payroll name returns before oldpath, oldcompany or any
                                // other baseline is compared, so no payroll setting is written.
                                return false;
                            }
                            else
                            {
                                // A successful rename reloads the template list at once. The new
                                // name stays even if a later write in this branch throws and the
                                // method returns false.
                                if (this.ucExportPayrollOptions.oldname != this.ucExportPayrollOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportPayrollOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        // The text box gets oldname back, so the next save
                                        // compares the stored name with itself and does not try
                                        // the same taken name again.
                                        this.ucExportPayrollOptions.txtName.Text = this.ucExportPayrollOptions.oldname;
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // The path refresh compares the current output path with oldpath,
                                // the path captured when the template was loaded.
                                if (this.ucExportPayrollOptions.oldpath != this.ucExportPayrollOptions.OutputPath) this.SetGridAttendance_Path_NotCheck();

                                // A missing company selection counts as an empty string. Changing
                                // the company reloads the meal allowance template.
                                string MealAllowance_Company = this.ucExportPayrollOptions.cboCompany.EditValue != null ? this.ucExportPayrollOptions.cboCompany.EditValue.ToString() : "";
                                if (this.ucExportPayrollOptions.oldcompany != MealAllowance_Company) this.LoadMealAllowanceTemplate();

                                // When the system hour format is Decimal, the work hours go
                                // through ConvertHHTOHM before they are compared and saved.
                                // Otherwise the typed text is used as it is.
                                string _A = AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHHTOHM(this.ucExportPayrollOptions.txtWorkHour.Text.Trim()) : this.ucExportPayrollOptions.txtWorkHour.Text.Trim();
                                // _B and _C become the second and third values of the comparison
                                // string built below.
                                string _B = this.ucExportPayrollOptions.chkMealAllowance.IsChecked == true ? "TRUE" : "FALSE";
                                string _C = this.ucExportPayrollOptions.chkShiftAllowance.IsChecked == true ? "TRUE" : "FALSE";
                                // _E and _F are compared with sUid_old and sEmployeeID_old using
                                // these exact literals. An unchecked rdbUserID gives "Terminal"
                                // and calls EditUIDSize_NotCheck only if sUid_old is not already
                                // "Terminal".
                                string _E = this.ucExportPayrollOptions.rdbUserID.IsChecked == true ? "UserID" : "Terminal";
                                string _F = this.ucExportPayrollOptions.rdbEmploymentID.IsChecked == true ? "EmploymentID" : "None";
                                
                                // The user ID size and the employment ID digit settings are
                                // rewritten only when their radio choice changed.
                                if (this.ucExportPayrollOptions.sUid_old != _E) this.EditUIDSize_NotCheck(_E);
                                // The two ID writes do not depend on each other. On one save
                                // either, both or neither may run.
                                if (this.ucExportPayrollOptions.sEmployeeID_old != _F) this.CheckDigitEmpID_NotCheckGrid(_F);

                                // _J is computed first but goes last in the comparison string. _K
                                // and _L are stored as "TRUE" or "FALSE" like the other flags.
                                string _J = this.ucExportPayrollOptions.rdTextFile.IsChecked == true ? "textfile" : "payroll";
                                string _K = this.ucExportPayrollOptions.chkShortHour.IsChecked == true ? "TRUE" : "FALSE";
                                string _L = this.ucExportPayrollOptions.chkLateInEarlyOut.IsChecked == true ? "TRUE" : "FALSE";
                                // _M is "Leave" only when rdb1 is checked. An unchecked or
                                // indeterminate rdb1 gives "OT".
                                string _M = this.ucExportPayrollOptions.rdb1.IsChecked == true ? "Leave" : "OT";
                                // The comparison string must list the values in the order
                                // A,B,C,K,L,M,J, matching how oldoptions was built, or every save
                                // will look like a change. Example:
                                // "8:00,TRUE,FALSE,FALSE,TRUE,Leave,textfile". The six trailing
                                // empty strings fill parameters that this template does not use.
                                if (this.ucExportPayrollOptions.oldoptions != _A + "," + _B + "," + _C + "," + _K + "," + _L + "," + _M + "," + _J) this.SaveOptions_NotCheck(_A, _B, _C, _K, _L, _M, _J, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                                // Eight combo box indexes are joined with commas, and a box with
                                // no selection adds -1. Example: "0,1,0,1,2,0,0,1".
                                string _wot = this.ucExportPayrollOptions.cboWWork.SelectedIndex.ToString() + "," + this.ucExportPayrollOptions.cboWOT.SelectedIndex.ToString() + ","
                                    + this.ucExportPayrollOptions.cboHWork.SelectedIndex.ToString() + "," + this.ucExportPayrollOptions.cboHOT.SelectedIndex.ToString() + ","
                                    + this.ucExportPayrollOptions.cboRWork.SelectedIndex.ToString() + "," + this.ucExportPayrollOptions.cboROT.SelectedIndex.ToString() + ","
                                    + this.ucExportPayrollOptions.cboOWork.SelectedIndex.ToString() + "," + this.ucExportPayrollOptions.cboOOT.SelectedIndex.ToString();
                                // The indexes are written only when the joined string differs from
                                // oldwot.
                                if (this.ucExportPayrollOptions.oldwot != _wot) this.SaveWot_NotCheck(_wot);

                                // The selected grid fields are saved only when they differ from
                                // the set loaded with the template.
                                string __selectedfields = this.GetGridSelectedFields();
                                // GetGridSelectedFields is called once, and the same string is
                                // both compared and passed to ExportPayrollSelectFields.
                                if (this.ucExportPayrollOptions.oldselectedfields != __selectedfields) this.ExportPayrollSelectFields(__selectedfields);

                                //  Leave types
                                int __id = 0;
                                // __stb gathers the "id,description|" pairs. __err later receives
                                // the trimmed result, and that is the value compared and saved.
                                string __desc = string.Empty;
                                string __err = string.Empty;
                                StringBuilder __stb = new StringBuilder();
                                // A null grid source leaves the leave type list empty.
                                using (DataTable dtGrid = (DataTable)this.ucExportPayrollOptions.grdLeave.ItemsSource)
                                {
                                    if (dtGrid != null)
                                    {
                                        foreach (DataRow Dr in dtGrid.Rows)
                                        {
                                            // A LeaveID that is DBNull or not a number throws
                                            // here. The catch below then ends the save with false,
                                            // after the earlier writes in this branch have already
                                            // been made.
                                            __id = Convert.ToInt32(Dr["LeaveID"]);
                                            // Leave_description is read with ToString, so a DBNull
                                            // description becomes "" and the test below skips the
                                            // row.
                                            __desc = Dr["Leave_description"].ToString();
                                            // Rows whose description is "Work" or empty are left
                                            // out, so only real leave types are saved.
                                            if (__desc != "Work" && __desc != "") __stb.Append(__id.ToString() + "," + __desc).Append("|");
                                        }
                                    }
                                }

                                // The trailing "|" is trimmed. Example: rows (1,Sick), (2,Work)
                                // and (3,Annual) give "1,Sick|3,Annual". No kept rows give "".
                                __err = __stb.ToString();
                                if (__err.Length > 0) __err = __err.Remove(__err.Length - 1);

                                // The whole joined string is compared, so a change in row order
                                // alone also rewrites LeaveType.
                                if (this.ucExportPayrollOptions.sLeaveType_old != __err)
                                {
                                    // Single quotes in descriptions are doubled so the text stays
                                    // inside the SQL string literal.
                                    string query = "Update export_payroll_settings set LeaveType = '" + __err.Replace("'", "''") + "' where PayrollID = " + this.ucExportPayrollOptions.lstrTemplateID.ToString() + "";
                                    // This statement targets export_payroll_settings by PayrollID,
                                    // not the iAS_ExportAttn_PayrollTemplate table used by the
                                    // Unipay and MYOB savers, although both run through
                                    // ExportAttn_Payroll_Leave.
                                    AppLib.Data.Function.ExportAttn_Payroll_Leave(query);
                                }

                                // The mode switch runs only after every payroll write above has
                                // returned without throwing.
                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucExportPayrollOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucExportPayrollOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // Because oldname is not updated in this method, this test is
                                // still true after a successful rename.
                                if (this.ucExportPayrollOptions.oldname != this.ucExportPayrollOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucExportPayrollOptions.lstrTemplateID, "ExportPayrollOptions");
                                }
                            }

                            // The break leads to the shared return true after the switch.
                            break;

                        // This panel keeps its loaded name in sName_old instead of oldname, and
                        // every name test in this branch reads that field.
                        case "ExportSailingOfficeOptions":
                            if (string.IsNullOrEmpty(this.ucExportSailingOfficeOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportSailingOfficeOptions.txtName.Text = this.ucExportSailingOfficeOptions.sName_old;
                                // Returning before the three path checks leaves every Sailing
                                // Office setting untouched when the name is empty.
                                return false;
                            }
                            else
                            {
                                // A successful rename reloads the template list before any path or
                                // setting in this branch is handled.
                                if (this.ucExportSailingOfficeOptions.sName_old != this.ucExportSailingOfficeOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportSailingOfficeOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucExportSailingOfficeOptions.txtName.Text = this.ucExportSailingOfficeOptions.sName_old;
                                        // A taken name exits before the three path tests, so no
                                        // grid refresh happens even if the paths were edited too.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }
                                // Each of the three paths is checked on its own. The grid path
                                // refresh can therefore run up to three times when several paths
                                // changed.
                                if (this.ucExportSailingOfficeOptions.sPathLeave_old != this.ucExportSailingOfficeOptions.txtPathLeave.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                if (this.ucExportSailingOfficeOptions.sPathOT_old != this.ucExportSailingOfficeOptions.txtPathOT.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                if (this.ucExportSailingOfficeOptions.sPathShort_old != this.ucExportSailingOfficeOptions.txtPathShort.Text.Trim()) this.SetGridAttendance_Path_NotCheck();

                                // The Sailing Office settings are saved after the path refresh,
                                // following the same order as the other branches.
                                this.ExportSailingOfficeSave();

                                // The mode switch follows ExportSailingOfficeSave, so if that call
                                // throws, the mode stays unchanged and the method returns false.
                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucExportSailingOfficeOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucExportSailingOfficeOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // Here the kind is passed to the call panel as a literal string,
                                // while the attendance branch passes the panel's sStatus field.
                                if (this.ucExportSailingOfficeOptions.sName_old != this.ucExportSailingOfficeOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucExportSailingOfficeOptions.lstrTemplateID, "ExportSailingOfficeOptions");
                                }
                            }

                            break;

                        // Excel exports keep one output path in txtPath. Its trimmed text is
                        // compared with sPath_old.
                        case "ExportExcelOptions":
                            if (string.IsNullOrEmpty(this.ucExportExcelOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportExcelOptions.txtName.Text = this.ucExportExcelOptions.sName_old;
                                // An empty Excel name exits before sPath_old is read, so neither
                                // the path refresh nor ExportExcelSave runs.
                                return false;
                            }
                            else
                            {
                                if (this.ucExportExcelOptions.sName_old != this.ucExportExcelOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportExcelOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucExportExcelOptions.txtName.Text = this.ucExportExcelOptions.sName_old;
                                        // A taken name returns before the Excel path or settings
                                        // are touched, leaving the text box back on sName_old.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // Only trimmed text is compared, so adding spaces around an
                                // unchanged path does not trigger the refresh.
                                if (this.ucExportExcelOptions.sPath_old != this.ucExportExcelOptions.txtPath.Text.Trim())
                                {
                                    this.SetGridAttendance_Path_NotCheck();
                                }

                                // ExportExcelSave is called on every pass that gets this far. No
                                // change test guards the call here, unlike the per-group tests in
                                // the payroll branch.
                                this.ExportExcelSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucExportExcelOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucExportExcelOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // After a successful rename this test is true, so the call panel
                                // receives the template ID together with the literal
                                // "ExportExcelOptions".
                                if (this.ucExportExcelOptions.sName_old != this.ucExportExcelOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucExportExcelOptions.lstrTemplateID, "ExportExcelOptions");
                                }
                            }
                            break;

                        // The wage sheet uses the same sName_old and sPath_old baselines as the
                        // Excel panel but saves through SaveExportPathWithExcelWage.
                        case "ExportExcelWage":
                            if (string.IsNullOrEmpty(this.ucExportExcelWage.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                   AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportExcelWage.txtName.Text = this.ucExportExcelWage.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucExportExcelWage.sName_old != this.ucExportExcelWage.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportExcelWage.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucExportExcelWage.txtName.Text = this.ucExportExcelWage.sName_old;
                                        // This return also skips the call panel update, so the
                                        // call panel keeps the name it had before.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // A changed path refreshes the grid once, before
                                // SaveExportPathWithExcelWage writes the settings.
                                if (this.ucExportExcelWage.sPath_old != this.ucExportExcelWage.txtPath.Text.Trim())
                                {
                                    this.SetGridAttendance_Path_NotCheck();
                                }

                                // The save runs whether or not the path changed.
                                this.SaveExportPathWithExcelWage();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucExportExcelWage.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucExportExcelWage.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The literal "ExportExcelWage" passed here matches this case
                                // label.
                                if (this.ucExportExcelWage.sName_old != this.ucExportExcelWage.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucExportExcelWage.lstrTemplateID, "ExportExcelWage");
                                }
                            }
                            break;


                        // Like the payroll panel, the OT sheet panel keeps its baseline in oldname
                        // and oldpath rather than sName_old and sPath_old.
                        case "ExportExcelOT":
                            if (string.IsNullOrEmpty(this.ucExportExcelOT.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucExportExcelOT.txtName.Text = this.ucExportExcelOT.oldname;
                                return false;
                            }
                            else
                            {
                                // With oldname "Daily" and text " Weekly ", the trimmed "Weekly"
                                // differs, so RenameTemplate is tried with "Weekly". With text
                                // "Daily " no rename is tried.
                                if (this.ucExportExcelOT.oldname != this.ucExportExcelOT.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucExportExcelOT.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucExportExcelOT.txtName.Text = this.ucExportExcelOT.oldname;
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // The payroll branch compares oldpath with an OutputPath property,
                                // but this test reads the trimmed txtPath text.
                                if (this.ucExportExcelOT.oldpath != this.ucExportExcelOT.txtPath.Text.Trim())
                                {
                                    this.SetGridAttendance_Path_NotCheck();
                                }

                                // SaveExportPathWithExcelOT runs after the refresh and before the
                                // mode switch, the same order as the other sheet kinds.
                                this.SaveExportPathWithExcelOT();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucExportExcelOT.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucExportExcelOT.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The test reads oldname again, so it is still true after a
                                // rename, just as in the payroll branch.
                                if (this.ucExportExcelOT.oldname != this.ucExportExcelOT.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucExportExcelOT.lstrTemplateID, "ExportExcelOT");
                                }
                            }
                            break;

                        // The three database kinds, MSSQL, MySQL and Oracle, share one shape:
                        // sName_old and sPath_old as baselines, one save call, and the literal
                        // kind passed to the call panel.
                        case "MSSQLOptions":
                            if (string.IsNullOrEmpty(this.ucMSSQLOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucMSSQLOptions.txtName.Text = this.ucMSSQLOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucMSSQLOptions.sName_old != this.ucMSSQLOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucMSSQLOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucMSSQLOptions.txtName.Text = this.ucMSSQLOptions.sName_old;
                                        // A taken name exits here with the text box restored and
                                        // no MSSQL setting written.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                if (this.ucMSSQLOptions.sPath_old != this.ucMSSQLOptions.txtPath.Text.Trim())
                                {
                                    // The grid refresh is the only step that reacts to a path
                                    // change. ExportMSSQLSave below runs either way.
                                    this.SetGridAttendance_Path_NotCheck();
                                }

                                // Apart from the rename, ExportMSSQLSave is the only write in this
                                // branch. The mode switch below waits for it to return.
                                this.ExportMSSQLSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucMSSQLOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucMSSQLOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The call panel update comes last, so it is skipped whenever any
                                // earlier step throws.
                                if (this.ucMSSQLOptions.sName_old != this.ucMSSQLOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucMSSQLOptions.lstrTemplateID, "MSSQLOptions");
                                }
                            }

                            break;

                        // MySQL follows the MSSQL steps exactly, using ucMySQLOptions and
                        // ExportMySQLSave.
                        case "MySQLOptions":
                            if (string.IsNullOrEmpty(this.ucMySQLOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucMySQLOptions.txtName.Text = this.ucMySQLOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucMySQLOptions.sName_old != this.ucMySQLOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucMySQLOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucMySQLOptions.txtName.Text = this.ucMySQLOptions.sName_old;
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // The path check and the save sit on lines that follow each other,
                                // but the refresh still comes before the save.
                                if (this.ucMySQLOptions.sPath_old != this.ucMySQLOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                this.ExportMySQLSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucMySQLOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucMySQLOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The kind literal "MySQLOptions" is passed with the template ID
                                // when the name changed.
                                if (this.ucMySQLOptions.sName_old != this.ucMySQLOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucMySQLOptions.lstrTemplateID, "MySQLOptions");
                                }
                            }

                            break;

                        // Oracle follows the same steps, using ucOracleOptions and
                        // ExportOracleSave.
                        case "OracleOptions":
                            if (string.IsNullOrEmpty(this.ucOracleOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucOracleOptions.txtName.Text = this.ucOracleOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucOracleOptions.sName_old != this.ucOracleOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucOracleOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucOracleOptions.txtName.Text = this.ucOracleOptions.sName_old;
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                if (this.ucOracleOptions.sPath_old != this.ucOracleOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                // If ExportOracleSave throws, control jumps to the catch with the
                                // rename and the path refresh already done, and the mode is not
                                // switched.
                                this.ExportOracleSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucOracleOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucOracleOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The name test compares sName_old with the trimmed text, the same
                                // form the rename used.
                                if (this.ucOracleOptions.sName_old != this.ucOracleOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucOracleOptions.lstrTemplateID, "OracleOptions");
                                }
                            }

                            break;

                        // The access reader kind uses sName_old and sPath_old as baselines and
                        // saves through ExportAccessReaderSave.
                        case "AccessReaderOptions":
                            if (string.IsNullOrEmpty(this.ucAccessReaderOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucAccessReaderOptions.txtName.Text = this.ucAccessReaderOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucAccessReaderOptions.sName_old != this.ucAccessReaderOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucAccessReaderOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucAccessReaderOptions.txtName.Text = this.ucAccessReaderOptions.sName_old;
                                        // The text box is restored from sName_old, so the panel
                                        // shows the stored name again after a taken name is
                                        // refused.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                if (this.ucAccessReaderOptions.sPath_old != this.ucAccessReaderOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                // The save runs whether or not txtPath changed, right after the
                                // optional grid refresh.
                                this.ExportAccessReaderSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucAccessReaderOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucAccessReaderOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The literal "AccessReaderOptions" is passed with the panel's
                                // lstrTemplateID.
                                if (this.ucAccessReaderOptions.sName_old != this.ucAccessReaderOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucAccessReaderOptions.lstrTemplateID, "AccessReaderOptions");
                                }
                            }

                            break;

                        // The case string is "DBF_DBFFoodOptions" and the branch works on
                        // ucDBFOptions. The same literal goes to the call panel at the end of the
                        // branch.
                        case "DBF_DBFFoodOptions":
                            if (string.IsNullOrEmpty(this.ucDBFOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucDBFOptions.txtName.Text = this.ucDBFOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucDBFOptions.sName_old != this.ucDBFOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucDBFOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucDBFOptions.txtName.Text = this.ucDBFOptions.sName_old;
                                        // A taken DBF name exits before the path test, so nothing
                                        // beyond the restored text box changes.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                // This branch only checks the path and toggles the mode. It makes
                                // no save call of its own.
                                if (this.ucDBFOptions.sPath_old != this.ucDBFOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();

                                // Since no save call comes before it, a save of this kind stores
                                // at most the rename and the path refresh before the mode
                                // switches.
                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucDBFOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucDBFOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                if (this.ucDBFOptions.sName_old != this.ucDBFOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucDBFOptions.lstrTemplateID, "DBF_DBFFoodOptions");
                                }
                            }

                            break;

                        // The kind string "ExportWithCardFactoryOptions" drives
                        // ucCardFactoryOptions, and the same literal is passed to the call panel
                        // below.
                        case "ExportWithCardFactoryOptions":
                            if (string.IsNullOrEmpty(this.ucCardFactoryOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucCardFactoryOptions.txtName.Text = this.ucCardFactoryOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucCardFactoryOptions.sName_old != this.ucCardFactoryOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucCardFactoryOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucCardFactoryOptions.txtName.Text = this.ucCardFactoryOptions.sName_old;
                                        // This return keeps the card export settings and the path
                                        // refresh from running when the name is already taken.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                if (this.ucCardFactoryOptions.sPath_old != this.ucCardFactoryOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                // ExportCardFactorySave writes this kind's settings after the grid
                                // path refresh, once the name checks have passed.
                                this.ExportCardFactorySave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucCardFactoryOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucCardFactoryOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // After a rename this updates the call panel entry for this
                                // template ID with the literal "ExportWithCardFactoryOptions".
                                if (this.ucCardFactoryOptions.sName_old != this.ucCardFactoryOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucCardFactoryOptions.lstrTemplateID, "ExportWithCardFactoryOptions");
                                }
                            }

                            break;

                        // The certificate expiry export follows the same steps as the database
                        // kinds, using ucCertExpiredDateOptions and ExportCertExpiredDateSave.
                        case "ExportCertExpiredDateOptions":
                            if (string.IsNullOrEmpty(this.ucCertExpiredDateOptions.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter the name to save."),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.ucCertExpiredDateOptions.txtName.Text = this.ucCertExpiredDateOptions.sName_old;
                                return false;
                            }
                            else
                            {
                                if (this.ucCertExpiredDateOptions.sName_old != this.ucCertExpiredDateOptions.txtName.Text.Trim())
                                {
                                    if (!TemplateNameHelper.RenameTemplate(this.mySelectedItem, this.ucCertExpiredDateOptions.txtName.Text.Trim()))
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(
                                            "Template name is already exist."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        this.ucCertExpiredDateOptions.txtName.Text = this.ucCertExpiredDateOptions.sName_old;
                                        // The text box is restored from sName_old before returning
                                        // false, so the panel matches the stored name.
                                        return false;
                                    }
                                    else
                                    {
                                        //  เปลี่ยนชื่อใหม่
                                        this.LoadAttendanceTemplate();
                                    }
                                }

                                if (this.ucCertExpiredDateOptions.sPath_old != this.ucCertExpiredDateOptions.txtPath.Text.Trim()) this.SetGridAttendance_Path_NotCheck();
                                // ExportCertExpiredDateSave runs whether or not the path changed.
                                // A throw here ends the method in the catch before the mode
                                // switches.
                                this.ExportCertExpiredDateSave();

                                if (this.isEditMode)
                                {
                                    this.EnabledController(false);
                                    this.ucCertExpiredDateOptions.EnabledController(false);
                                    this.isEditMode = false;
                                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    this.EnabledController(true);
                                    this.ucCertExpiredDateOptions.EnabledController(true);
                                    this.isEditMode = true;
                                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                                }

                                // The literal "ExportCertExpiredDateOptions" matches this case
                                // label and is passed with the template ID.
                                if (this.ucCertExpiredDateOptions.sName_old != this.ucCertExpiredDateOptions.txtName.Text.Trim())
                                {
                                    //  update ชื่อ Template ลง Call Panel Attendance
                                    this.StoreAttendanceDetailsCallPanel(this.ucCertExpiredDateOptions.lstrTemplateID, "ExportCertExpiredDateOptions");
                                }
                            }

                            break;

                    }

                }

                // This is also reached when the kind matches no case in the switch.
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text from ToString, including the stack trace, is logged, not
                // only the message as in winRosterUser.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "winTemplate.SaveTemplate()",
                    "Error in SaveTemplate()",
                    ex.ToString());
                // Returning false keeps the caller from treating the failed save as done.
                return false;
            }
        }

        #endregion
    }
}
