/*
 * Runs the attendance export window's actions: a one-off export, hand-off to the export scheduler,
 * and saving of the export settings. btnExport_Click checks the date range, the output path and
 * the ticked users, then exports to a file (tab 0) or to an ODBC target (tab 1).
 * LoadFromTemplate_Click writes the same choices into a scheduler template row, and
 * SaveExportSettings stores them as name/value lists under several numbered settings groups. The
 * grid helpers read and write the "User_Flags" column of gridControl1, which serves as the single
 * record of which users are ticked. dtFieldsInUse, isFormatVerified and the combo box state are
 * shared across these handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using Ingress.Resources;

namespace Ingress.Attendance
{
    public partial class winExportAtt
    {
        #region Event - Loading
        /// <summary>
        /// Validation happens in a fixed order, and each failed check shows a message and returns
        /// before anything is exported. The order is date range, output path, at least one ticked
        /// user, then (on the ODBC tab only) the checks for a listed and verified format.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Each handler that touches stored data leaves immediately when MainWindow reports a
            // server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;

            // strSender and strToFile stay empty and are passed through to the export methods as
            // empty strings.
            string strSender = string.Empty;
            string strToFile = string.Empty;
            string strFromDateTime = string.Empty;
            string strToDateTime = string.Empty;

            string strLimit_Name = string.Empty;
            string strUserList = string.Empty;
            string strSelect = string.Empty;
            bool blnCreateFile = false;
            int intCountUser = 0;

            try
            {
                strFromDateTime = this.txtStartTime.EditValue.ToString();
                strToDateTime = this.txtEndTime.EditValue.ToString();

                // The dates come from datStart/datEnd, while the time strings come from separate
                // editors. Only the date part is compared here, so an end date equal to the start
                // date is accepted.
                if (this.datEnd.DateTime < this.datStart.DateTime)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_T43$]"),
                                              SystemSettings.SoftwareName, MessageBoxButton.OK,
                                              MessageBoxImage.Asterisk);
                    return;
                }

                if (string.IsNullOrEmpty(this.txtPath.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_WARN_NO_PATH$]"),
                                              SystemSettings.SoftwareName, MessageBoxButton.OK,
                                              MessageBoxImage.Asterisk);
                    return;
                }

                //Check user select            
                strUserList = this.GetSelectedUsers(false, ref intCountUser);

                // intCountUser is filled by reference inside GetSelectedUsers, so it must start at
                // 0 before that call.
                if (intCountUser == 0)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_WARN_NO_USER$]"),
                                              SystemSettings.SoftwareName, MessageBoxButton.OK,
                                              MessageBoxImage.Asterisk);
                    return;
                }

                //Check odbc path                
                if (this.dXTabControl1.SelectedIndex == 1)
                {
                    // On the ODBC tab, a hidden tblResult means the format has not been listed
                    // yet. A listed format must also have passed the check recorded in
                    // isFormatVerified.
                    if (this.tblResult.Visibility == Visibility.Hidden)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_WARN_NO_ODBCPATH$]"),
                                                  SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                  MessageBoxImage.Asterisk);
                        return;
                    }


                    if (!isFormatVerified)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_WARN_NOTTEST_ODBCPATH$]"),
                                                  SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                  MessageBoxImage.Asterisk);
                        return;
                    }
                }

                //Prepare Device Log
                List<string> listAllSelectItem = this.cboDeviceID.ListSelected;
                strSelect = this.cboDeviceID.ReturnValue.ToString();

                // When the combo returns the localized "all" text, the device filter is left empty
                // so that no device restriction is applied. Otherwise the selected items are
                // turned into an ID list by GetDeviceIds.
                if (strSelect != AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_ALL$]"))
                {
                    strSelect = this.GetDeviceIds(listAllSelectItem, true);
                }
                else
                    strSelect = string.Empty;

                // When every user in the database is ticked, the user list is cleared so the
                // export runs unfiltered. For example, 50 users in total with 50 ticked gives "".
                if (AppLib.lib.clsSQL.User_GetTotalCount() == intCountUser) strUserList = "";



                // Only the file export on tab 0 returns a result into blnCreateFile. After an ODBC
                // export the flag stays false, so the open-file prompt never appears.
                if (this.dXTabControl1.SelectedIndex == 0)
                    blnCreateFile = this.ExportAuditDataType1(strSender, strToFile, strFromDateTime, strToDateTime, strUserList,
                                                     strSelect, ref strLimit_Name, true);
                else
                    this.ExportAuditDataToOdbcPath(strSender, strToFile, strFromDateTime, strToDateTime, strUserList, strSelect, true);

                if (blnCreateFile)
                {
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_MSG_OPENEXPORTFILE$]"),
                                                  SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel,
                                                  MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        // strLimit_Name is the file path that ExportAuditDataType1 fills in by
                        // reference, and it is opened with the shell's default program.
                        System.Diagnostics.Process.Start(strLimit_Name ?? "");
                    }
                }
            }
            catch (Exception ev)
            {
                // Any exception during validation or export is written to the error log only, and
                // the user sees no message.
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E34$]",
                    "[$$BC_RD204$]",
                    ev.ToString());
            }
        }


        /// <summary>
        /// Copies the window's current choices into the first row of the scheduler's default
        /// template table, then opens the scheduler options dialog pre-filled from that row.
        /// </summary>
        private void LoadFromTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Every template column name is built from this prefix, a key and a suffix, for
            // example strSender + "_exportTarget" + "_outputPath".
            const string strSender = "[$$BC_R202$]";

            if (MainWindow.IsServerConfigurationChange()) return;

            this.Cursor = Cursors.Wait;
            try
            {
                DataTable dtTemplate = AppLib.Data.Function.GetExportSchedulerDefaultDataTable();
                string strQuery;

                //Check ExportType
                if (chkMonthView.IsChecked == true)
                {
                    strQuery = "[$$BC_M19$]";
                }
                else
                {
                    if (dXTabControl1.SelectedIndex == 0)
                    {
                        strQuery = "[$$BC_P48$]";
                    }
                    else
                    {
                        strQuery = "[$$BC_P43$]";
                    }
                }


                dtTemplate.Rows[0][strSender + "_taskName" + "_text"] = "[$$BC_Ingress Attendance$]";
                dtTemplate.Rows[0][strSender + "_exportedFileName" + "_text"] = strQuery;

                dtTemplate.Rows[0][strSender + "_exportTarget" + "_requestChecked"] = "[$$BC_PC$]";

                // Only the path that matches the checked radio button is written; the column for
                // the other target keeps its template default.
                if (rdbOutputPath.IsChecked == true)
                {
                    dtTemplate.Rows[0][strSender + "_exportTarget" + "_outputPath"] = (this.txtPath.Text ?? string.Empty).Trim();
                }
                if (rdbOdbcPath.IsChecked == true)
                {
                    dtTemplate.Rows[0][strSender + "_exportTarget" + "_odbcPath"] = (this.txtOdbcPath.Text ?? string.Empty).Trim();
                }

                dtTemplate.Rows[0][strSender + "_exportObject" + "_requestChecked"] = "Export_Log";

                bool blnFalseLog = (chkFalseLog.IsChecked == true);

                // When chkFalseLog is ticked, the scheduler gets the option that includes the
                // device description.
                dtTemplate.Rows[0][strSender + "_exportObjectOption" + "_requestChecked"] =
                    blnFalseLog ? "StandardIncludeDeviceDescription" : "Standard";

                //Prepare User selected
                dtTemplate.Rows[0][strSender + "_loaduser" + "_user"] = this.GetIncludeUsersFilter();
                var listAllSelectItem = this.cboDeviceID.ListSelected;
                var strSelect = this.cboDeviceID.ReturnValue.ToString();
                dtTemplate.Rows[0][strSender + "_loaddevice" + "_device"] = strSelect == AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_ALL$]")
                    ? string.Empty
                    : this.GetDeviceIds(listAllSelectItem, true);

                //Display dialog
                var dialog = new Ingress.reports.scheduler.wExportOptions();
                dialog.LoadAddFromWinTemplate(dtTemplate);
                dialog.LoadUI("");

                // The wait cursor is reset before the modal dialog opens, so the arrow shows while
                // the user works in it.
                this.Cursor = Cursors.Arrow;

                if (dialog.ShowDialog() == true)
                {
                    if (dialog.ReloadData)
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_SCHEDULER_SAVETHENCLICKADD$]"), MessageBoxImage.Asterisk);
                }
            }
            catch
            {
            }


            // The cursor is reset again here because the catch block swallows every exception.
            // This keeps the cursor from staying on Wait after a failure.
            this.Cursor = Cursors.Arrow;
        }


        #endregion Event - Loading



        #region Event Saving

        /// <summary>
        /// Saves the settings in four groups through Export_Settings_UpdateMultiRecord: group 5 for
        /// the ODBC format (tab 1 only), group 1 for path, append and card pairs, group 10 for
        /// devices and group 12 for the export mode. Each group receives parallel name and value
        /// lists that must stay the same length and order.
        /// </summary>
        private void SaveExportSettings(object sender, EventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            string strXMLContent = string.Empty;
            string strToPath = string.Empty;
            string strSelectDevice = string.Empty;
            string strDeviceList = string.Empty;


            int intAppend = 0;

            List<string> listQueryNames = new List<string>();
            List<string> listQueryValues = new List<string>();

            List<string> listOdbcQyName = new List<string>();
            List<string> listOdbcQyValue = new List<string>();
            List<string> listDeviceName = new List<string>();
            List<string> listDeviceValue = new List<string>();
            List<string> listModeName = new List<string>();
            List<string> listModeValue = new List<string>();

            try
            {
                strToPath = this.txtPath.Text;
                intAppend = chkAppend.IsChecked == true ? 1 : 0;

                if (dXTabControl1.SelectedIndex == 0)
                {
                    // Tab 0 stores the fields in use as "card,logical" pairs joined by ';'. For
                    // example, two rows give "A,1;B,2" once the trailing ';' is removed.
                    foreach (DataRow dr in dtFieldsInUse.Rows)
                    {
                        strXMLContent = strXMLContent + dr["User_CardNo"] + "," + dr["User_Logical_ID"] + ";";
                    }

                    // The guard stops Remove(-1) from throwing when dtFieldsInUse has no rows.
                    if (!string.IsNullOrEmpty(strXMLContent)) strXMLContent = strXMLContent.Remove(strXMLContent.Length - 1);

                    listQueryNames.Add("odbc");
                    listQueryValues.Add(strXMLContent);
                }
                else
                {
                    listOdbcQyName.Add("tblListExport");
                    listOdbcQyValue.Add(this.txtExportFormat.Text.Trim());
                    listOdbcQyName.Add("tblListResult");

                    // The result flag is the first value only when tblResult is visible and shows
                    // the localized "listed correctly" text. Every other state stores the second
                    // value.
                    if (tblResult.Visibility == Visibility.Visible)
                    {
                        if (tblResult.Text == AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_LISTED_CORRECTLY$]"))
                            strSelectDevice = "[$$BC_1$]";
                        else
                            strSelectDevice = "[$$BC_2$]";
                    }
                    else
                        strSelectDevice = "[$$BC_2$]";

                    listOdbcQyValue.Add(strSelectDevice);
                    AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(5, listOdbcQyName, listOdbcQyValue);
                }

                // These names are added after "odbc" on tab 0, so the names stay aligned with
                // listQueryValues at the same indexes.
                listQueryNames.Add("ToFilePath");
                listQueryNames.Add("Append");

                listQueryValues.Add(strToPath);
                listQueryValues.Add(intAppend.ToString());

                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(1, listQueryNames, listQueryValues);

                List<string> listAllSelectItem = this.cboDeviceID.ListSelected;
                strSelectDevice = this.cboDeviceID.ReturnValue.ToString();

                // "*" stands for all devices. A specific selection is saved through GetDeviceIds
                // with false, unlike the true passed when exporting.
                if (this.cboDeviceID.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("[$$BC_ALL$]"))
                {
                    strDeviceList = GetDeviceIds(listAllSelectItem, false);
                }
                else
                {
                    strDeviceList = "*";
                }


                listDeviceName.Add("Device_List");
                listDeviceValue.Add(strDeviceList);

                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(10, listDeviceName, listDeviceValue);

                
                //Save ExportMode;
                string strMode = "Standard";
                // "EveryMonthRow" is saved when month view is ticked, and "Standard" otherwise.
                if (chkMonthView.IsChecked == true)
                    strMode = "EveryMonthRow";

                listModeName.Add("ExportMode");
                listModeValue.Add(strMode);
                AppLib.lib.clsSQL.Export_Settings_UpdateMultiRecord(12, listModeName, listModeValue);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E35$]",
                    "[$$BC_RD204$]",
                    ex.ToString());
            }
        }

        #endregion Event Saving

    
        #region Event ButtonSetting Click Event & Event Handler

        private void dXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // Selection events can fire while the XAML is still loading, before the radio buttons
            // are ready.
            if (!this.IsInitialized) return;

            switch (e.NewSelectedIndex)
            {
                case 0:
                    rdbOdbcPath.IsEnabled = rdbOdbcPath.IsTabStop = true;
                    break;

                // The second tab forces the output path radio button on and disables the ODBC
                // radio button, removing it from tab navigation. Returning to tab 0 enables it
                // again but does not re-check it.
                case 1:
                    rdbOutputPath.IsChecked = true;
                    rdbOdbcPath.IsChecked = false;
                    rdbOdbcPath.IsEnabled = rdbOdbcPath.IsTabStop = false;
                    break;

            }
        }

        #endregion Event ButtonSetting Click Event & Event Handler

        #region ODBC Click

        private void btnOdbcSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The current ODBC text is handed to the setup dialog as its starting value.
                winODBCSetup wnd = new winODBCSetup(this.txtOdbcPath.Text.Trim());
                if (wnd.ShowDialog() == true)
                {
                    // Choosing a DSN switches the target to ODBC and clears txtPath, so only one
                    // target holds a value.
                    this.txtOdbcPath.Text = "DSN=" + wnd.dsnName;
                    this.rdbOdbcPath.IsChecked = true;
                    this.txtPath.Text = "";
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E36$]",
                    "[$$BC_RD204$]",
                    ex.ToString());
            }

        }

        #endregion ODBC Click


        #region Event Select & UnSelect on Grid 

        /// <summary>
        /// Sets the "User_Flags" cell of every visible data row to Val and skips group rows. Rows
        /// hidden by a filter or collapsed groups are not counted in VisibleRowCount and so are
        /// left as they are.
        /// </summary>
        private void SetAllUserFlags(bool Val)
        {
            // BeginDataUpdate suspends grid refreshes for the batch. EndDataUpdate sits in finally
            // so the grid is resumed even when SetCellValue throws.
            this.gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        gridControl1.SetCellValue(handle, "User_Flags", Val);
                    }
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E37$]",
                    "[$$BC_RD204$]",
                    Ex.ToString());
            }
            finally
            {
                this.gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Copies each true "User_Flags" into "IsChecked" and commits the edit, then sets the
        /// header check box. The header shows as checked only when the ticked count equals
        /// VisibleRowCount and at least one row is ticked, so an empty grid shows it unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int flagcount = 0;
            try
            {
                for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        bool ss = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetCellValue(handle, "User_Flags"));
                        if (ss)
                        {
                            flagcount++;
                            gridControl1.SetCellValue(handle, "IsChecked", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                if (flagcount == this.gridControl1.VisibleRowCount && flagcount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E37$]",
                    "[$$BC_RD204$]",
                    Ex.ToString());
            }
        }

        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Replaces the header template of column 0 with a fresh one built for the given
                // state. The template is wired to clmHeader_MouseDown, so clicks on the header
                // reach that handler.
                this.gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(clmHeader_MouseDown));
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    "[$$BC_E38$]",
                    "[$$BC_RD204$]",
                    Ex.ToString());
            }


        }

        #endregion Event Select & UnSelect on Grid 



        #region Other Function - ForExport

        /// <summary>
        /// Joins the User_CardNo values of dtFieldsInUse with commas and doubles any apostrophes,
        /// for example O'Neil becomes O''Neil, so the values can sit inside SQL string literals.
        /// </summary>
        private string GetCardNoList()
        {
            string strDeviceList = string.Empty;
            foreach (DataRow dr in dtFieldsInUse.Rows)
            {
                strDeviceList = strDeviceList + dr["User_CardNo"].ToString().Replace("'", "''") + ",";
            }

            // One character is cut from the end, removing the single trailing comma added
            // by the last entry.
            strDeviceList = (strDeviceList != "") ? strDeviceList.Remove(strDeviceList.Length - 1, 1) : strDeviceList;
            return strDeviceList;
        }


        /// <summary>
        /// Builds a SQL fragment of "SELECT ... UNION ALL" pieces, one for each ticked visible
        /// user, and adds the number of ticked users to UserCount. With pAddFirstRow, a constant
        /// first row is put in front.
        /// </summary>
        private string GetSelectedUsers(bool pAddFirstRow, ref int UserCount)
        {
            string strUserSelected = string.Empty;
            bool blnHasValue = false;

            try
            {
                // The string is reset to empty even though it was already initialised to that
                // value.
                strUserSelected = "";

                if (pAddFirstRow)
                {
                    strUserSelected = strUserSelected + " SELECT 0, 0, '', '' UNION ALL ";
                    blnHasValue = true;
                }

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        // The flag cell is read through ToString, so a null cell makes this throw.
                        // The catch below then returns whatever was built up to that row.
                        bool flag = Convert.ToBoolean(gridControl1.GetCellValue(handle, "User_Flags").ToString());
                        if (flag)
                        {
                            strUserSelected = strUserSelected + " SELECT " +
                                              gridControl1.GetCellValue(handle, "User_ID").ToString().Replace("'", "''") +
                                              "' UNION ALL";
                            blnHasValue = true;
                            UserCount = UserCount + 1;
                        }
                    }
                }
            }
            catch { }

            // The final "UNION ALL" is shortened by clsCommon.RemoveLastChar, and a closing
            // parenthesis is appended for the caller's enclosing query.
            strUserSelected = clsCommon.RemoveLastChar(strUserSelected, 1);
            strUserSelected += ")";

            if (blnHasValue)
            {
                // When only the pAddFirstRow row was added, UserCount is raised to 1 so callers do
                // not treat the result as empty.
                if (UserCount == 0) UserCount = UserCount + 1;
                return strUserSelected;
            }
            else
            {
                // With no ticked users and no first row, the result is empty even though the
                // trimmed text was built.
                return "";
            }
        }

        /// <summary>
        /// Returns "IncludeUsers:" followed by the ticked IDs and "(UserID)". For example, users 3
        /// and 7 ticked out of 10 visible rows gives "IncludeUsers:3,7(UserID)".
        /// </summary>
        private string GetIncludeUsersFilter()
        {
            int count = 0;
            List<string> userIDList = new List<string>();
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        bool flag = Convert.ToBoolean(gridControl1.GetCellValue(handle, "User_Flags").ToString());
                        if (flag)
                        {
                            userIDList.Add(gridControl1.GetCellValue(handle, "User_ID").ToString());
                            count++;
                        }
                    }
                }

            }
            catch { }

            // An empty string means no user restriction. It is returned both when every visible
            // row is ticked and when none is.
            if (gridControl1.VisibleRowCount == count || count <= 0) return string.Empty;

            return "IncludeUsers:" + string.Join(",", userIDList) + "(UserID)";

        }

        #endregion Other Function - ForExport
    }
}
