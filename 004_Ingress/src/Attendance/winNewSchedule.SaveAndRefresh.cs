/*
 * Drives the Save and Refresh buttons of a window that creates either a schedule or a roster. Save
 * runs in two presses: the first checks the header fields against clsSQL and sets expand flags,
 * and the second reads the detail panel picked by cboWork. It then saves (schedules) or clears
 * (rosters), resets the flags and reloads. Refresh copies panel text into the shared fields, or
 * clears roster state, then reloads. sName, sDesc, sID, iType and the boolean flags are window
 * fields shared across presses, and LoadUI(iD) is always called after they change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using Ingress.Device;
using Ingress.Attendance;
using AppLib.IngressLib;
using AppLib.lib;
using System.Data.OleDb;
using DevExpress.Xpf.Core;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winNewSchedule.xaml
    /// </summary>
    public partial class winNewSchedule : DXWindow
    {
        #region Callback

        /// <summary>
        /// Save runs in two phases on one button. While the simple header panel is showing (Height
        /// 250), it checks the header and opens the detail panel. Otherwise it takes the values
        /// from that panel. "C" or "Normal Schedule" selects the schedule path. Any other mode is treated as a roster.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in either phase goes only to the error log below, with no message to
            // the user, so the flags keep whatever values they held when it was thrown.
            try
            {
                // BtnRefresh_Click tests for "Normal Schedule", which is also accepted here
                // together with "C".
                if (sWindowMode == "C" || sWindowMode == "Normal Schedule")
                {
                    if (winNewSimpleSchedule.Height == 250)
                    {
                        // These header values stay in the window fields, and the second press
                        // saves under this same sID without reading the ID box again.
                        sName = scheduleUCDll.txtName.Text.Trim();
                        sDesc = scheduleUCDll.txtDesc.Text.Trim();
                        sID = scheduleUCDll.txtID.Text.Trim();
                        iType = clsCommon.ToInt(scheduleUCDll.cboWork.EditValue);

                        // The checks run in order and stop at the first failure, so the database
                        // is not queried for a blank or "0" ID. For example, ID "0" with name "A"
                        // shows only the invalid message. The panel stays on the header after any
                        // failure.
                        if (sName == "" || sID == "")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Name or ID cannot be blank!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (sID == "0")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INVALID: 0 is not allowed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (clsSQL.Schedule_CheckExisted(sID))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This ID existed!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (clsSQL.Schedule_CheckNameExisted(sName))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This Name existed!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // isExpanded is set together with at most one type flag. If cboWork
                            // holds a value other than the three below, only isExpanded is set
                            // before LoadUI.
                            isExpanded = true;

                            // EditValue.ToString() throws when nothing is selected. The catch
                            // below then logs it, and no flag is set.
                            if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly") isExpandWeekly = true;
                            else if (scheduleUCDll.cboWork.EditValue.ToString() == "Task Work") isExpandDaily = true;
                            else if (scheduleUCDll.cboWork.EditValue.ToString() == "Flexi Time") isExpandFlexi = true;

                            LoadUI(iD);
                        }
                    }
                    else
                    {
                        // The type is read again from the header combo, not from the detail panel.
                        // Changing the combo between presses therefore changes which save method
                        // runs.
                        if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly")
                        {
                            isExpandWeekly = false; sName = pnlScheExpWeekly.txtName.Text.Trim(); sDesc = pnlScheExpWeekly.txtDesc.Text.Trim();
                            Save_Expand_Weekly(sID);
                        }
                        else if (scheduleUCDll.cboWork.EditValue.ToString() == "Task Work")
                        {
                            // Task Work takes only the first name box, so sDesc keeps the value
                            // read from the header on the first press.
                            isExpandDaily = false; sName = pnlScheExpDaily.txtName1.Text.Trim();
                            Save_Information(sID);
                        }
                        else if (scheduleUCDll.cboWork.EditValue.ToString() == "Flexi Time")
                        {
                            isExpandFlexi = false; sName = pnlScheExpFlexi.txtName.Text.Trim(); sDesc = pnlScheExpFlexi.txtDesc.Text.Trim();
                            NewControl(sID);
                        }

                        // isExpanded is cleared whichever branch ran, even when cboWork matched
                        // none of the three types.
                        isExpanded = false;
                        LoadUI(iD);
                    }
                }
                else
                {
                    // The roster path runs the same validation as the schedule path, but the ID
                    // and name checks use the Roster_ queries instead.
                    if (winNewSimpleSchedule.Height == 250)
                    {
                        sName = scheduleUCDll.txtName.Text.Trim();
                        sDesc = scheduleUCDll.txtDesc.Text.Trim();
                        sID = scheduleUCDll.txtID.Text.Trim();
                        iType = clsCommon.ToInt(scheduleUCDll.cboWork.EditValue);

                        if (sName == "" || sID == "")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Name or ID cannot be blank!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (sID == "0")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("INVALID: 0 is not allowed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (clsSQL.Roster_CheckExisted(sID))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This ID existed!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (clsSQL.Roster_CheckNameExisted(sName))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This Name existed!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            isExpanded = true;

                            // Only Weekly and Shift have roster flags. Any other type leaves just
                            // isExpanded set.
                            if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly") isCopyWeekly = true;
                            else if (scheduleUCDll.cboWork.EditValue.ToString() == "Shift") isCopyShiftRoster = true;

                            LoadUI(iD);
                        }
                    }
                    else
                    {
                        // No database save is called here. Each branch rereads name and
                        // description and clears the working data through R_ClearR1 or R_ClearR2.
                        // If neither type matches, isExpanded stays true and LoadUI is not called.
                        if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly")
                        {
                            sName = pnlRosterExpWeekly.txtName.Text.Trim(); sDesc = pnlRosterExpWeekly.txtDesc.Text.Trim();
                            isCopyWeekly = false; isExpanded = false;
                            R_ClearR1();
                            LoadUI(iD);
                        }
                        else if (scheduleUCDll.cboWork.EditValue.ToString() == "Shift")
                        {
                            sName = pnlRosterExpShift.txtName.Text.Trim(); sDesc = pnlRosterExpShift.txtDesc.Text.Trim();
                            isCopyShiftRoster = false; isExpanded = false;
                            R_ClearR2();
                            LoadUI(iD);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry carries the module name, the handler name and the application base
                // directory, along with the full exception text.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "BtnSave_Click", System.AppDomain.CurrentDomain.BaseDirectory, ex.ToString());
            }
            
        }

        /// <summary>
        /// Refresh copies the current panel text into the shared fields, or resets roster data,
        /// then reloads, with no validation or saving.
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only "Normal Schedule" takes this branch. Every other mode, "C" included, falls
                // to the roster clearing below.
                if (sWindowMode == "Normal Schedule")
                {
                    if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly")
                    {
                        sName = pnlScheExpWeekly.txtName.Text.Trim(); sDesc = pnlScheExpWeekly.txtDesc.Text.Trim();
                    }
                    else if (scheduleUCDll.cboWork.EditValue.ToString() == "Task Work")
                    {
                        sName = pnlScheExpDaily.txtName1.Text.Trim(); sD_Name2 = pnlScheExpDaily.txtName2.Text.Trim();
                        // sD_shiftNo stores the zero-based selected index as text. For example,
                        // the third item gives "2", and no selection gives "-1".
                        sD_Name3 = pnlScheExpDaily.txtName3.Text.Trim(); sD_shiftNo = pnlScheExpDaily.cboShiftNo.SelectedIndex.ToString();
                    }
                    else if (scheduleUCDll.cboWork.EditValue.ToString() == "Flexi Time")
                    {
                        sName = pnlScheExpFlexi.txtName.Text.Trim(); sDesc = pnlScheExpFlexi.txtDesc.Text.Trim();
                    }
                }
                else
                {
                    if (scheduleUCDll.cboWork.EditValue.ToString() == "Weekly")
                    {
                        R_ClearR1();
                    }
                    else if (scheduleUCDll.cboWork.EditValue.ToString() == "Shift")
                    {
                        R_ClearR2();
                    }
                }


                // LoadUI runs in every mode, even when cboWork matched no branch above.
                LoadUI(iD);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "BtnRefresh_Click", System.AppDomain.CurrentDomain.BaseDirectory, ex.ToString());
            }
        }


        #endregion

        //Roster Clear
        void R_ClearR1()
        {
            // R_ClearR1 keeps the weekly roster panel's name and description and empties that
            // roster's working fields. The Save and Refresh roster paths both call it.
            try
            {
                sName = pnlRosterExpWeekly.txtName.Text.Trim(); sDesc = pnlRosterExpWeekly.txtDesc.Text.Trim();
                // Every field listed here, sDayType included, becomes an empty string rather than
                // null.
                riCHt5jejhn = ""; z4XHtIoAD5s = ""; XOaHtllvkjW = ""; Gg9HtOOPFGg = ""; jZyHtP1Noej = ""; yHaHtsWovw0 = ""; JlvHtdJuoP7 = ""; cMaHtyMII4l = ""; JX1HtgMewtg = ""; sDayType = ""; jNNHtX3A2TA = "";
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "R_ClearR1", System.AppDomain.CurrentDomain.BaseDirectory, ex.ToString());
            }
        }
        /// <summary>
        /// R_ClearR2 keeps the shift roster panel's name and description and returns the row list
        /// and counter to their starting state.
        /// </summary>
        void R_ClearR2()
        {
            try
            {
                sName = pnlRosterExpShift.txtName.Text.Trim(); sDesc = pnlRosterExpShift.txtDesc.Text.Trim();
                // The counter restarts at 1 while the list is emptied, so both hold their initial
                // values together after a clear.
                iShiftRosterCounter = 1; lstShiftRosterRows.Clear();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "R_ClearR2", System.AppDomain.CurrentDomain.BaseDirectory, ex.ToString());
            }
        }
    }


}
