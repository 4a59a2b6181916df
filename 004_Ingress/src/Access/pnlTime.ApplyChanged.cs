/*
 * Fills the editors and six-thumb sliders for Thursday, Friday and Saturday from a TimeController,
 * and saves edits to the current time set. Each day's loader copies the controller's range flags
 * and start/end strings into two parallel sets of controls: the day-named fields and the matching
 * TabN fields. It then shows either a "no access" state or up to three ranges on that day's
 * slider, and activates the tab header last. ApplyChanged reads sName_old, sDesc_old, lstrTSID and
 * isEditing, which it shares with the rest of the class. It writes name and description changes
 * before calling InsertTimeZoneIntoTimeSet, and it toggles edit state and refreshes
 * MainWindow.selectedNode only when that call succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using AppLib.IngressLib;
using AppLib.lib;
using TimeController = Ingress.Door.TimeController;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        /// <summary>
        /// Loads Thursday into the Thur* controls, the Tab5_* controls, sixThumbSlider5 and
        /// chkTab5_NoAccess; intTab is only forwarded to Tab_Header_Activate.
        /// </summary>
        void Set_ThurTime(TimeController controller, int intTab)
        {
            chkThurTime2.IsChecked = controller.Range_2_Checked;
            Tab5_chk2.IsChecked = controller.Range_2_Checked;

            chkThurTime3.IsChecked = controller.Range_3_Checked;
            Tab5_chk3.IsChecked = controller.Range_3_Checked;

            // In each chained assignment both controls receive the controller's string, so the two
            // sets always start out showing the same times.
            ThurStartTime1.Text = Tab5_StartTime1.Text = controller.StartTime_1;
            ThurEndTime1.Text = Tab5_EndTime1.Text = controller.EndTime_1;

            ThurStartTime2.Text = Tab5_StartTime2.Text = controller.StartTime_2;
            ThurEndTime2.Text = Tab5_EndTime2.Text = controller.EndTime_2;

            ThurStartTime3.Text = Tab5_StartTime3.Text = controller.StartTime_3;
            ThurEndTime3.Text = Tab5_EndTime3.Text = controller.EndTime_3;

            // Whether the range 2 and 3 editors can be typed in follows Range_N_Enabled, while the
            // checkboxes above show Range_N_Checked; the two flags are applied independently.
            ThurStartTime2.IsEnabled = Tab5_StartTime2.IsEnabled = controller.Range_2_Enabled;
            ThurEndTime2.IsEnabled = Tab5_EndTime2.IsEnabled = controller.Range_2_Enabled;
            ThurStartTime3.IsEnabled = Tab5_StartTime3.IsEnabled = controller.Range_3_Enabled;
            ThurEndTime3.IsEnabled = Tab5_EndTime3.IsEnabled = controller.Range_3_Enabled;

            // Thumbs 1 and 2 are made visible before the branch so that a hidden state left by an
            // earlier no-access load does not carry over; thumbs 3 to 6 are not reset here.
            sixThumbSlider5._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider5._SecondSlider.Visibility = Visibility.Visible;
            // The no-access case is recognised by range 1 converting to start 1439 ((60 * 24) - 1,
            // the last minute of a 1440-minute day) and end 0, a start later than its end; any
            // other pair is treated as a normal schedule.
            if (clsFuncs.Convert_ProperMinute(controller.StartTime_1) == (60 * 24) - 1 && clsFuncs.Convert_ProperMinute(controller.EndTime_1) == 0)
            {
                chkTab5_NoAccess.IsChecked = true;
                sixThumbSlider5._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider5._SecondSlider.Visibility = Visibility.Hidden;
                // The slider still receives the sentinel values 1439 and 0 even though its first
                // two thumbs are hidden.
                sixThumbSlider5.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider5.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                // While no access is shown, the range 2 and 3 checkboxes in both sets are locked,
                // but their IsChecked values from the controller are kept.
                chkThurTime2.IsEnabled = chkThurTime3.IsEnabled = false;
                Tab5_chk2.IsEnabled = Tab5_chk3.IsEnabled = false;
            }
            else
            {
                chkTab5_NoAccess.IsChecked = false;
                sixThumbSlider5.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider5.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                // Thumbs 3 and 4 are updated and shown only when range 2 is enabled; otherwise
                // they keep whatever values and visibility they already had.
                if (controller.Range_2_Enabled)
                {
                    sixThumbSlider5.ThirdValue = clsFuncs.Convert_ProperMinute(controller.StartTime_2);
                    sixThumbSlider5.ForthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_2);
                    sixThumbSlider5._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider5._ForthSlider.Visibility = Visibility.Visible;
                }
                if (controller.Range_3_Enabled)
                {
                    sixThumbSlider5.FifthValue = clsFuncs.Convert_ProperMinute(controller.StartTime_3);
                    sixThumbSlider5.SixthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_3);
                    sixThumbSlider5._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider5._SixthSlider.Visibility = Visibility.Visible;
                }

                // Leaving the no-access state unlocks the range 2 and 3 checkboxes in both control
                // sets again.
                chkThurTime2.IsEnabled = chkThurTime3.IsEnabled = true;
                Tab5_chk2.IsEnabled = Tab5_chk3.IsEnabled = true;
            }

            // The tab header is activated only after every control for the day has been filled.
            Tab_Header_Activate(intTab);
        }
        /// <summary>
        /// Friday counterpart of Set_ThurTime, using the Fri* and Tab6_* controls, sixThumbSlider6
        /// and chkTab6_NoAccess, with identical steps.
        /// </summary>
        void Set_FriTime(TimeController controller, int intTab)
        {
            chkFriTime2.IsChecked = controller.Range_2_Checked;
            Tab6_chk2.IsChecked = controller.Range_2_Checked;

            chkFriTime3.IsChecked = controller.Range_3_Checked;
            Tab6_chk3.IsChecked = controller.Range_3_Checked;

            FriStartTime1.Text = Tab6_StartTime1.Text = controller.StartTime_1;
            FriEndTime1.Text = Tab6_EndTime1.Text = controller.EndTime_1;

            FriStartTime2.Text = Tab6_StartTime2.Text = controller.StartTime_2;
            FriEndTime2.Text = Tab6_EndTime2.Text = controller.EndTime_2;

            FriStartTime3.Text = Tab6_StartTime3.Text = controller.StartTime_3;
            FriEndTime3.Text = Tab6_EndTime3.Text = controller.EndTime_3;

            FriStartTime2.IsEnabled = Tab6_StartTime2.IsEnabled = controller.Range_2_Enabled;
            FriEndTime2.IsEnabled = Tab6_EndTime2.IsEnabled = controller.Range_2_Enabled;
            FriStartTime3.IsEnabled = Tab6_StartTime3.IsEnabled = controller.Range_3_Enabled;
            FriEndTime3.IsEnabled = Tab6_EndTime3.IsEnabled = controller.Range_3_Enabled;

            sixThumbSlider6._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider6._SecondSlider.Visibility = Visibility.Visible;
            // Same 1439/0 no-access test as for Thursday.
            if (clsFuncs.Convert_ProperMinute(controller.StartTime_1) == (60 * 24) - 1 && clsFuncs.Convert_ProperMinute(controller.EndTime_1) == 0)
            {
                chkTab6_NoAccess.IsChecked = true;
                sixThumbSlider6._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider6._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider6.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider6.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                chkFriTime2.IsEnabled = chkFriTime3.IsEnabled = false;
                Tab6_chk2.IsEnabled = Tab6_chk3.IsEnabled = false;
            }
            else
            {
                chkTab6_NoAccess.IsChecked = false;
                sixThumbSlider6.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider6.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                if (controller.Range_2_Enabled)
                {
                    sixThumbSlider6.ThirdValue = clsFuncs.Convert_ProperMinute(controller.StartTime_2);
                    sixThumbSlider6.ForthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_2);
                    sixThumbSlider6._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider6._ForthSlider.Visibility = Visibility.Visible;
                }
                if (controller.Range_3_Enabled)
                {
                    sixThumbSlider6.FifthValue = clsFuncs.Convert_ProperMinute(controller.StartTime_3);
                    sixThumbSlider6.SixthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_3);
                    sixThumbSlider6._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider6._SixthSlider.Visibility = Visibility.Visible;
                }

                chkFriTime2.IsEnabled = chkFriTime3.IsEnabled = true;
                Tab6_chk2.IsEnabled = Tab6_chk3.IsEnabled = true;
            }

            Tab_Header_Activate(intTab);
        }
        /// <summary>
        /// Saturday counterpart, using the Sat* and Tab7_* controls, sixThumbSlider7 and
        /// chkTab7_NoAccess.
        /// </summary>
        void Set_SatTime(TimeController controller, int intTab)
        {
            chkSatTime2.IsChecked = controller.Range_2_Checked;
            Tab7_chk2.IsChecked = controller.Range_2_Checked;

            chkSatTime3.IsChecked = controller.Range_3_Checked;
            Tab7_chk3.IsChecked = controller.Range_3_Checked;

            SatStartTime1.Text = Tab7_StartTime1.Text = controller.StartTime_1;
            SatEndTime1.Text = Tab7_EndTime1.Text = controller.EndTime_1;

            SatStartTime2.Text = Tab7_StartTime2.Text = controller.StartTime_2;
            SatEndTime2.Text = Tab7_EndTime2.Text = controller.EndTime_2;

            SatStartTime3.Text = Tab7_StartTime3.Text = controller.StartTime_3;
            SatEndTime3.Text = Tab7_EndTime3.Text = controller.EndTime_3;

            SatStartTime2.IsEnabled = Tab7_StartTime2.IsEnabled = controller.Range_2_Enabled;
            SatEndTime2.IsEnabled = Tab7_EndTime2.IsEnabled = controller.Range_2_Enabled;
            SatStartTime3.IsEnabled = Tab7_StartTime3.IsEnabled = controller.Range_3_Enabled;
            SatEndTime3.IsEnabled = Tab7_EndTime3.IsEnabled = controller.Range_3_Enabled;

            sixThumbSlider7._FirstSlider.Visibility = Visibility.Visible;
            sixThumbSlider7._SecondSlider.Visibility = Visibility.Visible;
            // Same 1439/0 no-access test as the other days.
            if (clsFuncs.Convert_ProperMinute(controller.StartTime_1) == (60 * 24) - 1 && clsFuncs.Convert_ProperMinute(controller.EndTime_1) == 0)
            {
                chkTab7_NoAccess.IsChecked = true;
                sixThumbSlider7._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider7._SecondSlider.Visibility = Visibility.Hidden;
                sixThumbSlider7.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider7.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                chkSatTime2.IsEnabled = chkSatTime3.IsEnabled = false;
                Tab7_chk2.IsEnabled = Tab7_chk3.IsEnabled = false;
            }
            else
            {
                chkTab7_NoAccess.IsChecked = false;
                sixThumbSlider7.FirstValue = clsFuncs.Convert_ProperMinute(controller.StartTime_1);
                sixThumbSlider7.SecondValue = clsFuncs.Convert_ProperMinute(controller.EndTime_1);

                // Comparing with == true here gives the same result as the plain bool tests in the
                // other two days.
                if (controller.Range_2_Enabled == true)
                {
                    sixThumbSlider7.ThirdValue = clsFuncs.Convert_ProperMinute(controller.StartTime_2);
                    sixThumbSlider7.ForthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_2);
                    sixThumbSlider7._ThirdSlider.Visibility = Visibility.Visible;
                    sixThumbSlider7._ForthSlider.Visibility = Visibility.Visible;
                }
                if (controller.Range_3_Enabled == true)
                {
                    sixThumbSlider7.FifthValue = clsFuncs.Convert_ProperMinute(controller.StartTime_3);
                    sixThumbSlider7.SixthValue = clsFuncs.Convert_ProperMinute(controller.EndTime_3);
                    sixThumbSlider7._FifthSlider.Visibility = Visibility.Visible;
                    sixThumbSlider7._SixthSlider.Visibility = Visibility.Visible;
                }

                chkSatTime2.IsEnabled = chkSatTime3.IsEnabled = true;
                Tab7_chk2.IsEnabled = Tab7_chk3.IsEnabled = true;
            }

            Tab_Header_Activate(intTab);
        }
        /// <summary>
        /// Returns true only when InsertTimeZoneIntoTimeSet returns true. It returns false for an
        /// empty name, for a name rejected by GetUsedZoneSchedule, for a failed insert, or after an
        /// exception, which is logged rather than rethrown.
        /// </summary>
        public bool ApplyChanged()
        {
            // Set by InsertTimeZoneIntoTimeSet through ref; it only decides whether the alert
            // control is shown after a successful apply.
            bool blnFlag = false;
            // Holds the result of the name update and stays false when the name is unchanged, so
            // the tree node is rebuilt only after a rename reported as done.
            bool blnFlagOfName = false;

            try
            {
                // Trimming first means a name made only of whitespace is rejected the same way as
                // an empty one.
                if (string.IsNullOrEmpty(txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MULTILANGUAL.0055"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    // The trimmed text is compared with sName_old, so only a real rename is
                    // checked and written.
                    if (sName_old != txtName.Text.Trim())
                    {
                        // If GetUsedZoneSchedule returns false, message 0070 is shown and the
                        // method returns before any name, description or time-zone write.
                        if (clsAccessFuncs.GetUsedZoneSchedule(MainWindow.selectedNode, txtName.Text.Trim()) == false)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MULTILANGUAL.0070"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }
                        else
                        {
                            // The update receives the new name, the old name and lstrTSID; its
                            // bool result becomes blnFlagOfName.
                            blnFlagOfName = clsFuncs.Update_AccessInformation(txtName.Text.Trim(), sName_old, "TimeSet", "UpdateName", "Update", lstrTSID, "", sLogAction, SystemSettings.SystemUserName);
                        }
                    }
                    // The description is written independently and its result is ignored. Both
                    // this write and the name write happen before InsertTimeZoneIntoTimeSet, so
                    // they are not undone when that later call fails.
                    if (sDesc_old != txtDesc.Text.Trim())
                    {
                        clsFuncs.Update_AccessInformation(txtDesc.Text.Trim(), sDesc_old, "TimeSet", "UpdateDescription", "Update", lstrTSID, "", sLogAction, SystemSettings.SystemUserName);
                    }
                    // Edit-state toggling, tree refresh and the alert all depend on this call
                    // returning true; on false the method falls through to return false.
                    if (InsertTimeZoneIntoTimeSet(ref blnFlag) == true)
                    {
                        // isEditing flips on every successful apply. Disabled_All and
                        // SystemSettings.IsEditState are set to match the new value.
                        if (isEditing)
                        {
                            DisableTimes(false);
                            isEditing = false;

                            SystemSettings.IsEditState = false;
                        }
                        else
                        {
                            DisableTimes(true);
                            isEditing = true;

                            SystemSettings.IsEditState = true;
                        }
                        if (blnFlagOfName)
                        {
                            // The entry updated is always MainWindow.selectedNode itself, not a child
                            // node.
                            TreeViewItem twi = MainWindow.selectedNode;
                            // The header is rebuilt from the trimmed new name with the
                            // MULTILANGUAL.0124 label key.
                            twi.Header = clsAccessFuncs.GetHeader(txtName.Text.Trim(), "MULTILANGUAL.0124", false, false);
                            // Tag is replaced with a new four-element array of the id, the trimmed
                            // name, 0 and "TimeZone_Normal", in that order.
                            twi.Tag = new object[] { lstrTSID, txtName.Text.Trim(), 0, "TimeZone_Normal" };
                        }

                        if (blnFlag)
                        {
                            // The alert appears only when InsertTimeZoneIntoTimeSet set blnFlag
                            // through its ref parameter.
                            MainWindow.ShowAlertControl();
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the name or description updates, is logged
                // with code E1002 and no message box, and the method then returns false.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Error occeurd during apply access rights.", "E1002", ex.ToString());
            }
            return false;
        }
    }
}
