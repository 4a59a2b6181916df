/*
 * Sizes the new-schedule dialog, fills it with the right panel for the current window mode, and
 * validates and saves what the user typed when OK is pressed. LoadUI uses sWindowMode and
 * isExpanded to pick the window size, centre it, and set up the expand and reset buttons. In each
 * mode it handles, it then calls fExpand, which puts one panel into stackPanel1. fExpand chooses
 * between the basic pnlNewSchedule panel and a type-specific expanded panel, based on flags and
 * the work type selected in scheduleUCDll, and records the choice in iType. BtnOk reads
 * scheduleUCDll back into the shared fields, rejects blank, zero and duplicate input, and closes
 * with DialogResult true only when the create call reports success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;

namespace Ingress.Attendance
{
    public partial class winNewSchedule : DevExpress.Xpf.Core.DXWindow
    {
        #region UserInterface

        public void LoadUI(int iID)
        {
            string sErrMsg = string.Empty;

            try
            {
                // Simple mode keeps the window at 200 by 500 and hides both buttons, so the user
                // cannot switch to the expanded layout; Top and Left are not recalculated on this
                // path.
                if (sWindowMode == nameof(gc.en_frmUI.frmSimpleSchedule))
                {
                    this.winNewSimpleSchedule.Height = 200;
                    this.winNewSimpleSchedule.Width = 500;

                    this.btnExpand.Visibility = System.Windows.Visibility.Collapsed;  // 2018-01-02, remove the expand button
                    this.btnReset.Visibility = System.Windows.Visibility.Collapsed;

                    fExpand();
                }
                else
                {
                    // Any mode not listed here leaves the size and the panel untouched, and only
                    // the default-button line below runs.
                    if (sWindowMode == nameof(gc.en_frmUI.frmSchedule) || sWindowMode == nameof(gc.en_frmUI.frmCopySchedule) || sWindowMode == nameof(gc.en_frmUI.frmRoster))
                    {
                        // isExpanded selects the large layout; copy mode gets the largest window,
                        // 1030 by 650.
                        if (isExpanded == true)
                        {
                            if (sWindowMode == nameof(gc.en_frmUI.frmCopySchedule))
                            { 
                                this.winNewSimpleSchedule.Height = 650;
                                this.winNewSimpleSchedule.Width = 1030;
                            }
                            else
                            {
                                // Reads the work type from the panel already on screen, so
                                // scheduleUCDll must be built and its combo must have a value before
                                // LoadUI runs in expanded mode, or ToString throws and the error
                                // is only logged.
                                if (scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Roaster_Fixed_Schedule).ToString())
                                {
                                    // A roster fixed schedule needs 75 more pixels of height than
                                    // the other work types; the width is the same.
                                    this.winNewSimpleSchedule.Height = 610;
                                    this.winNewSimpleSchedule.Width = 630;
                                }
                                else
                                {
                                    this.winNewSimpleSchedule.Height = 535;
                                    this.winNewSimpleSchedule.Width = 630;
                                }
                            }

                            // Centres the window on the primary screen, for example a 1080 high
                            // screen with a 535 high window gives Top = (1080 - 535) / 2 = 272.5,
                            // and a 1920 wide screen with a 630 wide window gives Left = 645.
                            double height = SystemParameters.PrimaryScreenHeight;
                            this.winNewSimpleSchedule.Top = (height - this.winNewSimpleSchedule.Height) / 2;

                            double width = SystemParameters.PrimaryScreenWidth;
                            this.winNewSimpleSchedule.Left = (width - this.winNewSimpleSchedule.Width) / 2;

                            // In the expanded layout the same button collapses the window, so its
                            // caption switches to the Cancel-Change text and reset becomes
                            // available.
                            this.btnExpand.Visibility = System.Windows.Visibility.Visible;
                            this.btnExpand.Content = clsFuncs.PopulateMultilangual("Cancel-Change");
                            this.btnReset.Visibility = System.Windows.Visibility.Visible;

                            fExpand();
                        }
                        else
                        {
                            // Collapsed layout is 250 by 500, for example Top = (1080 - 250) / 2 =
                            // 415 on a 1080 high screen.
                            this.winNewSimpleSchedule.Height = 250;
                            this.winNewSimpleSchedule.Width = 500;

                            double height = SystemParameters.PrimaryScreenHeight;
                            this.winNewSimpleSchedule.Top = (height - this.winNewSimpleSchedule.Height) / 2;

                            double width = SystemParameters.PrimaryScreenWidth;
                            this.winNewSimpleSchedule.Left = (width - this.winNewSimpleSchedule.Width) / 2;

                            this.btnExpand.Visibility = System.Windows.Visibility.Visible;
                            this.btnExpand.Content = clsFuncs.PopulateMultilangual("Expand-Change");

                            this.btnReset.Visibility = System.Windows.Visibility.Collapsed;  // 2018-01-02, remove the reset button

                            fExpand();
                        }
                    }
                }

                // Makes Enter run BtnOk in every mode, but an exception earlier in the try jumps
                // past this line, so after a failure Enter no longer triggers OK.
                btnOK.IsDefault = true;
            }
            catch (Exception ex)
            {
                // The error is only logged, and the window keeps whatever size and buttons were
                // applied before the failure.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.Name, "LoadUI", ex.ToString());
            }
        }

        #region ExpandInformation

        /// <summary>
        /// Clears stackPanel1 and adds exactly one panel. Because &amp;&amp; short-circuits,
        /// scheduleUCDll.cboWork is read only when the matching expand or copy flag is true, so
        /// those flags need an existing scheduleUCDll whose combo has a value.
        /// </summary>
        private void fExpand()
        {
            try
            {
                if (sWindowMode == nameof(gc.en_frmUI.frmSchedule))
                {
                    // Shows the weekly panel when weekly expansion is enabled and the combo
                    // currently holds the weekly value. The panel is built from the ID text, the
                    // combo value as a string, sDesc and sName.
                    if (isExpandWeekly == true &&
                        scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Fixed_Shift_Weekly).ToString())
                    {
                        iType = (int)gc.out_sD.eSche.Fixed_Shift_Weekly;

                        this.Cursor = Cursors.Wait;

                        // Removing the old panel from view does not clear the scheduleUCDll field,
                        // so BtnOk can still read the basic panel's ID, name and type while an
                        // expanded panel is on screen.
                        this.stackPanel1.Children.Clear();

                        pnlScheExpWeekly = new pnlScheExpandWeekly(scheduleUCDll.txtID.Text, scheduleUCDll.cboWork.EditValue.ToString(), sDesc, sName);
                        this.stackPanel1.Children.Add(pnlScheExpWeekly);

                        this.Cursor = Cursors.Arrow;

                        // The isCallSche flags record which expanded panel was actually shown;
                        // BtnOk later checks isCallScheDaily before calling SaveSettings.
                        isCallScheWeekly = true;
                    }
                    else if (isExpandDaily == true &&
                        scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Daily_Fixed_Schedule).ToString())
                    {
                        iType = (int)gc.out_sD.eSche.Daily_Fixed_Schedule;

                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        // Unlike the weekly and flexi panels, the daily panel receives the name
                        // plus sD_Name2 and sD_Name3 instead of the description.
                        pnlScheExpDaily = new pnlScheExpandDaily(scheduleUCDll.txtID.Text, scheduleUCDll.cboWork.EditValue.ToString(), sName, sD_Name2, sD_Name3);
                        this.stackPanel1.Children.Add(pnlScheExpDaily);

                        this.Cursor = Cursors.Arrow;

                        isCallScheDaily = true;
                    }
                    else if (isExpandFlexi == true &&
                        scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Flexi_Shift).ToString())
                    {
                        iType = (int)gc.out_sD.eSche.Flexi_Shift;

                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        pnlScheExpFlexi = new pnlScheExpandFlexi(scheduleUCDll.txtID.Text, scheduleUCDll.cboWork.EditValue.ToString(), sDesc, sName);
                        this.stackPanel1.Children.Add(pnlScheExpFlexi);

                        this.Cursor = Cursors.Arrow;

                        isCallScheFlexi = true; //2021-03-02, added Flexi
                    }
                    else
                    {
                        // Fallback: builds a fresh pnlNewSchedule from sWindowMode and iD and
                        // stores it in scheduleUCDll, replacing the previous instance, then
                        // restores the remembered name, description and type.
                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        scheduleUCDll = new pnlNewSchedule(sWindowMode, iD);
                        // A non-empty sName that differs from the panel's own text wins; when
                        // sName is empty, for example, the panel's trimmed default name is kept.
                        scheduleUCDll.txtName.Text = (sName != "" && sName != scheduleUCDll.txtName.Text.Trim()) ? sName : scheduleUCDll.txtName.Text.Trim();
                        scheduleUCDll.txtDesc.Text = sDesc;
                        // When iType is below zero, the default index is 2 if the country setting
                        // reads MALAYSIA (compared upper-cased and trimmed) and 0 otherwise; any
                        // other iType is used directly as the combo's SelectedIndex.
                        scheduleUCDll.cboWork.SelectedIndex = (iType < 0) ? ((AppLib.IngressLib.SystemSettings.CountryName.ToUpper().Trim() == "MALAYSIA") ? 2 : 0) : iType;
                    
                        this.stackPanel1.Children.Add(scheduleUCDll);

                        this.Cursor = Cursors.Arrow;
                    }
                }
                else if (sWindowMode == nameof(gc.en_frmUI.frmCopySchedule))
                {
                    // Copy mode shows the weekly roster panel. The branch tests the combo against
                    // Weekly_Fixed_Schedule, but iType is then set to Fixed_Shift_Weekly.
                    if (isCopyWeekly == true && scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Weekly_Fixed_Schedule).ToString())
                    {
                        iType = (int)gc.out_sD.eSche.Fixed_Shift_Weekly;

                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        // The panel receives sID, iType, description, name, the listed fields and
                        // sDayType, passed as they are.
                        pnlRosterExpWeekly = new pnlRosterExpandWeekly(sID, iType, sDesc, sName, 
                          riCHt5jejhn, z4XHtIoAD5s, XOaHtllvkjW, Gg9HtOOPFGg, jZyHtP1Noej, yHaHtsWovw0,
                          JlvHtdJuoP7, sDayType, jNNHtX3A2TA, cMaHtyMII4l, JX1HtgMewtg);
                        
                        this.stackPanel1.Children.Add(pnlRosterExpWeekly);

                        this.Cursor = Cursors.Arrow;
                    }
                    else if (isCopyShiftRoster == true && scheduleUCDll.cboWork.EditValue.ToString() == ((int)gc.out_sD.eSche.Roaster_Fixed_Schedule).ToString()) 
                    {
                        // A roster fixed schedule in copy mode gets the shift roster panel, built
                        // from ID, type, description and name only.
                        iType = (int)gc.out_sD.eSche.Roaster_Fixed_Schedule;

                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        pnlRosterExpShift = new pnlRosterExpandShift(sID, iType, sDesc, sName);
                        this.stackPanel1.Children.Add(pnlRosterExpShift);

                        this.Cursor = Cursors.Arrow;
                    }
                    else
                    {
                        this.Cursor = Cursors.Wait;

                        this.stackPanel1.Children.Clear();

                        // The copy-mode fallback matches the one above, except that a type of zero
                        // or below selects index 0 and no country default applies.
                        scheduleUCDll = new pnlNewSchedule(sWindowMode, iD);
                        scheduleUCDll.txtName.Text = (sName != "" && sName != scheduleUCDll.txtName.Text.Trim()) ? sName : scheduleUCDll.txtName.Text.Trim();
                        scheduleUCDll.txtDesc.Text = sDesc;
                        scheduleUCDll.cboWork.SelectedIndex = (iType > 0) ? iType : 0;

                        this.stackPanel1.Children.Add(scheduleUCDll);

                        this.Cursor = Cursors.Arrow;
                    }
                }
                else // general
                {
                    // Every other mode, including roster, always gets the plain panel with the
                    // combo left at the panel's own default.
                    this.Cursor = Cursors.Wait;

                    this.stackPanel1.Children.Clear();

                    scheduleUCDll = new pnlNewSchedule(sWindowMode, iD);
                    scheduleUCDll.txtName.Text = (sName != "" && sName != scheduleUCDll.txtName.Text.Trim()) ? sName : scheduleUCDll.txtName.Text.Trim();
                    scheduleUCDll.txtDesc.Text = sDesc;

                    this.stackPanel1.Children.Add(scheduleUCDll);

                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves stackPanel1 as far as it got, possibly empty after Clear.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.Name, "fExpand", ex.ToString());
            }
        }

        #endregion

        #endregion UserInterface

        #region Validation

        private void BtnOk(object sender, RoutedEventArgs e)
        {
            // Returns before anything is read when MainWindow reports a server configuration
            // change, so the dialog stays open with no message from this method.
            if (MainWindow.IsServerConfigurationChange()) return;

            Boolean isSaved = false;

            try
            {
                // These values come from scheduleUCDll even when an expanded panel is visible, and
                // they overwrite the shared fields that fExpand reuses the next time it runs.
                sName = scheduleUCDll.txtName.Text.Trim();
                sID = scheduleUCDll.txtID.Text.Trim();
                iType = AppLib.lib.clsCommon.ToInt(scheduleUCDll.cboWork.EditValue);
                sDesc = scheduleUCDll.txtDesc.Text.Trim();

                // Both name and ID are required; only the wording of the message depends on the
                // mode.
                if (sName == "" || sID == "")
                {
                    if (sWindowMode == nameof(gc.en_frmUI.frmSchedule))
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input 'Schedule Name' and 'Tag ID'."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else if (sWindowMode == nameof(gc.en_frmUI.frmCopySchedule))
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input 'Roster Name' and 'Tag ID'."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input 'Name' and 'Tag ID'."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Only the exact text "0" is caught here; for example "00" passes on to the
                // duplicate checks.
                if (sID == "0")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("ID cannot be 0."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                              MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                
                // A mode with no case here leaves isSaved false, so the dialog stays open without
                // a message.
                switch (sWindowMode)
                {
                    case nameof(gc.en_frmUI.frmSchedule):
                        // The ID is checked before the name, so when both clash the user sees the
                        // ID message first.
                        if (AppLib.lib.clsSQL.Schedule_CheckExisted(sID) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This ID has been used."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        if (AppLib.lib.clsSQL.PayClass_CheckNameExisted(sName) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This schedule name has existed. Please use another name."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        // Schedule mode always passes type 3 to CreateSchedule, whatever the combo
                        // shows.
                        isSaved = CreateSchedule(sID, sName, 3); 
                        break;
                    case nameof(gc.en_frmUI.frmCopySchedule):
                        // When the expanded panel for the selected type was enabled, a non-empty
                        // name typed there replaces sName: type 0 uses the weekly panel, 2 the
                        // flexi panel and 1 the daily panel.
                        if (iType == 0 && isExpandWeekly == true)
                            sName = (pnlScheExpWeekly.txtName.Text.Trim() != sName && pnlScheExpWeekly.txtName.Text.Trim() != "")
                                ? pnlScheExpWeekly.txtName.Text.Trim() : sName;
                        else if (iType == 2 && isExpandFlexi == true)
                            sName = (pnlScheExpFlexi.txtName.Text.Trim() != sName && pnlScheExpFlexi.txtName.Text.Trim() != "")
                            ? pnlScheExpFlexi.txtName.Text.Trim() : sName;
                        else if (iType == 1 && isExpandDaily == true)
                        {
                            // The daily panel carries three names. Each one replaces the stored
                            // value only when its box is non-empty and differs from that value.
                            sName = (pnlScheExpDaily.txtName1.Text.Trim() != sName && pnlScheExpDaily.txtName1.Text.Trim() != "")
                                ? pnlScheExpDaily.txtName1.Text.Trim() : sName;
                            sName2 = (pnlScheExpDaily.txtName2.Text.Trim() != sName2 && pnlScheExpDaily.txtName2.Text.Trim() != "")
                                ? pnlScheExpDaily.txtName2.Text.Trim() : sName2;
                            sName3 = (pnlScheExpDaily.txtName3.Text.Trim() != sName3 && pnlScheExpDaily.txtName3.Text.Trim() != "")
                                ? pnlScheExpDaily.txtName3.Text.Trim() : sName3;
                        }

                        // The duplicate checks run after the name overrides, so they test the
                        // names that will actually be saved.
                        if (AppLib.lib.clsSQL.Schedule_CheckExisted(sID) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This ID has been used."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        if (AppLib.lib.clsSQL.Schedule_CheckNameExisted(sName) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This schedule name has existed. Please use another name."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        if (iType == 1 && isExpandDaily == true)
                        {
                            // Name 2 may be empty. Otherwise it is rejected if it already exists
                            // or equals name 1 or name 3. For example, names A, B, B fail on name
                            // 2, and name 3 is never checked.
                            if (sName2 != "" && 
                                ((AppLib.lib.clsSQL.Schedule_CheckNameExisted(sName2) == true || sName2 == sName) || sName2 == sName3))
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule Name 2 is existed! Please use another."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }

                            if (sName3 != "" &&
                                ((AppLib.lib.clsSQL.Schedule_CheckNameExisted(sName3) == true || sName3 == sName) || sName3 == sName2))
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule Name 3 is existed! Please use another."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                        }

                        // SaveSettings runs only when the daily panel was actually shown and the
                        // type is 1; a false result stops here, before CreateSchedule is called.
                        if (isCallScheDaily == true && iType == 1) // 2017-12-04
                        {
                            if (SaveSettings() == false) return;
                        }

                        isSaved = CreateSchedule(sID, sName, iType);
                        break;
                    case nameof(gc.en_frmUI.frmRoster):
                        // Roster mode checks IDs and names with the roster lookups and passes the
                        // combo's type to CreateRoster.
                        if (AppLib.lib.clsSQL.Roster_CheckExisted(sID) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This ID has been used."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        if (AppLib.lib.clsSQL.Roster_CheckNameExisted(sName) == true)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This roster name has existed. Please use another name."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                                      MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        isSaved = CreateRoster(sID, sName, iType);
                        break;
                }

                // Only a successful create closes the dialog with true; a false result leaves it
                // open so the user can correct the input.
                if (isSaved == true)
                {
                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged under BtnOK and the dialog stays open.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.Name, "BtnOK", ex.ToString());
            }
        }

        #endregion Validation

        /// <summary>
        /// Returns false to the caller without reading, validating or saving anything from the
        /// panels.
        /// </summary>
        private void BtnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
