/*
 * Saves the edits to the selected attendance export template and then flips the window between
 * edit and view mode. The template type is the string in slot 3 of the previously selected item's
 * object[] Tag. The ExportAttn and UserDefined types share the TDPList panel, whose controls are
 * packed into an ExportAttnOptions object. Every other type has its own panel field and its own
 * save calls, chosen by a switch. The branches follow one order: reject an empty or non-unique
 * name and restore the stored old name, write a rename and any changed path, write the type's
 * settings (every branch but one has such a call), toggle myEnable and SystemSettings.IsEditState
 * together with the controls, and finally refresh the stored details when the name changed.
 * UpdateTemplate returns true once a save finishes, and false when validation fails or an
 * exception is caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Bars;
using AppLib;
using System.Windows.Forms;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.Data.model;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemplate.xaml
    /// </summary>
    public partial class winTemplate
    {
        /// <summary>
        /// The NoInlining attribute keeps the JIT from inlining this method into its callers. The
        /// boolean result tells the caller whether the save finished. A validation failure returns
        /// false before myEnable and the edit state are touched, so the window keeps its current
        /// mode. An exception also returns false, but it may come after some writes or the toggle
        /// have already run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UpdateTemplate()
        {
            // Any exception from the UI reads, casts or save calls below lands in the catch block
            // at the end rather than reaching the caller. Examples are a Tag that is not an
            // object[], a null EditValue, or a DBNull leave ID.
            try
            {

                // The type string comes from slot 3 of mySelectedOldItem's Tag. The Tag must be an
                // object[] with at least four entries, or the cast or the index throws. Both
                // ExportAttn and UserDefined go through the shared TDPList panel. Any other value
                // falls to the switch in the else branch.
                if (((object[])mySelectedOldItem.Tag)[3].ToString() == "ExportAttn" || ((object[])mySelectedOldItem.Tag)[3].ToString() == "UserDefined")
                {
                    // The name is checked first, so nothing is written for an empty or
                    // whitespace-only name. The check runs on the trimmed text, so a name of three
                    // spaces counts as empty.
                    if (string.IsNullOrEmpty(TDPList.txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        // The box is put back to oldname before returning, so the rejected text is
                        // replaced by the stored old name and myEnable stays as it was.
                        TDPList.txtName.Text = TDPList.oldname;
                        return false;
                    }
                    else
                    {
                        // Uniqueness is checked only when the trimmed name differs from oldname,
                        // so saving under an unchanged name never clashes with the template's own
                        // entry. Example: oldname "Daily" and text " Daily " trim to the same
                        // value, so the check and ExportAttnEdit are both skipped.
                        if (TDPList.oldname != TDPList.txtName.Text.Trim())
                        {
                            // IsTemplateNameUnique receives the old selection and the trimmed new
                            // name. When the name is taken, the message is shown, the box reverts
                            // and the method returns before any path or option write. When it is
                            // unique, ExportAttnEdit writes the rename.
                            if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, TDPList.txtName.Text.Trim()))
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                TDPList.txtName.Text = TDPList.oldname;
                                return false;
                            }
                            else
                                ExportAttnEdit();
                        }

                        // The path is compared with the ExportPath held in the panel's
                        // objExportOptions, not with a separate old-path field. A save with an
                        // unchanged path therefore makes no exportUpdate call.
                        if (TDPList.objExportOptions.ExportPath != TDPList.txtPath.Text.Trim())
                        {
                            exportUpdate();
                        }
                    }

                    // Unlike the name and path, the options are rebuilt from the controls on every
                    // save and passed whole to XmlExportData. Each check box maps to "Y" or "N". A
                    // check box whose IsChecked is null maps to "N", because only true compares
                    // equal to true.
                    ExportAttnOptions exOptions = new ExportAttnOptions();
                    exOptions.Delimited = (TDPList.chkDelimited.IsChecked == true ? "Y" : "N");
                    exOptions.Hundredth = (TDPList.chkHundredth.IsChecked == true ? "Y" : "N");
                    exOptions.Append = (TDPList.chkAppend.IsChecked == true ? "Y" : "N");
                    exOptions.JobCosting = (TDPList.chkJobCosting.IsChecked == true ? "Y" : "N");
                    exOptions.SplitTerminalID = (TDPList.chkTerIDSplit.IsChecked == true ? "Y" : "N");
                    // The three combo values are read with EditValue.ToString(). A combo with no
                    // value throws a NullReferenceException, which the catch logs and turns into
                    // false. By then any rename and path update above has already been written.
                    exOptions.Separated = TDPList.cboSeparated.EditValue.ToString();
                    exOptions.HourFormat = TDPList.cboHourFormat.EditValue.ToString();
                    exOptions.DateFormat = TDPList.cboDateFormat.EditValue.ToString();
                    // The terminal ID length is forced to "4" when slot 3 of the current
                    // selection's Tag (mySelectedItem, not the old one) is UserDefined. Otherwise
                    // the trimmed text box value is stored as typed, including an empty string.
                    exOptions.TerminalIDLength = (((object[])mySelectedItem.Tag)[3].ToString() == "UserDefined" ? "4" : TDPList.txtTerminalLength.Text.Trim());

                    // "O" is stored when the ODBC radio button is checked and "M" otherwise. The
                    // DSN user name and password are copied from the panel in both cases.
                    exOptions.MDB = (TDPList.rdOdbc.IsChecked == true ? "O" : "M");
                    exOptions.ODBC_Username = TDPList.DSNusername;
                    exOptions.ODBC_Password = TDPList.DSNpassword;

                    // The options are written after the rename and path update and before
                    // UpdateOptionAndDirectionPanel. This gives the shared panel the same name,
                    // path, settings order the per-type branches use.
                    XmlExportData(exOptions);

                    UpdateOptionAndDirectionPanel();

                    // This toggle runs only after a save passes validation. When myEnable is true,
                    // the window and TDPList controls are disabled, myEnable is cleared and
                    // SystemSettings.IsEditState is set false. When it is false, all of them are
                    // switched the other way. The four statements move together so the controls,
                    // myEnable and the global edit flag stay in step.
                    if (myEnable)
                    {
                        EnabledController(false);
                        TDPList.EnabledController(false);
                        myEnable = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        EnabledController(true);
                        TDPList.EnabledController(true);
                        myEnable = true;
                        SystemSettings.IsEditState = true;
                    }

                    // Details are refreshed only on a rename. The identifier is slot 0 of the
                    // current selection's Tag, converted with clsCommon.ToInt. The status argument
                    // comes from TDPList.sStatus rather than from a fixed type string as in the
                    // switch cases.
                    if (TDPList.oldname != TDPList.txtName.Text.Trim())
                    {
                        StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), TDPList.sStatus);
                    }
                }
                else
                {
                    // Each case below owns one panel field. A type string that matches no case
                    // leaves the switch without saving or toggling anything, and the method still
                    // returns true.
                    switch (((object[])mySelectedOldItem.Tag)[3].ToString())
                    {
                        #region "VmsPropayPayroll"
                        // This case compares each group of settings with its stored old value and
                        // writes only the groups that changed. The other cases instead call one
                        // settings write on every save that passes validation.
                        case "VmsPropayPayroll":
                            {
                                // This is the same empty-name guard as the shared panel: the name
                                // box reverts to oldname and false is returned before any write.
                                if (string.IsNullOrEmpty(payrollPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    payrollPanel.txtName.Text = payrollPanel.oldname;
                                    return false;
                                }
                                else
                                {
                                    // A changed name is checked against mySelectedOldItem and,
                                    // when unique, written through ExportAttnEdit. An unchanged
                                    // name skips both steps.
                                    if (payrollPanel.oldname != payrollPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, payrollPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            payrollPanel.txtName.Text = payrollPanel.oldname;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }

                                    // The path is compared through the panel's OutputPath property
                                    // rather than trimmed text box content. A changed company
                                    // selection, read as cboCompany's EditValue text, triggers
                                    // AttnPayrollComboBox. A null EditValue throws here and ends
                                    // in the catch.
                                    if (payrollPanel.oldpath != payrollPanel.OutputPath) exportUpdate();
                                    if(payrollPanel.oldcompany != payrollPanel.cboCompany.EditValue.ToString()) AttnPayrollComboBox();
                                }

                                // When the system hour format is HourMinute, the work-hour text
                                // goes through ConvertHHTOHM. Otherwise it is used as typed. The
                                // resulting text is both what is compared with oldoptions and what
                                // is saved.
                                string sWorkHour = (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? AppLib.lib.clsFuncs.ConvertHHTOHM(payrollPanel.txtWorkHour.Text.Trim()) : payrollPanel.txtWorkHour.Text.Trim());
                                // Each check box becomes "Y" or "N", and InOut is "Y" only when
                                // rdb1 is checked. These flags and the work hour feed the change
                                // check just below.
                                string MealAllowance = (payrollPanel.chkMealAllowance.IsChecked == true ? "Y" : "N");
                                string ShiftAllowance = (payrollPanel.chkShiftAllowance.IsChecked == true ? "Y" : "N");
                                string ShortHour = (payrollPanel.chkShortHour.IsChecked == true ? "Y" : "N");
                                string LateInEarly = (payrollPanel.chkLateInEarlyOut.IsChecked == true ? "Y" : "N");
                                string InOut = (payrollPanel.rdb1.IsChecked == true ? "Y" : "N");

                                // The six values are joined with "~" in a fixed order and compared
                                // with oldoptions, so this order has to match the layout of
                                // oldoptions. Example: work hour "8", meal allowance checked,
                                // shift allowance and short hour unchecked, late-in/early-out
                                // checked and rdb1 checked give "8~Y~N~N~Y~Y". Any difference
                                // calls OptionAndDirectionPanel with those six values followed by
                                // seven empty strings.
                                if (payrollPanel.oldoptions != (sWorkHour + "~" + MealAllowance + "~" + ShiftAllowance + "~" + ShortHour + "~" + LateInEarly + "~" + InOut))
                                    OptionAndDirectionPanel(sWorkHour, MealAllowance, ShiftAllowance, ShortHour, LateInEarly, InOut, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                                // The eight combo selections are joined by index, not by displayed
                                // text, with "|" between them, in the field order cboWWork through
                                // cboOOT as written. A combo with nothing selected adds -1, giving
                                // for example "0|1|0|2|-1|0|0|1".
                                string sWOT =
                                payrollPanel.cboWWork.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboWOT.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboHWork.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboHOT.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboRWork.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboROT.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboOWork.SelectedIndex.ToString() + "|"
                                + payrollPanel.cboOOT.SelectedIndex.ToString();

                                // WOTPanel runs only when the joined string differs from oldwot.
                                // Reordering the fields above would make every save look changed.
                                if (payrollPanel.oldwot != sWOT)
                                    WOTPanel(sWOT);

                                // The user-ID and employment-ID radio states are compared with
                                // their own stored old values. Each one is written by its own
                                // call, and only when it changed.
                                string sUID = (payrollPanel.rdbUserID.IsChecked == true ? "Y" : "N");
                                string sEmploymentID = (payrollPanel.rdbEmploymentID.IsChecked == true ? "Y" : "N");

                                if (payrollPanel.sUid_old != sUID)
                                    sUidPanel(sUID);

                                if (payrollPanel.sEmployeeID_old != sEmploymentID)
                                    sEmploymentPanel(sEmploymentID);

                                // GetSele supplies the included-fields string. That string is
                                // compared as a whole with oldselectedfields before
                                // sIncludeFieldPanel writes it.
                                string IncludeFields = GetSele();
                                if (payrollPanel.oldselectedfields != IncludeFields)
                                    sIncludeFieldPanel(IncludeFields);

                                // The leave mapping is rebuilt from the leave grid's DataTable on
                                // every save. Each row adds "Leave_ID|Leave~" unless its Leave
                                // value is "-1" or empty.
                                int LeaveId = 0;
                                string Leave = string.Empty, sLeaveType = string.Empty;
                                StringBuilder value = new StringBuilder();

                                // The grid's ItemsSource is cast to DataTable. Any other source
                                // type throws an InvalidCastException, which the outer catch
                                // handles.
                                using (DataTable dt1 = (DataTable)payrollPanel.grdLeave.ItemsSource)
                                {
                                    foreach (DataRow row in dt1.Rows)
                                    {
                                        // Leave_ID goes through Convert.ToInt32, so a DBNull there
                                        // throws and ends the save in the catch block. A DBNull
                                        // Leave becomes an empty string through ToString and is
                                        // skipped.
                                        LeaveId = Convert.ToInt32(row["Leave_ID"]);
                                        Leave = row["Leave"].ToString();
                                        if (Leave != "-1" && Leave != "")
                                            value.Append(LeaveId.ToString() + "|" + Leave).Append("~");
                                    }
                                }
                                // The trailing "~" left by the loop is removed. Example: rows (1,
                                // "3"), (2, "-1") and (5, "7") build "1|3~5|7~", which ends as
                                // "1|3~5|7". With no kept rows the string stays empty and Remove
                                // is not called.
                                sLeaveType = value.ToString();
                                if (sLeaveType.Length > 0)
                                    sLeaveType = sLeaveType.Remove(sLeaveType.Length - 1);

                                // A changed mapping is sent as a one-row XML document. Its
                                // HeadType is Leave, its HeadValue is the joined mapping and its
                                // templateID comes from payrollPanel.lstrTemplateID.
                                // ExportAttn_Payroll_Leave receives that document as a string.
                                if (payrollPanel.sLeaveType_old != sLeaveType)
                                {
                                    string file = @"<?xml version='1.0' encoding='utf-8'?><dataroot><Table1><HeadType>Leave</HeadType><HeadValue>" + sLeaveType + "</HeadValue><templateID>" + payrollPanel.lstrTemplateID.ToString() + "</templateID></Table1></dataroot>";
                                    Function.ExportAttn_Payroll_Leave(file);
                                }
                                // This toggle is reached only after every changed group above was
                                // written. An exception in any of those writes skips it and leaves
                                // myEnable as it was.
                                if (myEnable)
                                {
                                    EnabledController(false);
                                    payrollPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    payrollPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                // A rename refreshes the details using slot 0 of the current
                                // selection's Tag and the fixed type string of this case.
                                if (payrollPanel.oldname != payrollPanel.txtName.Text.Trim())
                                {
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "VmsPropayPayroll");
                                }
                            }
                            break;
                        #endregion

                        #region "Supremas"
                        // After the name and path checks, this case calls panlSuprema whether or
                        // not any setting changed, so that write runs on every save that passes
                        // validation.
                        case "Supremas":
                            {
                                if (string.IsNullOrEmpty(supremaPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    supremaPanel.txtName.Text = supremaPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    // This panel keeps its stored old name in sName_old. Both the
                                    // uniqueness check and the rename refresh below compare
                                    // against it.
                                    if (supremaPanel.sName_old != supremaPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, supremaPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            supremaPanel.txtName.Text = supremaPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    // The path box is trimmed before comparing with sPath_old, so
                                    // leading or trailing spaces alone do not count as a path
                                    // change.
                                    if (supremaPanel.sPath_old != supremaPanel.txtPath.Text.Trim()) exportUpdate();
                                    panlSuprema();
                                }

                                // The window and supremaPanel controls are disabled or enabled
                                // together with myEnable and the global edit flag, as in the other
                                // cases.
                                if (myEnable)
                                {
                                    EnabledController(false);
                                    supremaPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    supremaPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                // sName_old is read again after the save calls, and the refresh
                                // runs only when the trimmed name still differs from it.
                                if (supremaPanel.sName_old != supremaPanel.txtName.Text.Trim())
                                {
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "Supremas");
                                }
                            }
                            break;
                        #endregion

                        #region "Workwin"
                        // This panel has three output paths, each compared with its own stored old
                        // value. Each difference calls exportUpdate, so changing all three runs it
                        // three times, in the order OT, Leave, Short, before panlWorkWin.
                        case "Workwin":
                            {
                                if (string.IsNullOrEmpty(workwinPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    workwinPanel.txtName.Text = workwinPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (workwinPanel.sName_old != workwinPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, workwinPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            workwinPanel.txtName.Text = workwinPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (workwinPanel.sPathOT_old != workwinPanel.txtPathOT.Text.Trim()) exportUpdate();
                                    if (workwinPanel.sPathLeave_old != workwinPanel.txtPathLeave.Text.Trim()) exportUpdate();
                                    if (workwinPanel.sPathShort_old != workwinPanel.txtPathShort.Text.Trim()) exportUpdate();
                                    // panlWorkWin runs on every save that passes validation, after
                                    // all three path checks.
                                    panlWorkWin();
                                }


                                // The toggle applies to workwinPanel with the same four steps as
                                // the other cases.
                                if (myEnable)
                                {
                                    EnabledController(false);
                                    workwinPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    workwinPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (workwinPanel.sName_old != workwinPanel.txtName.Text.Trim())
                                {
                                    // A rename refreshes the details with the Tag's slot 0 and
                                    // this case's fixed type string.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "Workwin");
                                }
                            }
                            break;
                        #endregion
                        #region "BestWork"
                        // This case has the same validation and order as the others. expPayBest is
                        // the settings write after the optional path update.
                        case "BestWork":
                            {
                                if (string.IsNullOrEmpty(bestWorkPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    bestWorkPanel.txtName.Text = bestWorkPanel.oldname;
                                    return false;
                                }
                                else
                                {
                                    if (bestWorkPanel.oldname != bestWorkPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, bestWorkPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            bestWorkPanel.txtName.Text = bestWorkPanel.oldname;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (bestWorkPanel.oldpath != bestWorkPanel.txtPath.Text.Trim()) exportUpdate();
                                    // expPayBest is called whether or not any setting changed,
                                    // once name and path handling are done.
                                    expPayBest();
                                }


                                if (myEnable)
                                {
                                    EnabledController(false);
                                    bestWorkPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    bestWorkPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (bestWorkPanel.oldname != bestWorkPanel.txtName.Text.Trim())
                                {
                                    // The rename refresh here passes bestWorkPanel.lstrTemplateID
                                    // rather than slot 0 of the Tag. That panel field supplies the
                                    // identifier in this case.
                                    StoreAttendanceDetailsCallPanel(bestWorkPanel.lstrTemplateID, "BestWork");
                                }
                            }
                            break;
                        #endregion
                        #region "ExportWork"
                        // expPayEWork is the settings write for this type. It runs after the path
                        // check on every save that passes validation.
                        case "ExportWork":
                            {
                                if (string.IsNullOrEmpty(exportWorkPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    exportWorkPanel.txtName.Text = exportWorkPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (exportWorkPanel.sName_old != exportWorkPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, exportWorkPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            exportWorkPanel.txtName.Text = exportWorkPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (exportWorkPanel.sPath_old != exportWorkPanel.txtPath.Text.Trim()) exportUpdate();
                                    // This call follows the optional exportUpdate, so a changed
                                    // path is written before the type's settings.
                                    expPayEWork();
                                }


                                if (myEnable)
                                {
                                    EnabledController(false);
                                    exportWorkPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    exportWorkPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (exportWorkPanel.sName_old != exportWorkPanel.txtName.Text.Trim())
                                {
                                    // A rename refreshes the details using the Tag's slot 0 and
                                    // the fixed type string of this case.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "ExportWork");
                                }
                            }
                            break;
                        #endregion
                        #region "NeoComp"
                        // Only the name and path are written for this type, and no settings call
                        // follows the path check. A save with neither changed writes nothing and
                        // only toggles edit mode.
                        case "NeoComp":
                            {
                                if (string.IsNullOrEmpty(neoCompPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    neoCompPanel.txtName.Text = neoCompPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                     if (neoCompPanel.sName_old != neoCompPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, neoCompPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            neoCompPanel.txtName.Text = neoCompPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    // A path differing from sPath_old after trimming is written
                                    // through exportUpdate. Otherwise nothing is written for the
                                    // path.
                                    if (neoCompPanel.sPath_old != neoCompPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    neoCompPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    neoCompPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (neoCompPanel.sName_old != neoCompPanel.txtName.Text.Trim())
                                {
                                    // The refresh runs only when the trimmed name differs from
                                    // sName_old, with the Tag's slot 0 as identifier.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "NeoComp");
                                }
                            }
                            break;
                        #endregion

                        #region "TimeKepper"
                        // TimeKepPane writes this type's settings after the optional path update.
                        case "TimeKepper":
                            {
                                if (string.IsNullOrEmpty(timeKeeperPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    timeKeeperPanel.txtName.Text = timeKeeperPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (timeKeeperPanel.sName_old != timeKeeperPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedItem, timeKeeperPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            timeKeeperPanel.txtName.Text = timeKeeperPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (timeKeeperPanel.sPath_old != timeKeeperPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }
                                    // TimeKepPane runs on every save that passes validation,
                                    // whether or not its settings changed.
                                    TimeKepPane();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    timeKeeperPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    timeKeeperPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (timeKeeperPanel.sName_old != timeKeeperPanel.txtName.Text.Trim())
                                {
                                    // The rename refresh here passes
                                    // timeKeeperPanel.lstrTemplateID as the identifier instead of
                                    // the Tag's slot 0.
                                    StoreAttendanceDetailsCallPanel(timeKeeperPanel.lstrTemplateID, "TimeKepper");
                                }
                            }
                            break;
                        #endregion

                        #region "FDAMnB720"
                        // expPayMnB720 is the settings write for this type. It follows the same
                        // name, path, settings order as the others.
                        case "FDAMnB720":
                            {
                                if (string.IsNullOrEmpty(mnB720Panel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    mnB720Panel.txtName.Text = mnB720Panel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (mnB720Panel.sName_old != mnB720Panel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, mnB720Panel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            mnB720Panel.txtName.Text = mnB720Panel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (mnB720Panel.sPath_old != mnB720Panel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }
                                    // This call runs after any path update, on every save that
                                    // passes validation.
                                    expPayMnB720();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    mnB720Panel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    mnB720Panel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (mnB720Panel.sName_old != mnB720Panel.txtName.Text.Trim())
                                {
                                    // A rename refreshes the details with the Tag's slot 0 and
                                    // this case's fixed type string.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "FDAMnB720");
                                }

                            }
                            break;
                        #endregion
                        #region "SuperstarMas"
                        // expPaySMAS is the settings write for this type, reached only when the
                        // name is non-empty and either unchanged or unique.
                        case "SuperstarMas":
                            {
                                if (string.IsNullOrEmpty(superstarMasPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    superstarMasPanel.txtName.Text = superstarMasPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (superstarMasPanel.sName_old != superstarMasPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, superstarMasPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            superstarMasPanel.txtName.Text = superstarMasPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }
                                    if (superstarMasPanel.sPath_old != superstarMasPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }
                                    // expPaySMAS is called whether or not anything changed, once
                                    // the optional path update is done.
                                    expPaySMAS();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    superstarMasPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    superstarMasPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (superstarMasPanel.sName_old != superstarMasPanel.txtName.Text.Trim())
                                {
                                    // The refresh runs only for a rename, using the Tag's slot 0
                                    // and this case's fixed type string.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "SuperstarMas");
                                }
                            }
                            break;

                        #endregion
                        #region "udrGenerator"
                        // uDRGenerator is the settings write for this type. It runs after the name
                        // and path handling on every save that passes validation.
                        case "udrGenerator":
                            {
                                if (string.IsNullOrEmpty(udrGeneratorPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    udrGeneratorPanel.txtName.Text = udrGeneratorPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (udrGeneratorPanel.sName_old != udrGeneratorPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, udrGeneratorPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            udrGeneratorPanel.txtName.Text = udrGeneratorPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }

                                    if (udrGeneratorPanel.sPath_old != udrGeneratorPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }

                                    // uDRGenerator follows the path check, so a changed path is
                                    // written before it.
                                    uDRGenerator();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    udrGeneratorPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                   udrGeneratorPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (udrGeneratorPanel.sName_old != udrGeneratorPanel.txtName.Text.Trim())
                                {
                                    // A rename refreshes the details with the Tag's slot 0 and
                                    // this case's fixed type string.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "udrGenerator");
                                }
                            }
                            break;

                        #endregion
                        #region "RawData_json"
                        // RawData_Json is the settings write for this type. It keeps the same
                        // order of validation, rename, path update and then settings.
                        case "RawData_json":
                            {
                                if (string.IsNullOrEmpty(rawDataJsonPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    rawDataJsonPanel.txtName.Text = rawDataJsonPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (rawDataJsonPanel.sName_old != rawDataJsonPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, rawDataJsonPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            rawDataJsonPanel.txtName.Text = rawDataJsonPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }

                                    if (rawDataJsonPanel.sPath_old != rawDataJsonPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }

                                    // RawData_Json runs on every save that passes validation,
                                    // whether or not its settings changed.
                                    RawData_Json();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    rawDataJsonPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    rawDataJsonPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (rawDataJsonPanel.sName_old != rawDataJsonPanel.txtName.Text.Trim())
                                {
                                    // The refresh runs only when the trimmed name differs from
                                    // sName_old, with the Tag's slot 0 as identifier.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "RawData_json");
                                }
                            }
                            break;

                        #endregion
                        #region "w23taxi_json"
                        // w23Taxi_Json is the settings write for this type. It comes after the
                        // name and path handling, like the other cases.
                        case "w23taxi_json":
                            {
                                if (string.IsNullOrEmpty(w23TaxiJsonPanel.txtName.Text.Trim()))
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter name of template"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    w23TaxiJsonPanel.txtName.Text = w23TaxiJsonPanel.sName_old;
                                    return false;
                                }
                                else
                                {
                                    if (w23TaxiJsonPanel.sName_old != w23TaxiJsonPanel.txtName.Text.Trim())
                                    {
                                        if (!TemplateClasses.TemplateValidator.IsTemplateNameUnique(mySelectedOldItem, w23TaxiJsonPanel.txtName.Text.Trim()))
                                        {
                                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Template name should be unique"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                            w23TaxiJsonPanel.txtName.Text = w23TaxiJsonPanel.sName_old;
                                            return false;
                                        }
                                        else
                                            ExportAttnEdit();
                                    }

                                    if (w23TaxiJsonPanel.sPath_old != w23TaxiJsonPanel.txtPath.Text.Trim())
                                    {
                                        exportUpdate();
                                    }

                                    // w23Taxi_Json runs after the optional path update on every
                                    // save that passes validation.
                                    w23Taxi_Json();
                                }

                                if (myEnable)
                                {
                                    EnabledController(false);
                                    w23TaxiJsonPanel.EnabledController(false);
                                    myEnable = false;
                                    SystemSettings.IsEditState = false;
                                }
                                else
                                {
                                    EnabledController(true);
                                    w23TaxiJsonPanel.EnabledController(true);
                                    myEnable = true;
                                    SystemSettings.IsEditState = true;
                                }

                                if (w23TaxiJsonPanel.sName_old != w23TaxiJsonPanel.txtName.Text.Trim())
                                {
                                    // A rename refreshes the details with the Tag's slot 0 and
                                    // this case's fixed type string.
                                    StoreAttendanceDetailsCallPanel(AppLib.lib.clsCommon.ToInt(((object[])mySelectedItem.Tag)[0].ToString()), "w23taxi_json");
                                }
                            }
                            break;

                            #endregion
                    }
                }
                // True is returned after the shared-panel path or after any switch case, including
                // a type string that matched no case.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the module name, a fixed context label, the method
                // name and the full exception text, and false is returned. Writes that finished
                // before the exception stay in place. The edit-mode toggle has happened only if
                // the exception came after it.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "win3backupsetting-UpdateTemplate:", "UpdateTemplate", ex.ToString());
                return false;
            }
        }
    }
}
