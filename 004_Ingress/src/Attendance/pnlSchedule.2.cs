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
        /// These fields hold the named elements of the panel, one field per control. Every one that
        /// ConnectHandlers uses must be set before it runs.
        /// </summary>
        internal ScrollViewer scrollViewer;
        internal Grid grid1;
        internal GroupBox groupBox1;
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
        internal GridColumn grcRate;
        internal GridColumn grcLanguage;
        internal TableView tableView1;
        /// <summary>
        /// The six round, grace, replace-clocking, in-out and device controls below each follow the
        /// same order: in, break, resume, out, OT, done. This matches the clock columns of both
        /// grids.
        /// </summary>
        internal CheckEdit chkAutofill;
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
        internal GroupBox groupBox3;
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
        /// <summary>
        /// Each clock type has its own device multi-select box, so device limits are set per
        /// column.
        /// </summary>
        internal MultiSelectComboBoxControl cboDeviceIn;
        internal MultiSelectComboBoxControl cboDeviceBreak;
        internal MultiSelectComboBoxControl cboDeviceResume;
        internal MultiSelectComboBoxControl cboDeviceOut;
        internal MultiSelectComboBoxControl cboDeviceOT;
        internal MultiSelectComboBoxControl cboDeviceDone;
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
        /// <summary>
        /// The first and last rounding windows each have a from box, a to box and a round-to box,
        /// plus a recommend button.
        /// </summary>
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
        internal TextBlock tblAutoAddBreakRule;
        internal Grid grid_settings14;
        internal TextBlock tblDeductBreakAuto;
        internal CheckEdit chkDeductBreakAuto;
        internal Grid grid_settings12;
        internal TextBlock tblIncludeBreak;
        internal CheckEdit chkIncludeBreak;
        internal Grid grid_settings11;
        internal TextBlock tblDeductBreak;
        internal CheckEdit chkDeductBreak;
        internal TextBlock tblDeductBreakRule;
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
        internal GroupBox grpDouble;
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
        /// Attaches every event handler for the panel in one place. Each control field must already
        /// refer to a live control when this runs, because every line dereferences one.
        /// </summary>
        private void ConnectHandlers()
        {
            // ConnectHandlers adds each handler with +=, so calling it more than once makes every
            // event fire its handler once per call; run it a single time for a given panel.
            dXTabControl1.SelectionChanging += dXTabControl1_SelectionChanging;
            dXTabControl1.SelectionChanged += dXTabControl1_SelectionChanged;
            // Each grid view has its own CellValueChanged handler. tableView1 is the weekly
            // clock-time grid and tableView2 is the range grid.
            tableView1.CellValueChanged += tableView1_CellValueChanged;

            // One txtMinutes_LostFocus handler serves every minute-based box on the panel, so it
            // must work out which editor fired from the sender rather than assume a particular
            // field.
            txtGraceIn.LostFocus += txtMinutes_LostFocus;
            txtGraceBreak.LostFocus += txtMinutes_LostFocus;
            txtGraceResume.LostFocus += txtMinutes_LostFocus;
            txtGraceOut.LostFocus += txtMinutes_LostFocus;
            txtGraceOT.LostFocus += txtMinutes_LostFocus;
            txtGraceDone.LostFocus += txtMinutes_LostFocus;
            txtFlexiBreak.LostFocus += txtMinutes_LostFocus;
            txtFlexiOTBreak.LostFocus += txtMinutes_LostFocus;

            tableView2.CellValueChanged += tableView2_CellValueChanged;

            // Each radio button has its own Checked handler, but no Unchecked handler. Selecting
            // one button in the group is the only thing that triggers a handler.
            rdbOT.Checked += rdbOT_Checked;
            rdbWork.Checked += rdbWork_Checked;

            // Late-in and early-out amounts go to txtHours_LostFocus, not the minute handler.
            // Moving a box between the two groups changes which handler processes its value when
            // focus leaves.
            txtLateInDeduct.LostFocus += txtHours_LostFocus;
            txtLateInExceed.LostFocus += txtHours_LostFocus;
            txtLateInHour.LostFocus += txtHours_LostFocus;
            txtEarlyOutDeduct.LostFocus += txtHours_LostFocus;
            txtEarlyOutExceed.LostFocus += txtHours_LostFocus;
            txtEarlyOutHour.LostFocus += txtHours_LostFocus;

            // The work, overtime and short rounding steps use the minute handler like the grace
            // and flexible-break boxes. The rounding combo boxes next to them get no handler here.
            txtRoundWork.LostFocus += txtMinutes_LostFocus;
            txtRoundOvertime.LostFocus += txtMinutes_LostFocus;
            txtRoundShort.LostFocus += txtMinutes_LostFocus;

            // Time boxes hook PreviewKeyDown instead of LostFocus. This tunnelling event reaches
            // the handler before the editor itself handles the key, so the handler sees each key
            // first.
            txtFirstRoundFrom.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtFirstRoundTo.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtFirstRound.PreviewKeyDown += txtTime_PreviewKeyDown;
            // Only the two recommend buttons have click handlers in this tab; the from, to and
            // round-to boxes they sit with are handled through txtTime_PreviewKeyDown.
            btnFirstRecommend.Click += btnFirstRecommend_Click;
            txtLastRoundFrom.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtLastRoundTo.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtLastRound.PreviewKeyDown += txtTime_PreviewKeyDown;
            btnLastRecommend.Click += btnLastRecommend_Click;

            // Both Checked and Unchecked are hooked because WPF raises them as separate events; a
            // handler on only one would miss the other transition.
            chkAutoAddBreak.Checked += chkAutoAddBreak_Checked;
            chkAutoAddBreak.Unchecked += chkAutoAddBreak_Unchecked;

            txtNoofHours.LostFocus += txtHours_LostFocus;
            txtOvertimeExceed.LostFocus += txtHours_LostFocus;

            // The early-time limit and the minimum overtime are in minutes, while the maximum
            // overtime and the added overtime amounts are in hours, so they use different handlers
            // despite sitting together.
            txtEarlyTimeExceed.LostFocus += txtMinutes_LostFocus;
            // The overtime differential start and end take times, like the rounding window boxes,
            // and share the same key handler.
            txtDiffOT_Start.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtDiffOT_End.PreviewKeyDown += txtTime_PreviewKeyDown;
            txtMinOT.LostFocus += txtMinutes_LostFocus;
            txtMaxOT.LostFocus += txtHours_LostFocus;
            txtAddOT.LostFocus += txtHours_LostFocus;
            txtAddOTExceed.LostFocus += txtHours_LostFocus;

            // The regular, _O and _H double-time checks share one Checked and one Unchecked
            // handler, so those handlers must tell the three apart by sender.
            chkDoubleTime.Checked += chkDoubleTime_Checked;
            chkDoubleTime.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_O.Checked += chkDoubleTime_Checked;
            chkDoubleTime_O.Unchecked += chkDoubleTime_Unchecked;
            chkDoubleTime_H.Checked += chkDoubleTime_Checked;
            chkDoubleTime_H.Unchecked += chkDoubleTime_Unchecked;

            // The edit, cancel and apply buttons are wired last. Each has its own handler with no
            // shared logic here.
            btnEdit.Click += btnEdit_Click;
            btnCancel.Click += btnCancel_Click;
            btnApply.Click += btnApply_Click;
        }
    }
}
