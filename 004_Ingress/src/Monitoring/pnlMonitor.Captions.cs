/*
 * Applies localized captions to the monitoring panel and keeps its date-preset combo box in step
 * with the date pickers. PopulateMultilangual passes numbered strings from z4YfmDYFPOC through
 * clsFuncs.PopulateMultilangual. It writes the results into grid column headers, tab headers,
 * buttons, labels and several string fields such as sAllCaption and sStatusPaused.
 * LoadDateComboBox hands cboDate to Function.ComboBoxEdit_Selection_Date. LoadSelectedDateComboBox
 * compares txtDateFrom and txtDateTo against eight preset ranges and selects the matching cboDate
 * entry, unless bLoadingDateRange is set.
 */
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.Data.model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace Ingress.Monitoring

{
    /// <summary>
    /// Interaction logic for pnlMonitor.xaml
    /// </summary>
    public partial class pnlMonitor : UserControl
    {
        #region < Methods >

        /// <summary>
        /// Sets every visible caption from localized strings in one pass. It also fills caption
        /// fields that are kept outside any control. All work sits in one try block with an empty
        /// catch, so the first failing lookup or column index stops the remaining assignments
        /// silently, and captions after that point keep whatever they held before.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            try
            {
                // sAllCaption is stored on the instance as well as used below, so it stays
                // available after this method returns.
                sAllCaption = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060672));

                // A filter box is overwritten only while its "all" flag is true, so a value the
                // user already picked is kept. txtEvent needs both event flags: with
                // bAllEventIngressus true and bAllEventStandAlone false, txtEvent keeps its
                // current text.
                if (bAllEventIngressus == true && bAllEventStandAlone == true)
                    txtEvent.Text = sAllCaption;
                //----------------------
                if (bAllLogDoor == true)
                    txtDeviceID.Text = sAllCaption;
                //----------------------
                if (bAllLogUser == true)
                    txtUser.Text = sAllCaption;
                //----------------------
                if (bAllHistoryDoor == true)
                    txtDeviceID_2.Text = sAllCaption;
                //----------------------
                if (bAllRealTimeDoor == true)
                    txtDeviceID_2RealTime.Text = sAllCaption;
                //----------------------
                if (bAllHealthDoor == true)
                    txtHealthDoor.Text = sAllCaption;
                //----------------------

                #region < grdListMonitor >
                string timeHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060684));
                // Each header string is looked up once and reused across several grids and labels,
                // so one lookup drives the same caption everywhere it appears.
                string doorGroupHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060696));
                string doorNameHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060712));
                string eventNameHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060726));
                string allocationCodeHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060740));
                string entryKeyHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060756));
                string personnelNameHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060774));
                string failReasonHeader = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060794));

                // grdListMonitor and grdMonitor share one mapping, in which index 3 takes the
                // allocation code and index 4 the event name. Changing the column order in either
                // grid requires changing these indices in step.
                grdListMonitor.Columns[0].Header = timeHeader;
                grdListMonitor.Columns[1].Header = doorGroupHeader;
                grdListMonitor.Columns[2].Header = doorNameHeader;
                grdListMonitor.Columns[3].Header = allocationCodeHeader;
                grdListMonitor.Columns[4].Header = eventNameHeader;
                grdListMonitor.Columns[5].Header = entryKeyHeader;
                grdListMonitor.Columns[6].Header = personnelNameHeader;
                grdListMonitor.Columns[7].Header = failReasonHeader;
                // Columns[10] must exist. With fewer columns, the indexer throws, the empty catch
                // swallows it, and every caption after this line stays unset.
                grdListMonitor.Columns[10].Header = "";
                #endregion

                #region < grdMonitor >

                // Same headers and indices as grdListMonitor above.
                grdMonitor.Columns[0].Header = timeHeader;
                grdMonitor.Columns[1].Header = doorGroupHeader;
                grdMonitor.Columns[2].Header = doorNameHeader;
                grdMonitor.Columns[3].Header = allocationCodeHeader;
                grdMonitor.Columns[4].Header = eventNameHeader;
                grdMonitor.Columns[5].Header = entryKeyHeader;
                grdMonitor.Columns[6].Header = personnelNameHeader;
                grdMonitor.Columns[7].Header = failReasonHeader;

                grdMonitor.Columns[10].Header = "";
                #endregion

                #region < grdLog >

                // grdLog is shifted one column to the right of the monitor grids because column 0
                // has its own header. For example, the door name sits at index 2 in grdMonitor but
                // at index 3 here. This header is taken straight from z4YfmDYFPOC without passing
                // through clsFuncs.PopulateMultilangual.
                grdLog.Columns[0].Header = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060812);
                grdLog.Columns[1].Header = timeHeader;
                grdLog.Columns[2].Header = doorGroupHeader;
                grdLog.Columns[3].Header = doorNameHeader;
                grdLog.Columns[4].Header = allocationCodeHeader;
                grdLog.Columns[5].Header = eventNameHeader;
                grdLog.Columns[6].Header = entryKeyHeader;
                grdLog.Columns[7].Header = personnelNameHeader;
                grdLog.Columns[8].Header = failReasonHeader;
                #endregion

                #region < grdHealthMonitor ColumnHeaderStyle >

                // grdHealthMonitor sets HeaderTemplate, built by UiBuilder, instead of Header. It
                // reuses five shared strings, with entry key and personnel name at indices 3 and
                // 4, and looks up its own strings for columns 5 and 6.
                grdHealthMonitor.Columns[0].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(timeHeader);
                grdHealthMonitor.Columns[1].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(doorGroupHeader);
                grdHealthMonitor.Columns[2].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(doorNameHeader);
                grdHealthMonitor.Columns[3].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(entryKeyHeader);
                grdHealthMonitor.Columns[4].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(personnelNameHeader);
                grdHealthMonitor.Columns[5].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060818)));
                grdHealthMonitor.Columns[6].HeaderTemplate = Ingress.Helpers.UiBuilder.CreateColumnHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060852)));
                #endregion

                // Each tab header is built from two looked-up strings and the fixed value 150,
                // which is the same for all five tabs.
                tabDoorZone.Header = Ingress.Helpers.UiBuilder.CreateTabHeaderText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060864)), 150, clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060906)));
                TabMonitoring.Header = Ingress.Helpers.UiBuilder.CreateTabHeaderText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060950)), 150, clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1060992)));
                tabLog.Header = Ingress.Helpers.UiBuilder.CreateTabHeaderText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061036)), 150, clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061056)));
                tabVerifiedUser.Header = Ingress.Helpers.UiBuilder.CreateTabHeaderText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061078)), 150, clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061110)));
                tabHealthScreeningMonitoring.Header = Ingress.Helpers.UiBuilder.CreateTabHeaderText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061146)), 150, clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061200)));
                // Buttons and labels each receive a freshly looked-up string; none of these
                // strings are kept in fields.
                btnOpenDoor.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061258));
                btnCloseDoor.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061278));
                btnReleaseAlarm.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061300));
                btnShowLiveView.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061332));
                btnResetAllAlarm.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061362));
                grpLastVerifiedUser.Header = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061400));
                lblStatus.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061436));
                btnStart.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061452));
                btnPause.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061466));
                btnMonitorClear.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061480));
                lblHealthStatus.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061494));
                btnHealthStart.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061510));
                btnHealthPause.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061524));
                btnHealthMonitorClear.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061538));

                lblPeriod.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061552));
                // lblEvent and lblDeviceID reuse the grid header strings, so they always match the
                // event and door column captions.
                lblEvent.Content = eventNameHeader;
                lblUser.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061568));
                lblDeviceID.Content = doorNameHeader;
                btnGetLog.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061580));
                lblBRASARIXRecords.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061598));

                // The status strings go into fields instead of onto a control, so they are
                // available after this method returns.
                sStatusPaused = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061628));
                sStatusStarted = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061654));
                // The four fields eLP1K63xVtu, YDk1KbxiVX9, vm71KRJ8t5i and fHW1KQ3gG2p are filled
                // the same way as the status strings above.
                eLP1K63xVtu = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061680));
                YDk1KbxiVX9 = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061700));
                vm71KRJ8t5i = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061728));
                fHW1KQ3gG2p = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061750));

                // Filter captions for the history view; the RealTime set below is looked up with
                // its own numbers, not copied from these.
                tblCheckAlarm.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061766));
                tblCheckAll.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061792));
                tblCheckNormal.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061804));
                tblCheckFail.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061832));

                btnSelDoor.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061858));

                tblCheckAlarmRealTime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061884));
                tblCheckAllRealTime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061910));
                tblCheckNormalRealTime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061922));
                tblCheckFailRealTime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061950));

                btnSelDoorRealTime.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1061976));

                // The chained assignment runs right to left, so lblDeviceID_2,
                // lblDeviceID_2RealTime and lblHealthDoor all receive the door-name header.
                lblHealthDoor.Content = lblDeviceID_2RealTime.Content = lblDeviceID_2.Content = doorNameHeader;
                // tblStartDate and tblEndDate are assigned through Content, while the tblHealth
                // captions below use Text.
                tblStartDate.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062002));
                tblEndDate.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062026));
                tblHealthAll.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062044));
                tblHealthException.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062056));

                tblHealthMask.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062080));
                tblHealthNormal.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062092));

                btnHealthSelDoor.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1062120));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes a newly created, empty list and cboDate to Function.ComboBoxEdit_Selection_Date;
        /// everything the combo box ends up showing comes from that call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDateComboBox()
        {
            // A new list is created on every call, so no entries carry over from an earlier call.
            List<SelectionDateClass> dateList = new List<SelectionDateClass>();

            Function.ComboBoxEdit_Selection_Date(dateList, this.cboDate);
        }

        /// <summary>
        /// Picks the cboDate entry, from index 1 to 8, whose preset range equals the current
        /// txtDateFrom and txtDateTo values. If no preset matches, SelectedIndex is left as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadSelectedDateComboBox()
        {
            // Returns at once while bLoadingDateRange is true, so cboDate is not changed during
            // that time.
            if (bLoadingDateRange)
                return;
            DateTime Now0;
            DateTime Today0;

            DateTime Now1;
            DateTime Today1;

            DateTime Now2;
            DateTime Today2;

            DateTime Now3;
            DateTime Today3;

            DateTime Now4;
            DateTime Today4;

            DateTime Now5;
            DateTime Today5;

            DateTime Now6;
            DateTime Today6;

            DateTime Now7;
            DateTime Today7;

            // Every NowN and TodayN starts from DateTime.Now. Pairs 1 to 7 are then passed by ref
            // to Function.GetDateSelection, and pair 0 is reset to midnight below. In each pair,
            // NowN is compared with txtDateFrom and TodayN with txtDateTo.
            DateTime Now = DateTime.Now;
            Now0 =
            Now1 =
            Now2 =
            Now3 =
            Now4 =
            Now5 =
            Now6 =
            Now7 = Now;

            // DateTime.Now is read a second time here, separately from Now above.
            DateTime Today = DateTime.Now;


            Today0 =
            Today1 =
            Today2 =
            Today3 =
            Today4 =
            Today5 =
            Today6 =
            Today7 = Today;

            #region < initialize >
            // Pair 0 has DateTime.Today for both ends, so it matches only when txtDateFrom and
            // txtDateTo both hold today at midnight.
            Now0 = DateTime.Today;
            Today0 = DateTime.Today;

            #region < 1 > 
            // Each preset pair is filled by GetDateSelection through its ref arguments, one
            // DateSelection value per pair, in the same order as the indices checked below.
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref Now1, ref Today1);
            #endregion < 1 > 

            #region < 2 >  
            Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref Now2, ref Today2);
            #endregion < 2 > 

            #region < 3 >  
            Function.GetDateSelection(AppLib.Data.DateSelection.Last3day, ref Now3, ref Today3);
            #endregion < 3 > 

            #region < 4 >  
            Function.GetDateSelection(AppLib.Data.DateSelection.Last7day, ref Now4, ref Today4);
            #endregion < 4 > 

            #region < 5 >  
            Function.GetDateSelection(AppLib.Data.DateSelection.Last30day, ref Now5, ref Today5);
            #endregion < 5 > 

            #region < 6 >  
            Function.GetDateSelection(AppLib.Data.DateSelection.Last90day, ref Now6, ref Today6);
            #endregion < 6 > 

            #region < 7 > CurrentMonth
            // Pair 7 uses ThisMonth and corresponds to cboDate index 8.
            Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref Now7, ref Today7);
            #endregion < 7 > 

            #endregion < initialize >

            // The comparisons use exact DateTime equality, time of day included, and the first
            // match wins. For example, if ThisWeek and Last7day produced the same range, index 2
            // would be chosen over index 5. Pair N always selects index N + 1.
            if (this.txtDateFrom.DateTime == Now0 && this.txtDateTo.DateTime == Today0)
                this.cboDate.SelectedIndex = 1;
            else if (this.txtDateFrom.DateTime == Now1 && this.txtDateTo.DateTime == Today1)
                this.cboDate.SelectedIndex = 2;
            else if (this.txtDateFrom.DateTime == Now2 && this.txtDateTo.DateTime == Today2)
                this.cboDate.SelectedIndex = 3;
            else if (this.txtDateFrom.DateTime == Now3 && this.txtDateTo.DateTime == Today3)
                this.cboDate.SelectedIndex = 4;
            else if (this.txtDateFrom.DateTime == Now4 && this.txtDateTo.DateTime == Today4)
                this.cboDate.SelectedIndex = 5;
            else if (this.txtDateFrom.DateTime == Now5 && this.txtDateTo.DateTime == Today5)
                this.cboDate.SelectedIndex = 6;
            else if (this.txtDateFrom.DateTime == Now6 && this.txtDateTo.DateTime == Today6)
                this.cboDate.SelectedIndex = 7;
            else if (this.txtDateFrom.DateTime == Now7 && this.txtDateTo.DateTime == Today7)
                this.cboDate.SelectedIndex = 8;
        }


        #endregion < Methods >
    }
}
