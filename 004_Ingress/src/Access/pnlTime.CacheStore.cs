/*
 * Drives the weekly access-time editor. It has a grid of seven days with up to three start/end
 * periods each, seven day tabs tied to the same days, and a layout built in code at the end. Every
 * time box, period check box and Enter key leads to Renew_Time, which pads, parses and rewrites
 * the 42 grid boxes. On the first parse failure it reloads everything from
 * Store.SelectedCombination through FillComboSchedule. Edit and Cancel toggle the enabled state,
 * Apply re-validates with warnings, and the day-tab buttons clear periods or copy one day into all
 * seven days of the store. Because rewriting a box fires its handler again, these methods re-enter
 * one another while they run.
 */
using Ingress.Access.Logic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static Ingress.Access.Logic.CacheStore;
using DxCore = DevExpress.Xpf.Core;
using DxEditors = DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        public void FillUI()
        {
            // A null Name leaves the box as it was, so switching to a combination without a name
            // keeps the previous combination's name on screen.
            if (Store.SelectedCombination.Name != null)
                txtName.Text = Store.SelectedCombination.Name;
            // Description follows the same rule: a null keeps the old text.
            if (Store.SelectedCombination.Description != null)
                txtDesc.Text = Store.SelectedCombination.Description;
            // The ID is written only when the label already holds content, so a label that starts
            // empty stays empty here.
            if (lblAsterixID.Content != null)
                lblAsterixID.Content = Store.SelectedCombination.AsterixID;
            // The label is hidden whether or not its content was just updated.
            lblAsterixID.Visibility = System.Windows.Visibility.Hidden;
            // Selection returns to the weekly overview, which is index 0 in the order
            // InitializeComponent adds the tabs.
            dXTabControl1.SelectedIndex = 0;
            // Apply and Cancel are hidden, but btnEdit is not shown and nothing is disabled here.
            // btnCancel_Click does both before calling FillUI.
            btnApply.Visibility = Visibility.Hidden;
            btnCancel.Visibility = Visibility.Hidden;
         
        }
        /// <summary>
        /// Returns the list unchanged when every period is either fully set or fully unset, and
        /// null otherwise. A value of 0 means "unset", so Start1 = 480 with End1 = 0 rejects the
        /// whole list. An empty list is returned as is. Any exception also yields null, so callers
        /// cannot tell a thrown error from a rejected period.
        /// </summary>
        public List<ComboSchedule> ValidInTime(List<ComboSchedule> lstSchedule)
        {
            try
            {
                // A null list throws inside the foreach and comes back as null through the catch,
                // the same result as a rejected period.
                foreach (ComboSchedule itm in lstSchedule)
                {
                    // && binds tighter than ||, so each test reads (start set and end unset) or
                    // (start unset and end set). Only 0 counts as unset: Start1 = -5 with End1 = 0
                    // passes. Start1 = 1020 with End1 = 480 also passes, since start and end are
                    // never compared.
                    if (itm.Start1 > 0 && itm.End1 == 0 || itm.Start1 == 0 && itm.End1 > 0)
                        return null;
                    // Period 2 is tested whatever its check box showed on screen, because the list
                    // carries only minute values.
                    if (itm.Start2 > 0 && itm.End2 == 0 || itm.Start2 == 0 && itm.End2 > 0)
                        return null;
                    if (itm.Start3 > 0 && itm.End3 == 0 || itm.Start3 == 0 && itm.End3 > 0)
                        return null;
                }
                // The caller gets back the same list instance, not a copy.
                return lstSchedule;
            }
            catch (Exception ex) { return null; }
        }
        /// <summary>
        /// Maps the selected tab item to its position, 0 for the weekly overview through 7 for the
        /// last day tab. It returns -1 when no item matches.
        /// </summary>
        public int FindSelectedTab()
        {
            // Each pass tests only the item for its own index, so this is an ordered comparison
            // against dXTabItem1 to dXTabItem8. The result equals the item's position in
            // dXTabControl1.Items as InitializeComponent adds them.
            for (int i = 0; i <= 7; i++)
            {
                switch (i)
                {
                    case 0:
                        if (dXTabControl1.SelectedItem == dXTabItem1)
                            return i;
                        break;
                    case 1:
                        if (dXTabControl1.SelectedItem == dXTabItem2)
                            return i;
                        break;
                    case 2:
                        if (dXTabControl1.SelectedItem == dXTabItem3)
                            return i;
                        break;
                    case 3:
                        if (dXTabControl1.SelectedItem == dXTabItem4)
                            return i;
                        break;
                    case 4:
                        if (dXTabControl1.SelectedItem == dXTabItem5)
                            return i;
                        break;
                    case 5:
                        if (dXTabControl1.SelectedItem == dXTabItem6)
                            return i;
                        break;
                    case 6:
                        if (dXTabControl1.SelectedItem == dXTabItem7)
                            return i;
                        break;
                    case 7:
                        if (dXTabControl1.SelectedItem == dXTabItem8)
                            return i;
                        break;
                }
            }
            // Reached when nothing is selected, or when the selected item is none of the eight.
            return -1;
        }
        /// <summary>
        /// Normalises all 42 weekly-grid time boxes to "HH:mm", in order from Sunday period 1 to
        /// Saturday period 3. The first box that fails to parse reloads every box from
        /// Store.SelectedCombination, which discards all unsaved typing, and stops. Boxes after the
        /// failing one are not normalised. Every time box's change handler, on both the grid and
        /// the day tabs, ends up here, so editing a day-tab box re-checks the weekly grid and not
        /// that tab.
        /// </summary>
        public void Renew_Time()
        {
            // The initial value is never read, because ParseTime's out argument must overwrite it
            // before the method returns.
            DateTime SunStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Four characters are taken to be a time missing its leading hour zero, e.g. "9:30"
            // becomes "09:30". Setting EditValue raises EditValueChanged again, so this method
            // re-enters itself before the parse below.
            if (SunStartTime1.Text.Trim().Length == 4)
                SunStartTime1.EditValue = "0" + SunStartTime1.Text.Trim();
            // ParseTime is given the trimmed text. On success the box is rewritten in 24-hour
            // form, which raises the change handler once more.
            if (Store.ParseTime(SunStartTime1.Text.Trim(), out SunStart1) == true)
                SunStartTime1.Text = SunStart1.ToString("HH:mm");
            else
            {
                // A parse failure rolls the whole screen back to the stored schedule. No message
                // is shown here; only btnApply_Click warns.
                FillComboSchedule(Store.SelectedCombination);
                // After the reload, the remaining boxes hold stored values and are not checked
                // again in this pass.
                return;
            }

            DateTime SunEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            // '12:5' also has four characters and becomes '012:5'. The padding rule looks only at
            // length, not at where the colon sits.
            if (SunEndTime1.Text.Trim().Length == 4)
                SunEndTime1.EditValue = "0" + SunEndTime1.Text.Trim();
            // Texts of other lengths reach ParseTime unchanged. '09:30' passes straight through,
            // while '0930', being four characters, is padded to '00930' first.
            if (Store.ParseTime(SunEndTime1.Text.Trim(), out SunEnd1) == true)
                SunEndTime1.Text = SunEnd1.ToString("HH:mm");
            else
            {
                // A bad end rolls back even though the start above was already rewritten, and the
                // reload replaces that normalised start as well.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            //-------------------1-2------------------------
            DateTime SunStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Periods 2 and 3 are parsed whether or not chkSunTime2 or chkSunTime3 is ticked, so
            // garbled text in an unticked period still triggers a rollback.
            if (SunStartTime2.Text.Trim().Length == 4)
                SunStartTime2.EditValue = "0" + SunStartTime2.Text.Trim();
            // HH is the two-digit 24-hour hour. If ParseTime accepts a form such as '1:05 PM', the
            // box is rewritten as '13:05'.
            if (Store.ParseTime(SunStartTime2.Text.Trim(), out SunStart2) == true)
                SunStartTime2.Text = SunStart2.ToString("HH:mm");
            else
            {
                // The reload also resets chkSunTime2 and chkSunTime3 from the stored Start2 and
                // Start3, undoing any tick made since the last load.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            // Each box has its own local. None of these DateTime values outlives the method, and
            // Renew_Time never writes Store.SelectedCombination.
            DateTime SunEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            // A nested run started by this assignment checks the whole grid from Sunday before
            // this outer run reaches the parse below, so the parse can see text the nested run
            // rewrote or reloaded.
            if (SunEndTime2.Text.Trim().Length == 4)
                SunEndTime2.EditValue = "0" + SunEndTime2.Text.Trim();
            // Only hour and minute are formatted; the 1/1/1 date part of the parsed value is
            // dropped.
            if (Store.ParseTime(SunEndTime2.Text.Trim(), out SunEnd2) == true)
                SunEndTime2.Text = SunEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            //-----------------1-3--------------------------------
            DateTime SunStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // An empty period-3 box reaches ParseTime as an empty string after Trim, and whether
            // that rolls back is decided by ParseTime alone.
            if (SunStartTime3.Text.Trim().Length == 4)
                SunStartTime3.EditValue = "0" + SunStartTime3.Text.Trim();
            if (Store.ParseTime(SunStartTime3.Text.Trim(), out SunStart3) == true)
                SunStartTime3.Text = SunStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SunEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Trim is applied before the length test, so surrounding spaces do not count: ' 9:30 '
            // is measured as '9:30' and padded to '09:30'.
            if (SunEndTime3.Text.Trim().Length == 4)
                SunEndTime3.EditValue = "0" + SunEndTime3.Text.Trim();
            if (Store.ParseTime(SunEndTime3.Text.Trim(), out SunEnd3) == true)
                SunEndTime3.Text = SunEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------2--Monday----------------------------
            DateTime MonStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Monday starts only after all six Sunday boxes have parsed. The order follows the
            // grid rows, Sunday to Saturday, whereas FillComboSchedule writes Saturday first.
            if (MonStartTime1.Text.Trim().Length == 4)
                MonStartTime1.EditValue = "0" + MonStartTime1.Text.Trim();
            if (Store.ParseTime(MonStartTime1.Text.Trim(), out MonStart1) == true)
                MonStartTime1.Text = MonStart1.ToString("HH:mm");
            else
            {
                // A Monday failure reloads Sunday too, so the Sunday boxes normalised moments ago
                // are replaced by the stored values.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime MonEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Example: '7:45' is padded to '07:45', parsed, and written back as '07:45', already
            // in HH:mm form.
            if (MonEndTime1.Text.Trim().Length == 4)
                MonEndTime1.EditValue = "0" + MonEndTime1.Text.Trim();
            if (Store.ParseTime(MonEndTime1.Text.Trim(), out MonEnd1) == true)
                MonEndTime1.Text = MonEnd1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------2-2------------------------
            DateTime MonStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonStartTime2.Text.Trim().Length == 4)
                MonStartTime2.EditValue = "0" + MonStartTime2.Text.Trim();
            if (Store.ParseTime(MonStartTime2.Text.Trim(), out MonStart2) == true)
                MonStartTime2.Text = MonStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            // Renew_Time only rewrites text. In this file, typed times reach the store only
            // through btnTab1_5_Click, which builds a period from a day tab.
            DateTime MonEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonEndTime2.Text.Trim().Length == 4)
                MonEndTime2.EditValue = "0" + MonEndTime2.Text.Trim();
            if (Store.ParseTime(MonEndTime2.Text.Trim(), out MonEnd2) == true)
                MonEndTime2.Text = MonEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------2-3--------------------------------
            DateTime MonStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonStartTime3.Text.Trim().Length == 4)
                MonStartTime3.EditValue = "0" + MonStartTime3.Text.Trim();
            if (Store.ParseTime(MonStartTime3.Text.Trim(), out MonStart3) == true)
                MonStartTime3.Text = MonStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime MonEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            // An end earlier than its start, such as '17:00' against a start of '08:00' read the
            // other way round, is not questioned here; only whether each box parses on its own.
            if (MonEndTime3.Text.Trim().Length == 4)
                MonEndTime3.EditValue = "0" + MonEndTime3.Text.Trim();
            if (Store.ParseTime(MonEndTime3.Text.Trim(), out MonEnd3) == true)
                MonEndTime3.Text = MonEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------3--Tuesday----------------------------
            DateTime TueStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // When this padding starts a nested run that fails later in the week and reloads, the
            // nested run returns. This outer run then parses the reloaded Tuesday text, not what
            // was typed.
            if (TueStartTime1.Text.Trim().Length == 4)
                TueStartTime1.EditValue = "0" + TueStartTime1.Text.Trim();
            if (Store.ParseTime(TueStartTime1.Text.Trim(), out TueStart1) == true)
                TueStartTime1.Text = TueStart1.ToString("HH:mm");
            else
            {
                // The reload reads Store.SelectedCombination as it is now. If the copy button or a
                // no-access tick changed the store since the screen loaded, those changes are what
                // reappears.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime1.Text.Trim().Length == 4)
                TueEndTime1.EditValue = "0" + TueEndTime1.Text.Trim();
            if (Store.ParseTime(TueEndTime1.Text.Trim(), out TueEnd1) == true)
                TueEndTime1.Text = TueEnd1.ToString("HH:mm");
            else
            {
                // A failure here is silent. No box is marked, because Renew_Time never calls
                // Set_TabColor.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------3-2------------------------
            DateTime TueStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // A period cleared to '00:00' for both start and end passes. Equal start and end are
            // accepted, which is how every unused period looks.
            if (TueStartTime2.Text.Trim().Length == 4)
                TueStartTime2.EditValue = "0" + TueStartTime2.Text.Trim();
            if (Store.ParseTime(TueStartTime2.Text.Trim(), out TueStart2) == true)
                TueStartTime2.Text = TueStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime2.Text.Trim().Length == 4)
                TueEndTime2.EditValue = "0" + TueEndTime2.Text.Trim();
            if (Store.ParseTime(TueEndTime2.Text.Trim(), out TueEnd2) == true)
                TueEndTime2.Text = TueEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------3-3--------------------------------
            DateTime TueStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueStartTime3.Text.Trim().Length == 4)
                TueStartTime3.EditValue = "0" + TueStartTime3.Text.Trim();
            // Boxes reloaded as '00:00' have five characters, so they skip the padding and go
            // straight to ParseTime.
            if (Store.ParseTime(TueStartTime3.Text.Trim(), out TueStart3) == true)
                TueStartTime3.Text = TueStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime3.Text.Trim().Length == 4)
                TueEndTime3.EditValue = "0" + TueEndTime3.Text.Trim();
            if (Store.ParseTime(TueEndTime3.Text.Trim(), out TueEnd3) == true)
                TueEndTime3.Text = TueEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------4--Wednesday----------------------------
            DateTime WedStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Wednesday's first box is the 19th of the sequence, checked only after Sunday to
            // Tuesday, six boxes each, have all passed.
            if (WedStartTime1.Text.Trim().Length == 4)
                WedStartTime1.EditValue = "0" + WedStartTime1.Text.Trim();
            if (Store.ParseTime(WedStartTime1.Text.Trim(), out WedStart1) == true)
                WedStartTime1.Text = WedStart1.ToString("HH:mm");
            else
            {
                // FillComboSchedule writes only the weekly grid. The day tabs keep whatever text
                // they had, so a tab and its grid row can disagree after a rollback.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime1.Text.Trim().Length == 4)
                WedEndTime1.EditValue = "0" + WedEndTime1.Text.Trim();
            if (Store.ParseTime(WedEndTime1.Text.Trim(), out WedEnd1) == true)
                WedEndTime1.Text = WedEnd1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------4-2------------------------
            DateTime WedStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Disabled boxes are processed too. After Cancel the grid is disabled, yet reloads
            // still fire these handlers, and the boxes are still rewritten from code.
            if (WedStartTime2.Text.Trim().Length == 4)
                WedStartTime2.EditValue = "0" + WedStartTime2.Text.Trim();
            if (Store.ParseTime(WedStartTime2.Text.Trim(), out WedStart2) == true)
                WedStartTime2.Text = WedStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime2.Text.Trim().Length == 4)
                WedEndTime2.EditValue = "0" + WedEndTime2.Text.Trim();
            // ParseTime gets the trimmed text, but the rewrite replaces the whole box, so spaces
            // around the time disappear on success.
            if (Store.ParseTime(WedEndTime2.Text.Trim(), out WedEnd2) == true)
                WedEndTime2.Text = WedEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------4-3--------------------------------
            DateTime WedStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedStartTime3.Text.Trim().Length == 4)
                WedStartTime3.EditValue = "0" + WedStartTime3.Text.Trim();
            if (Store.ParseTime(WedStartTime3.Text.Trim(), out WedStart3) == true)
                WedStartTime3.Text = WedStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime3.Text.Trim().Length == 4)
                WedEndTime3.EditValue = "0" + WedEndTime3.Text.Trim();
            if (Store.ParseTime(WedEndTime3.Text.Trim(), out WedEnd3) == true)
                WedEndTime3.Text = WedEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------5--Thursday----------------------------
            DateTime ThurStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Thursday is reached after 24 boxes have passed, Sunday through Wednesday.
            if (ThurStartTime1.Text.Trim().Length == 4)
                ThurStartTime1.EditValue = "0" + ThurStartTime1.Text.Trim();
            if (Store.ParseTime(ThurStartTime1.Text.Trim(), out ThurStart1) == true)
                ThurStartTime1.Text = ThurStart1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime1.Text.Trim().Length == 4)
                ThurEndTime1.EditValue = "0" + ThurEndTime1.Text.Trim();
            if (Store.ParseTime(ThurEndTime1.Text.Trim(), out ThurEnd1) == true)
                ThurEndTime1.Text = ThurEnd1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------5-2------------------------
            DateTime ThurStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Within a period the start is always checked and rewritten before its end, so a valid
            // start paired with a bad end is normalised and then reloaded anyway.
            if (ThurStartTime2.Text.Trim().Length == 4)
                ThurStartTime2.EditValue = "0" + ThurStartTime2.Text.Trim();
            if (Store.ParseTime(ThurStartTime2.Text.Trim(), out ThurStart2) == true)
                ThurStartTime2.Text = ThurStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime2.Text.Trim().Length == 4)
                ThurEndTime2.EditValue = "0" + ThurEndTime2.Text.Trim();
            // Example: with Thursday period 2 at '13:00' to '17:30', both boxes already match
            // HH:mm, and the rewrites put back identical text.
            if (Store.ParseTime(ThurEndTime2.Text.Trim(), out ThurEnd2) == true)
                ThurEndTime2.Text = ThurEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------5-3--------------------------------
            DateTime ThurStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurStartTime3.Text.Trim().Length == 4)
                ThurStartTime3.EditValue = "0" + ThurStartTime3.Text.Trim();
            if (Store.ParseTime(ThurStartTime3.Text.Trim(), out ThurStart3) == true)
                ThurStartTime3.Text = ThurStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime3.Text.Trim().Length == 4)
                ThurEndTime3.EditValue = "0" + ThurEndTime3.Text.Trim();
            if (Store.ParseTime(ThurEndTime3.Text.Trim(), out ThurEnd3) == true)
                ThurEndTime3.Text = ThurEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------6--Friday----------------------------
            DateTime FriStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Friday's six boxes come after 30 checks. Each rewrite before this point may already
            // have run this block several times through nested calls.
            if (FriStartTime1.Text.Trim().Length == 4)
                FriStartTime1.EditValue = "0" + FriStartTime1.Text.Trim();
            if (Store.ParseTime(FriStartTime1.Text.Trim(), out FriStart1) == true)
                FriStartTime1.Text = FriStart1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime FriEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime1.Text.Trim().Length == 4)
                FriEndTime1.EditValue = "0" + FriEndTime1.Text.Trim();
            // A DateTime hour runs from 0 to 23, so no successful parse can be written back as
            // '24:00'. Whether '24:00' is accepted at all depends on ParseTime.
            if (Store.ParseTime(FriEndTime1.Text.Trim(), out FriEnd1) == true)
                FriEndTime1.Text = FriEnd1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------6-2------------------------
            DateTime FriStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriStartTime2.Text.Trim().Length == 4)
                FriStartTime2.EditValue = "0" + FriStartTime2.Text.Trim();
            if (Store.ParseTime(FriStartTime2.Text.Trim(), out FriStart2) == true)
                FriStartTime2.Text = FriStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime FriEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime2.Text.Trim().Length == 4)
                FriEndTime2.EditValue = "0" + FriEndTime2.Text.Trim();
            // If ParseTime keeps seconds, '17:30:45' is shown as '17:30'; the seconds are lost
            // from the box.
            if (Store.ParseTime(FriEndTime2.Text.Trim(), out FriEnd2) == true)
                FriEndTime2.Text = FriEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------6-3--------------------------------
            DateTime FriStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriStartTime3.Text.Trim().Length == 4)
                FriStartTime3.EditValue = "0" + FriStartTime3.Text.Trim();
            if (Store.ParseTime(FriStartTime3.Text.Trim(), out FriStart3) == true)
                FriStartTime3.Text = FriStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            // The last Friday box. Past it only Saturday remains, the day FillComboSchedule writes
            // first during a reload.
            DateTime FriEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime3.Text.Trim().Length == 4)
                FriEndTime3.EditValue = "0" + FriEndTime3.Text.Trim();
            if (Store.ParseTime(FriEndTime3.Text.Trim(), out FriEnd3) == true)
                FriEndTime3.Text = FriEnd3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------7--Saturday----------------------------
            DateTime SatStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Saturday is checked last here but written first by FillComboSchedule. During a
            // reload Saturday therefore already holds stored values while Sunday to Friday still
            // hold old text.
            if (SatStartTime1.Text.Trim().Length == 4)
                SatStartTime1.EditValue = "0" + SatStartTime1.Text.Trim();
            if (Store.ParseTime(SatStartTime1.Text.Trim(), out SatStart1) == true)
                SatStartTime1.Text = SatStart1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SatEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime1.Text.Trim().Length == 4)
                SatEndTime1.EditValue = "0" + SatEndTime1.Text.Trim();
            if (Store.ParseTime(SatEndTime1.Text.Trim(), out SatEnd1) == true)
                SatEndTime1.Text = SatEnd1.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------7-2------------------------
            DateTime SatStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatStartTime2.Text.Trim().Length == 4)
                SatStartTime2.EditValue = "0" + SatStartTime2.Text.Trim();
            if (Store.ParseTime(SatStartTime2.Text.Trim(), out SatStart2) == true)
                SatStartTime2.Text = SatStart2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SatEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime2.Text.Trim().Length == 4)
                SatEndTime2.EditValue = "0" + SatEndTime2.Text.Trim();
            // Each rewrite fires the handler again, so the Saturday boxes are rechecked by every
            // nested run that earlier boxes in this pass started.
            if (Store.ParseTime(SatEndTime2.Text.Trim(), out SatEnd2) == true)
                SatEndTime2.Text = SatEnd2.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------7-3--------------------------------
            DateTime SatStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatStartTime3.Text.Trim().Length == 4)
                SatStartTime3.EditValue = "0" + SatStartTime3.Text.Trim();
            if (Store.ParseTime(SatStartTime3.Text.Trim(), out SatStart3) == true)
                SatStartTime3.Text = SatStart3.ToString("HH:mm");
            else
            {
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SatEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime3.Text.Trim().Length == 4)
                SatEndTime3.EditValue = "0" + SatEndTime3.Text.Trim();
            if (Store.ParseTime(SatEndTime3.Text.Trim(), out SatEnd3) == true)
                SatEndTime3.Text = SatEnd3.ToString("HH:mm");
            else
            {
                // A failure on this last box discards the normalisation of the 41 boxes before it
                // in this pass.
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //----------------Tab1---------------
            return;
        }

        /// <summary>
        /// Same normalisation as Renew_Time, but for the six boxes of one day tab only. Mode 0
        /// through 6 selects Tab1 through Tab7, and any other value does nothing. On the first box
        /// that fails to parse, the whole screen is reloaded from the stored combination.
        /// </summary>
        public void Renew_TabItem(int Mode)
        {
            // Mode is the tab's position minus one. Tab1 is dXTabItem2 at SelectedIndex 1, so Mode
            // 0 serves it, and FindSelectedTab() - 1 gives the Mode of the open day tab.
            if (Mode == 0)
            {
                // Each branch pads, parses and rewrites one day tab's six boxes in the order start
                // 1, end 1, start 2, end 2, start 3, end 3, as Renew_Time does for a grid row.
                DateTime Tab1_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                // A four-character entry gets a leading zero, e.g. "7:05" becomes "07:05", before
                // it is parsed.
                if (Tab1_StartTime1.Text.Trim().Length == 4)
                    Tab1_StartTime1.EditValue = "0" + Tab1_StartTime1.Text.Trim();
                // The padding above fired SunStartTime1_EditValueChanged, the handler
                // Tab1_StartTime1 shares, so a full weekly check has already run before this
                // parse.
                if (Store.ParseTime(Tab1_StartTime1.Text.Trim(), out Tab1_Start1) == true)
                    Tab1_StartTime1.Text = Tab1_Start1.ToString("HH:mm");
                else
                {
                    // The reload rewrites the weekly grid only. The Tab1 boxes keep the text that
                    // failed, so the bad entry stays visible on the Sunday tab.
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                DateTime Tab1_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab1_EndTime1.Text.Trim().Length == 4)
                    Tab1_EndTime1.EditValue = "0" + Tab1_EndTime1.Text.Trim();
                // Example: '6:15' on the Sunday tab becomes '06:15' through the padding and stays
                // '06:15' after the HH:mm rewrite.
                if (Store.ParseTime(Tab1_EndTime1.Text.Trim(), out Tab1_End1) == true)
                    Tab1_EndTime1.Text = Tab1_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab1_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab1_StartTime2.Text.Trim().Length == 4)
                    Tab1_StartTime2.EditValue = "0" + Tab1_StartTime2.Text.Trim();
                // Tab1_chk2 is not read, so period 2 is normalised even while its tick is clear.
                if (Store.ParseTime(Tab1_StartTime2.Text.Trim(), out Tab1_Start2) == true)
                    Tab1_StartTime2.Text = Tab1_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab1_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab1_EndTime2.Text.Trim().Length == 4)
                    Tab1_EndTime2.EditValue = "0" + Tab1_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab1_EndTime2.Text.Trim(), out Tab1_End2) == true)
                    Tab1_EndTime2.Text = Tab1_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab1_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab1_StartTime3.Text.Trim().Length == 4)
                    Tab1_StartTime3.EditValue = "0" + Tab1_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab1_StartTime3.Text.Trim(), out Tab1_Start3) == true)
                    Tab1_StartTime3.Text = Tab1_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab1_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab1_EndTime3.Text.Trim().Length == 4)
                    Tab1_EndTime3.EditValue = "0" + Tab1_EndTime3.Text.Trim();
                // The last Sunday-tab box. When it passes, the method drops through to its final
                // return without touching any other tab.
                if (Store.ParseTime(Tab1_EndTime3.Text.Trim(), out Tab1_End3) == true)
                    Tab1_EndTime3.Text = Tab1_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 1)
            {
                // Mode 1 is the Monday tab, Tab2 at SelectedIndex 2, whose boxes share the
                // handlers of the Monday grid row.
                DateTime Tab2_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_StartTime1.Text.Trim().Length == 4)
                    Tab2_StartTime1.EditValue = "0" + Tab2_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab2_StartTime1.Text.Trim(), out Tab2_Start1) == true)
                    Tab2_StartTime1.Text = Tab2_Start1.ToString("HH:mm");
                else
                {
                    // As with Tab1, the rollback leaves Tab2's own text untouched and reloads the
                    // Monday grid row together with the rest of the week.
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab2_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_EndTime1.Text.Trim().Length == 4)
                    Tab2_EndTime1.EditValue = "0" + Tab2_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab2_EndTime1.Text.Trim(), out Tab2_End1) == true)
                    Tab2_EndTime1.Text = Tab2_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab2_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_StartTime2.Text.Trim().Length == 4)
                    Tab2_StartTime2.EditValue = "0" + Tab2_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab2_StartTime2.Text.Trim(), out Tab2_Start2) == true)
                    Tab2_StartTime2.Text = Tab2_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab2_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_EndTime2.Text.Trim().Length == 4)
                    Tab2_EndTime2.EditValue = "0" + Tab2_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab2_EndTime2.Text.Trim(), out Tab2_End2) == true)
                    Tab2_EndTime2.Text = Tab2_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab2_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_StartTime3.Text.Trim().Length == 4)
                    Tab2_StartTime3.EditValue = "0" + Tab2_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab2_StartTime3.Text.Trim(), out Tab2_Start3) == true)
                    Tab2_StartTime3.Text = Tab2_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab2_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab2_EndTime3.Text.Trim().Length == 4)
                    Tab2_EndTime3.EditValue = "0" + Tab2_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab2_EndTime3.Text.Trim(), out Tab2_End3) == true)
                    Tab2_EndTime3.Text = Tab2_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 2)
            {
                // Mode 2 is Tuesday, Tab3 at SelectedIndex 3. Each padding here runs the weekly
                // check through the Tuesday handlers.
                DateTime Tab3_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_StartTime1.Text.Trim().Length == 4)
                    Tab3_StartTime1.EditValue = "0" + Tab3_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab3_StartTime1.Text.Trim(), out Tab3_Start1) == true)
                    Tab3_StartTime1.Text = Tab3_Start1.ToString("HH:mm");
                else
                {
                    // The Tuesday grid row is reloaded with the others. If the store's TueFirst is
                    // null, its boxes show '00:00' after this call.
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab3_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_EndTime1.Text.Trim().Length == 4)
                    Tab3_EndTime1.EditValue = "0" + Tab3_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab3_EndTime1.Text.Trim(), out Tab3_End1) == true)
                    Tab3_EndTime1.Text = Tab3_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab3_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_StartTime2.Text.Trim().Length == 4)
                    Tab3_StartTime2.EditValue = "0" + Tab3_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab3_StartTime2.Text.Trim(), out Tab3_Start2) == true)
                    Tab3_StartTime2.Text = Tab3_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab3_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_EndTime2.Text.Trim().Length == 4)
                    Tab3_EndTime2.EditValue = "0" + Tab3_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab3_EndTime2.Text.Trim(), out Tab3_End2) == true)
                    Tab3_EndTime2.Text = Tab3_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab3_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_StartTime3.Text.Trim().Length == 4)
                    Tab3_StartTime3.EditValue = "0" + Tab3_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab3_StartTime3.Text.Trim(), out Tab3_Start3) == true)
                    Tab3_StartTime3.Text = Tab3_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab3_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab3_EndTime3.Text.Trim().Length == 4)
                    Tab3_EndTime3.EditValue = "0" + Tab3_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab3_EndTime3.Text.Trim(), out Tab3_End3) == true)
                    Tab3_EndTime3.Text = Tab3_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 3)
            {
                // Mode 3 is Wednesday, Tab4 at SelectedIndex 4. No other tab's boxes are read in
                // this branch.
                DateTime Tab4_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_StartTime1.Text.Trim().Length == 4)
                    Tab4_StartTime1.EditValue = "0" + Tab4_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab4_StartTime1.Text.Trim(), out Tab4_Start1) == true)
                    Tab4_StartTime1.Text = Tab4_Start1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab4_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_EndTime1.Text.Trim().Length == 4)
                    Tab4_EndTime1.EditValue = "0" + Tab4_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab4_EndTime1.Text.Trim(), out Tab4_End1) == true)
                    Tab4_EndTime1.Text = Tab4_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab4_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_StartTime2.Text.Trim().Length == 4)
                    Tab4_StartTime2.EditValue = "0" + Tab4_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab4_StartTime2.Text.Trim(), out Tab4_Start2) == true)
                    Tab4_StartTime2.Text = Tab4_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab4_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_EndTime2.Text.Trim().Length == 4)
                    Tab4_EndTime2.EditValue = "0" + Tab4_EndTime2.Text.Trim();
                // The parsed value is local to this block. Renew_TabItem stores nothing and
                // returns nothing, so a caller learns of a failure only from the reloaded grid.
                if (Store.ParseTime(Tab4_EndTime2.Text.Trim(), out Tab4_End2) == true)
                    Tab4_EndTime2.Text = Tab4_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab4_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_StartTime3.Text.Trim().Length == 4)
                    Tab4_StartTime3.EditValue = "0" + Tab4_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab4_StartTime3.Text.Trim(), out Tab4_Start3) == true)
                    Tab4_StartTime3.Text = Tab4_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab4_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab4_EndTime3.Text.Trim().Length == 4)
                    Tab4_EndTime3.EditValue = "0" + Tab4_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab4_EndTime3.Text.Trim(), out Tab4_End3) == true)
                    Tab4_EndTime3.Text = Tab4_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 4)
            {
                // Mode 4 is Thursday, Tab5 at SelectedIndex 5.
                DateTime Tab5_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_StartTime1.Text.Trim().Length == 4)
                    Tab5_StartTime1.EditValue = "0" + Tab5_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab5_StartTime1.Text.Trim(), out Tab5_Start1) == true)
                    Tab5_StartTime1.Text = Tab5_Start1.ToString("HH:mm");
                else
                {
                    // A failing Thursday-tab start ends the method before the Tab5 end box is
                    // looked at.
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab5_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_EndTime1.Text.Trim().Length == 4)
                    Tab5_EndTime1.EditValue = "0" + Tab5_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab5_EndTime1.Text.Trim(), out Tab5_End1) == true)
                    Tab5_EndTime1.Text = Tab5_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab5_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_StartTime2.Text.Trim().Length == 4)
                    Tab5_StartTime2.EditValue = "0" + Tab5_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab5_StartTime2.Text.Trim(), out Tab5_Start2) == true)
                    Tab5_StartTime2.Text = Tab5_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab5_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_EndTime2.Text.Trim().Length == 4)
                    Tab5_EndTime2.EditValue = "0" + Tab5_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab5_EndTime2.Text.Trim(), out Tab5_End2) == true)
                    Tab5_EndTime2.Text = Tab5_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab5_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_StartTime3.Text.Trim().Length == 4)
                    Tab5_StartTime3.EditValue = "0" + Tab5_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab5_StartTime3.Text.Trim(), out Tab5_Start3) == true)
                    Tab5_StartTime3.Text = Tab5_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab5_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab5_EndTime3.Text.Trim().Length == 4)
                    Tab5_EndTime3.EditValue = "0" + Tab5_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab5_EndTime3.Text.Trim(), out Tab5_End3) == true)
                    Tab5_EndTime3.Text = Tab5_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 5)
            {
                // Mode 5 is Friday, Tab6 at SelectedIndex 6, the same index Set_TabColor selects
                // for tabIndex 6.
                DateTime Tab6_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_StartTime1.Text.Trim().Length == 4)
                    Tab6_StartTime1.EditValue = "0" + Tab6_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab6_StartTime1.Text.Trim(), out Tab6_Start1) == true)
                    Tab6_StartTime1.Text = Tab6_Start1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab6_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_EndTime1.Text.Trim().Length == 4)
                    Tab6_EndTime1.EditValue = "0" + Tab6_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab6_EndTime1.Text.Trim(), out Tab6_End1) == true)
                    Tab6_EndTime1.Text = Tab6_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab6_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_StartTime2.Text.Trim().Length == 4)
                    Tab6_StartTime2.EditValue = "0" + Tab6_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab6_StartTime2.Text.Trim(), out Tab6_Start2) == true)
                    Tab6_StartTime2.Text = Tab6_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab6_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_EndTime2.Text.Trim().Length == 4)
                    Tab6_EndTime2.EditValue = "0" + Tab6_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab6_EndTime2.Text.Trim(), out Tab6_End2) == true)
                    Tab6_EndTime2.Text = Tab6_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab6_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_StartTime3.Text.Trim().Length == 4)
                    Tab6_StartTime3.EditValue = "0" + Tab6_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab6_StartTime3.Text.Trim(), out Tab6_Start3) == true)
                    Tab6_StartTime3.Text = Tab6_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab6_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab6_EndTime3.Text.Trim().Length == 4)
                    Tab6_EndTime3.EditValue = "0" + Tab6_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab6_EndTime3.Text.Trim(), out Tab6_End3) == true)
                    Tab6_EndTime3.Text = Tab6_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            else if (Mode == 6)
            {
                // Mode 6 is Saturday, Tab7 at SelectedIndex 7, the last branch.
                DateTime Tab7_Start1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_StartTime1.Text.Trim().Length == 4)
                    Tab7_StartTime1.EditValue = "0" + Tab7_StartTime1.Text.Trim();
                if (Store.ParseTime(Tab7_StartTime1.Text.Trim(), out Tab7_Start1) == true)
                    Tab7_StartTime1.Text = Tab7_Start1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab7_End1 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_EndTime1.Text.Trim().Length == 4)
                    Tab7_EndTime1.EditValue = "0" + Tab7_EndTime1.Text.Trim();
                if (Store.ParseTime(Tab7_EndTime1.Text.Trim(), out Tab7_End1) == true)
                    Tab7_EndTime1.Text = Tab7_End1.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-------------------2------------------------
                DateTime Tab7_Start2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_StartTime2.Text.Trim().Length == 4)
                    Tab7_StartTime2.EditValue = "0" + Tab7_StartTime2.Text.Trim();
                if (Store.ParseTime(Tab7_StartTime2.Text.Trim(), out Tab7_Start2) == true)
                    Tab7_StartTime2.Text = Tab7_Start2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab7_End2 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_EndTime2.Text.Trim().Length == 4)
                    Tab7_EndTime2.EditValue = "0" + Tab7_EndTime2.Text.Trim();
                if (Store.ParseTime(Tab7_EndTime2.Text.Trim(), out Tab7_End2) == true)
                    Tab7_EndTime2.Text = Tab7_End2.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }

                //-----------------3--------------------------------
                DateTime Tab7_Start3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_StartTime3.Text.Trim().Length == 4)
                    Tab7_StartTime3.EditValue = "0" + Tab7_StartTime3.Text.Trim();
                if (Store.ParseTime(Tab7_StartTime3.Text.Trim(), out Tab7_Start3) == true)
                    Tab7_StartTime3.Text = Tab7_Start3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }


                DateTime Tab7_End3 = new DateTime(1, 1, 1, 0, 0, 0);
                if (Tab7_EndTime3.Text.Trim().Length == 4)
                    Tab7_EndTime3.EditValue = "0" + Tab7_EndTime3.Text.Trim();
                if (Store.ParseTime(Tab7_EndTime3.Text.Trim(), out Tab7_End3) == true)
                    Tab7_EndTime3.Text = Tab7_End3.ToString("HH:mm");
                else
                {
                    FillComboSchedule(Store.SelectedCombination);
                    return;
                }
            }
            // A Mode outside 0 to 6 reaches this line at once; for example, FindSelectedTab() - 1
            // is -1 on the overview tab and -2 when no tab matches.
            return;
        }
        /// <summary>
        /// All weekly and day-tab time boxes, check boxes and the Enter key route to Renew_Time.
        /// The per-box handlers exist only so each control can be wired separately.
        /// </summary>
        private void SunStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Tab1_StartTime1 on the Sunday tab is wired to this same handler in
            // InitializeComponent, so either box starts the same weekly check.
            Renew_Time();
        }

        /// <summary>
        /// Enter re-runs normalisation without waiting for the edit value to commit.
        /// </summary>
        private void Time_KeyDown(object sender, KeyEventArgs e)
        {
            // e.Handled stays false, so the Enter key still travels on to the box and its parents
            // after the check.
            if (e.Key == Key.Enter)
                Renew_Time();
        }

        /// <summary>
        /// Ticking period 2 neither enables nor fills its boxes; it only re-runs the grid check.
        /// Tab1_chk2 uses this handler as well.
        /// </summary>
        private void chkSunTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }


        /// <summary>
        /// Unticking leaves SunStartTime2 and SunEndTime2 holding their times, because nothing here
        /// clears them.
        /// </summary>
        private void chkSunTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Period 3's tick does not depend on period 2, so chkSunTime3 can be ticked while
        /// chkSunTime2 is clear.
        /// </summary>
        private void chkSunTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Fires for chkSunTime3 and Tab1_chk3 alike.
        /// </summary>
        private void chkSunTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Also raised by Tab1_StartTime2 on the Sunday tab.
        /// </summary>
        private void SunStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SunEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SunEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SunStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SunEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// MonStartTime1 and Tab2_StartTime1 both raise this. The Monday grid row and the Monday
        /// tab share every handler, box for box.
        /// </summary>
        private void MonStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void MonEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void MonStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void MonEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Tab2_chk2 and chkMonTime2 share this handler, but ticking one does not tick the other;
        /// nothing links their states.
        /// </summary>
        private void chkMonTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The same handler pair serves both Monday period-2 check boxes.
        /// </summary>
        private void chkMonTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkMonTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkMonTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void MonStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void MonEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The Tuesday grid row and Tab3 share these handlers.
        /// </summary>
        private void TueStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void TueEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// FillComboSchedule's writes to chkTueTime2.IsChecked land here too, whenever a reload
        /// changes the tick.
        /// </summary>
        private void chkTueTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkTueTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void TueStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void TueEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void chkTueTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkTueTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void TueStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void TueEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The Wednesday grid row and Tab4 share these handlers.
        /// </summary>
        private void WedStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void WedEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Ticking period 2 while its boxes read '00:00' is accepted, because the check parses text
        /// and does not compare it.
        /// </summary>
        private void chkWedTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkWedTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void WedStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void WedEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void chkWedTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkWedTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void WedStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void WedEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The Thursday grid row and Tab5 share these handlers.
        /// </summary>
        private void ThurStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void ThurEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Shared by chkThurTime2 and Tab5_chk2.
        /// </summary>
        private void chkThurTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkThurTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void ThurStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void ThurEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void chkThurTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkThurTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void ThurStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void ThurEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The Friday grid row and Tab6 share these handlers.
        /// </summary>
        private void FriStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void FriEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Shared by chkFriTime2 and Tab6_chk2.
        /// </summary>
        private void chkFriTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkFriTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void FriStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void FriEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void chkFriTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkFriTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void FriStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void FriEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The Saturday grid row and Tab7 share these handlers.
        /// </summary>
        private void SatStartTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SatEndTime1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Saturday is written first during FillComboSchedule, so the Saturday handlers are the
        /// first to fire during a reload.
        /// </summary>
        private void chkSatTime2_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkSatTime2_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void SatStartTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void SatEndTime2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        private void chkSatTime3_Checked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void chkSatTime3_Unchecked(object sender, RoutedEventArgs e)
        {
            Renew_Time();
        }

        private void SatStartTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// The last of the box handlers. All of them do the same thing, so wiring a box to a
        /// different one of them changes nothing.
        /// </summary>
        private void SatEndTime3_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Renew_Time();
        }

        /// <summary>
        /// Clears only the first period of the day. Periods 2 and 3 and their check boxes are left
        /// as they are. Setting Text fires the change handler, so Renew_Time runs right after.
        /// </summary>
        private void btnCSun_Click(object sender, RoutedEventArgs e)
        {
            SunStartTime1.Text = "00:00";
            SunEndTime1.Text = "00:00";
        }

        /// <summary>
        /// The two writes each start a full grid check, so the new start is normalised and checked
        /// before the end is cleared.
        /// </summary>
        private void btnCMon_Click(object sender, RoutedEventArgs e)
        {
            MonStartTime1.Text = "00:00";
            MonEndTime1.Text = "00:00";
        }

        /// <summary>
        /// Clearing Tuesday's first period while period 2 stays ticked leaves a day whose only
        /// times are in later periods.
        /// </summary>
        private void btnCTue_Click(object sender, RoutedEventArgs e)
        {
            TueStartTime1.Text = "00:00";
            TueEndTime1.Text = "00:00";
        }

        /// <summary>
        /// Works in read-only mode too, since btnCancel_Click does not disable the clear buttons
        /// and setting Text on a disabled box still changes it.
        /// </summary>
        private void btnCWed_Click(object sender, RoutedEventArgs e)
        {
            WedStartTime1.Text = "00:00";
            WedEndTime1.Text = "00:00";
        }

        /// <summary>
        /// Nothing is written to the store, so a later rollback brings Thursday's stored first
        /// period back.
        /// </summary>
        private void btnCThur_Click(object sender, RoutedEventArgs e)
        {
            ThurStartTime1.Text = "00:00";
            ThurEndTime1.Text = "00:00";
        }

        /// <summary>
        /// Friday's counterpart; periods 2 and 3 keep their values and ticks.
        /// </summary>
        private void btnCFri_Click(object sender, RoutedEventArgs e)
        {
            FriStartTime1.Text = "00:00";
            FriEndTime1.Text = "00:00";
        }

        /// <summary>
        /// Saturday's counterpart, the last row of the grid.
        /// </summary>
        private void btnCSat_Click(object sender, RoutedEventArgs e)
        {
            SatStartTime1.Text = "00:00";
            SatEndTime1.Text = "00:00";
            return;
        }

        /// <summary>
        /// Switches to edit mode by enabling the name, description, every period check box and all
        /// 42 weekly time boxes. Day-tab boxes are not touched here. btnCancel_Click must disable
        /// exactly the same set to keep the two modes symmetric.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Hiding Edit first means it cannot be clicked again while the screen is in edit mode.
            btnEdit.Visibility = Visibility.Hidden;
            btnApply.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;
            // Only IsEnabled is switched; no read-only flag is involved for these boxes.
            txtName.IsEnabled = true;
            txtDesc.IsEnabled = true;
            // Only periods 2 and 3 have check boxes. Period 1 has none, so there is nothing to
            // enable for it.
            chkSunTime2.IsEnabled = true;
            chkSunTime3.IsEnabled = true;
            chkMonTime2.IsEnabled = true;
            chkMonTime3.IsEnabled = true;
            chkTueTime2.IsEnabled = true;
            chkTueTime3.IsEnabled = true;
            chkWedTime2.IsEnabled = true;
            chkWedTime3.IsEnabled = true;
            chkThurTime2.IsEnabled = true;
            chkThurTime3.IsEnabled = true;
            chkFriTime2.IsEnabled = true;
            chkFriTime3.IsEnabled = true;
            chkSatTime2.IsEnabled = true;
            chkSatTime3.IsEnabled = true;
            // The time boxes are enabled row by row in grid order. A box left out of this list
            // would stay disabled in edit mode while Renew_Time kept rewriting it.
            SunStartTime1.IsEnabled = true;
            SunEndTime1.IsEnabled = true;
            SunStartTime2.IsEnabled = true;
            SunEndTime2.IsEnabled = true;
            SunStartTime3.IsEnabled = true;
            SunEndTime3.IsEnabled = true;

            MonStartTime1.IsEnabled = true;
            MonEndTime1.IsEnabled = true;
            MonStartTime2.IsEnabled = true;
            MonEndTime2.IsEnabled = true;
            MonStartTime3.IsEnabled = true;
            MonEndTime3.IsEnabled = true;

            TueStartTime1.IsEnabled = true;
            TueEndTime1.IsEnabled = true;
            TueStartTime2.IsEnabled = true;
            TueEndTime2.IsEnabled = true;
            TueStartTime3.IsEnabled = true;
            TueEndTime3.IsEnabled = true;

            WedStartTime1.IsEnabled = true;
            WedEndTime1.IsEnabled = true;
            WedStartTime2.IsEnabled = true;
            WedEndTime2.IsEnabled = true;
            WedStartTime3.IsEnabled = true;
            WedEndTime3.IsEnabled = true;

            ThurStartTime1.IsEnabled = true;
            ThurEndTime1.IsEnabled = true;
            ThurStartTime2.IsEnabled = true;
            ThurEndTime2.IsEnabled = true;
            ThurStartTime3.IsEnabled = true;
            ThurEndTime3.IsEnabled = true;

            FriStartTime1.IsEnabled = true;
            FriEndTime1.IsEnabled = true;
            FriStartTime2.IsEnabled = true;
            FriEndTime2.IsEnabled = true;
            FriStartTime3.IsEnabled = true;
            FriEndTime3.IsEnabled = true;

            // Unlike pnlAccessDetail.EnabledController, this sets no SystemSettings.IsEditState.
            SatStartTime1.IsEnabled = true;
            SatEndTime1.IsEnabled = true;
            SatStartTime2.IsEnabled = true;
            SatEndTime2.IsEnabled = true;
            SatStartTime3.IsEnabled = true;
            SatEndTime3.IsEnabled = true;
        }

        /// <summary>
        /// Validates every weekly time box in the same order as Renew_Time, but shows a warning
        /// before rolling back. The first bad box aborts the apply, so later boxes are neither
        /// checked nor normalised. Nothing is written to Store.SelectedCombination here.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // A blank name is replaced with "Time_" plus the current short date with "/" removed,
            // so the result depends on the machine's culture. For example, 3/14/2024 becomes
            // "Time_3142024". Date formats with other separators keep them.
            if (string.IsNullOrWhiteSpace(txtName.Text))
                txtName.Text = "Time_" + DateTime.Now.ToShortDateString().Replace("/", "");


            // The generated name above stays in txtName even when a check below rolls back, since
            // FillComboSchedule never writes txtName.
            DateTime SunStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // A four-character entry gets a leading zero, e.g. "8:00" becomes "08:00". Setting
            // EditValue fires the change handler, which also runs Renew_Time.
            if (SunStartTime1.Text.Trim().Length == 4)
                SunStartTime1.EditValue = "0" + SunStartTime1.Text.Trim();
            // If the padding above started a nested Renew_Time that rolled back, this parse reads
            // the reloaded stored text rather than what was typed.
            if (Store.ParseTime(SunStartTime1.Text.Trim(), out SunStart1) == true)
                SunStartTime1.Text = SunStart1.ToString("HH:mm");
            else
            {
                // Start-time warning. It reloads the stored schedule, so all edits in the grid are
                // lost.
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            DateTime SunEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SunEndTime1.Text.Trim().Length == 4)
                SunEndTime1.EditValue = "0" + SunEndTime1.Text.Trim();
            if (Store.ParseTime(SunEndTime1.Text.Trim(), out SunEnd1) == true)
                SunEndTime1.Text = SunEnd1.ToString("HH:mm");
            else
            {
                // End-time warning. The rollback that follows is the same as for a bad start time.
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------1-2------------------------
            DateTime SunStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Period 2 is validated even when chkSunTime2 is clear, so garbled text in an unticked
            // period still blocks the apply.
            if (SunStartTime2.Text.Trim().Length == 4)
                SunStartTime2.EditValue = "0" + SunStartTime2.Text.Trim();
            if (Store.ParseTime(SunStartTime2.Text.Trim(), out SunStart2) == true)
                SunStartTime2.Text = SunStart2.ToString("HH:mm");
            else
            {
                // The same start text is reused for every start box and the same end text for
                // every end box, so the warning alone does not tell the user which box failed.
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SunEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SunEndTime2.Text.Trim().Length == 4)
                SunEndTime2.EditValue = "0" + SunEndTime2.Text.Trim();
            if (Store.ParseTime(SunEndTime2.Text.Trim(), out SunEnd2) == true)
                SunEndTime2.Text = SunEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            //-----------------1-3--------------------------------
            DateTime SunStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Period 3 follows the same steps; the warning for it is shown before the reload.
            if (SunStartTime3.Text.Trim().Length == 4)
                SunStartTime3.EditValue = "0" + SunStartTime3.Text.Trim();
            if (Store.ParseTime(SunStartTime3.Text.Trim(), out SunStart3) == true)
                SunStartTime3.Text = SunStart3.ToString("HH:mm");
            else
            {
                // The warning appears before the reload, so the offending text is still in the box
                // when the message comes up.
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SunEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SunEndTime3.Text.Trim().Length == 4)
                SunEndTime3.EditValue = "0" + SunEndTime3.Text.Trim();
            if (Store.ParseTime(SunEndTime3.Text.Trim(), out SunEnd3) == true)
                SunEndTime3.Text = SunEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------2--Monday----------------------------
            DateTime MonStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Monday is checked only after all six Sunday boxes passed. A Monday failure undoes
            // Sunday's normalisation along with everything else.
            if (MonStartTime1.Text.Trim().Length == 4)
                MonStartTime1.EditValue = "0" + MonStartTime1.Text.Trim();
            if (Store.ParseTime(MonStartTime1.Text.Trim(), out MonStart1) == true)
                MonStartTime1.Text = MonStart1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            DateTime MonEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonEndTime1.Text.Trim().Length == 4)
                MonEndTime1.EditValue = "0" + MonEndTime1.Text.Trim();
            if (Store.ParseTime(MonEndTime1.Text.Trim(), out MonEnd1) == true)
                MonEndTime1.Text = MonEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------2-2------------------------
            DateTime MonStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Monday's second period, validated regardless of chkMonTime2.
            if (MonStartTime2.Text.Trim().Length == 4)
                MonStartTime2.EditValue = "0" + MonStartTime2.Text.Trim();
            if (Store.ParseTime(MonStartTime2.Text.Trim(), out MonStart2) == true)
                MonStartTime2.Text = MonStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime MonEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonEndTime2.Text.Trim().Length == 4)
                MonEndTime2.EditValue = "0" + MonEndTime2.Text.Trim();
            if (Store.ParseTime(MonEndTime2.Text.Trim(), out MonEnd2) == true)
                MonEndTime2.Text = MonEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------2-3--------------------------------
            DateTime MonStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Monday's third period closes the first two rows, twelve boxes in all.
            if (MonStartTime3.Text.Trim().Length == 4)
                MonStartTime3.EditValue = "0" + MonStartTime3.Text.Trim();
            if (Store.ParseTime(MonStartTime3.Text.Trim(), out MonStart3) == true)
                MonStartTime3.Text = MonStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime MonEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (MonEndTime3.Text.Trim().Length == 4)
                MonEndTime3.EditValue = "0" + MonEndTime3.Text.Trim();
            if (Store.ParseTime(MonEndTime3.Text.Trim(), out MonEnd3) == true)
                MonEndTime3.Text = MonEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            //--------------3--Tuesday----------------------------
            DateTime TueStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Apply checks the same 42 boxes in the same order as Renew_Time. The padding here can
            // trigger Renew_Time's silent rollback before this method's own warning path is
            // reached.
            if (TueStartTime1.Text.Trim().Length == 4)
                TueStartTime1.EditValue = "0" + TueStartTime1.Text.Trim();
            if (Store.ParseTime(TueStartTime1.Text.Trim(), out TueStart1) == true)
                TueStartTime1.Text = TueStart1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime1.Text.Trim().Length == 4)
                TueEndTime1.EditValue = "0" + TueEndTime1.Text.Trim();
            if (Store.ParseTime(TueEndTime1.Text.Trim(), out TueEnd1) == true)
                TueEndTime1.Text = TueEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------3-2------------------------
            DateTime TueStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // An end earlier than its start, such as 18:00 to 09:00, passes, because only parsing
            // is checked.
            if (TueStartTime2.Text.Trim().Length == 4)
                TueStartTime2.EditValue = "0" + TueStartTime2.Text.Trim();
            if (Store.ParseTime(TueStartTime2.Text.Trim(), out TueStart2) == true)
                TueStartTime2.Text = TueStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime2.Text.Trim().Length == 4)
                TueEndTime2.EditValue = "0" + TueEndTime2.Text.Trim();
            if (Store.ParseTime(TueEndTime2.Text.Trim(), out TueEnd2) == true)
                TueEndTime2.Text = TueEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------3-3--------------------------------
            DateTime TueStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Tuesday's third period; a failure here still reloads every row.
            if (TueStartTime3.Text.Trim().Length == 4)
                TueStartTime3.EditValue = "0" + TueStartTime3.Text.Trim();
            if (Store.ParseTime(TueStartTime3.Text.Trim(), out TueStart3) == true)
                TueStartTime3.Text = TueStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime TueEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (TueEndTime3.Text.Trim().Length == 4)
                TueEndTime3.EditValue = "0" + TueEndTime3.Text.Trim();
            if (Store.ParseTime(TueEndTime3.Text.Trim(), out TueEnd3) == true)
                TueEndTime3.Text = TueEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------4--Wednesday----------------------------
            DateTime WedStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Wednesday covers boxes 19 to 24 of the sequence.
            if (WedStartTime1.Text.Trim().Length == 4)
                WedStartTime1.EditValue = "0" + WedStartTime1.Text.Trim();
            if (Store.ParseTime(WedStartTime1.Text.Trim(), out WedStart1) == true)
                WedStartTime1.Text = WedStart1.ToString("HH:mm");
            else
            {
                // The rollback calls FillComboSchedule with the store's combination, which also
                // resets period ticks changed since the last load.
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime1.Text.Trim().Length == 4)
                WedEndTime1.EditValue = "0" + WedEndTime1.Text.Trim();
            if (Store.ParseTime(WedEndTime1.Text.Trim(), out WedEnd1) == true)
                WedEndTime1.Text = WedEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------4-2------------------------
            DateTime WedStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Wednesday's second period, same pad, parse and warn steps.
            if (WedStartTime2.Text.Trim().Length == 4)
                WedStartTime2.EditValue = "0" + WedStartTime2.Text.Trim();
            if (Store.ParseTime(WedStartTime2.Text.Trim(), out WedStart2) == true)
                WedStartTime2.Text = WedStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime2.Text.Trim().Length == 4)
                WedEndTime2.EditValue = "0" + WedEndTime2.Text.Trim();
            if (Store.ParseTime(WedEndTime2.Text.Trim(), out WedEnd2) == true)
                WedEndTime2.Text = WedEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------4-3--------------------------------
            DateTime WedStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedStartTime3.Text.Trim().Length == 4)
                WedStartTime3.EditValue = "0" + WedStartTime3.Text.Trim();
            if (Store.ParseTime(WedStartTime3.Text.Trim(), out WedStart3) == true)
                WedStartTime3.Text = WedStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime WedEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (WedEndTime3.Text.Trim().Length == 4)
                WedEndTime3.EditValue = "0" + WedEndTime3.Text.Trim();
            if (Store.ParseTime(WedEndTime3.Text.Trim(), out WedEnd3) == true)
                WedEndTime3.Text = WedEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------5--Thursday----------------------------
            DateTime ThurStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Only the weekly grid is validated. Day-tab boxes are never checked by Apply.
            if (ThurStartTime1.Text.Trim().Length == 4)
                ThurStartTime1.EditValue = "0" + ThurStartTime1.Text.Trim();
            if (Store.ParseTime(ThurStartTime1.Text.Trim(), out ThurStart1) == true)
                ThurStartTime1.Text = ThurStart1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime1.Text.Trim().Length == 4)
                ThurEndTime1.EditValue = "0" + ThurEndTime1.Text.Trim();
            if (Store.ParseTime(ThurEndTime1.Text.Trim(), out ThurEnd1) == true)
                ThurEndTime1.Text = ThurEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------5-2------------------------
            DateTime ThurStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Thursday's second period.
            if (ThurStartTime2.Text.Trim().Length == 4)
                ThurStartTime2.EditValue = "0" + ThurStartTime2.Text.Trim();
            if (Store.ParseTime(ThurStartTime2.Text.Trim(), out ThurStart2) == true)
                ThurStartTime2.Text = ThurStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime2.Text.Trim().Length == 4)
                ThurEndTime2.EditValue = "0" + ThurEndTime2.Text.Trim();
            if (Store.ParseTime(ThurEndTime2.Text.Trim(), out ThurEnd2) == true)
                ThurEndTime2.Text = ThurEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------5-3--------------------------------
            DateTime ThurStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Thursday's third period, boxes 29 and 30.
            if (ThurStartTime3.Text.Trim().Length == 4)
                ThurStartTime3.EditValue = "0" + ThurStartTime3.Text.Trim();
            if (Store.ParseTime(ThurStartTime3.Text.Trim(), out ThurStart3) == true)
                ThurStartTime3.Text = ThurStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime ThurEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (ThurEndTime3.Text.Trim().Length == 4)
                ThurEndTime3.EditValue = "0" + ThurEndTime3.Text.Trim();
            if (Store.ParseTime(ThurEndTime3.Text.Trim(), out ThurEnd3) == true)
                ThurEndTime3.Text = ThurEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //--------------6--Friday----------------------------
            DateTime FriStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // A blank box gets no default here the way a blank name does; it goes to ParseTime as
            // it is.
            if (FriStartTime1.Text.Trim().Length == 4)
                FriStartTime1.EditValue = "0" + FriStartTime1.Text.Trim();
            if (Store.ParseTime(FriStartTime1.Text.Trim(), out FriStart1) == true)
                FriStartTime1.Text = FriStart1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime FriEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime1.Text.Trim().Length == 4)
                FriEndTime1.EditValue = "0" + FriEndTime1.Text.Trim();
            if (Store.ParseTime(FriEndTime1.Text.Trim(), out FriEnd1) == true)
                FriEndTime1.Text = FriEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------6-2------------------------
            DateTime FriStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Friday's second period.
            if (FriStartTime2.Text.Trim().Length == 4)
                FriStartTime2.EditValue = "0" + FriStartTime2.Text.Trim();
            if (Store.ParseTime(FriStartTime2.Text.Trim(), out FriStart2) == true)
                FriStartTime2.Text = FriStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime FriEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime2.Text.Trim().Length == 4)
                FriEndTime2.EditValue = "0" + FriEndTime2.Text.Trim();
            if (Store.ParseTime(FriEndTime2.Text.Trim(), out FriEnd2) == true)
                FriEndTime2.Text = FriEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------6-3--------------------------------
            DateTime FriStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            // Friday's third period, the last before Saturday.
            if (FriStartTime3.Text.Trim().Length == 4)
                FriStartTime3.EditValue = "0" + FriStartTime3.Text.Trim();
            if (Store.ParseTime(FriStartTime3.Text.Trim(), out FriStart3) == true)
                FriStartTime3.Text = FriStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime FriEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (FriEndTime3.Text.Trim().Length == 4)
                FriEndTime3.EditValue = "0" + FriEndTime3.Text.Trim();
            if (Store.ParseTime(FriEndTime3.Text.Trim(), out FriEnd3) == true)
                FriEndTime3.Text = FriEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }



            //--------------7--Saturday----------------------------
            DateTime SatStart1 = new DateTime(1, 1, 1, 0, 0, 0);
            // Saturday is checked last. A failure here discards this apply's normalisation of
            // every Sunday-to-Friday box.
            if (SatStartTime1.Text.Trim().Length == 4)
                SatStartTime1.EditValue = "0" + SatStartTime1.Text.Trim();
            if (Store.ParseTime(SatStartTime1.Text.Trim(), out SatStart1) == true)
                SatStartTime1.Text = SatStart1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SatEnd1 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime1.Text.Trim().Length == 4)
                SatEndTime1.EditValue = "0" + SatEndTime1.Text.Trim();
            if (Store.ParseTime(SatEndTime1.Text.Trim(), out SatEnd1) == true)
                SatEndTime1.Text = SatEnd1.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-------------------7-2------------------------
            DateTime SatStart2 = new DateTime(1, 1, 1, 0, 0, 0);
            // Saturday's second period.
            if (SatStartTime2.Text.Trim().Length == 4)
                SatStartTime2.EditValue = "0" + SatStartTime2.Text.Trim();
            if (Store.ParseTime(SatStartTime2.Text.Trim(), out SatStart2) == true)
                SatStartTime2.Text = SatStart2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            DateTime SatEnd2 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime2.Text.Trim().Length == 4)
                SatEndTime2.EditValue = "0" + SatEndTime2.Text.Trim();
            if (Store.ParseTime(SatEndTime2.Text.Trim(), out SatEnd2) == true)
                SatEndTime2.Text = SatEnd2.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //-----------------7-3--------------------------------
            DateTime SatStart3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatStartTime3.Text.Trim().Length == 4)
                SatStartTime3.EditValue = "0" + SatStartTime3.Text.Trim();
            if (Store.ParseTime(SatStartTime3.Text.Trim(), out SatStart3) == true)
                SatStartTime3.Text = SatStart3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان شروع به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }


            // Once this last box passes, the method ends without hiding Apply or Cancel and
            // without disabling anything. The screen stays in edit mode and nothing is written to
            // the store.
            DateTime SatEnd3 = new DateTime(1, 1, 1, 0, 0, 0);
            if (SatEndTime3.Text.Trim().Length == 4)
                SatEndTime3.EditValue = "0" + SatEndTime3.Text.Trim();
            if (Store.ParseTime(SatEndTime3.Text.Trim(), out SatEnd3) == true)
                SatEndTime3.Text = SatEnd3.ToString("HH:mm");
            else
            {
                Store.InfoBox("", "زمان پایان به درستی وارد نشده است" + System.Environment.NewLine + "تغییرات ثبت نمی شوند", MessageBoxImage.Warning);
                FillComboSchedule(Store.SelectedCombination);
                return;
            }

            //----------------Tab1---------------
            return;
        }

        /// <summary>
        /// Returns to read-only mode, disabling the same controls btnEdit_Click enabled. FillUI
        /// then restores the name and description from the store, but the time boxes keep whatever
        /// was typed.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The button swap is the exact reverse of btnEdit_Click.
            btnEdit.Visibility = Visibility.Visible;
            btnApply.Visibility = Visibility.Hidden;
            btnCancel.Visibility = Visibility.Hidden;
            // Name and description are disabled before FillUI rewrites them, so the restored
            // values appear in disabled boxes.
            txtName.IsEnabled = false;
            txtDesc.IsEnabled = false;
            // Disabling a check box keeps its tick, so a period ticked during editing stays
            // ticked.
            chkSunTime2.IsEnabled = false;
            chkSunTime3.IsEnabled = false;
            chkMonTime2.IsEnabled = false;
            chkMonTime3.IsEnabled = false;
            chkTueTime2.IsEnabled = false;
            chkTueTime3.IsEnabled = false;
            chkWedTime2.IsEnabled = false;
            chkWedTime3.IsEnabled = false;
            chkThurTime2.IsEnabled = false;
            chkThurTime3.IsEnabled = false;
            chkFriTime2.IsEnabled = false;
            chkFriTime3.IsEnabled = false;
            chkSatTime2.IsEnabled = false;
            chkSatTime3.IsEnabled = false;
            // Disabled boxes still raise their change handlers when code writes to them, so later
            // reloads keep running Renew_Time.
            SunStartTime1.IsEnabled = false;
            SunEndTime1.IsEnabled = false;
            SunStartTime2.IsEnabled = false;
            SunEndTime2.IsEnabled = false;
            SunStartTime3.IsEnabled = false;
            SunEndTime3.IsEnabled = false;

            MonStartTime1.IsEnabled = false;
            MonEndTime1.IsEnabled = false;
            MonStartTime2.IsEnabled = false;
            MonEndTime2.IsEnabled = false;
            MonStartTime3.IsEnabled = false;
            MonEndTime3.IsEnabled = false;

            TueStartTime1.IsEnabled = false;
            TueEndTime1.IsEnabled = false;
            TueStartTime2.IsEnabled = false;
            TueEndTime2.IsEnabled = false;
            TueStartTime3.IsEnabled = false;
            TueEndTime3.IsEnabled = false;

            WedStartTime1.IsEnabled = false;
            WedEndTime1.IsEnabled = false;
            WedStartTime2.IsEnabled = false;
            WedEndTime2.IsEnabled = false;
            WedStartTime3.IsEnabled = false;
            WedEndTime3.IsEnabled = false;

            ThurStartTime1.IsEnabled = false;
            ThurEndTime1.IsEnabled = false;
            ThurStartTime2.IsEnabled = false;
            ThurEndTime2.IsEnabled = false;
            ThurStartTime3.IsEnabled = false;
            ThurEndTime3.IsEnabled = false;

            FriStartTime1.IsEnabled = false;
            FriEndTime1.IsEnabled = false;
            FriStartTime2.IsEnabled = false;
            FriEndTime2.IsEnabled = false;
            FriStartTime3.IsEnabled = false;
            FriEndTime3.IsEnabled = false;

            SatStartTime1.IsEnabled = false;
            SatEndTime1.IsEnabled = false;
            SatStartTime2.IsEnabled = false;
            SatEndTime2.IsEnabled = false;
            SatStartTime3.IsEnabled = false;
            SatEndTime3.IsEnabled = false;
            // FillUI also returns the tabs to the overview and hides Apply and Cancel again, which
            // were already hidden above.
            FillUI();

        }

        /// <summary>
        /// Loads a combination's seven day periods into the weekly grid. Values are in minutes and
        /// converted for display, e.g. 510 → "08:30" when ConvertMinutesToTimeString renders
        /// minutes as hours and minutes. A null day, or one whose six values are all 0, shows
        /// "00:00" everywhere with periods 2 and 3 unchecked. Days are written from Saturday
        /// onwards, and each write fires the change handler.
        /// </summary>
        public void FillComboSchedule(Combination combo)
        {
            //________Saturday________
            #region شنبه
            if ((combo.SatFirst == null) || (combo.SatFirst.Start1 == 0 && combo.SatFirst.End1 == 0 && combo.SatFirst.Start2 == 0 && combo.SatFirst.End2 == 0 && combo.SatFirst.Start3 == 0 && combo.SatFirst.End3 == 0))
            {
                // An empty day unticks periods 2 and 3, and their Unchecked handlers fire only if
                // they were ticked before.
                SatStartTime1.Text = "00:00";
                SatEndTime1.Text = "00:00";
                chkSatTime2.IsChecked = false;
                SatStartTime2.Text = "00:00";
                SatEndTime2.Text = "00:00";
                chkSatTime3.IsChecked = false;
                SatStartTime3.Text = "00:00";
                SatEndTime3.Text = "00:00";
            }

            else
            {
                // A value of 0 displays as "00:00" and not through the converter.
                if (combo.SatFirst.Start1 > 0)
                    SatStartTime1.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.Start1);
                else
                    SatStartTime1.Text = "00:00";

                // Start1 and End1 are written independently, so a stored start with End1 = 0 shows
                // a time followed by '00:00'.
                if (combo.SatFirst.End1 > 0)
                    SatEndTime1.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.End1);
                else
                    SatEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.SatFirst.Start2 > 0)
                {
                    // The period 2 check box follows only Start2 > 0. A period with a start of 0
                    // and a non-zero end shows unchecked with its end time filled in.
                    chkSatTime2.IsChecked = true;
                    SatStartTime2.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.Start2);
                }
                else
                {
                    // Unticking here runs chkSatTime2_Unchecked and so Renew_Time, while the
                    // Sunday to Friday rows still hold the previous text.
                    chkSatTime2.IsChecked = false;
                    SatStartTime2.Text = "00:00";
                }


                if (combo.SatFirst.End2 > 0)
                    SatEndTime2.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.End2);
                else
                    SatEndTime2.Text = "00:00";
                //-----------------------------
                if (combo.SatFirst.Start3 > 0)
                {
                    // Period 3's tick follows Start3 alone, so period 3 can show ticked while
                    // period 2 does not.
                    chkSatTime3.IsChecked = true;
                    SatStartTime3.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.Start3);
                }
                else
                {
                    chkSatTime3.IsChecked = false;
                    SatStartTime3.Text = "00:00";
                }

                // End3 is written after its tick, so the handler run by the tick sees the old End3
                // text.
                if (combo.SatFirst.End3 > 0)
                    SatEndTime3.Text = Store.ConvertMinutesToTimeString(combo.SatFirst.End3);
                else
                    SatEndTime3.Text = "00:00";
            }
            #endregion

            #region یکشنبه
            // The null test comes first and || stops there, so a null SunFirst never reaches the
            // field reads.
            if (combo.SunFirst == null || (combo.SunFirst.Start1 == 0 && combo.SunFirst.End1 == 0 && combo.SunFirst.Start2 == 0 && combo.SunFirst.End2 == 0 && combo.SunFirst.Start3 == 0 && combo.SunFirst.End3 == 0))
            {
                // Eight writes for an empty Sunday, each starting a grid check.
                SunStartTime1.Text = "00:00";
                SunEndTime1.Text = "00:00";
                chkSunTime2.IsChecked = false;
                SunStartTime2.Text = "00:00";
                SunEndTime2.Text = "00:00";
                chkSunTime3.IsChecked = false;
                SunStartTime3.Text = "00:00";
                SunEndTime3.Text = "00:00";
            }

            else
            {
                // Example: SunFirst holding 480, 1020, 0, 0, 0, 0 is not all zero, so this branch
                // shows period 1 and leaves periods 2 and 3 at '00:00' and unticked.
                if (combo.SunFirst.Start1 > 0)
                    SunStartTime1.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.Start1);
                else
                    SunStartTime1.Text = "00:00";

                if (combo.SunFirst.End1 > 0)
                    SunEndTime1.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.End1);
                else
                    SunEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.SunFirst.Start2 > 0)
                {
                    // The tick is set before SunStartTime2 gets its text, so the check started by
                    // the tick parses the old start.
                    chkSunTime2.IsChecked = true;
                    SunStartTime2.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.Start2);
                }
                else
                {
                    chkSunTime2.IsChecked = false;
                    SunStartTime2.Text = "00:00";
                }


                if (combo.SunFirst.End2 > 0)
                    SunEndTime2.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.End2);
                else
                    SunEndTime2.Text = "00:00";
                //-----------------------------
                if (combo.SunFirst.Start3 > 0)
                {
                    chkSunTime3.IsChecked = true;
                    SunStartTime3.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.Start3);
                }
                else
                {
                    chkSunTime3.IsChecked = false;
                    SunStartTime3.Text = "00:00";
                }

                if (combo.SunFirst.End3 > 0)
                    SunEndTime3.Text = Store.ConvertMinutesToTimeString(combo.SunFirst.End3);
                else
                    SunEndTime3.Text = "00:00";
            }
            #endregion

            #region دوشنبه
            // Each day is handled by its own block, so one day's null period has no effect on the
            // others.
            if (combo.MonFirst == null || (combo.MonFirst.Start1 == 0 && combo.MonFirst.End1 == 0 && combo.MonFirst.Start2 == 0 && combo.MonFirst.End2 == 0 && combo.MonFirst.Start3 == 0 && combo.MonFirst.End3 == 0))
            {
                MonStartTime1.Text = "00:00";
                MonEndTime1.Text = "00:00";
                chkMonTime2.IsChecked = false;
                MonStartTime2.Text = "00:00";
                MonEndTime2.Text = "00:00";
                chkMonTime3.IsChecked = false;
                MonStartTime3.Text = "00:00";
                MonEndTime3.Text = "00:00";

            }

            else
            {
                // The > 0 test sends 0 to "00:00" rather than through the converter, as on every
                // day's Start1.
                if (combo.MonFirst.Start1 > 0)
                    MonStartTime1.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.Start1);
                else
                    MonStartTime1.Text = "00:00";

                if (combo.MonFirst.End1 > 0)
                    MonEndTime1.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.End1);
                else
                    MonEndTime1.Text = "00:00";
                //-------------------------------

                if (combo.MonFirst.Start2 > 0)
                {
                    // Ticking fires chkMonTime2_Checked before MonStartTime2 receives its new
                    // text, so that Renew_Time pass parses the old Monday period-2 start.
                    chkMonTime2.IsChecked = true;
                    MonStartTime2.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.Start2);
                }
                else
                {
                    chkMonTime2.IsChecked = false;
                    MonStartTime2.Text = "00:00";
                }


                if (combo.MonFirst.End2 > 0)
                    MonEndTime2.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.End2);
                else
                    MonEndTime2.Text = "00:00";
                //-----------------------------
                if (combo.MonFirst.Start3 > 0)
                {
                    chkMonTime3.IsChecked = true;
                    MonStartTime3.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.Start3);
                }
                else
                {
                    chkMonTime3.IsChecked = false;
                    MonStartTime3.Text = "00:00";
                }

                if (combo.MonFirst.End3 > 0)
                    MonEndTime3.Text = Store.ConvertMinutesToTimeString(combo.MonFirst.End3);
                else
                    MonEndTime3.Text = "00:00";
            }
            #endregion
            //_________Tuesday________
            #region سه شنبه
            if (combo.TueFirst == null || (combo.TueFirst.Start1 == 0 && combo.TueFirst.End1 == 0 && combo.TueFirst.Start2 == 0 && combo.TueFirst.End2 == 0 && combo.TueFirst.Start3 == 0 && combo.TueFirst.End3 == 0))
            {
                // An all-zero or null Tuesday resets its row and unticks both periods.
                TueStartTime1.Text = "00:00";
                TueEndTime1.Text = "00:00";
                chkTueTime2.IsChecked = false;
                TueStartTime2.Text = "00:00";
                TueEndTime2.Text = "00:00";
                chkTueTime3.IsChecked = false;
                TueStartTime3.Text = "00:00";
                TueEndTime3.Text = "00:00";

            }

            else
            {
                // Tuesday's first period uses the same > 0 test as the other days.
                if (combo.TueFirst.Start1 > 0)
                    TueStartTime1.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.Start1);
                else
                    TueStartTime1.Text = "00:00";

                if (combo.TueFirst.End1 > 0)
                    TueEndTime1.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.End1);
                else
                    TueEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.TueFirst.Start2 > 0)
                {
                    chkTueTime2.IsChecked = true;
                    TueStartTime2.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.Start2);
                }
                else
                {
                    chkTueTime2.IsChecked = false;
                    TueStartTime2.Text = "00:00";
                }


                // This day passes 0 to the converter here, where other days write "00:00"
                // directly. The display then depends on how ConvertMinutesToTimeString renders 0.
                if (combo.TueFirst.End2 > 0)
                    TueEndTime2.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.End2);
                else
                    TueEndTime2.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.End2);
                //-----------------------------
                if (combo.TueFirst.Start3 > 0)
                {
                    chkTueTime3.IsChecked = true;
                    TueStartTime3.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.Start3);
                }
                else
                {
                    chkTueTime3.IsChecked = false;
                    TueStartTime3.Text = "00:00";
                }

                // Tuesday's End3 also converts in both branches, as its End2 does above.
                if (combo.TueFirst.End3 > 0)
                    TueEndTime3.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.End3);
                else
                    TueEndTime3.Text = Store.ConvertMinutesToTimeString(combo.TueFirst.End3);
            }
            #endregion

            #region چهارشنبه
            // An all-zero or null Wednesday resets its row and unticks both periods.
            if (combo.WedFirst == null || (combo.WedFirst.Start1 == 0 && combo.WedFirst.End1 == 0 && combo.WedFirst.Start2 == 0 && combo.WedFirst.End2 == 0 && combo.WedFirst.Start3 == 0 && combo.WedFirst.End3 == 0))
            {
                WedStartTime1.Text = "00:00";
                WedEndTime1.Text = "00:00";
                chkWedTime2.IsChecked = false;
                WedStartTime2.Text = "00:00";
                WedEndTime2.Text = "00:00";
                chkWedTime3.IsChecked = false;
                WedStartTime3.Text = "00:00";
                WedEndTime3.Text = "00:00";

            }

            else
            {
                // Wednesday's first period follows the common > 0 rule.
                if (combo.WedFirst.Start1 > 0)
                    WedStartTime1.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.Start1);
                else
                    WedStartTime1.Text = "00:00";

                if (combo.WedFirst.End1 > 0)
                    WedEndTime1.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.End1);
                else
                    WedEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.WedFirst.Start2 > 0)
                {
                    chkWedTime2.IsChecked = true;
                    WedStartTime2.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.Start2);
                }
                else
                {
                    chkWedTime2.IsChecked = false;
                    WedStartTime2.Text = "00:00";
                }


                // Both branches call the converter, so on Wednesday a 0 End2 is shown however
                // ConvertMinutesToTimeString renders 0.
                if (combo.WedFirst.End2 > 0)
                    WedEndTime2.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.End2);
                else
                    WedEndTime2.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.End2);
                //-----------------------------
                if (combo.WedFirst.Start3 > 0)
                {
                    chkWedTime3.IsChecked = true;
                    WedStartTime3.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.Start3);
                }
                else
                {
                    chkWedTime3.IsChecked = false;
                    WedStartTime3.Text = "00:00";
                }

                // Wednesday's End3 likewise converts in both branches.
                if (combo.WedFirst.End3 > 0)
                    WedEndTime3.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.End3);
                else
                    WedEndTime3.Text = Store.ConvertMinutesToTimeString(combo.WedFirst.End3);
            }
            #endregion

            #region پنجشنبه
            // An all-zero or null Thursday resets its row and unticks both periods.
            if (combo.ThurFirst == null || (combo.ThurFirst.Start1 == 0 && combo.ThurFirst.End1 == 0 && combo.ThurFirst.Start2 == 0 && combo.ThurFirst.End2 == 0 && combo.ThurFirst.Start3 == 0 && combo.ThurFirst.End3 == 0))
            {
                ThurStartTime1.Text = "00:00";
                ThurEndTime1.Text = "00:00";
                chkThurTime2.IsChecked = false;
                ThurStartTime2.Text = "00:00";
                ThurEndTime2.Text = "00:00";
                chkThurTime3.IsChecked = false;
                ThurStartTime3.Text = "00:00";
                ThurEndTime3.Text = "00:00";

            }

            else
            {
                if (combo.ThurFirst.Start1 > 0)
                    ThurStartTime1.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.Start1);
                else
                    ThurStartTime1.Text = "00:00";

                if (combo.ThurFirst.End1 > 0)
                    ThurEndTime1.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.End1);
                else
                    ThurEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.ThurFirst.Start2 > 0)
                {
                    chkThurTime2.IsChecked = true;
                    ThurStartTime2.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.Start2);
                }
                else
                {
                    chkThurTime2.IsChecked = false;
                    ThurStartTime2.Text = "00:00";
                }


                // Thursday's End2 converts in both branches, like Wednesday's.
                if (combo.ThurFirst.End2 > 0)
                    ThurEndTime2.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.End2);
                else
                    ThurEndTime2.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.End2);
                //-----------------------------
                if (combo.ThurFirst.Start3 > 0)
                {
                    chkThurTime3.IsChecked = true;
                    ThurStartTime3.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.Start3);
                }
                else
                {
                    chkThurTime3.IsChecked = false;
                    ThurStartTime3.Text = "00:00";
                }

                // Thursday's End3 writes '00:00' for 0, unlike its End2 above.
                if (combo.ThurFirst.End3 > 0)
                    ThurEndTime3.Text = Store.ConvertMinutesToTimeString(combo.ThurFirst.End3);
                else
                    ThurEndTime3.Text = "00:00";
            }
            #endregion

            #region جمعه
            // Friday is the last day written, after Saturday and Sunday to Thursday.
            if (combo.FriFirst == null || (combo.FriFirst.Start1 == 0 && combo.FriFirst.End1 == 0 && combo.FriFirst.Start2 == 0 && combo.FriFirst.End2 == 0 && combo.FriFirst.Start3 == 0 && combo.FriFirst.End3 == 0))
            {
                FriStartTime1.Text = "00:00";
                FriEndTime1.Text = "00:00";
                chkFriTime2.IsChecked = false;
                FriStartTime2.Text = "00:00";
                FriEndTime2.Text = "00:00";
                chkFriTime3.IsChecked = false;
                FriStartTime3.Text = "00:00";
                FriEndTime3.Text = "00:00";

            }

            else
            {
                // Friday's first period follows the common > 0 rule.
                if (combo.FriFirst.Start1 > 0)
                    FriStartTime1.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.Start1);
                else
                    FriStartTime1.Text = "00:00";

                if (combo.FriFirst.End1 > 0)
                    FriEndTime1.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.End1);
                else
                    FriEndTime1.Text = "00:00";
                //-------------------------------
                if (combo.FriFirst.Start2 > 0)
                {
                    chkFriTime2.IsChecked = true;
                    FriStartTime2.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.Start2);
                }
                else
                {
                    chkFriTime2.IsChecked = false;
                    FriStartTime2.Text = "00:00";
                }


                if (combo.FriFirst.End2 > 0)
                    FriEndTime2.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.End2);
                else
                    FriEndTime2.Text = "00:00";
                //-----------------------------
                if (combo.FriFirst.Start3 > 0)
                {
                    chkFriTime3.IsChecked = true;
                    FriStartTime3.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.Start3);
                }
                else
                {
                    chkFriTime3.IsChecked = false;
                    FriStartTime3.Text = "00:00";
                }

                // After this last write all 42 grid boxes hold stored values. The day tabs, name
                // and description are left as they were.
                if (combo.FriFirst.End3 > 0)
                    FriEndTime3.Text = Store.ConvertMinutesToTimeString(combo.FriFirst.End3);
                else
                    FriEndTime3.Text = "00:00";
            }

            #endregion
        }

        /// <summary>
        /// Paints the offending box red. The code in BadPeriods[0] is 1, 2 or 3 for the start of
        /// period 1, 2 or 3, and 4, 5 or 6 for the matching end. Only the first element is read, so
        /// an empty array throws. Codes 1 and 4 use tabIndex: 0 marks the weekly grid and 6 the
        /// Sunday day tab, and both also select that tab. Codes 2, 3, 5 and 6 ignore tabIndex and
        /// use whichever tab is currently selected.
        /// </summary>
        public void Set_TabColor(int[] BadPeriods, int tabIndex)
        {
            // Only BadPeriods[0] picks the mark, so further codes are ignored and a code outside 1
            // to 6 does nothing.
            switch (BadPeriods[0])
            {
                case 1:
                    // A tabIndex other than 0 or 6 leaves codes 1 and 4 without effect.
                    if (tabIndex == 0)
                    {
                        dXTabControl1.SelectedIndex = 0;
                        SunStartTime1.Background = Brushes.Red;
                    }
                    else if (tabIndex == 6)
                    {
                        Tab1_StartTime1.Background = Brushes.Red;
                        // SelectedIndex 6 is the seventh item added to dXTabControl1, dXTabItem7,
                        // whose content holds the Tab6 boxes. The Tab1 box marked above lives on
                        // dXTabItem2.
                        dXTabControl1.SelectedIndex = 6;
                    }
                    break;
                case 4:
                    if (tabIndex == 0)
                    {
                        // Code 4 mirrors code 1 for the end box, selecting the overview before
                        // marking SunEndTime1.
                        dXTabControl1.SelectedIndex = 0;
                        SunEndTime1.Background = Brushes.Red;
                    }
                    else if (tabIndex == 6)
                    {
                        Tab1_EndTime1.Background = Brushes.Red;
                        dXTabControl1.SelectedIndex = 6;
                    }
                    break;

                case 2:
                    // For codes 2, 3, 5 and 6, the second tab item marks the Sunday period check
                    // box's border in place of a time box.
                    if (dXTabControl1.SelectedItem == dXTabItem2)
                        chkSunTime2.BorderBrush = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem3)
                        MonStartTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem4)
                        TueStartTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem5)
                        WedStartTime2.Background = Brushes.Red; ;
                    // The chain restarts with plain if here. SelectedItem matches at most one
                    // item, so the effect is the same as an else-if chain.
                    if (dXTabControl1.SelectedItem == dXTabItem6)
                        ThurStartTime2.Background = Brushes.Red; ;
                    if (dXTabControl1.SelectedItem == dXTabItem7)
                        FriStartTime2.Background = Brushes.Red; ;
                    if (dXTabControl1.SelectedItem == dXTabItem8)
                        SatStartTime2.Background = Brushes.Red; ;
                    // dXTabItem9 is compared only when it is not null. When it is the selected
                    // item, the Sunday tab's Tab1_chk2 border is marked.
                    if (dXTabItem9 != null)
                        if (dXTabControl1.SelectedItem == dXTabItem9)
                            Tab1_chk2.BorderBrush = Brushes.Red; ;
                    break;

                case 5:
                    // While a day tab such as dXTabItem3 is selected, the mark lands on that day's
                    // box in the weekly grid, not on the open tab, and shows once the overview is
                    // selected.
                    if (dXTabControl1.SelectedItem == dXTabItem2)
                        chkSunTime2.BorderBrush = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem3)
                        MonEndTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem4)
                        TueEndTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem5)
                        WedEndTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem6)
                        ThurEndTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem7)
                        FriEndTime2.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem8)
                        SatEndTime2.Background = Brushes.Red;
                    if (dXTabItem9 != null)
                        if (dXTabControl1.SelectedItem == dXTabItem9)
                            Tab1_chk2.BorderBrush = Brushes.Red; ;
                    break;

                case 3:
                    // With the overview tab selected, codes 2, 3, 5 and 6 mark nothing, because
                    // dXTabItem1 is not among the items tested.
                    if (dXTabControl1.SelectedItem == dXTabItem2)
                        chkSunTime3.BorderBrush = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem3)
                        MonStartTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem4)
                        TueStartTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem5)
                        WedStartTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem6)
                        ThurStartTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem7)
                        FriStartTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem8)
                        SatStartTime3.Background = Brushes.Red;
                    if (dXTabItem9 != null)
                        if (dXTabControl1.SelectedItem == dXTabItem9)
                            Tab1_chk3.BorderBrush = Brushes.Red;
                    break;

                case 6:
                    // Code 6 repeats code 3's tab tests with the End3 boxes in place of Start3.
                    if (dXTabControl1.SelectedItem == dXTabItem2)
                        chkSunTime3.BorderBrush = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem3)
                        MonEndTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem4)
                        TueEndTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem5)
                        WedEndTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem6)
                        ThurEndTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem7)
                        FriEndTime3.Background = Brushes.Red;
                    else if (dXTabControl1.SelectedItem == dXTabItem8)
                        SatEndTime3.Background = Brushes.Red;
                    if (dXTabItem9 != null)
                        if (dXTabControl1.SelectedItem == dXTabItem9)
                            Tab1_chk3.BorderBrush = Brushes.Red;
                    break;
            }
        }

        /// <summary>
        /// Clears every red mark Set_TabColor can set, on the weekly grid and the Sunday day tab.
        /// Boxes become transparent, not restored to a theme colour.
        /// </summary>
        public void UnSet_TabColor()
        {
            SunStartTime1.Background = Brushes.Transparent;
            SunEndTime1.Background = Brushes.Transparent;
            // Check box borders are cleared for every day, although Set_TabColor marks only
            // Sunday's.
            chkSunTime2.BorderBrush = Brushes.Transparent;
            SunStartTime2.Background = Brushes.Transparent;
            SunEndTime2.Background = Brushes.Transparent;
            chkSunTime3.BorderBrush = Brushes.Transparent;
            SunStartTime3.Background = Brushes.Transparent;
            SunEndTime3.Background = Brushes.Transparent;

            MonStartTime1.Background = Brushes.Transparent;
            MonEndTime1.Background = Brushes.Transparent;
            chkMonTime2.BorderBrush = Brushes.Transparent;
            MonStartTime2.Background = Brushes.Transparent;
            MonEndTime2.Background = Brushes.Transparent;
            chkMonTime3.BorderBrush = Brushes.Transparent;
            MonStartTime3.Background = Brushes.Transparent;
            MonEndTime3.Background = Brushes.Transparent;

            TueStartTime1.Background = Brushes.Transparent;
            TueEndTime1.Background = Brushes.Transparent;
            chkTueTime2.BorderBrush = Brushes.Transparent;
            TueStartTime2.Background = Brushes.Transparent;
            TueEndTime2.Background = Brushes.Transparent;
            chkTueTime3.BorderBrush = Brushes.Transparent;
            TueStartTime3.Background = Brushes.Transparent;
            TueEndTime3.Background = Brushes.Transparent;

            WedStartTime1.Background = Brushes.Transparent;
            WedEndTime1.Background = Brushes.Transparent;
            chkWedTime2.BorderBrush = Brushes.Transparent;
            WedStartTime2.Background = Brushes.Transparent;
            WedEndTime2.Background = Brushes.Transparent;
            chkWedTime3.BorderBrush = Brushes.Transparent;
            WedStartTime3.Background = Brushes.Transparent;
            WedEndTime3.Background = Brushes.Transparent;

            ThurStartTime1.Background = Brushes.Transparent;
            ThurEndTime1.Background = Brushes.Transparent;
            chkThurTime2.BorderBrush = Brushes.Transparent;
            ThurStartTime2.Background = Brushes.Transparent;
            ThurEndTime2.Background = Brushes.Transparent;
            chkThurTime3.BorderBrush = Brushes.Transparent;
            ThurStartTime3.Background = Brushes.Transparent;
            ThurEndTime3.Background = Brushes.Transparent;

            FriStartTime1.Background = Brushes.Transparent;
            FriEndTime1.Background = Brushes.Transparent;
            chkFriTime2.BorderBrush = Brushes.Transparent;
            FriStartTime2.Background = Brushes.Transparent;
            FriEndTime2.Background = Brushes.Transparent;
            chkFriTime3.BorderBrush = Brushes.Transparent;
            FriStartTime3.Background = Brushes.Transparent;
            FriEndTime3.Background = Brushes.Transparent;

            SatStartTime1.Background = Brushes.Transparent;
            SatEndTime1.Background = Brushes.Transparent;
            chkSatTime2.BorderBrush = Brushes.Transparent;
            SatStartTime2.Background = Brushes.Transparent;
            SatEndTime2.Background = Brushes.Transparent;
            chkSatTime3.BorderBrush = Brushes.Transparent;
            SatStartTime3.Background = Brushes.Transparent;
            SatEndTime3.Background = Brushes.Transparent;


            // Only the Sunday tab's boxes are reset. Set_TabColor never colours a Tab2 to Tab7
            // box, so those need no reset.
            Tab1_StartTime1.Background = Brushes.Transparent;
            Tab1_EndTime1.Background = Brushes.Transparent;
            Tab1_chk2.BorderBrush = Brushes.Transparent;
            Tab1_StartTime2.Background = Brushes.Transparent;
            Tab1_EndTime2.Background = Brushes.Transparent;
            Tab1_chk3.BorderBrush = Brushes.Transparent;
            Tab1_StartTime3.Background = Brushes.Transparent;
            Tab1_EndTime3.Background = Brushes.Transparent;

        }

        /// <summary>
        /// Clears period 1 on the day tab matching the selected index. Only SelectedIndex values 1
        /// through 7 are handled, and any other index does nothing.
        /// </summary>
        private void btnTab1_1_Click(object sender, RoutedEventArgs e)
        {
            // Every day tab's first button routes here. The switch goes by the selected index, not
            // by which tab's button was pressed; the two agree because a tab's buttons are shown
            // only while that tab is selected.
            switch (dXTabControl1.SelectedIndex)
            { 
                case 1:
                    // Tab1 boxes share Sunday's handlers, so each write here re-runs the weekly
                    // check.
                    Tab1_StartTime1.Text = "00:00";
                    Tab1_EndTime1.Text = "00:00";
                    break;
                case 2:
                    Tab2_StartTime1.Text = "00:00";
                    Tab2_EndTime1.Text = "00:00";
                    break;
                case 3:
                    Tab3_StartTime1.Text = "00:00";
                    Tab3_EndTime1.Text = "00:00";
                    break;
                case 4:
                    Tab4_StartTime1.Text = "00:00";
                    Tab4_EndTime1.Text = "00:00";
                    break;
                case 5:
                    Tab5_StartTime1.Text = "00:00";
                    Tab5_EndTime1.Text = "00:00";
                    break;
                case 6:
                    Tab6_StartTime1.Text = "00:00";
                    Tab6_EndTime1.Text = "00:00";
                    break;
                case 7:
                    Tab7_StartTime1.Text = "00:00";
                    Tab7_EndTime1.Text = "00:00";
                    break;
            }
        }

        /// <summary>
        /// Clears period 2 on the selected day tab and unchecks it. Unchecking fires the day's
        /// check handler, which runs Renew_Time.
        /// </summary>
        private void btnTab1_2_Click(object sender, RoutedEventArgs e)
        {
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    // Unticking before clearing means the period's Unchecked handler parses the
                    // old text first.
                    Tab1_chk2.IsChecked = false;
                    Tab1_StartTime2.Text = "00:00";
                    Tab1_EndTime2.Text = "00:00";
                    break;
                case 2:
                    Tab2_chk2.IsChecked = false;
                    Tab2_StartTime2.Text = "00:00";
                    Tab2_EndTime2.Text = "00:00";
                    break;
                case 3:
                    Tab3_chk2.IsChecked = false;
                    Tab3_StartTime2.Text = "00:00";
                    Tab3_EndTime2.Text = "00:00";
                    break;
                case 4:
                    Tab4_chk2.IsChecked = false;
                    Tab4_StartTime2.Text = "00:00";
                    Tab4_EndTime2.Text = "00:00";
                    break;
                case 5:
                    Tab5_chk2.IsChecked = false;
                    Tab5_StartTime2.Text = "00:00";
                    Tab5_EndTime2.Text = "00:00";
                    break;
                case 6:
                    Tab6_chk2.IsChecked = false;
                    Tab6_StartTime2.Text = "00:00";
                    Tab6_EndTime2.Text = "00:00";
                    break;
                case 7:
                    Tab7_chk2.IsChecked = false;
                    Tab7_StartTime2.Text = "00:00";
                    Tab7_EndTime2.Text = "00:00";
                    break;
            }
        }

        /// <summary>
        /// Same as btnTab1_2_Click, but for period 3.
        /// </summary>
        private void btnTab1_3_Click(object sender, RoutedEventArgs e)
        {
            // Period 3 counterpart of the period-2 button; the overview index 0 has no case.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    Tab1_chk3.IsChecked = false;
                    Tab1_StartTime3.Text = "00:00";
                    Tab1_EndTime3.Text = "00:00";
                    break;
                case 2:
                    Tab2_chk3.IsChecked = false;
                    Tab2_StartTime3.Text = "00:00";
                    Tab2_EndTime3.Text = "00:00";
                    break;
                case 3:
                    Tab3_chk3.IsChecked = false;
                    Tab3_StartTime3.Text = "00:00";
                    Tab3_EndTime3.Text = "00:00";
                    break;
                case 4:
                    Tab4_chk3.IsChecked = false;
                    Tab4_StartTime3.Text = "00:00";
                    Tab4_EndTime3.Text = "00:00";
                    break;
                case 5:
                    Tab5_chk3.IsChecked = false;
                    Tab5_StartTime3.Text = "00:00";
                    Tab5_EndTime3.Text = "00:00";
                    break;
                case 6:
                    Tab6_chk3.IsChecked = false;
                    Tab6_StartTime3.Text = "00:00";
                    Tab6_EndTime3.Text = "00:00";
                    break;
                case 7:
                    Tab7_chk3.IsChecked = false;
                    Tab7_StartTime3.Text = "00:00";
                    Tab7_EndTime3.Text = "00:00";
                    break;
            }
        }

        /// <summary>
        /// Resets all three periods of the selected day tab. The tab's slider is hidden while the
        /// boxes change and shown again afterwards, so it does not react to each intermediate
        /// value. All red marks are cleared afterwards, whichever tab was selected.
        /// </summary>
        private void btnTab1_4_Click(object sender, RoutedEventArgs e)
        {
            // Each case hides, clears and re-shows the slider of the same day. The overview index
            // 0 has no case, so only UnSet_TabColor runs.
            switch (dXTabControl1.SelectedIndex)
            {
                
                case 1:
                    sixThumbSlider1.Visibility = Visibility.Hidden;
                    Tab1_StartTime1.Text = "00:00";
                    Tab1_EndTime1.Text = "00:00";
                    // Eight writes per day, each firing a weekly grid check, in the order start 1,
                    // end 1, tick 2, start 2, end 2, tick 3, start 3, end 3.
                    Tab1_chk2.IsChecked = false;
                    Tab1_StartTime2.Text = "00:00";
                    Tab1_EndTime2.Text = "00:00";
                    Tab1_chk3.IsChecked = false;
                    Tab1_StartTime3.Text = "00:00";
                    Tab1_EndTime3.Text = "00:00";
                    sixThumbSlider1.Visibility = Visibility.Visible;
                    break;
                case 2:
                    sixThumbSlider2.Visibility = Visibility.Hidden;
                    Tab2_StartTime1.Text = "00:00";
                    Tab2_EndTime1.Text = "00:00";
                    Tab2_chk2.IsChecked = false;
                    Tab2_StartTime2.Text = "00:00";
                    Tab2_EndTime2.Text = "00:00";
                    Tab2_chk3.IsChecked = false;
                    Tab2_StartTime3.Text = "00:00";
                    Tab2_EndTime3.Text = "00:00";
                    sixThumbSlider2.Visibility = Visibility.Visible;
                    break;
                case 3:
                    sixThumbSlider3.Visibility = Visibility.Hidden;
                    Tab3_StartTime1.Text = "00:00";
                    Tab3_EndTime1.Text = "00:00";
                    Tab3_chk2.IsChecked = false;
                    Tab3_StartTime2.Text = "00:00";
                    Tab3_EndTime2.Text = "00:00";
                    Tab3_chk3.IsChecked = false;
                    Tab3_StartTime3.Text = "00:00";
                    Tab3_EndTime3.Text = "00:00";
                    sixThumbSlider3.Visibility = Visibility.Visible;
                    break;
                case 4:
                    sixThumbSlider4.Visibility = Visibility.Hidden;
                    Tab4_StartTime1.Text = "00:00";
                    Tab4_EndTime1.Text = "00:00";
                    Tab4_chk2.IsChecked = false;
                    Tab4_StartTime2.Text = "00:00";
                    Tab4_EndTime2.Text = "00:00";
                    Tab4_chk3.IsChecked = false;
                    Tab4_StartTime3.Text = "00:00";
                    Tab4_EndTime3.Text = "00:00";
                    sixThumbSlider4.Visibility = Visibility.Visible;
                    break;
                case 5:
                    sixThumbSlider5.Visibility = Visibility.Hidden;
                    Tab5_StartTime1.Text = "00:00";
                    Tab5_EndTime1.Text = "00:00";
                    Tab5_chk2.IsChecked = false;
                    Tab5_StartTime2.Text = "00:00";
                    Tab5_EndTime2.Text = "00:00";
                    Tab5_chk3.IsChecked = false;
                    Tab5_StartTime3.Text = "00:00";
                    Tab5_EndTime3.Text = "00:00";
                    sixThumbSlider5.Visibility = Visibility.Visible;
                    break;
                case 6:
                    sixThumbSlider6.Visibility = Visibility.Hidden;
                    Tab6_StartTime1.Text = "00:00";
                    Tab6_EndTime1.Text = "00:00";
                    Tab6_chk2.IsChecked = false;
                    Tab6_StartTime2.Text = "00:00";
                    Tab6_EndTime2.Text = "00:00";
                    Tab6_chk3.IsChecked = false;
                    Tab6_StartTime3.Text = "00:00";
                    Tab6_EndTime3.Text = "00:00";
                    sixThumbSlider6.Visibility = Visibility.Visible;
                    break;
                case 7:
                    sixThumbSlider7.Visibility = Visibility.Hidden;
                    Tab7_StartTime1.Text = "00:00";
                    Tab7_EndTime1.Text = "00:00";
                    Tab7_chk2.IsChecked = false;
                    Tab7_StartTime2.Text = "00:00";
                    Tab7_EndTime2.Text = "00:00";
                    Tab7_chk3.IsChecked = false;
                    Tab7_StartTime3.Text = "00:00";
                    Tab7_EndTime3.Text = "00:00";
                    sixThumbSlider7.Visibility = Visibility.Visible;
                    break;
            }
            // Runs after the switch for any index, including ones with no case.
            UnSet_TabColor();
        }

        /// <summary>
        /// Copies the selected day tab's periods to all seven days of the stored combination and
        /// reloads the grid. Nothing is copied unless that tab's first start is set to something
        /// other than "00:00". Periods 2 and 3 are included only when checked and non-zero,
        /// otherwise they stay 0. Every day receives the same Access_Period instance, so a later
        /// change to one day's periods through that object shows on all seven.
        /// </summary>
        private void btnTab1_5_Click(object sender, RoutedEventArgs e)
        {
            // Example: Tab2 shows 08:00 to 12:00 and, ticked, 13:00 to 17:00, with period 3
            // unticked. If the converter counts minutes since midnight, every day receives 480,
            // 720, 780, 1020, 0, 0.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    // '00:00' and empty text both count as no start. Nothing is trimmed, so '
                    // 08:00' with a leading space passes the test.
                    if (Tab1_StartTime1.Text != "00:00" && Tab1_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        // End1 is converted even when it reads "00:00", so a start with no end is
                        // copied as a half-set period that ValidInTime rejects.
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab1_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab1_EndTime1.Text);
                        // Period 2 needs both the tick and a start. A ticked period whose start
                        // reads '00:00' stays at 0 even if its end holds a time.
                        if (Tab1_chk2.IsChecked == true && Tab1_StartTime2.Text != "00:00" && Tab1_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab1_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab1_EndTime2.Text);
                        }
                        if (Tab1_chk3.IsChecked == true && Tab1_StartTime3.Text != "00:00" && Tab1_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab1_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab1_EndTime3.Text);
                        }
                        // Writing into the store means a later rollback in Renew_Time reloads this
                        // copied schedule, not the one first loaded.
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        // FillComboSchedule refreshes only the weekly grid; the day tabs keep
                        // their own text.
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 2:
                    if (Tab2_StartTime1.Text != "00:00" && Tab2_StartTime1.Text != "")
                    {
                        // A new Access_Period is built on each click, so an earlier copy is
                        // replaced, not merged.
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab2_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab2_EndTime1.Text);
                        if (Tab2_chk2.IsChecked == true && Tab2_StartTime2.Text != "00:00" && Tab2_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab2_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab2_EndTime2.Text);
                        }
                        if (Tab2_chk3.IsChecked == true && Tab2_StartTime3.Text != "00:00" && Tab2_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab2_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab2_EndTime3.Text);
                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 3:
                    // The Tuesday tab as source, the same steps with the Tab3 boxes.
                    if (Tab3_StartTime1.Text != "00:00" && Tab3_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab3_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab3_EndTime1.Text);
                        if (Tab3_chk2.IsChecked == true && Tab3_StartTime2.Text != "00:00" && Tab3_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab3_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab3_EndTime2.Text);
                        }
                        if (Tab3_chk3.IsChecked == true && Tab3_StartTime3.Text != "00:00" && Tab3_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab3_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab3_EndTime3.Text);

                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 4:
                    // The Wednesday tab as source.
                    if (Tab4_StartTime1.Text != "00:00" && Tab4_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab4_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab4_EndTime1.Text);
                        if (Tab4_chk2.IsChecked == true && Tab4_StartTime2.Text != "00:00" && Tab4_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab4_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab4_EndTime2.Text);
                        }
                        if (Tab4_chk3.IsChecked == true && Tab4_StartTime3.Text != "00:00" && Tab4_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab4_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab4_EndTime3.Text);
                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 5:
                    // The Thursday tab as source.
                    if (Tab5_StartTime1.Text != "00:00" && Tab5_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab5_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab5_EndTime1.Text);
                        if (Tab5_chk2.IsChecked == true && Tab5_StartTime2.Text != "00:00" && Tab5_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab5_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab5_EndTime2.Text);
                        }
                        if (Tab5_chk3.IsChecked == true && Tab5_StartTime3.Text != "00:00" && Tab5_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab5_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab5_EndTime3.Text);
                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 6:
                    // The Friday tab as source.
                    if (Tab6_StartTime1.Text != "00:00" && Tab6_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab6_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab6_EndTime1.Text);
                        if (Tab6_chk2.IsChecked == true && Tab6_StartTime2.Text != "00:00" && Tab6_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab6_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab6_EndTime2.Text);
                        }
                        if (Tab6_chk3.IsChecked == true && Tab6_StartTime3.Text != "00:00" && Tab6_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab6_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab6_EndTime3.Text);
                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                    }
                    break;
                case 7:
                    // The Saturday tab as source, the last case.
                    if (Tab7_StartTime1.Text != "00:00" && Tab7_StartTime1.Text != "")
                    {
                        Access_Period acc = new Access_Period();
                        acc.Start1 = Store.ConvertTimeStringToMinutes(Tab7_StartTime1.Text);
                        acc.End1 = Store.ConvertTimeStringToMinutes(Tab7_EndTime1.Text);
                        if (Tab7_chk2.IsChecked == true && Tab7_StartTime2.Text != "00:00" && Tab7_StartTime2.Text != "")
                        {
                            acc.Start2 = Store.ConvertTimeStringToMinutes(Tab7_StartTime2.Text);
                            acc.End2 = Store.ConvertTimeStringToMinutes(Tab7_EndTime2.Text);
                        }
                        if (Tab7_chk3.IsChecked == true && Tab7_StartTime3.Text != "00:00" && Tab7_StartTime3.Text != "")
                        {
                            acc.Start3 = Store.ConvertTimeStringToMinutes(Tab7_StartTime3.Text);
                            acc.End3 = Store.ConvertTimeStringToMinutes(Tab7_EndTime3.Text);
                        }
                        Store.SelectedCombination.SunFirst = acc;
                        Store.SelectedCombination.MonFirst = acc;
                        Store.SelectedCombination.TueFirst = acc;
                        Store.SelectedCombination.WedFirst = acc;
                        Store.SelectedCombination.ThurFirst = acc;
                        Store.SelectedCombination.FriFirst = acc;
                        Store.SelectedCombination.SatFirst = acc;
                        FillComboSchedule(Store.SelectedCombination);
                        // Only this case returns early. The others fall through to break, which
                        // has the same effect.
                        return;
                    }
                    break;
             }  
        }

        /// <summary>
        /// Shows Store.DisplayRoleParts for the selected day. The tab index 1 through 7 is passed
        /// as the day.
        /// </summary>
        private void btnTab1_6_Click(object sender, RoutedEventArgs e)
        {
            // The tab index doubles as the day number passed to DisplayRoleParts, so 1 is the
            // Sunday tab and 7 the Saturday tab, in the order the tabs are added.
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:
                    // Only the selected tab's message block is updated; the others keep their last
                    // text.
                    tblMessage_Tab1.Text = Store.DisplayRoleParts(1);
                    break;
                case 2:
                    tblMessage_Tab2.Text = Store.DisplayRoleParts(2);
                    break;
                case 3:
                    tblMessage_Tab3.Text = Store.DisplayRoleParts(3);
                    break;
                case 4:
                    tblMessage_Tab4.Text = Store.DisplayRoleParts(4);
                    break;
                case 5:
                    tblMessage_Tab5.Text = Store.DisplayRoleParts(5);
                    break;
                case 6:
                    tblMessage_Tab6.Text = Store.DisplayRoleParts(6);
                    break;
                case 7:
                    tblMessage_Tab7.Text = Store.DisplayRoleParts(7);
                    break;

            }
        }

        /// <summary>
        /// All seven day tabs share this handler. Setting every day to null means FillComboSchedule
        /// later shows them as all "00:00". The overview tab is selected before the day tabs are
        /// disabled so the selection never rests on a disabled tab. All seven sliders are hidden.
        /// </summary>
        private void chkTab1_NoAccess_Checked(object sender, RoutedEventArgs e)
        {
            // The store is cleared without reloading the grid, so the weekly boxes keep their
            // times on screen until the next FillComboSchedule. The other six no-access boxes stay
            // unticked.
            Store.SelectedCombination.SatFirst = null;
            Store.SelectedCombination.SunFirst = null;
            Store.SelectedCombination.MonFirst = null;
            Store.SelectedCombination.TueFirst = null;
            Store.SelectedCombination.WedFirst = null;
            Store.SelectedCombination.ThurFirst = null;
            Store.SelectedCombination.FriFirst = null;
            dXTabControl1.SelectedIndex = 0;
            Disable_DXTab1();
            // Sliders are hidden on every tab, not only the one whose box was ticked, and the
            // Unchecked handler does not show them again.
            sixThumbSlider1.Visibility = Visibility.Hidden;
            sixThumbSlider2.Visibility = Visibility.Hidden;
            sixThumbSlider3.Visibility = Visibility.Hidden;
            sixThumbSlider4.Visibility = Visibility.Hidden;
            sixThumbSlider5.Visibility = Visibility.Hidden;
            sixThumbSlider6.Visibility = Visibility.Hidden;
            sixThumbSlider7.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Re-enables the day tabs. The else branch restores the day-name headers that
        /// Disable_DXTab1 blanked, so the two methods must keep the same headers.
        /// </summary>
        private void chkTab1_NoAccess_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unticking does not restore the days the Checked handler set to null; the store stays
            // empty.
            dXTabItem2.IsEnabled = true;
            dXTabItem3.IsEnabled = true;
            dXTabItem4.IsEnabled = true;
            dXTabItem5.IsEnabled = true;
            dXTabItem6.IsEnabled = true;
            dXTabItem7.IsEnabled = true;
            dXTabItem8.IsEnabled = true;
            // Headers are rewritten only when dXTabItem9 is null; otherwise only IsEnabled
            // changes.
            if (dXTabItem9 != null)
                dXTabItem9.IsEnabled = true;
            else
            {
                // Day-name headers, in the same order as Disable_DXTab1's blank headers.
                dXTabItem2.Header = "یکشنبه";
                dXTabItem3.Header = "دوشنبه";
                dXTabItem4.Header = "سه شنبه";
                dXTabItem5.Header = "چهارشنبه";
                dXTabItem6.Header = "پنجشنبه";
                dXTabItem7.Header = "جمعه";
                dXTabItem8.Header = "شنبه";
            }
        }

        /// <summary>
        /// Disables the seven day tabs. In the else branch each header is replaced with spaces,
        /// which blanks the label while keeping some tab width.
        /// </summary>
        private void Disable_DXTab1()
        {
            // The overview tab is left enabled, so the screen always keeps one usable tab.
            dXTabItem2.IsEnabled = false;
            dXTabItem3.IsEnabled = false;
            dXTabItem4.IsEnabled = false;
            dXTabItem5.IsEnabled = false;
            dXTabItem6.IsEnabled = false;
            dXTabItem7.IsEnabled = false;
            dXTabItem8.IsEnabled = false;
            // Mirrors the Unchecked handler's test, so headers are blanked and restored under the
            // same condition.
            if (dXTabItem9 != null)
                dXTabItem9.IsEnabled = false;
            else
            {
                dXTabItem2.Header = "      ";
                dXTabItem3.Header = "    ";
                dXTabItem4.Header = "    ";
                dXTabItem5.Header = "  ";
                dXTabItem6.Header = "   ";
                dXTabItem7.Header = "    ";
                dXTabItem8.Header = "   ";
            }
        }

        #region Layout

        /// <summary>
        /// These fields are assigned only in InitializeComponent below, and every method above
        /// relies on it having run.
        /// </summary>
        internal ScrollViewer scrollViewer;
        internal GroupBox groupBox1;
        internal Label lblAsterixID;
        internal TextBlock tblName, tblDesc;
        internal DxEditors.TextEdit txtName, txtDesc;
        internal Grid grid2;
        internal DxCore.DXTabControl dXTabControl1;
        /// <summary>
        /// Items order is dXTabItem1, the overview, at index 0, then dXTabItem2 to dXTabItem8 for
        /// Sunday to Saturday at indexes 1 to 7.
        /// </summary>
        internal DxCore.DXTabItem dXTabItem1, dXTabItem2, dXTabItem3, dXTabItem4, dXTabItem5, dXTabItem6, dXTabItem7, dXTabItem8;
        internal TextBlock tblSun, tblMon, tblTue, tblWed, tblThu, tblFri, tblSat;
        internal TextBlock tblFPeriod, tblSPeriod, tblTPeriod, tblStart1, tblEnd1, tblStart2, tblEnd2, tblStart3, tblEnd3;
        /// <summary>
        /// Weekly grid boxes, one line per day, in column order start 1, end 1, start 2, end 2,
        /// start 3, end 3.
        /// </summary>
        internal DxEditors.TextEdit SunStartTime1, SunEndTime1, SunStartTime2, SunEndTime2, SunStartTime3, SunEndTime3;
        internal DxEditors.TextEdit MonStartTime1, MonEndTime1, MonStartTime2, MonEndTime2, MonStartTime3, MonEndTime3;
        internal DxEditors.TextEdit TueStartTime1, TueEndTime1, TueStartTime2, TueEndTime2, TueStartTime3, TueEndTime3;
        internal DxEditors.TextEdit WedStartTime1, WedEndTime1, WedStartTime2, WedEndTime2, WedStartTime3, WedEndTime3;
        internal DxEditors.TextEdit ThurStartTime1, ThurEndTime1, ThurStartTime2, ThurEndTime2, ThurStartTime3, ThurEndTime3;
        internal DxEditors.TextEdit FriStartTime1, FriEndTime1, FriStartTime2, FriEndTime2, FriStartTime3, FriEndTime3;
        internal DxEditors.TextEdit SatStartTime1, SatEndTime1, SatStartTime2, SatEndTime2, SatStartTime3, SatEndTime3;
        /// <summary>
        /// Check boxes exist only for periods 2 and 3 of each day.
        /// </summary>
        internal DxEditors.CheckEdit chkSunTime2, chkSunTime3, chkMonTime2, chkMonTime3, chkTueTime2, chkTueTime3, chkWedTime2, chkWedTime3;
        internal DxEditors.CheckEdit chkThurTime2, chkThurTime3, chkFriTime2, chkFriTime3, chkSatTime2, chkSatTime3;
        /// <summary>
        /// Per-day clear buttons in the grid's last column; each clears period 1 only.
        /// </summary>
        internal Button btnCSun, btnCMon, btnCTue, btnCWed, btnCThur, btnCFri, btnCSat;

        /// <summary>
        /// Day-tab labels. Of these, only tblMessage_TabN is written by code, by btnTab1_6_Click.
        /// </summary>
        internal TextBlock tblTab1_Start1, tblTab1_End1, tblTab1_First, tblTab1_Second, tblTab1_Third, tblTab1_NoAccess, tblTab1_CopyFrom, tblMessage_Tab1;
        internal TextBlock tblTab2_Start1, tblTab2_End1, tblTab2_First, tblTab2_Second, tblTab2_Third, tblTab2_NoAccess, tblTab2_CopyFrom, tblMessage_Tab2;
        internal TextBlock tblTab3_Start1, tblTab3_End1, tblTab3_First, tblTab3_Second, tblTab3_Third, tblTab3_NoAccess, tblTab3_CopyFrom, tblMessage_Tab3;
        internal TextBlock tblTab4_Start1, tblTab4_End1, tblTab4_First, tblTab4_Second, tblTab4_Third, tblTab4_NoAccess, tblTab4_CopyFrom, tblMessage_Tab4;
        internal TextBlock tblTab5_Start1, tblTab5_End1, tblTab5_First, tblTab5_Second, tblTab5_Third, tblTab5_NoAccess, tblTab5_CopyFrom, tblMessage_Tab5;
        internal TextBlock tblTab6_Start1, tblTab6_End1, tblTab6_First, tblTab6_Second, tblTab6_Third, tblTab6_NoAccess, tblTab6_CopyFrom, tblMessage_Tab6;
        internal TextBlock tblTab7_Start1, tblTab7_End1, tblTab7_First, tblTab7_Second, tblTab7_Third, tblTab7_NoAccess, tblTab7_CopyFrom, tblMessage_Tab7;
        /// <summary>
        /// TabN boxes: Tab1 is Sunday through Tab7 Saturday, each wired to the matching weekly
        /// box's handler.
        /// </summary>
        internal DxEditors.TextEdit Tab1_StartTime1, Tab1_EndTime1, Tab1_StartTime2, Tab1_EndTime2, Tab1_StartTime3, Tab1_EndTime3;
        internal DxEditors.TextEdit Tab2_StartTime1, Tab2_EndTime1, Tab2_StartTime2, Tab2_EndTime2, Tab2_StartTime3, Tab2_EndTime3;
        internal DxEditors.TextEdit Tab3_StartTime1, Tab3_EndTime1, Tab3_StartTime2, Tab3_EndTime2, Tab3_StartTime3, Tab3_EndTime3;
        internal DxEditors.TextEdit Tab4_StartTime1, Tab4_EndTime1, Tab4_StartTime2, Tab4_EndTime2, Tab4_StartTime3, Tab4_EndTime3;
        internal DxEditors.TextEdit Tab5_StartTime1, Tab5_EndTime1, Tab5_StartTime2, Tab5_EndTime2, Tab5_StartTime3, Tab5_EndTime3;
        internal DxEditors.TextEdit Tab6_StartTime1, Tab6_EndTime1, Tab6_StartTime2, Tab6_EndTime2, Tab6_StartTime3, Tab6_EndTime3;
        internal DxEditors.TextEdit Tab7_StartTime1, Tab7_EndTime1, Tab7_StartTime2, Tab7_EndTime2, Tab7_StartTime3, Tab7_EndTime3;
        /// <summary>
        /// Day-tab period check boxes, sharing the weekly grid's check handlers day by day.
        /// </summary>
        internal DxEditors.CheckEdit Tab1_chk2, Tab1_chk3, Tab2_chk2, Tab2_chk3, Tab3_chk2, Tab3_chk3, Tab4_chk2, Tab4_chk3;
        internal DxEditors.CheckEdit Tab5_chk2, Tab5_chk3, Tab6_chk2, Tab6_chk3, Tab7_chk2, Tab7_chk3;
        /// <summary>
        /// Seven no-access boxes, all on one handler pair.
        /// </summary>
        internal DxEditors.CheckEdit chkTab1_NoAccess, chkTab2_NoAccess, chkTab3_NoAccess, chkTab4_NoAccess, chkTab5_NoAccess, chkTab6_NoAccess, chkTab7_NoAccess;
        /// <summary>
        /// One slider per day tab, spanning row 4 of that tab.
        /// </summary>
        internal SixThumbSlider sixThumbSlider1, sixThumbSlider2, sixThumbSlider3, sixThumbSlider4, sixThumbSlider5, sixThumbSlider6, sixThumbSlider7;
        /// <summary>
        /// Six buttons per tab: 1 to 3 clear a period, 4 resets the day, 5 copies it to every day,
        /// and 6 shows the day's message. Every tab reuses the btnTab1_* handlers.
        /// </summary>
        internal Button btnTab1_1, btnTab1_2, btnTab1_3, btnTab1_4, btnTab1_5, btnTab1_6;
        internal Button btnTab2_1, btnTab2_2, btnTab2_3, btnTab2_4, btnTab2_5, btnTab2_6;
        internal Button btnTab3_1, btnTab3_2, btnTab3_3, btnTab3_4, btnTab3_5, btnTab3_6;
        internal Button btnTab4_1, btnTab4_2, btnTab4_3, btnTab4_4, btnTab4_5, btnTab4_6;
        internal Button btnTab5_1, btnTab5_2, btnTab5_3, btnTab5_4, btnTab5_5, btnTab5_6;
        internal Button btnTab6_1, btnTab6_2, btnTab6_3, btnTab6_4, btnTab6_5, btnTab6_6;
        internal Button btnTab7_1, btnTab7_2, btnTab7_3, btnTab7_4, btnTab7_5, btnTab7_6;
        /// <summary>
        /// Command row buttons, added left to right in this order.
        /// </summary>
        internal Button btnEdit, btnApply, btnCancel, btnTransfer;

        /// <summary>
        /// Builds the whole control tree in code. Each day tab's boxes and check boxes are created
        /// with that day's grid-row handlers, so Tab3_StartTime1 and TueStartTime1 both call
        /// TueStartTime1_EditValueChanged. Handlers are attached at creation, before any text is
        /// set, so every later assignment in this file reaches them. Tabs are added overview first,
        /// then Sunday to Saturday, which fixes SelectedIndex 0 to 7. The main grid stacks the ID
        /// label, name, description, tabs and command row.
        /// </summary>
        private void InitializeComponent()
        {
            scrollViewer = new ScrollViewer();
            groupBox1 = new GroupBox();
            lblAsterixID = new Label();
            tblName = new TextBlock();
            tblDesc = new TextBlock();
            txtName = new DxEditors.TextEdit();
            txtDesc = new DxEditors.TextEdit();
            grid2 = new Grid();
            dXTabControl1 = new DxCore.DXTabControl();

            // Weekly overview
            dXTabItem1 = new DxCore.DXTabItem();
            tblSun = new TextBlock();
            tblMon = new TextBlock();
            tblTue = new TextBlock();
            tblWed = new TextBlock();
            tblThu = new TextBlock();
            tblFri = new TextBlock();
            tblSat = new TextBlock();
            tblFPeriod = new TextBlock();
            tblSPeriod = new TextBlock();
            tblTPeriod = new TextBlock();
            tblStart1 = new TextBlock();
            tblEnd1 = new TextBlock();
            tblStart2 = new TextBlock();
            tblEnd2 = new TextBlock();
            tblStart3 = new TextBlock();
            tblEnd3 = new TextBlock();

            SunStartTime1 = NewTimeEdit(SunStartTime1_EditValueChanged);
            SunEndTime1 = NewTimeEdit(SunEndTime1_EditValueChanged);
            chkSunTime2 = NewPeriodCheck(chkSunTime2_Checked, chkSunTime2_Unchecked);
            SunStartTime2 = NewTimeEdit(SunStartTime2_EditValueChanged);
            SunEndTime2 = NewTimeEdit(SunEndTime2_EditValueChanged);
            chkSunTime3 = NewPeriodCheck(chkSunTime3_Checked, chkSunTime3_Unchecked);
            SunStartTime3 = NewTimeEdit(SunStartTime3_EditValueChanged);
            SunEndTime3 = NewTimeEdit(SunEndTime3_EditValueChanged);

            MonStartTime1 = NewTimeEdit(MonStartTime1_EditValueChanged);
            MonEndTime1 = NewTimeEdit(MonEndTime1_EditValueChanged);
            chkMonTime2 = NewPeriodCheck(chkMonTime2_Checked, chkMonTime2_Unchecked);
            MonStartTime2 = NewTimeEdit(MonStartTime2_EditValueChanged);
            MonEndTime2 = NewTimeEdit(MonEndTime2_EditValueChanged);
            chkMonTime3 = NewPeriodCheck(chkMonTime3_Checked, chkMonTime3_Unchecked);
            MonStartTime3 = NewTimeEdit(MonStartTime3_EditValueChanged);
            MonEndTime3 = NewTimeEdit(MonEndTime3_EditValueChanged);

            TueStartTime1 = NewTimeEdit(TueStartTime1_EditValueChanged);
            TueEndTime1 = NewTimeEdit(TueEndTime1_EditValueChanged);
            chkTueTime2 = NewPeriodCheck(chkTueTime2_Checked, chkTueTime2_Unchecked);
            TueStartTime2 = NewTimeEdit(TueStartTime2_EditValueChanged);
            TueEndTime2 = NewTimeEdit(TueEndTime2_EditValueChanged);
            chkTueTime3 = NewPeriodCheck(chkTueTime3_Checked, chkTueTime3_Unchecked);
            TueStartTime3 = NewTimeEdit(TueStartTime3_EditValueChanged);
            TueEndTime3 = NewTimeEdit(TueEndTime3_EditValueChanged);

            WedStartTime1 = NewTimeEdit(WedStartTime1_EditValueChanged);
            WedEndTime1 = NewTimeEdit(WedEndTime1_EditValueChanged);
            chkWedTime2 = NewPeriodCheck(chkWedTime2_Checked, chkWedTime2_Unchecked);
            WedStartTime2 = NewTimeEdit(WedStartTime2_EditValueChanged);
            WedEndTime2 = NewTimeEdit(WedEndTime2_EditValueChanged);
            chkWedTime3 = NewPeriodCheck(chkWedTime3_Checked, chkWedTime3_Unchecked);
            WedStartTime3 = NewTimeEdit(WedStartTime3_EditValueChanged);
            WedEndTime3 = NewTimeEdit(WedEndTime3_EditValueChanged);

            ThurStartTime1 = NewTimeEdit(ThurStartTime1_EditValueChanged);
            ThurEndTime1 = NewTimeEdit(ThurEndTime1_EditValueChanged);
            chkThurTime2 = NewPeriodCheck(chkThurTime2_Checked, chkThurTime2_Unchecked);
            ThurStartTime2 = NewTimeEdit(ThurStartTime2_EditValueChanged);
            ThurEndTime2 = NewTimeEdit(ThurEndTime2_EditValueChanged);
            chkThurTime3 = NewPeriodCheck(chkThurTime3_Checked, chkThurTime3_Unchecked);
            ThurStartTime3 = NewTimeEdit(ThurStartTime3_EditValueChanged);
            ThurEndTime3 = NewTimeEdit(ThurEndTime3_EditValueChanged);

            FriStartTime1 = NewTimeEdit(FriStartTime1_EditValueChanged);
            FriEndTime1 = NewTimeEdit(FriEndTime1_EditValueChanged);
            chkFriTime2 = NewPeriodCheck(chkFriTime2_Checked, chkFriTime2_Unchecked);
            FriStartTime2 = NewTimeEdit(FriStartTime2_EditValueChanged);
            FriEndTime2 = NewTimeEdit(FriEndTime2_EditValueChanged);
            chkFriTime3 = NewPeriodCheck(chkFriTime3_Checked, chkFriTime3_Unchecked);
            FriStartTime3 = NewTimeEdit(FriStartTime3_EditValueChanged);
            FriEndTime3 = NewTimeEdit(FriEndTime3_EditValueChanged);

            SatStartTime1 = NewTimeEdit(SatStartTime1_EditValueChanged);
            SatEndTime1 = NewTimeEdit(SatEndTime1_EditValueChanged);
            chkSatTime2 = NewPeriodCheck(chkSatTime2_Checked, chkSatTime2_Unchecked);
            SatStartTime2 = NewTimeEdit(SatStartTime2_EditValueChanged);
            SatEndTime2 = NewTimeEdit(SatEndTime2_EditValueChanged);
            chkSatTime3 = NewPeriodCheck(chkSatTime3_Checked, chkSatTime3_Unchecked);
            SatStartTime3 = NewTimeEdit(SatStartTime3_EditValueChanged);
            SatEndTime3 = NewTimeEdit(SatEndTime3_EditValueChanged);

            btnCSun = NewButton(btnCSun_Click);
            btnCMon = NewButton(btnCMon_Click);
            btnCTue = NewButton(btnCTue_Click);
            btnCWed = NewButton(btnCWed_Click);
            btnCThur = NewButton(btnCThur_Click);
            btnCFri = NewButton(btnCFri_Click);
            btnCSat = NewButton(btnCSat_Click);

            Grid weekGrid = NewGrid(9, 10);
            Place(weekGrid, tblFPeriod, 0, 1, 2);
            Place(weekGrid, tblSPeriod, 0, 3, 3);
            Place(weekGrid, tblTPeriod, 0, 6, 3);
            PlaceRow(weekGrid, 1, null, tblStart1, tblEnd1, null, tblStart2, tblEnd2, null, tblStart3, tblEnd3);
            PlaceRow(weekGrid, 2, tblSun, SunStartTime1, SunEndTime1, chkSunTime2, SunStartTime2, SunEndTime2, chkSunTime3, SunStartTime3, SunEndTime3, btnCSun);
            PlaceRow(weekGrid, 3, tblMon, MonStartTime1, MonEndTime1, chkMonTime2, MonStartTime2, MonEndTime2, chkMonTime3, MonStartTime3, MonEndTime3, btnCMon);
            PlaceRow(weekGrid, 4, tblTue, TueStartTime1, TueEndTime1, chkTueTime2, TueStartTime2, TueEndTime2, chkTueTime3, TueStartTime3, TueEndTime3, btnCTue);
            PlaceRow(weekGrid, 5, tblWed, WedStartTime1, WedEndTime1, chkWedTime2, WedStartTime2, WedEndTime2, chkWedTime3, WedStartTime3, WedEndTime3, btnCWed);
            PlaceRow(weekGrid, 6, tblThu, ThurStartTime1, ThurEndTime1, chkThurTime2, ThurStartTime2, ThurEndTime2, chkThurTime3, ThurStartTime3, ThurEndTime3, btnCThur);
            PlaceRow(weekGrid, 7, tblFri, FriStartTime1, FriEndTime1, chkFriTime2, FriStartTime2, FriEndTime2, chkFriTime3, FriStartTime3, FriEndTime3, btnCFri);
            PlaceRow(weekGrid, 8, tblSat, SatStartTime1, SatEndTime1, chkSatTime2, SatStartTime2, SatEndTime2, chkSatTime3, SatStartTime3, SatEndTime3, btnCSat);
            dXTabItem1.Content = weekGrid;

            // Sunday
            dXTabItem2 = new DxCore.DXTabItem();
            tblTab1_Start1 = new TextBlock();
            tblTab1_End1 = new TextBlock();
            tblTab1_First = new TextBlock();
            Tab1_StartTime1 = NewTimeEdit(SunStartTime1_EditValueChanged);
            Tab1_EndTime1 = NewTimeEdit(SunEndTime1_EditValueChanged);
            tblTab1_Second = new TextBlock();
            Tab1_chk2 = NewPeriodCheck(chkSunTime2_Checked, chkSunTime2_Unchecked);
            Tab1_StartTime2 = NewTimeEdit(SunStartTime2_EditValueChanged);
            Tab1_EndTime2 = NewTimeEdit(SunEndTime2_EditValueChanged);
            tblTab1_Third = new TextBlock();
            Tab1_chk3 = NewPeriodCheck(chkSunTime3_Checked, chkSunTime3_Unchecked);
            Tab1_StartTime3 = NewTimeEdit(SunStartTime3_EditValueChanged);
            Tab1_EndTime3 = NewTimeEdit(SunEndTime3_EditValueChanged);
            sixThumbSlider1 = new SixThumbSlider();
            tblTab1_NoAccess = new TextBlock();
            chkTab1_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab1_CopyFrom = new TextBlock();
            btnTab1_1 = NewButton(btnTab1_1_Click);
            btnTab1_2 = NewButton(btnTab1_2_Click);
            btnTab1_3 = NewButton(btnTab1_3_Click);
            btnTab1_4 = NewButton(btnTab1_4_Click);
            btnTab1_5 = NewButton(btnTab1_5_Click);
            btnTab1_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab1 = new TextBlock();
            BuildDayTab(dXTabItem2, tblTab1_Start1, tblTab1_End1, tblTab1_First, Tab1_StartTime1, Tab1_EndTime1,
                tblTab1_Second, Tab1_chk2, Tab1_StartTime2, Tab1_EndTime2, tblTab1_Third, Tab1_chk3, Tab1_StartTime3, Tab1_EndTime3,
                sixThumbSlider1, tblTab1_NoAccess, chkTab1_NoAccess, tblTab1_CopyFrom, tblMessage_Tab1,
                btnTab1_1, btnTab1_2, btnTab1_3, btnTab1_4, btnTab1_5, btnTab1_6);

            // Monday
            dXTabItem3 = new DxCore.DXTabItem();
            tblTab2_Start1 = new TextBlock();
            tblTab2_End1 = new TextBlock();
            tblTab2_First = new TextBlock();
            Tab2_StartTime1 = NewTimeEdit(MonStartTime1_EditValueChanged);
            Tab2_EndTime1 = NewTimeEdit(MonEndTime1_EditValueChanged);
            tblTab2_Second = new TextBlock();
            Tab2_chk2 = NewPeriodCheck(chkMonTime2_Checked, chkMonTime2_Unchecked);
            Tab2_StartTime2 = NewTimeEdit(MonStartTime2_EditValueChanged);
            Tab2_EndTime2 = NewTimeEdit(MonEndTime2_EditValueChanged);
            tblTab2_Third = new TextBlock();
            Tab2_chk3 = NewPeriodCheck(chkMonTime3_Checked, chkMonTime3_Unchecked);
            Tab2_StartTime3 = NewTimeEdit(MonStartTime3_EditValueChanged);
            Tab2_EndTime3 = NewTimeEdit(MonEndTime3_EditValueChanged);
            sixThumbSlider2 = new SixThumbSlider();
            tblTab2_NoAccess = new TextBlock();
            chkTab2_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab2_CopyFrom = new TextBlock();
            btnTab2_1 = NewButton(btnTab1_1_Click);
            btnTab2_2 = NewButton(btnTab1_2_Click);
            btnTab2_3 = NewButton(btnTab1_3_Click);
            btnTab2_4 = NewButton(btnTab1_4_Click);
            btnTab2_5 = NewButton(btnTab1_5_Click);
            btnTab2_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab2 = new TextBlock();
            BuildDayTab(dXTabItem3, tblTab2_Start1, tblTab2_End1, tblTab2_First, Tab2_StartTime1, Tab2_EndTime1,
                tblTab2_Second, Tab2_chk2, Tab2_StartTime2, Tab2_EndTime2, tblTab2_Third, Tab2_chk3, Tab2_StartTime3, Tab2_EndTime3,
                sixThumbSlider2, tblTab2_NoAccess, chkTab2_NoAccess, tblTab2_CopyFrom, tblMessage_Tab2,
                btnTab2_1, btnTab2_2, btnTab2_3, btnTab2_4, btnTab2_5, btnTab2_6);

            // Tuesday
            dXTabItem4 = new DxCore.DXTabItem();
            tblTab3_Start1 = new TextBlock();
            tblTab3_End1 = new TextBlock();
            tblTab3_First = new TextBlock();
            Tab3_StartTime1 = NewTimeEdit(TueStartTime1_EditValueChanged);
            Tab3_EndTime1 = NewTimeEdit(TueEndTime1_EditValueChanged);
            tblTab3_Second = new TextBlock();
            Tab3_chk2 = NewPeriodCheck(chkTueTime2_Checked, chkTueTime2_Unchecked);
            Tab3_StartTime2 = NewTimeEdit(TueStartTime2_EditValueChanged);
            Tab3_EndTime2 = NewTimeEdit(TueEndTime2_EditValueChanged);
            tblTab3_Third = new TextBlock();
            Tab3_chk3 = NewPeriodCheck(chkTueTime3_Checked, chkTueTime3_Unchecked);
            Tab3_StartTime3 = NewTimeEdit(TueStartTime3_EditValueChanged);
            Tab3_EndTime3 = NewTimeEdit(TueEndTime3_EditValueChanged);
            sixThumbSlider3 = new SixThumbSlider();
            tblTab3_NoAccess = new TextBlock();
            chkTab3_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab3_CopyFrom = new TextBlock();
            btnTab3_1 = NewButton(btnTab1_1_Click);
            btnTab3_2 = NewButton(btnTab1_2_Click);
            btnTab3_3 = NewButton(btnTab1_3_Click);
            btnTab3_4 = NewButton(btnTab1_4_Click);
            btnTab3_5 = NewButton(btnTab1_5_Click);
            btnTab3_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab3 = new TextBlock();
            BuildDayTab(dXTabItem4, tblTab3_Start1, tblTab3_End1, tblTab3_First, Tab3_StartTime1, Tab3_EndTime1,
                tblTab3_Second, Tab3_chk2, Tab3_StartTime2, Tab3_EndTime2, tblTab3_Third, Tab3_chk3, Tab3_StartTime3, Tab3_EndTime3,
                sixThumbSlider3, tblTab3_NoAccess, chkTab3_NoAccess, tblTab3_CopyFrom, tblMessage_Tab3,
                btnTab3_1, btnTab3_2, btnTab3_3, btnTab3_4, btnTab3_5, btnTab3_6);

            // Wednesday
            dXTabItem5 = new DxCore.DXTabItem();
            tblTab4_Start1 = new TextBlock();
            tblTab4_End1 = new TextBlock();
            tblTab4_First = new TextBlock();
            Tab4_StartTime1 = NewTimeEdit(WedStartTime1_EditValueChanged);
            Tab4_EndTime1 = NewTimeEdit(WedEndTime1_EditValueChanged);
            tblTab4_Second = new TextBlock();
            Tab4_chk2 = NewPeriodCheck(chkWedTime2_Checked, chkWedTime2_Unchecked);
            Tab4_StartTime2 = NewTimeEdit(WedStartTime2_EditValueChanged);
            Tab4_EndTime2 = NewTimeEdit(WedEndTime2_EditValueChanged);
            tblTab4_Third = new TextBlock();
            Tab4_chk3 = NewPeriodCheck(chkWedTime3_Checked, chkWedTime3_Unchecked);
            Tab4_StartTime3 = NewTimeEdit(WedStartTime3_EditValueChanged);
            Tab4_EndTime3 = NewTimeEdit(WedEndTime3_EditValueChanged);
            sixThumbSlider4 = new SixThumbSlider();
            tblTab4_NoAccess = new TextBlock();
            chkTab4_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab4_CopyFrom = new TextBlock();
            btnTab4_1 = NewButton(btnTab1_1_Click);
            btnTab4_2 = NewButton(btnTab1_2_Click);
            btnTab4_3 = NewButton(btnTab1_3_Click);
            btnTab4_4 = NewButton(btnTab1_4_Click);
            btnTab4_5 = NewButton(btnTab1_5_Click);
            btnTab4_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab4 = new TextBlock();
            BuildDayTab(dXTabItem5, tblTab4_Start1, tblTab4_End1, tblTab4_First, Tab4_StartTime1, Tab4_EndTime1,
                tblTab4_Second, Tab4_chk2, Tab4_StartTime2, Tab4_EndTime2, tblTab4_Third, Tab4_chk3, Tab4_StartTime3, Tab4_EndTime3,
                sixThumbSlider4, tblTab4_NoAccess, chkTab4_NoAccess, tblTab4_CopyFrom, tblMessage_Tab4,
                btnTab4_1, btnTab4_2, btnTab4_3, btnTab4_4, btnTab4_5, btnTab4_6);

            // Thursday
            dXTabItem6 = new DxCore.DXTabItem();
            tblTab5_Start1 = new TextBlock();
            tblTab5_End1 = new TextBlock();
            tblTab5_First = new TextBlock();
            Tab5_StartTime1 = NewTimeEdit(ThurStartTime1_EditValueChanged);
            Tab5_EndTime1 = NewTimeEdit(ThurEndTime1_EditValueChanged);
            tblTab5_Second = new TextBlock();
            Tab5_chk2 = NewPeriodCheck(chkThurTime2_Checked, chkThurTime2_Unchecked);
            Tab5_StartTime2 = NewTimeEdit(ThurStartTime2_EditValueChanged);
            Tab5_EndTime2 = NewTimeEdit(ThurEndTime2_EditValueChanged);
            tblTab5_Third = new TextBlock();
            Tab5_chk3 = NewPeriodCheck(chkThurTime3_Checked, chkThurTime3_Unchecked);
            Tab5_StartTime3 = NewTimeEdit(ThurStartTime3_EditValueChanged);
            Tab5_EndTime3 = NewTimeEdit(ThurEndTime3_EditValueChanged);
            sixThumbSlider5 = new SixThumbSlider();
            tblTab5_NoAccess = new TextBlock();
            chkTab5_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab5_CopyFrom = new TextBlock();
            btnTab5_1 = NewButton(btnTab1_1_Click);
            btnTab5_2 = NewButton(btnTab1_2_Click);
            btnTab5_3 = NewButton(btnTab1_3_Click);
            btnTab5_4 = NewButton(btnTab1_4_Click);
            btnTab5_5 = NewButton(btnTab1_5_Click);
            btnTab5_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab5 = new TextBlock();
            BuildDayTab(dXTabItem6, tblTab5_Start1, tblTab5_End1, tblTab5_First, Tab5_StartTime1, Tab5_EndTime1,
                tblTab5_Second, Tab5_chk2, Tab5_StartTime2, Tab5_EndTime2, tblTab5_Third, Tab5_chk3, Tab5_StartTime3, Tab5_EndTime3,
                sixThumbSlider5, tblTab5_NoAccess, chkTab5_NoAccess, tblTab5_CopyFrom, tblMessage_Tab5,
                btnTab5_1, btnTab5_2, btnTab5_3, btnTab5_4, btnTab5_5, btnTab5_6);

            // Friday
            dXTabItem7 = new DxCore.DXTabItem();
            tblTab6_Start1 = new TextBlock();
            tblTab6_End1 = new TextBlock();
            tblTab6_First = new TextBlock();
            Tab6_StartTime1 = NewTimeEdit(FriStartTime1_EditValueChanged);
            Tab6_EndTime1 = NewTimeEdit(FriEndTime1_EditValueChanged);
            tblTab6_Second = new TextBlock();
            Tab6_chk2 = NewPeriodCheck(chkFriTime2_Checked, chkFriTime2_Unchecked);
            Tab6_StartTime2 = NewTimeEdit(FriStartTime2_EditValueChanged);
            Tab6_EndTime2 = NewTimeEdit(FriEndTime2_EditValueChanged);
            tblTab6_Third = new TextBlock();
            Tab6_chk3 = NewPeriodCheck(chkFriTime3_Checked, chkFriTime3_Unchecked);
            Tab6_StartTime3 = NewTimeEdit(FriStartTime3_EditValueChanged);
            Tab6_EndTime3 = NewTimeEdit(FriEndTime3_EditValueChanged);
            sixThumbSlider6 = new SixThumbSlider();
            tblTab6_NoAccess = new TextBlock();
            chkTab6_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab6_CopyFrom = new TextBlock();
            btnTab6_1 = NewButton(btnTab1_1_Click);
            btnTab6_2 = NewButton(btnTab1_2_Click);
            btnTab6_3 = NewButton(btnTab1_3_Click);
            btnTab6_4 = NewButton(btnTab1_4_Click);
            btnTab6_5 = NewButton(btnTab1_5_Click);
            btnTab6_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab6 = new TextBlock();
            BuildDayTab(dXTabItem7, tblTab6_Start1, tblTab6_End1, tblTab6_First, Tab6_StartTime1, Tab6_EndTime1,
                tblTab6_Second, Tab6_chk2, Tab6_StartTime2, Tab6_EndTime2, tblTab6_Third, Tab6_chk3, Tab6_StartTime3, Tab6_EndTime3,
                sixThumbSlider6, tblTab6_NoAccess, chkTab6_NoAccess, tblTab6_CopyFrom, tblMessage_Tab6,
                btnTab6_1, btnTab6_2, btnTab6_3, btnTab6_4, btnTab6_5, btnTab6_6);

            // Saturday
            dXTabItem8 = new DxCore.DXTabItem();
            tblTab7_Start1 = new TextBlock();
            tblTab7_End1 = new TextBlock();
            tblTab7_First = new TextBlock();
            Tab7_StartTime1 = NewTimeEdit(SatStartTime1_EditValueChanged);
            Tab7_EndTime1 = NewTimeEdit(SatEndTime1_EditValueChanged);
            tblTab7_Second = new TextBlock();
            Tab7_chk2 = NewPeriodCheck(chkSatTime2_Checked, chkSatTime2_Unchecked);
            Tab7_StartTime2 = NewTimeEdit(SatStartTime2_EditValueChanged);
            Tab7_EndTime2 = NewTimeEdit(SatEndTime2_EditValueChanged);
            tblTab7_Third = new TextBlock();
            Tab7_chk3 = NewPeriodCheck(chkSatTime3_Checked, chkSatTime3_Unchecked);
            Tab7_StartTime3 = NewTimeEdit(SatStartTime3_EditValueChanged);
            Tab7_EndTime3 = NewTimeEdit(SatEndTime3_EditValueChanged);
            sixThumbSlider7 = new SixThumbSlider();
            tblTab7_NoAccess = new TextBlock();
            chkTab7_NoAccess = NewPeriodCheck(chkTab1_NoAccess_Checked, chkTab1_NoAccess_Unchecked);
            tblTab7_CopyFrom = new TextBlock();
            btnTab7_1 = NewButton(btnTab1_1_Click);
            btnTab7_2 = NewButton(btnTab1_2_Click);
            btnTab7_3 = NewButton(btnTab1_3_Click);
            btnTab7_4 = NewButton(btnTab1_4_Click);
            btnTab7_5 = NewButton(btnTab1_5_Click);
            btnTab7_6 = NewButton(btnTab1_6_Click);
            tblMessage_Tab7 = new TextBlock();
            BuildDayTab(dXTabItem8, tblTab7_Start1, tblTab7_End1, tblTab7_First, Tab7_StartTime1, Tab7_EndTime1,
                tblTab7_Second, Tab7_chk2, Tab7_StartTime2, Tab7_EndTime2, tblTab7_Third, Tab7_chk3, Tab7_StartTime3, Tab7_EndTime3,
                sixThumbSlider7, tblTab7_NoAccess, chkTab7_NoAccess, tblTab7_CopyFrom, tblMessage_Tab7,
                btnTab7_1, btnTab7_2, btnTab7_3, btnTab7_4, btnTab7_5, btnTab7_6);

            dXTabControl1.Items.Add(dXTabItem1);
            dXTabControl1.Items.Add(dXTabItem2);
            dXTabControl1.Items.Add(dXTabItem3);
            dXTabControl1.Items.Add(dXTabItem4);
            dXTabControl1.Items.Add(dXTabItem5);
            dXTabControl1.Items.Add(dXTabItem6);
            dXTabControl1.Items.Add(dXTabItem7);
            dXTabControl1.Items.Add(dXTabItem8);
            grid2.Children.Add(dXTabControl1);

            btnEdit = NewButton(btnEdit_Click);
            btnApply = NewButton(btnApply_Click);
            btnCancel = NewButton(btnCancel_Click);
            btnTransfer = NewButton(btnTransfer_Click);
            StackPanel commandPanel = new StackPanel { Orientation = Orientation.Horizontal };
            commandPanel.Children.Add(btnEdit);
            commandPanel.Children.Add(btnApply);
            commandPanel.Children.Add(btnCancel);
            commandPanel.Children.Add(btnTransfer);

            Grid mainGrid = NewGrid(5, 2);
            PlaceRow(mainGrid, 0, lblAsterixID);
            PlaceRow(mainGrid, 1, tblName, txtName);
            PlaceRow(mainGrid, 2, tblDesc, txtDesc);
            Place(mainGrid, grid2, 3, 0, 2);
            Place(mainGrid, commandPanel, 4, 0, 2);

            groupBox1.Content = mainGrid;
            scrollViewer.Content = groupBox1;
            Content = scrollViewer;
        }

        /// <summary>
        /// Lays out one day tab on an 8-row by 4-column grid. Rows 0 to 3 hold the labels and the
        /// three periods, row 4 the slider across all columns, row 5 the no-access check, row 6 the
        /// copy buttons, and row 7 the message. Each day tab receives its own buttons, and they
        /// carry the same handlers on every tab.
        /// </summary>
        private void BuildDayTab(DxCore.DXTabItem tab, TextBlock start1Label, TextBlock end1Label,
            TextBlock firstLabel, DxEditors.TextEdit start1, DxEditors.TextEdit end1,
            TextBlock secondLabel, DxEditors.CheckEdit check2, DxEditors.TextEdit start2, DxEditors.TextEdit end2,
            TextBlock thirdLabel, DxEditors.CheckEdit check3, DxEditors.TextEdit start3, DxEditors.TextEdit end3,
            SixThumbSlider slider, TextBlock noAccessLabel, DxEditors.CheckEdit noAccess,
            TextBlock copyFromLabel, TextBlock message, params Button[] copyButtons)
        {
            Grid grid = NewGrid(8, 4);
            // The two leading nulls leave columns 0 and 1 empty in the heading row, so the start
            // and end labels sit over the boxes below.
            PlaceRow(grid, 0, null, null, start1Label, end1Label);
            // Column 1 stays empty for period 1, which has no check box.
            PlaceRow(grid, 1, firstLabel, null, start1, end1);
            PlaceRow(grid, 2, secondLabel, check2, start2, end2);
            PlaceRow(grid, 3, thirdLabel, check3, start3, end3);
            // The slider spans all four columns.
            Place(grid, slider, 4, 0, 4);
            PlaceRow(grid, 5, noAccessLabel, noAccess);
            StackPanel copyPanel = new StackPanel { Orientation = Orientation.Horizontal };
            // The params order becomes the left-to-right order of the copy buttons.
            foreach (Button button in copyButtons)
                copyPanel.Children.Add(button);
            PlaceRow(grid, 6, copyFromLabel);
            // The buttons start at column 1, beside the label, and span the remaining three
            // columns.
            Place(grid, copyPanel, 6, 1, 3);
            // The message spans the full width on the last row.
            Place(grid, message, 7, 0, 4);
            tab.Content = grid;
        }

        /// <summary>
        /// Every time box is wired both to its own change handler and to the shared Enter handler.
        /// </summary>
        private DxEditors.TextEdit NewTimeEdit(DxEditors.EditValueChangedEventHandler changed)
        {
            DxEditors.TextEdit edit = new DxEditors.TextEdit();
            // The handler is attached before the box holds any text, so the first code assignment
            // already fires it.
            edit.EditValueChanged += changed;
            // Every time box shares Time_KeyDown.
            edit.KeyDown += Time_KeyDown;
            return edit;
        }

        private static DxEditors.CheckEdit NewPeriodCheck(RoutedEventHandler checkedHandler, RoutedEventHandler uncheckedHandler)
        {
            DxEditors.CheckEdit check = new DxEditors.CheckEdit();
            // Both handlers are required, since a period's tick and untick each re-run the check.
            check.Checked += checkedHandler;
            check.Unchecked += uncheckedHandler;
            return check;
        }

        private static Button NewButton(RoutedEventHandler click)
        {
            Button button = new Button();
            button.Click += click;
            return button;
        }

        /// <summary>
        /// All rows and columns size to content, so an empty cell collapses to zero width.
        /// </summary>
        private static Grid NewGrid(int rows, int columns)
        {
            Grid grid = new Grid();
            // Row and column counts must cover every Place call; a Grid.Row past the last row ends
            // up in the last row.
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        private static void Place(Grid grid, UIElement element, int row, int column, int columnSpan = 1)
        {
            // Row, column and span are set before the element is added.
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetColumnSpan(element, columnSpan);
            // A UIElement can have only one parent panel, so placing the same element twice
            // throws.
            grid.Children.Add(element);
        }

        /// <summary>
        /// The array position is the column, so a null entry leaves that column empty in this row
        /// instead of shifting the cells after it.
        /// </summary>
        private static void PlaceRow(Grid grid, int row, params UIElement[] cells)
        {
            // Columns follow array positions. A row longer than the grid's column count piles its
            // extra cells into the last column.
            for (int column = 0; column < cells.Length; column++)
            {
                if (cells[column] != null)
                    Place(grid, cells[column], row, column);
            }
        }

        #endregion
    }
}
