/*
 * Connects the daily schedule panel's controls to their handlers and builds a TextEdit style that
 * lets only digit keys through. AttachLayoutEvents subscribes several groups of controls: the tab
 * control's selection events, LostFocus on minute and hour fields, PreviewKeyDown on time fields,
 * and the checkbox, radio button and button events. Each call adds every subscription again, so
 * calling it twice makes each handler run twice per event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.Resources;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        private void AttachLayoutEvents()
        {
            // Both selection events are subscribed: SelectionChanging is raised before the tab
            // changes and SelectionChanged after it.
            dXTabControl1.SelectionChanging += AttendanceManagement_SelectionChanging;
            dXTabControl1.SelectionChanged += AttendanceManagement_SelectionChanged;

            // All minute fields share one handler, so the field that lost focus reaches it only
            // through sender.
            txtRoundIn.LostFocus += MinuteField_LostFocus;
            txtRoundBreak.LostFocus += MinuteField_LostFocus;
            txtRoundResume.LostFocus += MinuteField_LostFocus;
            txtRoundOut.LostFocus += MinuteField_LostFocus;
            txtRoundOT.LostFocus += MinuteField_LostFocus;
            txtRoundDone.LostFocus += MinuteField_LostFocus;
            txtGraceIn.LostFocus += MinuteField_LostFocus;
            txtGraceBreak.LostFocus += MinuteField_LostFocus;
            txtGraceResume.LostFocus += MinuteField_LostFocus;
            txtGraceOut.LostFocus += MinuteField_LostFocus;
            txtGraceOT.LostFocus += MinuteField_LostFocus;
            txtGraceDone.LostFocus += MinuteField_LostFocus;
            txtFlexiBreak.LostFocus += MinuteField_LostFocus;
            txtFlexiOTBreak.LostFocus += MinuteField_LostFocus;

            tableView2.CellValueChanged += GridView1_CellValueChanged;

            txtRotationalQualifyMin.LostFocus += MinuteField_LostFocus;

            // Only Checked is subscribed on the two radio buttons. Checking one radio button in a
            // group unchecks the other, so the OT-break checked and unchecked handlers are driven
            // by which radio button becomes checked.
            rdbOT.Checked += chkExcludeOTBreak_Checked;
            rdbWork.Checked += chkExcludeOTBreak_Unchecked;

            // The hour fields share HourField_LostFocus, just as the minute fields share
            // MinuteField_LostFocus.
            txtLateInDeduct.LostFocus += HourField_LostFocus;
            txtLateInExceed.LostFocus += HourField_LostFocus;
            txtLateInHour.LostFocus += HourField_LostFocus;
            txtEarlyOutDeduct.LostFocus += HourField_LostFocus;
            txtEarlyOutExceed.LostFocus += HourField_LostFocus;
            txtEarlyOutHour.LostFocus += HourField_LostFocus;

            txtRoundWork.LostFocus += MinuteField_LostFocus;
            txtRoundOvertime.LostFocus += MinuteField_LostFocus;
            txtRoundShort.LostFocus += MinuteField_LostFocus;

            // PreviewKeyDown runs before the editor processes the key, so the autocomplete handler
            // sees each key first.
            txtFirstRoundFrom.PreviewKeyDown += txtTime_AutoComplete;
            txtFirstRoundTo.PreviewKeyDown += txtTime_AutoComplete;
            txtFirstRound.PreviewKeyDown += txtTime_AutoComplete;
            btnFirstRecommend.Click += btnFirstRecommend_Click;
            txtLastRoundFrom.PreviewKeyDown += txtTime_AutoComplete;
            txtLastRoundTo.PreviewKeyDown += txtTime_AutoComplete;
            txtLastRound.PreviewKeyDown += txtTime_AutoComplete;
            btnLastRecommend.Click += btnLastRecommend_Click;

            chkAutoAddBreak.Checked += chkBreak_Checked;
            chkAutoAddBreak.Unchecked += chkBreak_Unchecked;

            txtNoofHours.LostFocus += HourField_LostFocus;
            txtOvertimeExceed.LostFocus += HourField_LostFocus;

            txtEarlyTimeExceed.LostFocus += MinuteField_LostFocus;
            txtDiffOT_Start.PreviewKeyDown += txtTime_AutoComplete;
            txtDiffOT_End.PreviewKeyDown += txtTime_AutoComplete;
            txtMinOT.LostFocus += MinuteField_LostFocus;
            // txtMinOT uses the minute handler, while txtMaxOT and the added-OT fields use the
            // hour handler.
            txtMaxOT.LostFocus += HourField_LostFocus;
            txtAddOT.LostFocus += HourField_LostFocus;
            txtAddOTExceed.LostFocus += HourField_LostFocus;

            // The three double-time checkboxes share one handler pair, so the handlers can tell
            // them apart only through sender.
            chkDoubleTime.Checked += chkDoubleIgnore_Checked;
            chkDoubleTime.Unchecked += chkDoubleIgnore_Unchecked;
            chkDoubleTime_O.Checked += chkDoubleIgnore_Checked;
            chkDoubleTime_O.Unchecked += chkDoubleIgnore_Unchecked;
            chkDoubleTime_H.Checked += chkDoubleIgnore_Checked;
            chkDoubleTime_H.Unchecked += chkDoubleIgnore_Unchecked;

            btnEdit.Click += btnEdit_Click;
            btnCancel.Click += btnCancel_Click;
            // The Apply button is wired to btnSave_Click.
            btnApply.Click += btnSave_Click;
        }

        private Style CreateNumericTextEditStyle()
        {
            var style = new Style(typeof(TextEdit));
            // The EventSetter attaches the handler to every TextEdit that uses this style. Because
            // only D0–D9 and NumPad0–NumPad9 pass, keys such as Backspace, Delete, Tab, the arrow
            // keys and minus are also marked Handled and blocked.
            style.Setters.Add(new EventSetter(UIElement.PreviewKeyDownEvent, new KeyEventHandler(NumericTextEdit_PreviewKeyDown)));
            return style;
        }

        /// <summary>
        /// Setting Handled stops the key before the editor receives it. Only the digit keys on the
        /// main row and the number pad are let through.
        /// </summary>
        private void NumericTextEdit_PreviewKeyDown(object sender, KeyEventArgs e) => e.Handled = !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9));
    }
}
