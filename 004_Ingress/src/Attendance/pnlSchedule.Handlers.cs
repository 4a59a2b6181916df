/*
 * Wires the schedule panel's controls to their event handlers in one place: tab selection, grid
 * cell edits, focus loss on minute and hour text boxes, key presses on numeric boxes, check box
 * toggles and button clicks. It only attaches the handlers, so the panel reacts to this input only
 * after ConnectHandlers has run.
 */
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using Ingress.Resources;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Data;
using System.Windows.Interop;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {
        /// <summary>
        /// Each += adds another subscription, so calling this twice would make every handler run
        /// twice per event. Call it once per panel instance.
        /// </summary>
        private void ConnectHandlers()
        {
            dXTabControl1.SelectionChanging += AttsettingTab_SelectionChanging1;
            dXTabControl1.SelectionChanged += AttsettingTab_SelectionChanged;
            tableView1.CellValueChanged += GridControl1_CellValueChanged;

            // All eight grace and flexi-break boxes share txtMinutes_LostFocus, so anything
            // specific to one box must come from the handler's sender argument.
            txtGraceIn.LostFocus += txtMinutes_LostFocus;
            txtGraceBreak.LostFocus += txtMinutes_LostFocus;
            txtGraceResume.LostFocus += txtMinutes_LostFocus;
            txtGraceOut.LostFocus += txtMinutes_LostFocus;
            txtGraceOT.LostFocus += txtMinutes_LostFocus;
            txtGraceDone.LostFocus += txtMinutes_LostFocus;
            txtFlexiBreak.LostFocus += txtMinutes_LostFocus;
            txtFlexiOTBreak.LostFocus += txtMinutes_LostFocus;

            tableView2.CellValueChanged += gridControl2_CellValueChanged;

            // Only Checked is subscribed on both radio buttons, so each handler runs when its
            // button becomes checked, not when it is cleared.
            rdbOT.Checked += Ext_Checked;
            rdbWork.Checked += Ext_UnChecked;

            // The late-in and early-out boxes go to txtHours_LostFocus rather than the minutes
            // handler.
            txtLateInDeduct.LostFocus += txtHours_LostFocus;
            txtLateInExceed.LostFocus += txtHours_LostFocus;
            txtLateInHour.LostFocus += txtHours_LostFocus;
            txtEarlyOutDeduct.LostFocus += txtHours_LostFocus;
            txtEarlyOutExceed.LostFocus += txtHours_LostFocus;
            txtEarlyOutHour.LostFocus += txtHours_LostFocus;

            txtRoundWork.LostFocus += txtMinutes_LostFocus;
            txtRoundOvertime.LostFocus += txtMinutes_LostFocus;
            txtRoundShort.LostFocus += txtMinutes_LostFocus;

            // PreviewKeyDown tunnels, so txtNumberFormat_PreviewKeyDown sees each key before the
            // text box handles it.
            txtFirstRoundFrom.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtFirstRoundTo.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtFirstRound.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            // The first and last rounding groups each pair three key-filtered boxes with a button
            // wired to its own fill-in handler.
            btnFirstRecommend.Click += btnFillInFirstRound_Click;
            txtLastRoundFrom.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtLastRoundTo.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtLastRound.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            btnLastRecommend.Click += btnFillInLastRound_Click;

            chkAutoAddBreak.Checked += chkDeductBreak_Checked;
            chkAutoAddBreak.Unchecked += chkDeductBreak_Unchecked;

            txtNoofHours.LostFocus += txtHours_LostFocus;
            txtOvertimeExceed.LostFocus += txtHours_LostFocus;

            txtEarlyTimeExceed.LostFocus += txtMinutes_LostFocus;
            txtDiffOT_Start.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtDiffOT_End.PreviewKeyDown += txtNumberFormat_PreviewKeyDown;
            txtMinOT.LostFocus += txtMinutes_LostFocus;
            txtMaxOT.LostFocus += txtHours_LostFocus;
            txtAddOT.LostFocus += txtHours_LostFocus;
            txtAddOTExceed.LostFocus += txtHours_LostFocus;

            // The three double-time check boxes share one Checked handler and one Unchecked
            // handler.
            chkDoubleTime.Checked += chkDoubleTime_Checked;
            chkDoubleTime.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_O.Checked += chkDoubleTime_Checked;
            chkDoubleTime_O.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_H.Checked += chkDoubleTime_Checked;
            chkDoubleTime_H.Unchecked += chkDoubleTime_Unchecked;

            // Click and Checked both use RoutedEventHandler, so the Edit and Cancel buttons can
            // reuse the chkAllDay handlers.
            btnEdit.Click += chkAllDay_Checked;
            btnCancel.Click += chkAllDay_Unchecked;
            btnApply.Click += btnApply_Click;
        }
    }
}
