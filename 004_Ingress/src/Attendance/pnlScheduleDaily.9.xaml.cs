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
        /// <summary>
        /// Named elements of the panel, grouped by tab below. They are internal, so other code in
        /// the same assembly can read and change them.
        /// </summary>
        internal ScrollViewer scrollViewer;
        internal Grid grid1;
        internal System.Windows.Controls.GroupBox groupBox1;
        internal Label lblAsterixID;
        internal TextBlock tblScheduleID;
        internal TextBlock tblWork;
        internal TextEdit txtScheduleID;
        internal TextEdit txtWork;
        internal Label lblAsterixID1;
        internal TextBlock tblName;
        internal TextBlock tblDesc;
        internal TextEdit txtName;
        internal TextEdit txtDesc;
        internal Grid grid2;
        internal DXTabControl dXTabControl1;

        internal DXTabItem dXTabItem1;
        internal RowDefinition rdfSche;
        internal GridControl gridControl1;
        internal GridColumn grcWeekday;
        internal GridColumn grcDayType;
        internal GridColumn grcIn;
        internal GridColumn grcBreak;
        internal GridColumn grcResume;
        internal GridColumn grcOut;
        internal GridColumn grcOT;
        internal GridColumn grcDone;
        internal TableView tableView1;
        internal TextBlock tblRoundingNearest;
        internal TextEdit txtRoundIn;
        internal TextEdit txtRoundBreak;
        internal TextEdit txtRoundResume;
        internal TextEdit txtRoundOut;
        internal TextEdit txtRoundOT;
        internal TextEdit txtRoundDone;
        internal TextBlock tblRounding;
        internal ComboBoxEdit cboRoundIn;
        internal ComboBoxEdit cboRoundBreak;
        internal ComboBoxEdit cboRoundResume;
        internal ComboBoxEdit cboRoundOut;
        internal ComboBoxEdit cboRoundOT;
        internal ComboBoxEdit cboRoundDone;
        internal TextBlock tblAllowGrace;
        internal TextEdit txtGraceIn;
        internal TextEdit txtGraceBreak;
        internal TextEdit txtGraceResume;
        internal TextEdit txtGraceOut;
        internal TextEdit txtGraceOT;
        internal TextEdit txtGraceDone;
        internal TextBlock tblFlexibleBreak;
        internal TextEdit txtFlexiBreak;
        internal TextEdit txtFlexiOTBreak;
        internal TextBlock tblExcludeBreak;
        internal CheckEdit chkExcludeBreak;
        internal CheckEdit chkExcludeOTBreak;

        internal DXTabItem dXTabItem2;
        internal System.Windows.Controls.GroupBox groupBox3;
        internal RowDefinition rdfRange;
        internal GridControl gridControl2;
        internal GridColumn grcWeekdayRange;
        internal GridColumn grcDayTypeRange;
        internal GridColumn grcInRange;
        internal GridColumn grcBreakRange;
        internal GridColumn grcResumeRange;
        internal GridColumn grcOutRange;
        internal GridColumn grcOTRange;
        internal GridColumn grcDoneRange;
        internal TableView tableView2;
        internal TextBlock tblReplaceClocking;
        internal CheckEdit chkIn;
        internal CheckEdit chkBreak;
        internal CheckEdit chkResume;
        internal CheckEdit chkOut;
        internal CheckEdit chkOT;
        internal CheckEdit chkDone;
        internal TextBlock tblInOut;
        internal CheckEdit chkIOIn;
        internal CheckEdit chkIOBreak;
        internal CheckEdit chkIOResume;
        internal CheckEdit chkIOOut;
        internal CheckEdit chkIOOT;
        internal CheckEdit chkIODone;
        internal TextBlock tblCertainDevice;
        internal MultiSelectComboBoxControl cboDeviceIn;
        internal MultiSelectComboBoxControl cboDeviceBreak;
        internal MultiSelectComboBoxControl cboDeviceResume;
        internal MultiSelectComboBoxControl cboDeviceOut;
        internal MultiSelectComboBoxControl cboDeviceOT;
        internal MultiSelectComboBoxControl cboDeviceDone;
        internal TextBlock lblRotationallQualifyMin;
        internal TextEdit txtRotationalQualifyMin;

        internal DXTabItem dXTabItem3;
        internal Grid grid_settings5;
        internal TextBlock tblOTDoneToWork;
        internal RadioButton rdbOT;
        internal TextBlock tblOT;
        internal RadioButton rdbWork;
        internal TextBlock tblWorkTime;
        internal TextBlock tblDeductWorkFromLate;
        internal TextEdit txtLateInDeduct;
        internal TextBlock tblLateInExceed;
        internal TextEdit txtLateInExceed;
        internal TextBlock tblLateIn;
        internal TextEdit txtLateInHour;
        internal TextBlock tblConsiderLate;
        internal ComboBoxEdit cboLeaveLateIn;
        internal TextBlock tblDeductWorkFromEarly;
        internal TextEdit txtEarlyOutDeduct;
        internal TextBlock tblEarlyOutExceed;
        internal TextEdit txtEarlyOutExceed;
        internal TextBlock tblEarlyOut;
        internal TextEdit txtEarlyOutHour;
        internal TextBlock tblConsiderEarly;
        internal ComboBoxEdit cboLeaveEarlyOut;

        internal DXTabItem dXTabItem4;
        internal TextBlock tblRoundWork;
        internal TextBlock tblRoundOvertime;
        internal TextBlock tblRoundShort;
        internal TextBlock tblFirstRound;
        internal TextBlock tblLastRound;
        internal TextEdit txtRoundWork;
        internal TextBlock tblRounding1;
        internal ComboBoxEdit cboRoundWork;
        internal TextEdit txtRoundOvertime;
        internal TextBlock tblRounding2;
        internal ComboBoxEdit cboRoundOvertime;
        internal TextEdit txtRoundShort;
        internal TextBlock tblRounding3;
        internal ComboBoxEdit cboRoundShort;
        internal TextEdit txtFirstRoundFrom;
        internal TextEdit txtFirstRoundTo;
        internal TextBlock tblRoundTo1;
        internal TextEdit txtFirstRound;
        internal Button btnFirstRecommend;
        internal TextEdit txtLastRoundFrom;
        internal TextEdit txtLastRoundTo;
        internal TextBlock tblRoundTo2;
        internal TextEdit txtLastRound;
        internal Button btnLastRecommend;

        internal DXTabItem dXTabItem5;
        internal Grid grid_settings4;
        internal TextBlock tblDeductLunchHalfDay;
        internal CheckEdit chkDeductLunchHalfDay;
        internal Grid grid_settings10;
        internal TextBlock tblAutoAddBreak;
        internal CheckEdit chkAutoAddBreak;
        internal Grid grid_settings14;
        internal TextBlock tblDeductBreakAuto;
        internal CheckEdit chkDeductBreakAuto;
        internal Grid grid_settings11;
        internal TextBlock tblDeductBreak;
        internal CheckEdit chkDeductBreak;
        internal Grid grid_settings12;
        internal TextBlock tblIncludeBreak;
        internal CheckEdit chkIncludeBreak;
        internal Grid grid_settings13;
        internal TextBlock tblDeductBreakFromOT;
        internal TextEdit txtNoofHours;
        internal TextBlock tblOvertimeExceed;
        internal TextEdit txtOvertimeExceed;

        internal DXTabItem dXTabItem6;
        internal Grid grid_settings0;
        internal TextBlock tblEarlytime;
        internal CheckEdit chkInTime;
        internal TextBlock tblEarlyTimeExceed;
        internal TextEdit txtEarlyTimeExceed;
        internal Grid grid_settings1;
        internal TextBlock tblOvertimeDiff;
        internal TextEdit txtDiffOT_Start;
        internal TextEdit txtDiffOT_End;
        internal Grid grid_settings2;
        internal TextBlock tblMinMinute;
        internal TextEdit txtMinOT;
        internal Grid grid_settings3;
        internal TextBlock tblMaxHour;
        internal TextEdit txtMaxOT;
        internal Grid grid_settings6;
        internal TextBlock tblDeductShort;
        internal CheckEdit chkDeductShort;
        internal TextBlock tblAddOT;
        internal TextEdit txtAddOT;
        internal TextBlock tblAddOTExceed;
        internal TextEdit txtAddOTExceed;
        internal System.Windows.Controls.GroupBox grpDouble;
        internal Grid grid_settings7;
        internal TextBlock tblDoubleTime_R;
        internal CheckEdit chkDoubleTime;
        internal TextBlock tblDoubleIgnore_R;
        internal CheckEdit chkDoubleIgnore;
        internal Grid grid_settings8;
        internal TextBlock tblDoubleTime_O;
        internal CheckEdit chkDoubleTime_O;
        internal TextBlock tblDoubleIgnore_O;
        internal CheckEdit chkDoubleIgnore_O;
        internal Grid grid_settings9;
        internal TextBlock tblDoubleTime_H;
        internal CheckEdit chkDoubleTime_H;
        internal TextBlock tblDoubleIgnore_H;
        internal CheckEdit chkDoubleIgnore_H;

        internal ProgressBarEdit barProgress;
        internal Button btnEdit;
        internal Button btnCancel;
        internal Button btnApply;

        /// <summary>
        /// Hooks every handler once. Each call adds another subscription, so calling this twice
        /// would make every handler run twice per event.
        /// </summary>
        private void AttachLayoutEvents()
        {
            // SelectionChanging runs before the tab switch and SelectionChanged after it, so a
            // check made in the first can stop the second from ever running.
            dXTabControl1.SelectionChanging += dXTabControl1_SelectionChanging;
            dXTabControl1.SelectionChanged += dXTabControl1_SelectionChanged;

            // Rounding, grace and flexible-break boxes are checked as minutes when focus leaves
            // them, not on each key press.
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

            // Edits in the range grid on the second tab are handled per cell, so every changed
            // cell fires its own event.
            tableView2.CellValueChanged += tableView2_CellValueChanged;

            txtRotationalQualifyMin.LostFocus += MinuteField_LostFocus;

            // Only Checked is hooked for the two radio buttons. In a group, unchecking one always
            // checks the other, so one handler per button covers both directions.
            rdbOT.Checked += rdbOT_Checked;
            rdbWork.Checked += rdbWork_Checked;

            // Late-in and early-out amounts are checked as hours, not minutes. Moving a box
            // between the two LostFocus handlers changes the unit it is read in.
            txtLateInDeduct.LostFocus += HourField_LostFocus;
            txtLateInExceed.LostFocus += HourField_LostFocus;
            txtLateInHour.LostFocus += HourField_LostFocus;
            txtEarlyOutDeduct.LostFocus += HourField_LostFocus;
            txtEarlyOutExceed.LostFocus += HourField_LostFocus;
            txtEarlyOutHour.LostFocus += HourField_LostFocus;

            txtRoundWork.LostFocus += MinuteField_LostFocus;
            txtRoundOvertime.LostFocus += MinuteField_LostFocus;
            txtRoundShort.LostFocus += MinuteField_LostFocus;

            // Round-from, round-to and round-target boxes hold clock times, so they filter keys as
            // they are typed instead of being checked on focus loss.
            txtFirstRoundFrom.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtFirstRoundTo.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtFirstRound.PreviewKeyDown += TimeField_PreviewKeyDown;
            btnFirstRecommend.Click += btnFirstRecommend_Click;
            txtLastRoundFrom.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtLastRoundTo.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtLastRound.PreviewKeyDown += TimeField_PreviewKeyDown;
            btnLastRecommend.Click += btnLastRecommend_Click;

            // Both directions of the auto-add-break box are hooked, so whatever Checked turns on,
            // Unchecked has to undo.
            chkAutoAddBreak.Checked += chkAutoAddBreak_Checked;
            chkAutoAddBreak.Unchecked += chkAutoAddBreak_Unchecked;

            txtNoofHours.LostFocus += HourField_LostFocus;
            txtOvertimeExceed.LostFocus += HourField_LostFocus;

            // This tab mixes units: the early-time limit and minimum overtime are minutes, maximum
            // and added overtime are hours, and the double-overtime start and end are clock times.
            txtEarlyTimeExceed.LostFocus += MinuteField_LostFocus;
            txtDiffOT_Start.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtDiffOT_End.PreviewKeyDown += TimeField_PreviewKeyDown;
            txtMinOT.LostFocus += MinuteField_LostFocus;
            txtMaxOT.LostFocus += HourField_LostFocus;
            txtAddOT.LostFocus += HourField_LostFocus;
            txtAddOTExceed.LostFocus += HourField_LostFocus;

            // The three double-time boxes share one Checked and one Unchecked handler, so those
            // handlers must tell the boxes apart by sender.
            chkDoubleTime.Checked += chkDoubleTime_Checked;
            chkDoubleTime.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_O.Checked += chkDoubleTime_Checked;
            chkDoubleTime_O.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_H.Checked += chkDoubleTime_Checked;
            chkDoubleTime_H.Unchecked += chkDoubleTime_Unchecked;

            btnEdit.Click += btnEdit_Click;
            btnCancel.Click += btnCancel_Click;
            btnApply.Click += btnApply_Click;
        }

        /// <summary>
        /// Builds a style that only adds a key filter to a TextEdit. It has no effect until it is
        /// assigned to an editor, and each call returns a new Style object.
        /// </summary>
        private Style CreateNumericTextEditStyle()
        {
            var style = new Style(typeof(TextEdit));
            // An EventSetter attaches the handler to every TextEdit that uses this style, so no
            // per-control subscription is needed.
            style.Setters.Add(new EventSetter(UIElement.PreviewKeyDownEvent, new KeyEventHandler(NumericTextEdit_PreviewKeyDown)));
            return style;
        }

        /// <summary>
        /// Setting Handled stops the key before the editor receives it. Convert.ToChar uses the
        /// numeric value of the Key enum member, not the character the key would type.
        /// </summary>
        private void NumericTextEdit_PreviewKeyDown(object sender, KeyEventArgs e) => e.Handled = !Char.IsNumber(Convert.ToChar(e.Key));
    }
}
