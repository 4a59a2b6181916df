/*
 * Handles the attendance sheet's pop-up dialogs: choosing users, applying imported leave to the
 * sheet grid, choosing a preset or custom date range, and choosing a clocking time for one cell.
 * The handlers share the partial class's fields: dtUser and bAllUser carry the user choice between
 * dialog openings, and changedRows and importedLeaves collect edits made from imported leave.
 * win_dateSelection, win_import and win_clocking must already be open windows when their button
 * handlers run. btnOK_Click is wired to win_dateSelection only by RadioButton_Click. Most handlers
 * log any exception through clsFuncs.WriteErrorLog instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.Web.Script.Serialization;

using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;

using DevExpress;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;

using DevExpress.XtraCharts;
using DevExpress.Xpf.Charts;

using DevExpress.XtraEditors;
using Newtonsoft.Json;

using AppLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>    
    public partial class AttendanceSheet : UserControl
    {
        #region Method    
        private void btnBrowseClicked(object sender, RoutedEventArgs e)
        {
            try
            {                                
                string sResult = "";
                string sUser = "";

                List<string> strUserNameList = new List<string>();

                // The dialog is seeded with the current user table, the trimmed text box contents
                // and the all-users flag, so reopening it restores the previous choice.
                Ingress.reports.popup.wUser winUser = new Ingress.reports.popup.wUser(dtUser, txtUser.Text.Trim(), bAllUser, true, true, false);
                if (winUser.ShowDialog() == true)
                {
                    // The dialog's result is kept only when it returns true, so the next opening
                    // starts from the confirmed selection.
                    bAllUser = winUser.AllSelected;
                    dtUser = winUser.UserInfo;
                    dateSelectionTag = "";

                    if (bAllUser)
                    {
                        sResult = clsFuncs.PopulateMultilangual("ppBatch_AllUser");
                        // A null tooltip means the text box shows no tooltip when all users are
                        // chosen.
                        sUser = null;
                    }
                    else
                    {
                        strUserNameList = winUser.UserName;
                        // If nothing is selected and all-users is off, both strings stay empty, so
                        // the text box and tooltip are cleared.
                        if (strUserNameList.Count > 0)
                        {
                            sResult = Function.Report_tbDisplayFormat_Text(strUserNameList);
                            sUser = Function.Report_tbDisplayFormat_List(strUserNameList);
                        }   
                    }

                    txtUser.Text = sResult;
                    txtUser.ToolTip = sUser;
                    // GetSheetIndex runs only after a confirmed selection, never when the dialog
                    // is cancelled.
                    GetSheetIndex();
                }
            }
            catch ( Exception x )
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnBrowseClicked", "1", x.ToString() );
            }
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            DataRow drNewLeave;
            
            bool bNewLeave = false;

            try
            {
                // Reads the rows chosen in the import window's grid; if there are none, the method
                // returns before win_import.Close, so the import window stays open.
                using (DataTable dtblSelected = ((DataControlBase)win_import.gridControl1 as GridControl).ItemsSource as DataTable)
                {
                    if (dtblSelected.Rows.Count <= 0)
                    {
                        return;
                    }
                
                    if (win_import.dTableNewLeave.Rows.Count > 0)
                    {
                        // Each pending new leave name in menuA0 is created as a leave type; any
                        // nonzero id from LeaveType_Create marks that the combo box must be
                        // refreshed.
                        foreach (DataRow dr in win_import.dTableNewLeave.Rows)
                        {
                            long l = clsSQL.LeaveType_Create(dr["menuA0"].ToString(), string.Empty);
                            if (l != 0)
                            {
                                bNewLeave = true;
                            }
                        }
                    }

                    if (bNewLeave)
                    {
                        PopulateComboBox();
                    }

                    // The leave type table is fetched after the creation step so that newly
                    // created types can be found by the name lookup below.
                    using (DataTable dt = clsSQL.LeaveType_Get())
                    using (DataTable dtSheet = ((DataControlBase)gridControl1 as GridControl).ItemsSource as DataTable)
                    {
                        foreach (DataRow dr in dtblSelected.Rows)
                        {
                            uc ucT = new uc();
                            ucT.dRowLeave = dr;

                            // Matches the sheet row by person id and by the import date
                            // reformatted as yyyy-MM-dd; import rows with no matching sheet row
                            // are skipped entirely.
                            DataRow[] foundPerson = dtSheet.Select("fPersonSystemID = " + ucT.dRowLeave["PersonSystemID"].ToString() + " AND fSheetsDate = '" + clsCommon.ToDateTime(ucT.dRowLeave["Date"].ToString()).ToString("yyyy-MM-dd") + "'");
                            if (foundPerson.Length > 0)
                            {
                                // A nonzero SystemLeaveTypeID means the import row already carries
                                // a usable LeaveTypeID. Otherwise the leave is looked up in
                                // _leaveCollection, and if that fails fLeave becomes 0 while
                                // fLeaveHour keeps its old value.
                                if (clsCommon.ToInt(ucT.dRowLeave["SystemLeaveTypeID"]) != 0)
                                {
                                    foundPerson[0]["fLeave"] = clsCommon.ToInt(ucT.dRowLeave["LeaveTypeID"]);
                                    foundPerson[0]["fLeaveHour"] = clsFuncs.Hour_Format(ucT.dRowLeave["Hour"].ToString());
                                } 
                                else
                                {
                                    LeaveType _tmp = _leaveCollection.Find(ucT.Find);
                                    if(_tmp != null)
                                    {
                                        foundPerson[0]["fLeave"] = _tmp.iLeave;
                                        foundPerson[0]["fLeaveHour"] = clsFuncs.Hour_Format(ucT.dRowLeave["Hour"].ToString());
                                    }
                                    else
                                        foundPerson[0]["fLeave"] = 0;
                                }

                                // The shift is written before the duplicate check, so it is
                                // updated even when the change is skipped below.
                                foundPerson[0]["fShift"] = ucT.dRowLeave["Shift"].ToString();
                                
                                // Skips a row whose person, leave and hour combination is already
                                // in changedRows, so repeated imports add no duplicate change or
                                // imported-leave record.
                                DataRow[] drPersonLeave = changedRows.Select("PersonSystemID = " + foundPerson[0]["fPersonSystemID"].ToString() + " AND LeaveSystemID = " + foundPerson[0]["fLeave"].ToString() + " AND AdditionalLeaveSystemID = " + foundPerson[0]["fLeaveHour"].ToString() + "");
                                if (drPersonLeave.Length != 0)
                                {
                                    continue;
                                }

                                // newChangeRow is a class field rather than a local, so it still
                                // holds the last added row after this method ends.
                                newChangeRow            = changedRows.NewRow();
                                newChangeRow["PersonSystemID"]                  = foundPerson[0]["fPersonSystemID"].ToString();
                                newChangeRow["LeaveSystemID"]                   = foundPerson[0]["fLeave"].ToString();
                                newChangeRow["AdditionalLeaveSystemID"]           = foundPerson[0]["fLeaveHour"].ToString();

                                changedRows.Rows.Add(newChangeRow);

                                // importedLeaves is keyed by person and date; a second import for
                                // the same person and date keeps the first record and adds
                                // nothing.
                                DataRow[] drFoundLeave = importedLeaves.Select("PersonSystemID = " + foundPerson[0]["fPersonSystemID"].ToString() + " AND LeaveDate = '" + foundPerson[0]["fSheetsDate"].ToString() + "'");
                                
                                if (drFoundLeave.Length == 0)
                                {
                                    drNewLeave = importedLeaves.NewRow();
                                    drNewLeave["PersonSystemID"]    = foundPerson[0]["fPersonSystemID"].ToString();
                                    drNewLeave["LeaveDate"]         = ucT.dRowLeave["Date"].ToString();

                                    // The leave type name is taken from the import row when
                                    // present. Otherwise it is looked up by LeaveTypeID in the
                                    // freshly fetched table, falling back to an empty string.
                                    if (ucT.dRowLeave["LeaveType"].ToString() != "")
                                    {
                                        drNewLeave["LeaveType"] = ucT.dRowLeave["LeaveType"].ToString();
                                    }
                                    else
                                    {
                                        DataRow[] drFoundType = dt.Select("LeaveTypeID = '" + ucT.dRowLeave["LeaveTypeID"].ToString() + "'");
                                        if (drFoundType.Length > 0)
                                            drNewLeave["LeaveType"] = drFoundType[0]["LeaveTypeName"].ToString();
                                        else
                                            drNewLeave["LeaveType"] = "";
                                    }

                                    drNewLeave["LeaveHour"]         = ucT.dRowLeave["Hour"].ToString();
                                    drNewLeave["Remark"]            = ucT.dRowLeave["Remark"].ToString();
                                    drNewLeave["Shift"]             = ucT.dRowLeave["Shift"].ToString();

                                    importedLeaves.Rows.Add(drNewLeave);
                                }
                            }
                        }
                        
                        ((DataControlBase)gridControl1 as GridControl).ItemsSource = dtSheet;
                    }
                }
                
                // Reached only when rows were selected and no exception occurred; on error the
                // import window stays open and the error is logged.
                win_import.Close();
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "AddClick", "1", x.ToString());
            }
        }

        private void RadioButton_Click(object sender, MouseButtonEventArgs e)
        {
            // When IsServerConfigurationChange returns true, the method returns at once and the
            // date choice is ignored.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            string sDate = string.Empty;

            try            
            {
                DevExpress.Xpf.Editors.ComboBoxEditItem chk = sender as DevExpress.Xpf.Editors.ComboBoxEditItem;
                // The preset is identified by the item's Tag; a sender that is not a
                // ComboBoxEditItem throws here, and the exception is caught and logged.
                sDate = chk.Tag.ToString();

                dateSelectionTag = "";

                if (sDate != "SelectDate")
                {                    
                    List<string> lstValue = new List<string>();
                    List<string> lstValueDesc = new List<string>();

                    // The choice is saved for the current system user as a record under key "8".
                    // Its description joins the preset's text and the selected users.
                    lstValue.Add("8");
                    lstValueDesc.Add(cbDescription(sDate).ToString() + ": " + cbUserInfomation(dtUser));
                    
                    // A system user id of 0 under the Egui_User software type is stored as user 1.
                    int tmp_UserSystemId = SystemSettings.SystemUserID == 0 && SystemSettings.SoftwareType == TypeOfSoftware.Egui_User ? 1 : SystemSettings.SystemUserID;
                    clsSQL.SystemUser_UpdateRecord(tmp_UserSystemId, lstValue[0], lstValueDesc[0]);
                    
                    ShowPanel(sDate, false, false);
                }
                else
                {                   
                    // A new window is created on every custom-range choice. Removing the handler
                    // before adding it keeps exactly one btnOK_Click subscription.
                    win_dateSelection = new WinSelectDateRange();
                    win_dateSelection.btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                    win_dateSelection.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                    win_dateSelection.ShowDialog();
                }
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RadioButton_Click", "1", x.ToString());
            }
        }

        private void RadioButton_LoadClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            
            try
            {
                DevExpress.Xpf.Editors.ComboBoxEditItem chk = sender as DevExpress.Xpf.Editors.ComboBoxEditItem;
                // Unlike RadioButton_Click, this only records the tag in dateSelectionTag and
                // refreshes the panel; it writes no user record.
                dateSelectionTag = chk.Tag.ToString();

                if (dateSelectionTag != "SelectDate")
                {
                    ShowPanel(dateSelectionTag, false, false);
                }
                else
                {
                    // A custom range here reuses the stored m_dTimeStart and m_dTimeEnd with the
                    // "FromLoad" mode instead of opening the date window.
                    ShowPanelDateRange("FromLoad", m_dTimeStart, m_dTimeEnd, false, false);
                }
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RadioButton_LoadClick", "1", x.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            
            // These defaults are always overwritten from the date window before use.
            DateTime _tempDateFrom = DateTime.Now;
            DateTime _tempDateTo = DateTime.Now;

            try
            {
                _tempDateFrom = win_dateSelection.datStart.DateTime;
                _tempDateTo = win_dateSelection.datEnd.DateTime;

                // Only a start later than the end is rejected, so a one-day range with equal dates
                // is accepted; on rejection the window stays open.
                if (_tempDateFrom > _tempDateTo )
                {
                    MainWindow.ShowMessageBox( (clsFuncs.PopulateMultilangual("Function_InvalidDateRange")),
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    return;
                }

                List<string> lstValue = new List<string>();
                List<string> lstValueDesc = new List<string>();

                lstValue.Add("8");                  
                // The saved description has the form "<SelectDate text> yyyy-MM-dd - yyyy-MM-dd:
                // <user info>", keeping the range readable in the stored record.
                lstValueDesc.Add(cbDescription("SelectDate").ToString() + " " + _tempDateFrom.ToString("yyyy-MM-dd") + " - " + _tempDateTo.ToString("yyyy-MM-dd") + ": " + cbUserInfomation(dtUser));

                int tmp_UserSystemId = SystemSettings.SystemUserID == 0 && SystemSettings.SoftwareType == TypeOfSoftware.Egui_User ? 1 : SystemSettings.SystemUserID;
                clsSQL.SystemUser_UpdateRecord(tmp_UserSystemId, lstValue[0], lstValueDesc[0]);

                ShowPanelDateRange("SelectDate", _tempDateFrom, _tempDateTo, false, false);
                
                // The window is closed only after the panel has been refreshed; if
                // ShowPanelDateRange throws, the window stays open.
                win_dateSelection.Close();
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnOK_Click", "1", x.ToString());
            }
        }

        private void ClockingClick(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            
            string _time = string.Empty;
            string _timeDisplay = string.Empty;            

            try
            {
                // If several clockings are checked, the last checked one in the collection wins
                // because each match overwrites the previous values.
                foreach (Clocking ch in win_clocking._clockCollection)
                {
                    if (ch.bIsChecked == true)
                    {
                        _time = ch.sClocking;
                        _timeDisplay = ch.dtClocking;
                    }
                }

                // When nothing is checked both strings stay empty, so the user is told and the
                // clocking window stays open.
                if (_time == string.Empty && _timeDisplay == string.Empty)
                {
                    MainWindow.ShowMessageBox( (clsFuncs.PopulateMultilangual("Function_ErrorNoClockingSelected")),
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    return;
                }

                // focusedRowHandle and clockingFieldName must already point at the cell being
                // edited. A null cell value makes ToString throw, which is caught and logged.
                string currentValue = gridControl1.GetCellValue(
                    focusedRowHandle, clockingFieldName).ToString();

                // Choosing the value the cell already shows closes the window without setting
                // clockingChanged, so an unchanged cell is not counted as an edit.
                if (currentValue == _timeDisplay)
                {
                    win_clocking.Close();
                    return;
                }

                clockingChanged = true;

                // The write is wrapped in BeginDataUpdate and EndDataUpdate so the grid refreshes
                // once after the change rather than during it.
                gridControl1.BeginDataUpdate();
                gridControl1.SetCellValue(focusedRowHandle, clockingFieldName, _timeDisplay);
                gridControl1.EndDataUpdate();

                win_clocking.Close();

                // Focus is returned to the grid so keyboard navigation continues from the edited
                // cell.
                gridControl1.Focus();
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ClockingClick", "1", x.ToString());
            }
        }        
        #endregion
    }
}
