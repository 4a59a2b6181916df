/*
 * Sets up the report options window's filter panel for whichever report cboReportName currently
 * holds. ShowReportFilterOption first calls InitControlSettings. It then collapses all 24 grid
 * rows, fRow1 to fRow24, to zero height and hides the filter inputs it names. A switch on the
 * report number reopens only the rows the chosen report uses, at 30 pixels or sized to content. It
 * also makes that report's inputs visible, fills the sort list through LoadDropdownlistOrderBy and
 * passes the report's check boxes to BuildOptionsRow. ApplyMultilingual runs last, after every
 * per-report change to text and layout.
 */
using System.Windows;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using AppLib.IngressLib;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraCharts;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;
using DevExpress.Xpf.Grid;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DXWindow
    {
        /// <summary>
        /// The attribute tells the JIT compiler never to inline this method into its callers. It
        /// has no effect on what the method does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowReportFilterOption()
        {
            // Any exception thrown below is caught and discarded. The method then returns with
            // rows and controls in whatever state they had reached, and no error reaches the
            // caller.
            try
            {
                // This runs before the collapse-and-hide pass, so anything it sets on rows or
                // controls listed below is overridden by that pass.
                InitControlSettings();

                // Resetting every row to 0 pixels first means each case only has to open its own
                // rows. Without it, rows opened for a previously selected report would stay open
                // when the user switches reports. For example, going from case 36 (rows 17 to 21)
                // to case 9 would otherwise leave the five visitor rows showing.
                fRow1.Height = new GridLength(0, GridUnitType.Pixel);
                fRow2.Height = new GridLength(0, GridUnitType.Pixel);
                fRow3.Height = new GridLength(0, GridUnitType.Pixel);
                fRow4.Height = new GridLength(0, GridUnitType.Pixel);
                fRow5.Height = new GridLength(0, GridUnitType.Pixel);
                fRow6.Height = new GridLength(0, GridUnitType.Pixel);
                fRow7.Height = new GridLength(0, GridUnitType.Pixel);
                fRow8.Height = new GridLength(0, GridUnitType.Pixel);
                fRow9.Height = new GridLength(0, GridUnitType.Pixel);
                fRow10.Height = new GridLength(0, GridUnitType.Pixel);
                fRow11.Height = new GridLength(0, GridUnitType.Pixel);
                fRow12.Height = new GridLength(0, GridUnitType.Pixel);
                fRow13.Height = new GridLength(0, GridUnitType.Pixel);
                fRow14.Height = new GridLength(0, GridUnitType.Pixel);
                fRow15.Height = new GridLength(0, GridUnitType.Pixel);
                fRow16.Height = new GridLength(0, GridUnitType.Pixel);
                fRow17.Height = new GridLength(0, GridUnitType.Pixel);
                fRow18.Height = new GridLength(0, GridUnitType.Pixel);
                fRow19.Height = new GridLength(0, GridUnitType.Pixel);
                fRow20.Height = new GridLength(0, GridUnitType.Pixel);
                fRow21.Height = new GridLength(0, GridUnitType.Pixel);
                fRow22.Height = new GridLength(0, GridUnitType.Pixel);
                fRow23.Height = new GridLength(0, GridUnitType.Pixel);
                fRow24.Height = new GridLength(0, GridUnitType.Pixel);

                // Every input and its companion lookup button are hidden as a pair. Each case that
                // needs one of these filters turns both members of the pair back on together.
                txtEvent.Visibility = Visibility.Hidden;
                btnEvent.Visibility = Visibility.Hidden;
                txtDevice.Visibility = Visibility.Hidden;
                btnDevice.Visibility = Visibility.Hidden;
                txtUser.Visibility = Visibility.Hidden;
                btnUser.Visibility = Visibility.Hidden;
                txtUserDept.Visibility = Visibility.Hidden;
                btnUserDept.Visibility = Visibility.Hidden;
                txtDoor.Visibility = Visibility.Hidden;
                btnDoor.Visibility = Visibility.Hidden;
                txtGroupDutyRoster.Visibility = Visibility.Hidden;
                btnGroupDutyRoster.Visibility = Visibility.Hidden;
                txtSchedule.Visibility = Visibility.Hidden;
                btnSchedule.Visibility = Visibility.Hidden;
                txtLeaveType.Visibility = Visibility.Hidden;
                btnLeaveType.Visibility = Visibility.Hidden;
                txtZoneType.Visibility = Visibility.Hidden;
                btnZoneType.Visibility = Visibility.Hidden;
                cboAccessType.Visibility = Visibility.Hidden;
                cboModule.Visibility = Visibility.Hidden;
                cboDesignation.Visibility = Visibility.Hidden;
                cboOrderBy.Visibility = Visibility.Hidden;
                cboDirection.Visibility = Visibility.Hidden;
                txtVName.Visibility = Visibility.Hidden;
                txtVCompanyName.Visibility = Visibility.Hidden;
                txtVIDCardLicense.Visibility = Visibility.Hidden;
                txtVEmail.Visibility = Visibility.Hidden;
                txtVMobile.Visibility = Visibility.Hidden;
                cboVReportOutput.Visibility = Visibility.Hidden;

                //Attendance Summary Options
                lblAttSummaryOption.Visibility = Visibility.Hidden;
                // The attendance summary inputs (radio buttons, the total label, the operator
                // combo and the total box) start hidden. Only case 20 turns these on again.
                rbAll.Visibility = Visibility.Hidden;
                rbEither.Visibility = Visibility.Hidden;
                lblTotal.Visibility = Visibility.Hidden;
                cboOperator.Visibility = Visibility.Hidden;
                txtTotal.Visibility = Visibility.Hidden;

                // The send-email check box starts hidden on each call. Most user-based and visitor
                // cases show it again.
                chkSendEmailUser.Visibility = Visibility.Hidden;
                // The enabled flag is forced back to checked on every call, whatever report is
                // selected, so a value left by the user on a previous report does not carry over.
                cboEnabled.IsChecked = true;

                //Health Screening Options
                lblHealthScreeningOption.Visibility = Visibility.Hidden;
                // The health screening radio buttons start hidden. Only cases 47 and 49 show them
                // again, together with their label and the chkHealthOption check boxes.
                rbAllH.Visibility = Visibility.Hidden;
                rbEitherH.Visibility = Visibility.Hidden;

                // With no report selected, the switch and ApplyMultilingual are skipped. The panel
                // is then left fully collapsed, with every row at 0 pixels and the named inputs
                // hidden.
                if (cboReportName.EditValue != null)
                {
                    // The selected value is turned into a string and then into an integer, which
                    // picks the case. For example, an EditValue of 13 runs the rptDailyAttendance
                    // branch. The value 43 matches no case label and falls to default.
                    switch (clsCommon.ToInt(cboReportName.EditValue.ToString()))
                    {
                        // Cases 1 and 2 produce identical layouts: the device filter row, the two
                        // order-by rows, and sorting by event or device.
                        case 1: //rptUserLog
                            // In both log reports fRow2 is opened together with the device text
                            // box and button.
                            fRow2.Height = new GridLength(30, GridUnitType.Pixel);

                            // fRow13 and fRow14 are the pair opened by every case that shows
                            // cboOrderBy and cboDirection. Cases that skip them (25, 26 and 36 to
                            // 40) also leave the sort controls hidden.
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // The array order is passed as given, so event comes before device in
                            // the list handed to the sort combo.
                            LoadDropdownlistOrderBy(new string[] { strOrderByEvent, strOrderByDevice });

                            // The device input and its button are re-shown together because the
                            // reset above hid both.
                            txtDevice.Visibility = Visibility.Visible;
                            btnDevice.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Same layout as case 1. A change to one of these two branches has to be
                        // copied to the other to keep them matching.
                        case 2: //rptEventLog
                            fRow2.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByEvent, strOrderByDevice });

                            txtDevice.Visibility = Visibility.Visible;
                            btnDevice.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // No filter input row is opened here. Only sorting is offered, by device
                        // name or device door.
                        case 3: //rptDevice
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByDeviceName, strOrderByDeviceDoor });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Cases 4 and 5 are identical. Each opens fRow4 for the user/department
                        // filter and offers sorting by user or department.
                        case 4: //rptCardholder
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderByDepartment });

                            // The email option is offered for cardholder-based reports like this
                            // one, and also for the visitor reports further down.
                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Same rows, sort choices and controls as case 4.
                        case 5: //rptHrCheckClocking
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderByDepartment });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Opens fRow5 together with the door filter. Sorting is by door or door
                        // status.
                        case 6: //rptDoor
                            fRow5.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByDoor, strOrderByDoorStatus });

                            txtDoor.Visibility = Visibility.Visible;
                            btnDoor.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Opens fRow9 with the zone type input. Unlike most cases, this one calls
                        // BuildOptionsRow without opening fRow15.
                        case 7: //rptDeviceStatus
                            fRow9.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // Only the show-device check box is passed to BuildOptionsRow for this
                            // report.
                            BuildOptionsRow(chkShowDevice);

                            LoadDropdownlistOrderBy(new string[] { strOrderByZoneType, strOrderByZone });

                            txtZoneType.Visibility = Visibility.Visible;
                            btnZoneType.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // fRow10 is opened with cboAccessType, which has no lookup button, unlike
                        // the text-box filters.
                        case 8: //rptAccessPrivilege
                            fRow10.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // A one-item array, so the sort combo is filled with the access group
                            // choice only.
                            LoadDropdownlistOrderBy(new string[] { strOrderByAccessGroup });

                            cboAccessType.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Only the sort rows are opened. This holiday report has no filter input
                        // of its own.
                        case 9: //rptHoliday
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByHoliday });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Sort-only layout like case 9, offering leave code or group.
                        case 10://rptLeaveType
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByLeaveCode, strOrderByGroup });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // The widest fixed case: fRow1 (event), fRow4 (user/department) and fRow5
                        // (door) are all opened, each with its input and button made visible
                        // below.
                        case 11://rptCommandLog
                            fRow1.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow5.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // Three sort choices here; group is listed first.
                            LoadDropdownlistOrderBy(new string[] { strOrderByGroup, strOrderByUser, strOrderByEvent });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtEvent.Visibility = Visibility.Visible;
                            btnEvent.Visibility = Visibility.Visible;

                            txtDoor.Visibility = Visibility.Visible;
                            btnDoor.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Combines the device row (fRow2) with the user/department row (fRow4).
                        // Both input pairs are shown below.
                        case 12://rptCardholderLog
                            fRow2.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // Four sort choices are passed. The array is split over several lines
                            // but is a single argument.
                            LoadDropdownlistOrderBy(new string[] { strOrderByGroup
                                , strOrderByUser
                                , strOrderByDevice
                                , strOrderByDepartment
                            });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtDevice.Visibility = Visibility.Visible;
                            btnDevice.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Cases 13 to 24 share a base: fRow4 for user/department, the sort rows,
                        // and an options row. They differ mainly in which check boxes go to
                        // BuildOptionsRow.
                        case 13://rptDailyAttendance
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            // With GridUnitType.Auto the row takes the height its content needs
                            // instead of the number given. This lets the option check boxes passed
                            // below wrap onto more than one line if needed.
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // Seven check boxes, passed in this order. Case 14 differs from this
                            // list only by swapping chkRateHr for chkRemark.
                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkRateHr, chkOriClocking, chkShowZeroHour, chkLeaveInHours, chkDetailedShort);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Same rows and controls as case 13; only the option list differs.
                        case 14://rptDaily_Attendance2
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // chkRemark takes the place that chkRateHr has in case 13.
                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkRemark, chkOriClocking, chkShowZeroHour, chkLeaveInHours, chkDetailedShort);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Adds chkDisablePageBreak but leaves out chkRateHr and chkLeaveInHours
                        // compared with case 13.
                        case 15://rptDaily_Att_NewPage
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // Six check boxes: group-by, work/OT total, original clocking, show
                            // zero hour, detailed short and disable page break.
                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkOriClocking, chkShowZeroHour, chkDetailedShort, chkDisablePageBreak);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Case 16 sets the caption for the work-done-in-days option before handing
                        // the option list to BuildOptionsRow.
                        case 16://rptDaily_Att_GroupByShift
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // Case 23 writes a different string into the same text block. The
                            // caption therefore depends on which of the two reports ran last, and
                            // no other case sets it here.
                            tbkWorkDoneInDays.Text = strWorkDoneInDaysByRoster;
                            // Eight check boxes, the longest option list in the switch.
                            // chkGroupByRoster comes first.
                            BuildOptionsRow(chkGroupByRoster, chkGroupBy, chkWorkOTTotal, chkClockingCount, chkInOutClocking, chkLeaveInHours, chkWorkDoneInDays, chkShowSummary);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // A smaller option set: group-by, rate per hour and original clocking.
                        case 17://rptWorkingHour
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // Three options are passed, in this order.
                            BuildOptionsRow(chkGroupBy, chkRateHr, chkOriClocking);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Same option set as case 13, minus chkLeaveInHours.
                        case 18://rptAMANWorkingHour
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkRateHr, chkOriClocking, chkShowZeroHour, chkDetailedShort);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Options limited to group-by, work/OT total and original clocking. Case
                        // 20 has the same set.
                        case 19://rptWorkHourGroupByMonth
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkOriClocking);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Case 20 is the only case that opens fRow16 and shows the attendance
                        // summary inputs hidden at the start of the method.
                        case 20://rptMDYWorkingHour
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);
                            // With Auto sizing the row follows its content, so the 85 passed here
                            // does not fix the height.
                            fRow16.Height = new GridLength(85, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal, chkOriClocking);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;

                            // Each check box in the chkAttSummaryOption collection is shown one by
                            // one. The method gives no separate show or hide call for the whole
                            // collection.
                            foreach (CheckEdit cked in chkAttSummaryOption)
                            { cked.Visibility = Visibility.Visible; }
                            rbAll.Visibility = Visibility.Visible;
                            rbEither.Visibility = Visibility.Visible;
                            lblTotal.Visibility = Visibility.Visible;
                            cboOperator.Visibility = Visibility.Visible;
                            txtTotal.Visibility = Visibility.Visible;
                            break;

                        // Opens fRow8 alongside fRow4 for the leave type filter. No options row is
                        // opened, yet BuildOptionsRow is still given two check boxes.
                        case 21://rptLeaveApplication
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow8.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // Only group-by and leave-in-hours options apply to the leave report.
                            BuildOptionsRow(chkGroupBy, chkLeaveInHours);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            // The leave type input and its button come back together, matching how
                            // the reset hid them.
                            txtLeaveType.Visibility = Visibility.Visible;
                            btnLeaveType.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Options limited to group-by and work/OT total.
                        case 22://rptOTClaim
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Case 23 also opens fRow23 for the roster summary check boxes shown at
                        // the end of this branch.
                        case 23://rptDaily_Att_GroupByRosterByDay
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);
                            // Auto sizing lets fRow23 grow with its check boxes instead of holding
                            // the 160 given.
                            fRow23.Height = new GridLength(160, GridUnitType.Auto);

                            // This overwrites whatever caption case 16 may have set earlier, so
                            // each report shows its own wording.
                            tbkWorkDoneInDays.Text = strWorkDoneInDaysByRosterDay;
                            BuildOptionsRow(chkGroupByRoster, chkGroupBy, chkWorkOTTotal, chkWorkDoneInDays);
                            // The only case whose sort list includes a sort-number choice, as a
                            // third entry after user and schedule.
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule, strOrderBySortNo });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;

                            // Unlike case 20, this branch makes the summary label visible as well
                            // as its check boxes, here taken from chkRosterSummaryOption.
                            lblAttSummaryOption.Visibility = Visibility.Visible;
                            foreach (CheckEdit cked in chkRosterSummaryOption)
                            { cked.Visibility = Visibility.Visible; }
                            break;

                        // Roster grouping with only group-by and roster options, and no work/OT
                        // total.
                        case 24://rptDaily_Att_GroupByRoster
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupByRoster, chkGroupBy);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Cases 25 and 26 do not open fRow13 or fRow14 and never call
                        // LoadDropdownlistOrderBy, so the sort controls stay hidden for absence
                        // reports.
                        case 25://rptAbsenceDays
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkWorkOTTotal);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;
                            break;
                        // Same as case 25 except that group-by is added to the options.
                        case 26://rptAbsenceDaysByDay
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy, chkWorkOTTotal);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;
                            break;
                        // Cases 27 and 34 are the only ones that change lblSchedule's text. They
                        // pass different fixed strings through clsFuncs.PopulateMultilangual
                        // before opening fRow7.
                        case 27://rptRosterCount
                            // The returned value replaces the label's content for the roster
                            // report. ApplyMultilingual still runs after the switch.
                            lblSchedule.Content = clsFuncs.PopulateMultilangual("输入查询轮班(所在群组)");

                            fRow7.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByRoster, strOrderBySchedule });

                            txtSchedule.Visibility = Visibility.Visible;
                            btnSchedule.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Cases 28 to 30 all open fRow6 for the duty-roster group filter and sort
                        // by duty group or duty group name.
                        case 28://rptDutyCount
                            fRow6.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // Only case 28 passes chkUser, and it opens fRow15 for it. Case 29 has
                            // no options at all.
                            BuildOptionsRow(chkUser);
                            LoadDropdownlistOrderBy(new string[] { strOrderByDutyGroup, strOrderByDutyGroupName });

                            txtGroupDutyRoster.Visibility = Visibility.Visible;
                            btnGroupDutyRoster.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Same as case 28 without the options row or the user check box.
                        case 29://rptScheduleCount
                            fRow6.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByDutyGroup, strOrderByDutyGroupName });

                            txtGroupDutyRoster.Visibility = Visibility.Visible;
                            btnGroupDutyRoster.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Case 30 also opens fRow12 and shows cboDesignation in it, plus a
                        // schedule-count option in fRow15.
                        case 30://rptDutyRosterCount
                            fRow6.Height = new GridLength(30, GridUnitType.Pixel);

                            // fRow12 is opened only by this case. The default branch leaves it
                            // collapsed.
                            fRow12.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // A single option, the schedule count check box.
                            BuildOptionsRow(chkScheduleCount);
                            LoadDropdownlistOrderBy(new string[] { strOrderByDutyGroup, strOrderByDutyGroupName });

                            txtGroupDutyRoster.Visibility = Visibility.Visible;
                            btnGroupDutyRoster.Visibility = Visibility.Visible;

                            // The designation combo has no lookup button, so only one control is
                            // re-shown here.
                            cboDesignation.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Sort-only layout, by code or by name.
                        case 31://rptModule
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByCode, strOrderByName });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Cases 32 and 33 are identical. Each opens fRow11 with cboModule and
                        // sorts by group or module.
                        case 32://rptSGModule
                            fRow11.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByGroup, strOrderByModule });

                            cboModule.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Identical to case 32; keep the two in step when editing.
                        case 33://rptSGModulePermit
                            fRow11.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByGroup, strOrderByModule });

                            cboModule.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Same layout as case 27 (fRow7 with the schedule input) but with a
                        // different label text and time-slot sort choices.
                        case 34://rptSchedule
                            // A different fixed string from case 27 is passed through the same
                            // multilingual helper.
                            lblSchedule.Content = clsFuncs.PopulateMultilangual("输入查询时段(所在群组)");

                            fRow7.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByTimeSlot, strOrderByTimeSlotSortNo });

                            txtSchedule.Visibility = Visibility.Visible;
                            btnSchedule.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // No filter row is opened, but BuildOptionsRow still receives the group-by
                        // check box.
                        case 35://rptUserPermit
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            BuildOptionsRow(chkGroupBy);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderByDepartment });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Cases 36 and 37 are identical. They open the five visitor rows fRow17 to
                        // fRow21 and show the five visitor text fields, with no sort controls.
                        case 36://rptVisitor
                            fRow17.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow18.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow19.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow20.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow21.Height = new GridLength(30, GridUnitType.Pixel);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtVName.Visibility = Visibility.Visible;
                            txtVCompanyName.Visibility = Visibility.Visible;
                            txtVIDCardLicense.Visibility = Visibility.Visible;
                            txtVEmail.Visibility = Visibility.Visible;
                            txtVMobile.Visibility = Visibility.Visible;
                            break;

                        // Same rows and fields as case 36.
                        case 37://rptRosterPerson
                            fRow17.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow18.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow19.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow20.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow21.Height = new GridLength(30, GridUnitType.Pixel);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtVName.Visibility = Visibility.Visible;
                            txtVCompanyName.Visibility = Visibility.Visible;
                            txtVIDCardLicense.Visibility = Visibility.Visible;
                            txtVEmail.Visibility = Visibility.Visible;
                            txtVMobile.Visibility = Visibility.Visible;
                            break;

                        // Leaves fRow19 closed and txtVIDCardLicense hidden, keeping the other
                        // four visitor fields.
                        case 38://rptVisitorRecord
                            fRow17.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow18.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow20.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow21.Height = new GridLength(30, GridUnitType.Pixel);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtVName.Visibility = Visibility.Visible;
                            txtVCompanyName.Visibility = Visibility.Visible;
                            txtVEmail.Visibility = Visibility.Visible;
                            txtVMobile.Visibility = Visibility.Visible;
                            break;

                        // Three visitor rows (17, 18 and 21) with name, company and mobile only.
                        case 39://rptVisitorRecordExpired / rptVisitorPendingArrangement
                            fRow17.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow18.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow21.Height = new GridLength(30, GridUnitType.Pixel);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtVName.Visibility = Visibility.Visible;
                            txtVCompanyName.Visibility = Visibility.Visible;
                            txtVMobile.Visibility = Visibility.Visible;
                            break;

                        // Opens fRow22 for the report output combo instead of the contact-detail
                        // rows.
                        case 40://rptVisitorReport
                            fRow17.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow18.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow22.Height = new GridLength(30, GridUnitType.Pixel);

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtVName.Visibility = Visibility.Visible;
                            txtVCompanyName.Visibility = Visibility.Visible;
                            // cboVReportOutput is shown only by this case.
                            cboVReportOutput.Visibility = Visibility.Visible;
                            break;

                        // Same as the attendance base (fRow4, sort rows) but with no options row
                        // and no BuildOptionsRow call.
                        case 41://rptDailyAttendance_Access
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Payroll adds chkJobCost, which no other case passes to BuildOptionsRow.
                        case 42://rptPayroll
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // Four options are passed without opening fRow15, unlike most
                            // attendance cases.
                            BuildOptionsRow(chkGroupBy, chkShowZeroHour, chkRateHr, chkJobCost);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;
                        // Opens both the user/department row and the door row (fRow5) and shows
                        // both input pairs. Case numbers 45 and 46 have no label and reach
                        // default.
                        case 44://rptDoorStatus
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow5.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            // The incomplete-pair option is offered only by this report.
                            BuildOptionsRow(chkGroupBy, chkIncompletePair);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderByDepartment });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            txtDoor.Visibility = Visibility.Visible;
                            btnDoor.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Case 47 opens fRow24, sized to content, for the health screening options
                        // shown at the end of this branch.
                        case 47://rptHealthDeclaration
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow5.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow15.Height = new GridLength(30, GridUnitType.Auto);
                            // Auto sizing lets fRow24 fit the chkHealthOption check boxes.
                            fRow24.Height = new GridLength(30, GridUnitType.Auto);

                            BuildOptionsRow(chkGroupBy);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            txtDoor.Visibility = Visibility.Visible;
                            btnDoor.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            // Each check box in chkHealthOption is shown, then the all/either
                            // radio buttons and their label.
                            foreach (CheckEdit cked in chkHealthOption)
                            { cked.Visibility = Visibility.Visible; }
                            rbAllH.Visibility = Visibility.Visible;
                            rbEitherH.Visibility = Visibility.Visible;
                            lblHealthScreeningOption.Visibility = Visibility.Visible;
                            break;

                        // Snapshot health report: no door row and no health option row, but it
                        // adds the show-all-users option.
                        case 48://rptSnapshotHealthDeclaration
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow15.Height = new GridLength(30, GridUnitType.Auto);

                            // chkShowAllUsers is passed only by this case.
                            BuildOptionsRow(chkGroupBy, chkShowAllUsers);
                            LoadDropdownlistOrderBy(new string[] { strOrderByUser, strOrderBySchedule });

                            chkSendEmailUser.Visibility = Visibility.Visible;

                            txtUserDept.Visibility = Visibility.Visible;
                            btnUserDept.Visibility = Visibility.Visible;

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;
                            break;

                        // Case 49 changes its layout by product type. With
                        // SystemSettings.SoftwareType equal to _LI_DBMS it adds the door filter
                        // and a group-by-door option. Otherwise fRow15 stays at 0 pixels and the
                        // door row stays closed.
                        case 49://rptAccessByDate / rptAccess_ExportList_Generic / rptAccess_ExportList_Generic_2L
                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            // For example, under _LI_DBMS fRow15 becomes content-sized so the
                            // group-by-door option can show. Under any other type it is set back
                            // to 0 pixels, matching the reset above.
                            fRow15.Height = (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware._LI_DBMS) ? new GridLength(30, GridUnitType.Auto) : new GridLength(0, GridUnitType.Pixel);
                            fRow24.Height = new GridLength(30, GridUnitType.Auto);

                            // The same SoftwareType test is repeated so that the door row, its
                            // input pair and the option row open only together.
                            if (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware._LI_DBMS)
                            {
                                fRow5.Height = new GridLength(30, GridUnitType.Pixel);
                                txtDoor.Visibility = Visibility.Visible;
                                btnDoor.Visibility = Visibility.Visible;
                                BuildOptionsRow(chkGroupByDoor);
                            }
                            // Sort choices for this case are time, group and plate number, in that
                            // order.
                            LoadDropdownlistOrderBy(new string[] { strOrderByTime
                                , strOrderByGroup
                                , strOrderByPlateNo });

                            cboOrderBy.Visibility = Visibility.Visible;
                            cboDirection.Visibility = Visibility.Visible;

                            // Health screening options are shown whatever the software type, with
                            // fRow24 already opened above.
                            foreach (CheckEdit cked in chkHealthOption)
                            { cked.Visibility = Visibility.Visible; }
                            rbAllH.Visibility = Visibility.Visible;
                            rbEitherH.Visibility = Visibility.Visible;
                            lblHealthScreeningOption.Visibility = Visibility.Visible;
                            break;

                        // Reached for numbers with no case label, including 43, 45 and 46. It
                        // opens rows 1, 4 to 11 and 13 to 16 but makes no control visible, so the
                        // inputs reset above stay hidden in those rows.
                        default://ALL
                            fRow1.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow4.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow5.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow6.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow7.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow8.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow9.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow10.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow11.Height = new GridLength(30, GridUnitType.Pixel);

                            fRow13.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow14.Height = new GridLength(30, GridUnitType.Pixel);
                            fRow15.Height = new GridLength(30, GridUnitType.Auto);
                            fRow16.Height = new GridLength(30, GridUnitType.Auto);

                            // An empty array is passed, so the sort combo gets no choices for an
                            // unrecognised report.
                            LoadDropdownlistOrderBy(new string[] { });
                            break;
                    };

                    // Runs after the switch so that text set inside a case, such as lblSchedule or
                    // tbkWorkDoneInDays, is already in place. It is skipped entirely when no
                    // report is selected.
                    ApplyMultilingual();
                }
            }
            catch
            { }
        }
    }
}
