/*
 * Looks up every named element of the panel's loaded XAML with FindName and stores each one in a
 * typed field, then attaches event handlers to those fields. All lookups come before any
 * subscription, because each subscription reads a field that must already be assigned. The
 * handlers cover the pay class selector, tab switching, grid cell edits, rounding, device and
 * pairing settings, break and overtime options, and the edit, cancel and apply buttons. Many
 * controls share one handler, so those handlers have to work out which control raised the event
 * from the sender.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Ingress.Resources;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi : UserControl
    {
        #region Globals

        /// <summary>
        /// Its signature matches DependencyObject.SetValue(DependencyProperty, object), so an
        /// element's SetValue method group can be wrapped in an instance of this delegate and
        /// passed on or invoked later, for example through a Dispatcher.
        /// </summary>
        private delegate void SetValueDelegate(DependencyProperty dp, object value);

        #endregion

        #region Layout

        /// <summary>
        /// Must run after the XAML content has been loaded, because FindName only searches the name
        /// scope of content that already exists. Calling it a second time would subscribe every
        /// handler again, and each event below would then run its handler twice.
        /// </summary>
        private void ConnectElements()
        {
            // FindName returns object, so every line casts the result. A name that resolves to an
            // element of another type throws InvalidCastException here. A name that resolves to
            // nothing gives null, which casts without error, so that failure only shows up later
            // when the field is used.
            scrollViewer = (ScrollViewer)FindName("scrollViewer");
            grid1 = (Grid)FindName("grid1");
            groupBox1 = (GroupBox)FindName("groupBox1");
            lblAsterixID = (Label)FindName("lblAsterixID");
            tblScheduleID = (TextBlock)FindName("tblScheduleID");
            tblWork = (TextBlock)FindName("tblWork");
            tblPayClass = (TextBlock)FindName("tblPayClass");
            txtScheduleID = (TextEdit)FindName("txtScheduleID");
            txtWork = (TextEdit)FindName("txtWork");
            cboPayClass = (ComboBoxEdit)FindName("cboPayClass");
            lblAsterixID1 = (Label)FindName("lblAsterixID1");
            tblName = (TextBlock)FindName("tblName");
            tblDesc = (TextBlock)FindName("tblDesc");
            txtName = (TextEdit)FindName("txtName");
            txtDesc = (TextEdit)FindName("txtDesc");
            grid2 = (Grid)FindName("grid2");
            // The tab control and tab item types come from DevExpress.Xpf.Core and are fully
            // qualified, because only DevExpress.Xpf.Editors is imported at the top.
            dXTabControl1 = (DevExpress.Xpf.Core.DXTabControl)FindName("dXTabControl1");
            dXTabItem1 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem1");
            // A RowDefinition is not a visual element, but FindName still returns it when it
            // carries a name in the XAML name scope.
            rdfSche = (RowDefinition)FindName("rdfSche");
            // The grid control, its columns and its table view are fully qualified from
            // DevExpress.Xpf.Grid for the same reason.
            gridControl1 = (DevExpress.Xpf.Grid.GridControl)FindName("gridControl1");
            // Grid columns are named objects in the XAML and are resolved by name just like visual
            // controls.
            grcWeekday = (DevExpress.Xpf.Grid.GridColumn)FindName("grcWeekday");
            grcDayType = (DevExpress.Xpf.Grid.GridColumn)FindName("grcDayType");
            grcIn = (DevExpress.Xpf.Grid.GridColumn)FindName("grcIn");
            grcBreak = (DevExpress.Xpf.Grid.GridColumn)FindName("grcBreak");
            grcResume = (DevExpress.Xpf.Grid.GridColumn)FindName("grcResume");
            grcOut = (DevExpress.Xpf.Grid.GridColumn)FindName("grcOut");
            grcOT = (DevExpress.Xpf.Grid.GridColumn)FindName("grcOT");
            grcDone = (DevExpress.Xpf.Grid.GridColumn)FindName("grcDone");
            grcRate = (DevExpress.Xpf.Grid.GridColumn)FindName("grcRate");
            tableView1 = (DevExpress.Xpf.Grid.TableView)FindName("tableView1");
            chkAutofill = (CheckEdit)FindName("chkAutofill");
            tblRoundingNearest = (TextBlock)FindName("tblRoundingNearest");
            txtRoundIn = (TextEdit)FindName("txtRoundIn");
            txtRoundBreak = (TextEdit)FindName("txtRoundBreak");
            txtRoundResume = (TextEdit)FindName("txtRoundResume");
            txtRoundOut = (TextEdit)FindName("txtRoundOut");
            txtRoundOT = (TextEdit)FindName("txtRoundOT");
            txtRoundDone = (TextEdit)FindName("txtRoundDone");
            tblRounding = (TextBlock)FindName("tblRounding");
            cboRoundIn = (ComboBoxEdit)FindName("cboRoundIn");
            cboRoundBreak = (ComboBoxEdit)FindName("cboRoundBreak");
            cboRoundResume = (ComboBoxEdit)FindName("cboRoundResume");
            cboRoundOut = (ComboBoxEdit)FindName("cboRoundOut");
            cboRoundOT = (ComboBoxEdit)FindName("cboRoundOT");
            cboRoundDone = (ComboBoxEdit)FindName("cboRoundDone");
            chkRounding = (CheckEdit)FindName("chkRounding");
            tblCertainDevice = (TextBlock)FindName("tblCertainDevice");
            // The six device selectors are cast to MultiSelectComboBoxControl, not to the
            // ComboBoxEdit type used for the rounding selectors. A XAML change to either control
            // type must be matched here, or the cast throws.
            cboDeviceIn = (MultiSelectComboBoxControl)FindName("cboDeviceIn");
            cboDeviceBreak = (MultiSelectComboBoxControl)FindName("cboDeviceBreak");
            cboDeviceResume = (MultiSelectComboBoxControl)FindName("cboDeviceResume");
            cboDeviceOut = (MultiSelectComboBoxControl)FindName("cboDeviceOut");
            cboDeviceOT = (MultiSelectComboBoxControl)FindName("cboDeviceOT");
            cboDeviceDone = (MultiSelectComboBoxControl)FindName("cboDeviceDone");
            tblFlexibleBreak = (TextBlock)FindName("tblFlexibleBreak");
            txtFlexiBreak = (TextEdit)FindName("txtFlexiBreak");
            txtFlexiOTBreak = (TextEdit)FindName("txtFlexiOTBreak");
            dXTabItem2 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem2");
            dXTabItem3 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem3");
            tblFILO = (TextBlock)FindName("tblFILO");
            tblPairs = (TextBlock)FindName("tblPairs");
            tblInOut = (TextBlock)FindName("tblInOut");
            tblInOutDesc = (TextBlock)FindName("tblInOutDesc");
            tblWorkCode = (TextBlock)FindName("tblWorkCode");
            tblWorkCodeDesc = (TextBlock)FindName("tblWorkCodeDesc");
            tblMaxWorkHours = (TextBlock)FindName("tblMaxWorkHours");
            tblSeparationHours = (TextBlock)FindName("tblSeparationHours");
            tblSeparationHoursDesc = (TextBlock)FindName("tblSeparationHoursDesc");
            tblLastOut = (TextBlock)FindName("tblLastOut");
            tblLastOutDesc = (TextBlock)FindName("tblLastOutDesc");
            tblDoublePunch = (TextBlock)FindName("tblDoublePunch");
            tblDoublePunchDesc = (TextBlock)FindName("tblDoublePunchDesc");
            chkFILO = (CheckEdit)FindName("chkFILO");
            cboPairs = (ComboBoxEdit)FindName("cboPairs");
            chkInOut = (CheckEdit)FindName("chkInOut");
            chkWorkCode = (CheckEdit)FindName("chkWorkCode");
            txtMaxWorkHours = (TextEdit)FindName("txtMaxWorkHours");
            txtSeparationHours = (TextEdit)FindName("txtSeparationHours");
            txtLastOut = (TextEdit)FindName("txtLastOut");
            txtDoublePunch = (TextEdit)FindName("txtDoublePunch");
            dXTabItem4 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem4");
            tblRoundWork = (TextBlock)FindName("tblRoundWork");
            tblRoundOvertime = (TextBlock)FindName("tblRoundOvertime");
            tblRoundShort = (TextBlock)FindName("tblRoundShort");
            tblFirstRound = (TextBlock)FindName("tblFirstRound");
            tblLastRound = (TextBlock)FindName("tblLastRound");
            txtRoundWork = (TextEdit)FindName("txtRoundWork");
            tblRounding1 = (TextBlock)FindName("tblRounding1");
            cboRoundWork = (ComboBoxEdit)FindName("cboRoundWork");
            txtRoundOvertime = (TextEdit)FindName("txtRoundOvertime");
            tblRounding2 = (TextBlock)FindName("tblRounding2");
            cboRoundOvertime = (ComboBoxEdit)FindName("cboRoundOvertime");
            txtRoundShort = (TextEdit)FindName("txtRoundShort");
            tblRounding3 = (TextBlock)FindName("tblRounding3");
            cboRoundShort = (ComboBoxEdit)FindName("cboRoundShort");
            // Each first and last rounding rule is split across three text editors: a from value,
            // a to value and the value to round to.
            txtFirstRoundFrom = (TextEdit)FindName("txtFirstRoundFrom");
            txtFirstRoundTo = (TextEdit)FindName("txtFirstRoundTo");
            tblRoundTo1 = (TextBlock)FindName("tblRoundTo1");
            txtFirstRound = (TextEdit)FindName("txtFirstRound");
            txtLastRoundFrom = (TextEdit)FindName("txtLastRoundFrom");
            txtLastRoundTo = (TextEdit)FindName("txtLastRoundTo");
            tblRoundTo2 = (TextBlock)FindName("tblRoundTo2");
            txtLastRound = (TextEdit)FindName("txtLastRound");
            dXTabItem5 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem5");
            tblIgnoreBreak = (TextBlock)FindName("tblIgnoreBreak");
            tblIgnoreBreakDesc = (TextBlock)FindName("tblIgnoreBreakDesc");
            tblAutoAddBreak = (TextBlock)FindName("tblAutoAddBreak");
            tblBreakPaid = (TextBlock)FindName("tblBreakPaid");
            tblBreakTime = (TextBlock)FindName("tblBreakTime");
            tblIncludeBreak = (TextBlock)FindName("tblIncludeBreak");
            tblExcludeBreak = (TextBlock)FindName("tblExcludeBreak");
            tblDeductBreakFromOT = (TextBlock)FindName("tblDeductBreakFromOT");
            tblOvertimeExceed = (TextBlock)FindName("tblOvertimeExceed");
            tblDeductBreakFromWork = (TextBlock)FindName("tblDeductBreakFromWork");
            tblTotalWorkExceed = (TextBlock)FindName("tblTotalWorkExceed");
            tblAutoAddTime = (TextBlock)FindName("tblAutoAddTime");
            tblWorkSurpassed = (TextBlock)FindName("tblWorkSurpassed");
            tblAutoDeduction = (TextBlock)FindName("tblAutoDeduction");
            tblAutoAddition = (TextBlock)FindName("tblAutoAddition");
            chkIgnoreBreak = (CheckEdit)FindName("chkIgnoreBreak");
            chkAutoAddBreak = (CheckEdit)FindName("chkAutoAddBreak");
            chkBreakPaid = (CheckEdit)FindName("chkBreakPaid");
            chkIncludeBreak = (CheckEdit)FindName("chkIncludeBreak");
            chkExcludeBreak = (CheckEdit)FindName("chkExcludeBreak");
            chkAutoDeduction = (CheckEdit)FindName("chkAutoDeduction");
            chkAutoAddition = (CheckEdit)FindName("chkAutoAddition");
            txtBreakTime = (TextEdit)FindName("txtBreakTime");
            txtDeductBreakFromOT = (TextEdit)FindName("txtDeductBreakFromOT");
            txtOvertimeExceed = (TextEdit)FindName("txtOvertimeExceed");
            txtDeductBreakFromWork = (TextEdit)FindName("txtDeductBreakFromWork");
            txtTotalWorkExceed = (TextEdit)FindName("txtTotalWorkExceed");
            txtAutoAddTime = (TextEdit)FindName("txtAutoAddTime");
            txtWorkSurpassed = (TextEdit)FindName("txtWorkSurpassed");
            dXTabItem6 = (DevExpress.Xpf.Core.DXTabItem)FindName("dXTabItem6");
            grid_settings0 = (Grid)FindName("grid_settings0");
            tblWorkExceeds = (TextBlock)FindName("tblWorkExceeds");
            txtWorkExceeds = (TextEdit)FindName("txtWorkExceeds");
            grid_settings1 = (Grid)FindName("grid_settings1");
            tblDifferentialOvertime = (TextBlock)FindName("tblDifferentialOvertime");
            txtDifferentialOvertime = (TextEdit)FindName("txtDifferentialOvertime");
            grid_settings2 = (Grid)FindName("grid_settings2");
            tblMinMinute = (TextBlock)FindName("tblMinMinute");
            txtMinOT = (TextEdit)FindName("txtMinOT");
            grid_settings3 = (Grid)FindName("grid_settings3");
            tblMaxHour = (TextBlock)FindName("tblMaxHour");
            txtMaxOT = (TextEdit)FindName("txtMaxOT");
            grpDouble = (GroupBox)FindName("grpDouble");
            grid_settings7 = (Grid)FindName("grid_settings7");
            tblDoubleTime_R = (TextBlock)FindName("tblDoubleTime_R");
            chkDoubleTime = (CheckEdit)FindName("chkDoubleTime");
            tblDoubleIgnore_R = (TextBlock)FindName("tblDoubleIgnore_R");
            chkDoubleIgnore = (CheckEdit)FindName("chkDoubleIgnore");
            grid_settings8 = (Grid)FindName("grid_settings8");
            tblDoubleTime_O = (TextBlock)FindName("tblDoubleTime_O");
            chkDoubleTime_O = (CheckEdit)FindName("chkDoubleTime_O");
            tblDoubleIgnore_O = (TextBlock)FindName("tblDoubleIgnore_O");
            chkDoubleIgnore_O = (CheckEdit)FindName("chkDoubleIgnore_O");
            grid_settings9 = (Grid)FindName("grid_settings9");
            tblDoubleTime_H = (TextBlock)FindName("tblDoubleTime_H");
            chkDoubleTime_H = (CheckEdit)FindName("chkDoubleTime_H");
            tblDoubleIgnore_H = (TextBlock)FindName("tblDoubleIgnore_H");
            chkDoubleIgnore_H = (CheckEdit)FindName("chkDoubleIgnore_H");
            // Only looked up here. No event is attached to the progress bar in this method.
            barProgress = (ProgressBarEdit)FindName("barProgress");
            btnEdit = (Button)FindName("btnEdit");
            btnCancel = (Button)FindName("btnCancel");
            btnApply = (Button)FindName("btnApply");

            // Subscriptions start here. An element whose lookup above returned null makes its line
            // below throw NullReferenceException, which stops the remaining subscriptions.
            cboPayClass.SelectedIndexChanged += cboPayClass_SelectedIndexChanged;
            // SelectionChanging is raised before the selected tab changes and SelectionChanged
            // after it, so one handler sees the tab being left and the other sees the tab that was
            // entered.
            dXTabControl1.SelectionChanging += dXTabControl1_SelectionChanging;
            dXTabControl1.SelectionChanged += dXTabControl1_SelectionChanged;
            // Cell edits in the grid are raised by its TableView, so the handler named after
            // gridControl1 is attached to tableView1.
            tableView1.CellValueChanged += gridControl1_CellValueChanged;

            // All six rounding amount editors share txtValue_LostFocus. That handler has to tell
            // them apart by sender, and any change to it affects all of them at once.
            txtRoundIn.LostFocus += txtValue_LostFocus;
            txtRoundBreak.LostFocus += txtValue_LostFocus;
            txtRoundResume.LostFocus += txtValue_LostFocus;
            txtRoundOut.LostFocus += txtValue_LostFocus;
            txtRoundOT.LostFocus += txtValue_LostFocus;
            txtRoundDone.LostFocus += txtValue_LostFocus;

            // The rounding check box is routed to handlers named after a button. Checked runs only
            // on a change to true and Unchecked only on a change to false, so the two handlers
            // switch the rounding options on and off.
            chkRounding.Checked += btnRoundBreak_Clicked;
            chkRounding.Unchecked += btnRoundBreak_Unclicked;

            // The flexible break editors use the same handler as the rounding amounts.
            txtFlexiBreak.LostFocus += txtValue_LostFocus;
            txtFlexiOTBreak.LostFocus += txtValue_LostFocus;

            // FILO and work code each have a Checked and Unchecked pair, so their dependent
            // settings can be enabled and disabled in both directions. A change of the pairs value
            // is caught through EditValueChanged.
            chkFILO.Checked += chkFILO_Checked;
            chkFILO.Unchecked += chkFILO_Unchecked;
            cboPairs.EditValueChanged += cboPairs_EditValueChanged;
            chkWorkCode.Checked += chkWorkCode_Checked;
            chkWorkCode.Unchecked += chkWorkCode_Unchecked;
            // The maximum work hours and separation hours editors share txtHours_LostFocus instead
            // of txtValue_LostFocus, so they follow different handling rules from the minute-style
            // fields.
            txtMaxWorkHours.LostFocus += txtHours_LostFocus;
            txtSeparationHours.LostFocus += txtHours_LostFocus;
            // txtLastOut gets both its own LostFocus handler and the shared key filter.
            // PreviewKeyDown tunnels, so numEdit_OnKeyDown sees each key before the editor
            // processes it and can set Handled to stop that key.
            txtLastOut.LostFocus += txtLastOut_LostFocus;
            txtLastOut.PreviewKeyDown += numEdit_OnKeyDown;
            txtDoublePunch.LostFocus += txtValue_LostFocus;

            // The work, overtime and short rounding amounts reuse the shared value handler.
            txtRoundWork.LostFocus += txtValue_LostFocus;
            txtRoundOvertime.LostFocus += txtValue_LostFocus;
            txtRoundShort.LostFocus += txtValue_LostFocus;
            // The six first and last rounding range editors get only the key filter and no
            // LostFocus handler, so nothing in this method checks their values when they lose
            // focus.
            txtFirstRoundFrom.PreviewKeyDown += numEdit_OnKeyDown;
            txtFirstRoundTo.PreviewKeyDown += numEdit_OnKeyDown;
            txtFirstRound.PreviewKeyDown += numEdit_OnKeyDown;
            txtLastRoundFrom.PreviewKeyDown += numEdit_OnKeyDown;
            txtLastRoundTo.PreviewKeyDown += numEdit_OnKeyDown;
            txtLastRound.PreviewKeyDown += numEdit_OnKeyDown;

            // Auto add break has paired handlers for both check states.
            chkAutoAddBreak.Checked += pnlSchedule_CheckedBreak;
            chkAutoAddBreak.Unchecked += pnlSchedule_UncheckedBreak;
            // The paid, include and exclude break options share one handler, which is attached to
            // Checked only. Clearing any of them runs no handler subscribed in this method, so the
            // handler can react only to the option that became checked.
            chkBreakPaid.Checked += chkBreakOption_Checked;
            chkIncludeBreak.Checked += chkBreakOption_Checked;
            chkExcludeBreak.Checked += chkBreakOption_Checked;
            // Auto deduction and auto addition each get a Checked and Unchecked pair, so both
            // turning an option on and turning it off are handled.
            chkAutoDeduction.Checked += chkAutoDeduction_Checked;
            chkAutoDeduction.Unchecked += chkAutoDeduction_Unchecked;
            chkAutoAddition.Checked += chkAutoAddition_Checked;
            chkAutoAddition.Unchecked += chkAutoAddition_Unchecked;

            // The break time and break threshold editors on this tab all share
            // txtBreakSetting_LostFocus.
            txtBreakTime.LostFocus += txtBreakSetting_LostFocus;
            txtDeductBreakFromOT.LostFocus += txtBreakSetting_LostFocus;
            txtOvertimeExceed.LostFocus += txtBreakSetting_LostFocus;
            txtDeductBreakFromWork.LostFocus += txtBreakSetting_LostFocus;
            txtTotalWorkExceed.LostFocus += txtBreakSetting_LostFocus;
            txtAutoAddTime.LostFocus += txtBreakSetting_LostFocus;
            txtWorkSurpassed.LostFocus += txtBreakSetting_LostFocus;

            // In the overtime group txtMinOT is the one editor routed to txtValue_LostFocus, while
            // work exceeds, differential overtime and maximum overtime go to
            // txtBreakSetting_LostFocus. A change to either handler therefore reaches different
            // editors in this group.
            txtWorkExceeds.LostFocus += txtBreakSetting_LostFocus;
            txtDifferentialOvertime.LostFocus += txtBreakSetting_LostFocus;
            txtMinOT.LostFocus += txtValue_LostFocus;
            txtMaxOT.LostFocus += txtBreakSetting_LostFocus;

            // Only the three double time check boxes (plain, _O and _H) are subscribed, and all
            // three share one Checked and Unchecked pair, so the handlers must use the sender to
            // find which group changed. The matching chkDoubleIgnore boxes get no handler here.
            chkDoubleTime.Checked += ChkDoubleIgnore_Checked;
            chkDoubleTime.Unchecked += ChkDoubleIgnore_Unchecked;
            chkDoubleTime_O.Checked += ChkDoubleIgnore_Checked;
            chkDoubleTime_O.Unchecked += ChkDoubleIgnore_Unchecked;
            chkDoubleTime_H.Checked += ChkDoubleIgnore_Checked;
            chkDoubleTime_H.Unchecked += ChkDoubleIgnore_Unchecked;

            // The three action buttons are wired last, after every editor they may read or change
            // has its field and its handlers in place.
            btnEdit.Click += btnEdit_Click;
            btnCancel.Click += btnCancel_Click;
            btnApply.Click += btnApply_Click;
        }

        #endregion
    }
}
