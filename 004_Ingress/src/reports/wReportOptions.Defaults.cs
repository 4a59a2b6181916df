/*
 * Fills the report options window with saved settings and resets its state. It first clears the
 * email settings, recipient lists and advanced filters, then picks a source by the values of
 * schedulerId and dtReportTemplate: one stored scheduler row fetched by id, the first row of an
 * already loaded template table, or no row at all, in which case report 1 is preselected. For each
 * filter section (device, department or user, door, zone, leave type, roster, schedule, event),
 * stored ids are looked up, turned into a list of names, and shown as control text plus a tooltip.
 * The method also sets the window's all_* flags, lists and dictionaries, then calls
 * InitObjectClass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Media;
using AppLib.Data.model;
using DevExpress.Xpf.Core;
using Ingress.lib;
using objEmail = Ingress.systemsetting.objActivityEmail;

namespace Ingress.reports
{
    public partial class wReportOptions : DXWindow
    {
        /// <summary>
        /// NoInlining tells the JIT to keep LoadDefault as a separate method instead of inlining it
        /// into callers. The method reads only the fields schedulerId and dtReportTemplate to
        /// choose what to load, so callers must set them before calling it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDefault()
        {
            // Every step below sits inside this try, and the catch shows the error message. If any
            // lookup or conversion throws, the controls already filled keep their new values, the
            // rest keep their reset or earlier values, and InitObjectClass at the end is not reached.
            try
            {
                // The email checkbox, body and subject are cleared first because only the
                // scheduler branch sets all three. The template branch sets body and subject only,
                // and the report-1 branches set none, so without this reset those paths would keep
                // values from an earlier load.
                this.chkSendEmailUser.IsChecked = false;
                emailSetting.email_body = "";
                emailSetting.email_subject = "";

                // Both recipient lists must be emptied here because the scheduler branch only
                // appends to them. Without the clear, loading the same scheduler twice would show
                // every recipient twice, and switching to a template would keep the previous
                // scheduler's recipients.
                emailList.Clear();
                otherEmailList.Clear();
                // The two advanced filter strings are blanked so the report-1 branches start with
                // no filter. The scheduler and template branches overwrite both near their end.
                advancedFilter1 = "";
                advancedFilter2 = "";

                // The user's language mode is read into a field on every load, before any branch,
                // so it is set even when the later steps throw.
                this.userLanguage = AppLib.Data.Function.GetSystemUserIDModeLanguage();


                //reset
                this.cboReportName.EditValue = null;

                // The branch is chosen by two fields. No scheduler id and no template preselects
                // report 1. A scheduler id with no template loads the stored scheduler. No
                // scheduler id with a template of at least one row copies that row. No scheduler
                // id with an empty template also preselects report 1. When both a scheduler id and
                // a template are set, no branch runs and the report combo stays null from the
                // reset above.
                if (schedulerId == "" && dtReportTemplate == null)
                {
                    // EditValue is set to the report key 1, not to a list position. The template
                    // branch does the same with its k value, so EditValue is matched against the
                    // combo's values rather than its row order.
                    this.cboReportName.EditValue = 1;
                }
                else if (schedulerId != "" && dtReportTemplate == null)
                {
                    // The scheduler table is disposed by the using block. Only row 0 is read, so
                    // if the lookup returns several rows for one id, the later rows are ignored.
                    using (DataTable data = AppLib.Data.Function.GetReportScheduler(schedulerId))
                    {
                        // Every field below is filled only when a row came back. With no row, the
                        // else branch at the end selects the first report and clears the scheduler
                        // id.
                        if (data.Rows.Count > 0)
                        {
                            // j becomes the report key. It falls back to 1 when the stored report
                            // column is null or blank, and is otherwise converted with
                            // clsCommon.ToInt. For example, a blank value gives 1 and a stored
                            // "12" gives 12.
                            int j;
                            if (data == null)
                                j = 1;
                            else if (!(data.Rows.Count > 0))
                                j = 1;
                            else if (data.Rows[0][StringTable.Get(925826)] == null)
                                j = 1;
                            else if (string.IsNullOrWhiteSpace(data.Rows[0][StringTable.Get(925852)].ToString()))
                                j = 1;
                            else
                                j = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(925878)]);

                            // Keys 35 and 43 are never loaded as the selected report; either
                            // becomes 1. For example, a stored 43 shows report 1, while 42 or 44
                            // stay as stored.
                            if (j == 35 || j == 43)
                                j = 1;

                            this.cboReportName.EditValue = j;
                            // These combo boxes take a stored number as a SelectedIndex, so each
                            // stored value must match the item's position in its combo box.
                            // Reordering the combo items would change which option a saved
                            // scheduler shows.
                            this.cboEvery.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(925904)]);
                            this.cboData.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(925918)]);
                            // Only this branch sets the enabled checkbox. It is checked when the
                            // stored text equals one fixed string from StringTable. The template
                            // branch leaves it as it was.
                            this.cboEnabled.IsChecked = data.Rows[0][StringTable.Get(925930)].ToString() == StringTable.Get(925948);
                            this.txtDesc.Text = data.Rows[0][StringTable.Get(925954)].ToString();
                            this.txtRuntime.Text = data.Rows[0][StringTable.Get(925980)].ToString();
                            this.cboDirection.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(925998)]);
                            this.cboOrderBy.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(926028)]);
                            this.cboAccessType.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(926054)]);
                            this.cboModule.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(926088)]);
                            // The raw stored string goes straight to the designation combo's
                            // GetDesignation, which picks its own selection from that string.
                            string dow = data.Rows[0][StringTable.Get(926112)].ToString();
                            this.cboDesignation.GetDesignation(dow);

                            //Schedule
                            if (data.Rows[0][StringTable.Get(926146)].ToString() == "")
                            {
                                this.txtStartRun.DisplayDate_Empty();
                            }
                            else
                            {
                                this.txtStartRun.DisplayDate(data.Rows[0][StringTable.Get(926168)].ToString());
                            }

                            // A stored format value of 8 is shown as export format index 0. Any
                            // other value sets the index from a ToInt conversion read from the
                            // row, so a stored 3 selects index 3.
                            int selFormat = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(926190)]);
                            if (selFormat == 8)
                                this.cboExportFormat.SelectedIndex = 0;
                            else
                                this.cboExportFormat.SelectedIndex = AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(926220)]);

                            // The stored language text is mapped to a combo index by
                            // LanguageHelper.ComboBoxLanguageSelect rather than used as an index
                            // directly.
                            this.cboLanguage.SelectedIndex = LanguageHelper.ComboBoxLanguageSelect(data.Rows[0][StringTable.Get(926250)].ToString());

                            #region device

                            // A non-empty device column means a specific selection. deviceIDs
                            // keeps the raw stored ids, while device_filters and SelectedDevice
                            // both receive the string returned by GetReportSchedulerDetail_Device
                            // for those ids.
                            if (data.Rows[0][StringTable.Get(926284)].ToString() != "")
                            {
                                this.all_device = false;
                                this.deviceIDs = data.Rows[0][StringTable.Get(926308)].ToString();
                                string devices = AppLib.Data.Function.GetReportSchedulerDetail_Device(this.deviceIDs);
                                this.device_filters = devices;
                                this.SelectedDevice = devices;

                                // The looked-up device string is split on commas into deviceList.
                                // The Report_tbDisplayFormat_* helpers then build the box text and
                                // a tooltip list from it. A result with no comma gives a one-item
                                // list.
                                this.deviceList = this.SelectedDevice.Split(',').ToList<string>();
                                this.deviceText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.deviceList);
                                this.deviceTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.deviceList);
                                this.txtDevice.Text = this.deviceText;
                                this.txtDevice.ToolTip = this.deviceTooltip;
                            }
                            else
                            {
                                // When no devices are stored, the text, deviceIDs and
                                // device_filters all hold lookup_txtAll_Text, the tooltip is
                                // removed, and all_device is set. The displayed "all" text and the
                                // id fields therefore share one value.
                                this.txtDevice.Text = lookup_txtAll_Text;
                                this.deviceIDs = lookup_txtAll_Text;
                                this.device_filters = lookup_txtAll_Text;
                                this.txtDevice.ToolTip = null;
                                all_device = true;
                            }

                            #endregion device

                            #region department

                            // The four department cases are tested in order and the first match
                            // wins. Two fixed markers both mean "all" and differ only in
                            // include_subdept (false, then true). After them come stored
                            // department ids, then stored user ids, and finally "all" with no
                            // subdepartments.
                            if (data.Rows[0][StringTable.Get(926332)].ToString() == StringTable.Get(926364))
                            {
                                this.txtUserDept.Text = lookup_txtAll_Text;
                                this.txtUserDept.ToolTip = null;
                                all_dept = true;
                                include_subdept = false;
                            }
                            else if (data.Rows[0][StringTable.Get(926370)].ToString() == StringTable.Get(926390))
                            {
                                this.txtUserDept.Text = lookup_txtAll_Text;
                                this.txtUserDept.ToolTip = null;
                                all_dept = true;
                                include_subdept = true;
                            }
                            else if (data.Rows[0][StringTable.Get(926396)].ToString() != "")
                            {
                                this.all_dept = false;
                                include_subdept = false;

                                // The department ids are resolved to a table, and one named column
                                // is projected into departmentList. The tooltip is a translated
                                // heading from PopulateMultilangual, a fixed suffix, a line break,
                                // and the formatted list.
                                this.dtDepartment = AppLib.Data.Function.GetDepartmentNameByDepartmentId(data.Rows[0][StringTable.Get(926428)].ToString());
                                this.departmentList = this.dtDepartment.AsEnumerable().Select(c => c.Field<string>(StringTable.Get(879))).ToList<string>();
                                this.departmentText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.departmentList);
                                this.departmentTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.departmentList);
                                this.txtUserDept.Text = this.departmentText;
                                this.txtUserDept.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(926460)) + StringTable.Get(926484) + Environment.NewLine + this.departmentTooltip;
                            }
                            else if (data.Rows[0][StringTable.Get(926494)].ToString() != "")
                            {
                                // The user case sets include_subdept to true, like the second
                                // "all" marker. dtUser is sorted by one column and projected to
                                // another, so list_user, the box text and the tooltip follow that
                                // sort order, not the stored order.
                                this.all_dept = false;
                                include_subdept = true;

                                this.dtUser = AppLib.lib.clsFuncs.GetReportSchedulerDetail_User(data.Rows[0][StringTable.Get(926514)].ToString());
                                this.list_user = this.dtUser.AsEnumerable().OrderBy(c => c.Field<string>(StringTable.Get(981))).Select(c => c.Field<string>(StringTable.Get(995))).ToList<string>();
                                this.userText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.list_user);
                                this.userTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.list_user);
                                this.txtUserDept.Text = this.userText;
                                this.txtUserDept.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(926534)) + StringTable.Get(926546) + Environment.NewLine + this.userTooltip;
                            }
                            else
                            {
                                // Falls back to "all" when none of the department or user columns
                                // match, clearing the tooltip so no stale list remains from an
                                // earlier load.
                                this.txtUserDept.Text = lookup_txtAll_Text;
                                this.txtUserDept.ToolTip = null;
                                all_dept = true;
                                include_subdept = false;
                            }
                            #endregion department

                            #region door

                            // Stored door ids are resolved to dt_Door. clsCommon.GetQueryString
                            // with argument 1 turns that table into rDataDoor, which is split on
                            // commas into doorList for the text and tooltip. The zone, leave type,
                            // roster and schedule sections below follow the same pattern with
                            // their own fields.
                            if (data.Rows[0][StringTable.Get(926556)].ToString() != "")
                            {
                                this.all_door = false;
                                this.dt_Door = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Door(data.Rows[0][StringTable.Get(926576)].ToString());
                                this.rDataDoor = AppLib.lib.clsCommon.GetQueryString(this.dt_Door, 1);
                                this.doorList = this.rDataDoor.Split(',').ToList<string>();
                                this.doorText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.doorList);
                                this.doorTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.doorList);
                                this.txtDoor.Text = this.doorText;
                                this.txtDoor.ToolTip = this.doorTooltip;
                            }
                            else
                            {
                                // An empty door column resets the box to the "all" text, drops the
                                // tooltip and sets all_door. Unlike the device case, the dt_Door
                                // and rDataDoor fields are left as they were.
                                this.txtDoor.Text = lookup_txtAll_Text;
                                this.txtDoor.ToolTip = null;
                                all_door = true;
                            }

                            #endregion door

                            #region zone

                            // Same lookup, GetQueryString and split pattern as doors, stored in
                            // dt_Zone, rDataZone and zoneList. An empty column sets all_zone and
                            // shows the "all" text in the zone type box.
                            if (data.Rows[0][StringTable.Get(926596)].ToString() != "")
                            {
                                this.all_zone = false;
                                this.dt_Zone = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Zone(data.Rows[0][StringTable.Get(926626)].ToString());
                                this.rDataZone = AppLib.lib.clsCommon.GetQueryString(this.dt_Zone, 1);
                                this.zoneList = this.rDataZone.Split(',').ToList<string>();
                                this.zoneText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.zoneList);
                                this.zoneTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.zoneList);
                                this.txtZoneType.Text = this.zoneText;
                                this.txtZoneType.ToolTip = this.zoneTooltip;
                            }
                            else
                            {
                                this.txtZoneType.Text = lookup_txtAll_Text;
                                this.txtZoneType.ToolTip = null;
                                all_zone = true;
                            }

                            #endregion zone

                            #region leave type

                            // Leave types follow the door pattern. dt_LeaveType is looked up from
                            // the stored ids, and GetQueryString with 1 produces the comma string
                            // behind leaveTypeList and its text and tooltip.
                            if (data.Rows[0][StringTable.Get(926656)].ToString() != "")
                            {
                                this.all_leavetype = false;
                                this.dt_LeaveType = AppLib.lib.clsFuncs.GetReportSchedulerDetail_LeaveType(data.Rows[0][StringTable.Get(926686)].ToString());
                                this.rDataLeaveType = AppLib.lib.clsCommon.GetQueryString(this.dt_LeaveType, 1);
                                this.leaveTypeList = this.rDataLeaveType.Split(',').ToList<string>();
                                this.leaveTypeText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.leaveTypeList);
                                this.leaveTypeTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.leaveTypeList);
                                this.txtLeaveType.Text = this.leaveTypeText;
                                this.txtLeaveType.ToolTip = this.leaveTypeTooltip;
                            }
                            else
                            {
                                this.txtLeaveType.Text = lookup_txtAll_Text;
                                this.txtLeaveType.ToolTip = null;
                                all_leavetype = true;
                            }

                            #endregion leave type

                            #region roster

                            // Rosters follow the same pattern. The resulting text and tooltip go
                            // to the group duty roster box, and all_roster is false only when
                            // roster ids are stored.
                            if (data.Rows[0][StringTable.Get(926716)].ToString() != "")
                            {
                                this.all_roster = false;
                                this.dt_Roster = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Roster(data.Rows[0][StringTable.Get(926740)].ToString());
                                this.rDataRoster = AppLib.lib.clsCommon.GetQueryString(this.dt_Roster, 1);
                                this.rosterList = this.rDataRoster.Split(',').ToList<string>();
                                this.rosterText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.rosterList);
                                this.rosterTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.rosterList);
                                this.txtGroupDutyRoster.Text = this.rosterText;
                                this.txtGroupDutyRoster.ToolTip = this.rosterTooltip;
                            }
                            else
                            {
                                this.txtGroupDutyRoster.Text = lookup_txtAll_Text;
                                this.txtGroupDutyRoster.ToolTip = null;
                                all_roster = true;
                            }

                            #endregion roster

                            #region Schedule

                            // Schedules follow the same pattern through dt_Schedule, rDataSchedule
                            // and scheduleList. all_schedule is cleared only when a value is
                            // stored.
                            if (data.Rows[0][StringTable.Get(926764)].ToString() != "")
                            {
                                this.all_schedule = false;
                                this.dt_Schedule = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Schedule(data.Rows[0][StringTable.Get(926792)].ToString());
                                this.rDataSchedule = AppLib.lib.clsCommon.GetQueryString(this.dt_Schedule, 1);
                                this.scheduleList = this.rDataSchedule.Split(',').ToList<string>();
                                this.scheduleText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.scheduleList);
                                this.scheduleTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.scheduleList);
                                this.txtSchedule.Text = this.scheduleText;
                                this.txtSchedule.ToolTip = this.scheduleTooltip;
                            }
                            else
                            {
                                this.txtSchedule.Text = lookup_txtAll_Text;
                                this.txtSchedule.ToolTip = null;
                                all_schedule = true;
                            }

                            #endregion Schedule

                            #region Event

                            // The two event kinds are tracked by separate flags. A non-empty
                            // column clears the flag, but the dictionary is reloaded only when the
                            // value also differs from a fixed marker. When it equals the marker,
                            // dictEvent2 keeps the entries it held before this call, and the
                            // concatenation below still reads them.
                            if (data.Rows[0][StringTable.Get(926820)].ToString() != "")
                            {
                                all_ingressusEvents_query = false;
                                if (data.Rows[0][StringTable.Get(926854)].ToString() != StringTable.Get(926888))
                                {
                                    dictEvent2 = AppLib.lib.clsFuncs.GerReportSchedulerDetail_StandAloneEvent(data.Rows[0][StringTable.Get(926896)].ToString());
                                }
                            }
                            else
                            {
                                all_ingressusEvents_query = true;
                            }

                            // The second event kind uses the same rule for all_systemEvents_query
                            // and dictEvent. The flags and dictionaries are set independently, so
                            // one kind can be "all" while the other holds a list.
                            if (data.Rows[0][StringTable.Get(926930)].ToString() != "")
                            {
                                all_systemEvents_query = false;
                                if (data.Rows[0][StringTable.Get(926974)].ToString() != StringTable.Get(927018))
                                {
                                    dictEvent = AppLib.lib.clsFuncs.GerReportSchedulerDetail_IngressusEvent(data.Rows[0][StringTable.Get(927026)].ToString());
                                }
                            }
                            else
                            {
                                all_systemEvents_query = true;
                            }

                            // The box shows the "all" text only when both event flags are true. If
                            // either kind has a stored selection, the box lists entries from both
                            // dictionaries.
                            if (all_systemEvents_query && all_ingressusEvents_query)
                            {
                                this.txtEvent.Text = lookup_txtAll_Text;
                                this.txtEvent.ToolTip = null;
                            }
                            else
                            {
                                //concat
                                StringBuilder sb = new StringBuilder();
                                // Values from dictEvent come first, then values from dictEvent2,
                                // each followed by a separator string from StringTable. Keys are
                                // not used. If no entries exist, the builder stays empty and the
                                // Remove step is skipped.
                                foreach (KeyValuePair<string, string> vara in dictEvent)
                                {
                                    sb.Append(vara.Value + StringTable.Get(927070));
                                }
                                foreach (KeyValuePair<string, string> varb in dictEvent2)
                                {
                                    sb.Append(varb.Value + StringTable.Get(927078));
                                }
                                if (sb.Length > 0)
                                {
                                    // The last character appended is removed so the joined text
                                    // does not end with a separator. For example, if each value is
                                    // followed by a one-character separator, "A" plus separator
                                    // plus "B" plus separator becomes "A" plus separator plus "B".
                                    sb.Remove(sb.Length - 1, 1);
                                }
                                this.SelectedEvent = sb.ToString();
                                // The joined text is split on commas into eventList, which drives
                                // the box text and tooltip the same way the other sections do.
                                this.eventList = this.SelectedEvent.Split(',').ToList<string>();
                                this.eventText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.eventList);
                                this.eventTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.eventList);
                                this.txtEvent.Text = this.eventText;
                                this.txtEvent.ToolTip = this.eventTooltip;
                            }

                            #endregion Event

                            #region Export Options

                            // A stored export options string is parsed by GetExportOptions. An
                            // empty column gives a new objExportOptions, so options from an
                            // earlier load never carry over in this branch.
                            if (data.Rows[0][StringTable.Get(927086)].ToString() != "")
                            {
                                exportOptions = AppLib.Data.Function.GetExportOptions(data.Rows[0][StringTable.Get(927126)].ToString());
                            }
                            else
                            {
                                exportOptions = new objExportOptions();
                            }

                            #endregion Export Options

                            #region Preference Options

                            // Three group checkboxes are unchecked first, and the next two are
                            // checked only when a condition holds. The door grouping checkbox is
                            // later assigned directly from its own column.
                            this.chkGroupByDoor.IsChecked = false;
                            this.chkGroupByRoster.IsChecked = false;
                            this.chkGroupBy.IsChecked = false;

                            // Each of these group checkboxes is checked if either of two column
                            // comparisons matches, so either stored value turns the option on.
                            if (data.Rows[0][StringTable.Get(927166)].ToString() == StringTable.Get(927192) || data.Rows[0][StringTable.Get(927198)].ToString() == StringTable.Get(927224))
                                this.chkGroupByRoster.IsChecked = true;

                            if (data.Rows[0][StringTable.Get(927230)].ToString() == StringTable.Get(927256) || data.Rows[0][StringTable.Get(927262)].ToString() == StringTable.Get(927288))
                                this.chkGroupBy.IsChecked = true;

                            // Each preference checkbox is checked when its column equals a fixed
                            // string, and unchecked otherwise, including for empty or DBNull
                            // values, whose ToString gives an empty string.
                            this.chkWorkOTTotal.IsChecked = data.Rows[0][StringTable.Get(927294)].ToString() == StringTable.Get(927332);
                            this.chkRateHr.IsChecked = data.Rows[0][StringTable.Get(927338)].ToString() == StringTable.Get(927368);
                            this.chkClockingCount.IsChecked = data.Rows[0][StringTable.Get(927374)].ToString() == StringTable.Get(927414);
                            this.chkInOutClocking.IsChecked = data.Rows[0][StringTable.Get(927420)].ToString() == StringTable.Get(927462);
                            this.chkRemark.IsChecked = data.Rows[0][StringTable.Get(927468)].ToString() == StringTable.Get(927492);
                            // This checkbox is inverted compared with its neighbours. It is
                            // checked for any value except the compared string, so an empty column
                            // leaves it checked.
                            this.chkOriClocking.IsChecked = data.Rows[0][StringTable.Get(927498)].ToString() == StringTable.Get(927534) ? false : true;
                            this.chkWorkDoneInDays.IsChecked = data.Rows[0][StringTable.Get(927540)].ToString() == StringTable.Get(927586);
                            this.chkShowDevice.IsChecked = data.Rows[0][StringTable.Get(927592)].ToString() == StringTable.Get(927636);
                            this.chkUser.IsChecked = data.Rows[0][StringTable.Get(927642)].ToString() == StringTable.Get(927672);
                            this.chkScheduleCount.IsChecked = data.Rows[0][StringTable.Get(927678)].ToString() == StringTable.Get(927710);
                            this.chkIncompletePair.IsChecked = data.Rows[0][StringTable.Get(927716)].ToString() == StringTable.Get(927756);
                            this.chkDetailedShort.IsChecked = data.Rows[0][StringTable.Get(927762)].ToString() == StringTable.Get(927800);
                            this.chkShowZeroHour.IsChecked = data.Rows[0][StringTable.Get(927806)].ToString() == StringTable.Get(927836);
                            this.chkLeaveInHours.IsChecked = data.Rows[0][StringTable.Get(927842)].ToString() == StringTable.Get(927874);
                            this.chkJobCost.IsChecked = data.Rows[0][StringTable.Get(927880)].ToString() == StringTable.Get(927908);
                            this.chkGroupByDoor.IsChecked = data.Rows[0][StringTable.Get(927914)].ToString() == StringTable.Get(927952);
                            this.chkShowAllUsers.IsChecked = data.Rows[0][StringTable.Get(927958)].ToString() == StringTable.Get(927998);
                            this.chkDisablePageBreak.IsChecked = data.Rows[0][StringTable.Get(928004)].ToString() == StringTable.Get(928052);
                            this.chkShowSummary.IsChecked = data.Rows[0][StringTable.Get(928058)].ToString() == StringTable.Get(928102);

                            #region Tardiness Options

                            // The stored tardiness text is split by GetTardinessOptionBySplit and
                            // mapped to a TardinessOptions object. Its fields set the seven
                            // checkboxes, the operator index and the total text.
                            string[] strResult = GetTardinessOptionBySplit(data.Rows[0][StringTable.Get(928108)].ToString());
                            TardinessOptions objTardinessOptions = GetTardinessOption(strResult);

                            this.chkAbsent.IsChecked = objTardinessOptions.Absent;
                            this.chkEarlyOut.IsChecked = objTardinessOptions.EarlyOut;
                            this.chkExtendedBreak.IsChecked = objTardinessOptions.ExtendedBreak;
                            this.chkLateIn.IsChecked = objTardinessOptions.LateIn;
                            this.chkMissPunch.IsChecked = objTardinessOptions.MissPunch;
                            this.chkOnLeave.IsChecked = objTardinessOptions.OnLeave;
                            this.chkOvertime.IsChecked = objTardinessOptions.Overtime;
                            // The two radio buttons always receive opposite values from the single
                            // RadioButtonAll flag, so exactly one of them ends up checked.
                            this.rbAll.IsChecked = objTardinessOptions.RadioButtonAll;
                            this.rbEither.IsChecked = !objTardinessOptions.RadioButtonAll;
                            this.cboOperator.SelectedIndex = objTardinessOptions.ComboBoxOperatorIndex;
                            this.txtTotal.Text = objTardinessOptions.Total;

                            #endregion Tardiness Options

                            #region Health Screening Options

                            // Health screening uses the same split-then-map approach.
                            // RadioButtonAll drives both radio buttons, and the temperature and
                            // mask flags set their checkboxes.
                            string[] strResult2 = GetHealthScreeningOptionBySplit(data.Rows[0][StringTable.Get(928138)].ToString());
                            HealthScreeningOption objHealthScreeningOption = GetHealthScreeningOption(strResult2);
                            this.rbAllH.IsChecked = objHealthScreeningOption.RadioButtonAll;
                            this.rbEitherH.IsChecked = !objHealthScreeningOption.RadioButtonAll;
                            this.chkTemperature.IsChecked = objHealthScreeningOption.OverTemperatureThreshold;
                            this.chkMask.IsChecked = objHealthScreeningOption.WithoutMask;
                            #endregion

                            #region attendance option

                            // Each attendance summary checkbox is set by GetAttSummaryOption from
                            // a row value and a fixed offset. The offsets step by 2 from 0 to 30
                            // across the sixteen calls, so each checkbox is tied to its own even
                            // offset.
                            this.chkWorkrateAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928182)].ToString(), 0);
                            this.chkTotalDaysAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928216)].ToString(), 2);
                            this.chkPresentAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928250)].ToString(), 4);
                            this.chkWorkdayPresentAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928284)].ToString(), 6);
                            this.chkRestdayAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928318)].ToString(), 8);
                            this.chkOffdayAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928352)].ToString(), 10);
                            this.chkAbsentAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928386)].ToString(), 12);
                            this.chkLeaveTaken.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928420)].ToString(), 14);
                            this.chkLateInAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928454)].ToString(), 16);
                            this.chkEarlyOutAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928488)].ToString(), 18);
                            this.chkMissPunchAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928522)].ToString(), 20);
                            this.chkScheAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928556)].ToString(), 22);
                            this.chkWorkdayOTAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928590)].ToString(), 24);
                            this.chkHolidatOTAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928624)].ToString(), 26);
                            this.chkRestdayOTAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928658)].ToString(), 28);
                            this.chkOffdayOTAtt.IsChecked = GetAttSummaryOption(data.Rows[0][StringTable.Get(928692)].ToString(), 30);
                            #endregion

                            #endregion Preference Options

                            #region Send Email

                            // This re-sets what the reset at the top cleared: the send-to-user
                            // checkbox from a fixed-string comparison, and the email body and
                            // subject copied as stored text.
                            this.chkSendEmailUser.IsChecked = data.Rows[0][StringTable.Get(928726)].ToString() == StringTable.Get(928758);
                            emailSetting.email_body = data.Rows[0][StringTable.Get(928764)].ToString();
                            emailSetting.email_subject = data.Rows[0][StringTable.Get(928788)].ToString();
                            // Recipients are fetched by schedulerId, and the table is disposed by
                            // the using block. Each row is put into exactly one of the two lists
                            // according to one column's comparison with a fixed string, and every
                            // entry is given a black brush.
                            using (DataTable dtEmail = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Email(schedulerId))
                            {
                                if (dtEmail.Rows.Count > 0)
                                {
                                    foreach (DataRow row in dtEmail.Rows)
                                    {
                                        if (row[StringTable.Get(928818)].ToString() == StringTable.Get(928830))
                                        {
                                            otherEmailList.Add(new objEmail()
                                            {
                                                Email = row[StringTable.Get(928836)].ToString(),
                                                Display = row[StringTable.Get(928850)].ToString(),
                                                Name = row[StringTable.Get(928864)].ToString(),
                                                Color = Brushes.Black
                                            });
                                        }
                                        else
                                        {
                                            emailList.Add(new objEmail()
                                            {
                                                Email = row[StringTable.Get(928878)].ToString(),
                                                Display = row[StringTable.Get(928892)].ToString(),
                                                Name = row[StringTable.Get(928906)].ToString(),
                                                Color = Brushes.Black
                                            });
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Additional Options

                            #region Advanced Options

                            // The advanced filter strings are copied as stored. An empty or DBNull
                            // column gives an empty string.
                            advancedFilter1 = data.Rows[0][StringTable.Get(928920)].ToString();
                            advancedFilter2 = data.Rows[0][StringTable.Get(928950)].ToString();

                            // The five visitor text boxes take the stored values as plain text,
                            // with no lookup or conversion.
                            this.txtVCompanyName.Text = data.Rows[0][StringTable.Get(928974)].ToString();
                            this.txtVEmail.Text = data.Rows[0][StringTable.Get(929000)].ToString();
                            this.txtVIDCardLicense.Text = data.Rows[0][StringTable.Get(929022)].ToString();
                            this.txtVMobile.Text = data.Rows[0][StringTable.Get(929070)].ToString();
                            this.txtVName.Text = data.Rows[0][StringTable.Get(929094)].ToString();

                            // The report output index is 0 when the column is empty, and otherwise
                            // comes from ToInt. For example, "" gives 0 and "2" gives 2.
                            this.cboVReportOutput.SelectedIndex = data.Rows[0][StringTable.Get(929114)].ToString() == "" ? 0 : AppLib.lib.clsCommon.ToInt(data.Rows[0][StringTable.Get(929152)].ToString());
                            #endregion Advanced Options

                            #endregion Additional Options
                        }
                        else
                        {
                            // With no stored row, the first report is selected by position rather
                            // than by key, and schedulerId is cleared. A later LoadDefault call
                            // then takes the no-scheduler branches.
                            this.cboReportName.SelectedIndex = 0;
                            this.schedulerId = "";
                        }
                    }
                }
                else if (schedulerId == "" && dtReportTemplate != null && dtReportTemplate.Rows.Count > 0)
                {
                    // k is worked out like j in the scheduler branch. It falls back to 1 for a
                    // null or blank report column, is otherwise converted with ToInt, and keys 35
                    // and 43 are replaced by 1.
                    int k;
                    if (!(dtReportTemplate.Rows.Count > 0))
                        k = 1;
                    else if (dtReportTemplate.Rows[0][StringTable.Get(929190)] == null)
                        k = 1;
                    else if (string.IsNullOrWhiteSpace(dtReportTemplate.Rows[0][StringTable.Get(929216)].ToString()))
                        k = 1;
                    else
                        k = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929242)]);

                    if (k == 35 || k == 43)
                        k = 1;

                    this.cboReportName.EditValue = k;
                    // The template branch fills the same combos, description, run time,
                    // designation, start date, export format and language as the scheduler branch,
                    // using the same rules. It does not touch the enabled checkbox or
                    // exportOptions.
                    this.cboEvery.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929268)]);
                    this.cboData.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929282)]);
                    this.txtDesc.Text = dtReportTemplate.Rows[0][StringTable.Get(929294)].ToString();
                    this.txtRuntime.Text = dtReportTemplate.Rows[0][StringTable.Get(929320)].ToString();
                    this.cboDirection.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929338)]);
                    this.cboOrderBy.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929368)]);
                    this.cboAccessType.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929394)]);
                    this.cboModule.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929428)]);
                    string dow = dtReportTemplate.Rows[0][StringTable.Get(929452)].ToString();
                    this.cboDesignation.GetDesignation(dow);

                    //Schedule
                    if (dtReportTemplate.Rows[0][StringTable.Get(929486)].ToString() == "")
                    {
                        this.txtStartRun.DisplayDate_Empty();
                    }
                    else
                    {
                        this.txtStartRun.DisplayDate(dtReportTemplate.Rows[0][StringTable.Get(929508)].ToString());
                    }

                    int selFormat = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929530)]);
                    if (selFormat == 8)
                        this.cboExportFormat.SelectedIndex = 0;
                    else
                        this.cboExportFormat.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(929560)]);

                    this.cboLanguage.SelectedIndex = LanguageHelper.ComboBoxLanguageSelect(dtReportTemplate.Rows[0][StringTable.Get(929590)].ToString());

                    #region device

                    // Devices are resolved exactly as in the scheduler branch. deviceIDs keeps the
                    // raw template value, and device_filters and SelectedDevice hold the looked-up
                    // string.
                    if (dtReportTemplate.Rows[0][StringTable.Get(929624)].ToString() != "")
                    {
                        this.all_device = false;
                        this.deviceIDs = dtReportTemplate.Rows[0][StringTable.Get(929648)].ToString();

                        string devices = AppLib.Data.Function.GetReportSchedulerDetail_Device(this.deviceIDs);
                        this.device_filters = devices;
                        this.SelectedDevice = devices;

                        this.deviceList = this.SelectedDevice.Split(',').ToList<string>();
                        this.deviceText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.deviceList);
                        this.deviceTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.deviceList);
                        this.txtDevice.Text = this.deviceText;
                        this.txtDevice.ToolTip = this.deviceTooltip;
                    }
                    else
                    {
                        this.txtDevice.Text = lookup_txtAll_Text;
                        this.deviceIDs = lookup_txtAll_Text;
                        this.device_filters = lookup_txtAll_Text;
                        this.txtDevice.ToolTip = null;
                        all_device = true;
                    }

                    #endregion device

                    #region department

                    // The template department section has only three cases: stored department ids,
                    // stored user ids, or "all" with include_subdept false. Unlike the scheduler
                    // branch, it tests no "all" markers first.
                    if (dtReportTemplate.Rows[0][StringTable.Get(929672)].ToString() != "")
                    {
                        this.all_dept = false;
                        include_subdept = false;

                        this.dtDepartment = AppLib.Data.Function.GetDepartmentNameByDepartmentId(dtReportTemplate.Rows[0][StringTable.Get(929704)].ToString());
                        this.departmentList = this.dtDepartment.AsEnumerable().Select(c => c.Field<string>(StringTable.Get(3099))).ToList<string>();
                        this.departmentText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.departmentList);
                        this.departmentTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.departmentList);
                        this.txtUserDept.Text = this.departmentText;
                        this.txtUserDept.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(929736)) + StringTable.Get(929760) + Environment.NewLine + this.departmentTooltip;
                    }
                    else if (dtReportTemplate.Rows[0][StringTable.Get(929770)].ToString() != "")
                    {
                        this.all_dept = false;
                        include_subdept = true;

                        this.dtUser = AppLib.lib.clsFuncs.GetReportSchedulerDetail_User(dtReportTemplate.Rows[0][StringTable.Get(929790)].ToString());
                        // Users are sorted by one column and projected to another before
                        // formatting, so the box text follows the sort order of that column.
                        this.list_user = this.dtUser.AsEnumerable().OrderBy(c => c.Field<string>(StringTable.Get(3201))).Select(c => c.Field<string>(StringTable.Get(3215))).ToList<string>();
                        this.userText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.list_user);
                        this.userTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.list_user);
                        this.txtUserDept.Text = this.userText;
                        this.txtUserDept.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(929810)) + StringTable.Get(929822) + Environment.NewLine + this.userTooltip;
                    }
                    else
                    {
                        this.txtUserDept.Text = lookup_txtAll_Text;
                        this.txtUserDept.ToolTip = null;
                        all_dept = true;
                        include_subdept = false;
                    }
                    #endregion department

                    #region door

                    // Doors, zones, leave types, rosters and schedules repeat the scheduler
                    // branch's lookup, GetQueryString with argument 1, and comma split, reading
                    // their ids from the template row.
                    if (dtReportTemplate.Rows[0][StringTable.Get(929832)].ToString() != "")
                    {
                        this.all_door = false;
                        this.dt_Door = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Door(dtReportTemplate.Rows[0][StringTable.Get(929852)].ToString());
                        this.rDataDoor = AppLib.lib.clsCommon.GetQueryString(this.dt_Door, 1);
                        this.doorList = this.rDataDoor.Split(',').ToList<string>();
                        this.doorText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.doorList);
                        this.doorTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.doorList);
                        this.txtDoor.Text = this.doorText;
                        this.txtDoor.ToolTip = this.doorTooltip;
                    }
                    else
                    {
                        this.txtDoor.Text = lookup_txtAll_Text;
                        this.txtDoor.ToolTip = null;
                        all_door = true;
                    }

                    #endregion door

                    #region zone

                    if (dtReportTemplate.Rows[0][StringTable.Get(929872)].ToString() != "")
                    {
                        this.all_zone = false;
                        this.dt_Zone = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Zone(dtReportTemplate.Rows[0][StringTable.Get(929902)].ToString());
                        this.rDataZone = AppLib.lib.clsCommon.GetQueryString(this.dt_Zone, 1);
                        this.zoneList = this.rDataZone.Split(',').ToList<string>();
                        this.zoneText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.zoneList);
                        this.zoneTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.zoneList);
                        this.txtZoneType.Text = this.zoneText;
                        this.txtZoneType.ToolTip = this.zoneTooltip;
                    }
                    else
                    {
                        this.txtZoneType.Text = lookup_txtAll_Text;
                        this.txtZoneType.ToolTip = null;
                        all_zone = true;
                    }
                    #endregion zone

                    #region leave type

                    if (dtReportTemplate.Rows[0][StringTable.Get(929932)].ToString() != "")
                    {
                        this.all_leavetype = false;
                        this.dt_LeaveType = AppLib.lib.clsFuncs.GetReportSchedulerDetail_LeaveType(dtReportTemplate.Rows[0][StringTable.Get(929962)].ToString());
                        this.rDataLeaveType = AppLib.lib.clsCommon.GetQueryString(this.dt_LeaveType, 1);
                        this.leaveTypeList = this.rDataLeaveType.Split(',').ToList<string>();
                        this.leaveTypeText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.leaveTypeList);
                        this.leaveTypeTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.leaveTypeList);
                        this.txtLeaveType.Text = this.leaveTypeText;
                        this.txtLeaveType.ToolTip = this.leaveTypeTooltip;
                    }
                    else
                    {
                        this.txtLeaveType.Text = lookup_txtAll_Text;
                        this.txtLeaveType.ToolTip = null;
                        all_leavetype = true;
                    }

                    #endregion leave type

                    #region roster

                    if (dtReportTemplate.Rows[0][StringTable.Get(929992)].ToString() != "")
                    {
                        this.all_roster = false;
                        this.dt_Roster = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Roster(dtReportTemplate.Rows[0][StringTable.Get(930016)].ToString());
                        this.rDataRoster = AppLib.lib.clsCommon.GetQueryString(this.dt_Roster, 1);
                        this.rosterList = this.rDataRoster.Split(',').ToList<string>();
                        this.rosterText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.rosterList);
                        this.rosterTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.rosterList);
                        this.txtGroupDutyRoster.Text = this.rosterText;
                        this.txtGroupDutyRoster.ToolTip = this.rosterTooltip;
                    }
                    else
                    {
                        this.txtGroupDutyRoster.Text = lookup_txtAll_Text;
                        this.txtGroupDutyRoster.ToolTip = null;
                        all_roster = true;
                    }
                    #endregion roster

                    #region Schedule

                    if (dtReportTemplate.Rows[0][StringTable.Get(930040)].ToString() != "")
                    {
                        this.all_schedule = false;
                        this.dt_Schedule = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Schedule(dtReportTemplate.Rows[0][StringTable.Get(930068)].ToString());
                        this.rDataSchedule = AppLib.lib.clsCommon.GetQueryString(this.dt_Schedule, 1);
                        this.scheduleList = this.rDataSchedule.Split(',').ToList<string>();
                        this.scheduleText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.scheduleList);
                        this.scheduleTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.scheduleList);
                        this.txtSchedule.Text = this.scheduleText;
                        this.txtSchedule.ToolTip = this.scheduleTooltip;
                    }
                    else
                    {
                        this.txtSchedule.Text = lookup_txtAll_Text;
                        this.txtSchedule.ToolTip = null;
                        all_schedule = true;
                    }

                    #endregion Schedule

                    #region Event

                    // The event flags follow the same rule as in the scheduler branch. A
                    // dictionary is reloaded only when its column is non-empty and differs from
                    // the marker; otherwise it keeps its earlier contents.
                    if (dtReportTemplate.Rows[0][StringTable.Get(930096)].ToString() != "")
                    {
                        all_ingressusEvents_query = false;
                        if (dtReportTemplate.Rows[0][StringTable.Get(930130)].ToString() != StringTable.Get(930164))
                        {
                            dictEvent2 = AppLib.lib.clsFuncs.GerReportSchedulerDetail_StandAloneEvent(dtReportTemplate.Rows[0][StringTable.Get(930172)].ToString());
                        }
                    }
                    else
                    {
                        all_ingressusEvents_query = true;
                    }

                    if (dtReportTemplate.Rows[0][StringTable.Get(930206)].ToString() != "")
                    {
                        all_systemEvents_query = false;
                        if (dtReportTemplate.Rows[0][StringTable.Get(930250)].ToString() != StringTable.Get(930294))
                        {
                            dictEvent = AppLib.lib.clsFuncs.GerReportSchedulerDetail_IngressusEvent(dtReportTemplate.Rows[0][StringTable.Get(930302)].ToString());
                        }
                    }
                    else
                    {
                        all_systemEvents_query = true;
                    }

                    // The "all" text appears only when both event kinds are unrestricted.
                    // Otherwise both dictionaries are joined in the same order with the same
                    // last-character trim.
                    if (all_systemEvents_query && all_ingressusEvents_query)
                    {
                        this.txtEvent.Text = lookup_txtAll_Text;
                        this.txtEvent.ToolTip = null;
                    }
                    else
                    {
                        //concat
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, string> entry in dictEvent)
                        {
                            sb.Append(entry.Value + StringTable.Get(930346));
                        }
                        foreach (KeyValuePair<string, string> entry in dictEvent2)
                        {
                            sb.Append(entry.Value + StringTable.Get(930354));
                        }
                        if (sb.Length > 0)
                        {
                            sb.Remove(sb.Length - 1, 1);
                        }
                        this.SelectedEvent = sb.ToString();
                        this.eventList = this.SelectedEvent.Split(',').ToList<string>();
                        this.eventText = AppLib.Data.Function.Report_tbDisplayFormat_Text(this.eventList);
                        this.eventTooltip = AppLib.Data.Function.Report_tbDisplayFormat_List(this.eventList);
                        this.txtEvent.Text = this.eventText;
                        this.txtEvent.ToolTip = this.eventTooltip;
                    }

                    #endregion Event

                    #region Preference Options

                    // Only two group checkboxes are reset here. The door grouping checkbox needs
                    // no reset because it is assigned directly from the template row a few lines
                    // below.
                    this.chkGroupByRoster.IsChecked = false;
                    this.chkGroupBy.IsChecked = false;

                    if (dtReportTemplate.Rows[0][StringTable.Get(930362)].ToString() == StringTable.Get(930388) || dtReportTemplate.Rows[0][StringTable.Get(930394)].ToString() == StringTable.Get(930420))
                        this.chkGroupByRoster.IsChecked = true;

                    if (dtReportTemplate.Rows[0][StringTable.Get(930426)].ToString() == StringTable.Get(930452) || dtReportTemplate.Rows[0][StringTable.Get(930458)].ToString() == StringTable.Get(930484))
                        this.chkGroupBy.IsChecked = true;

                    this.chkWorkOTTotal.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930490)].ToString() == StringTable.Get(930528);
                    this.chkRateHr.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930534)].ToString() == StringTable.Get(930564);
                    this.chkClockingCount.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930570)].ToString() == StringTable.Get(930610);
                    this.chkInOutClocking.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930616)].ToString() == StringTable.Get(930658);
                    this.chkRemark.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930664)].ToString() == StringTable.Get(930688);
                    // As in the scheduler branch, this checkbox is checked for every value except
                    // the compared string.
                    this.chkOriClocking.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930694)].ToString() == StringTable.Get(930730) ? false : true;
                    this.chkWorkDoneInDays.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930736)].ToString() == StringTable.Get(930782);
                    this.chkShowDevice.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930788)].ToString() == StringTable.Get(930832);
                    this.chkUser.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930838)].ToString() == StringTable.Get(930868);
                    this.chkScheduleCount.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930874)].ToString() == StringTable.Get(930906);
                    this.chkIncompletePair.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930912)].ToString() == StringTable.Get(930952);
                    this.chkDetailedShort.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(930958)].ToString() == StringTable.Get(930996);
                    this.chkShowZeroHour.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931002)].ToString() == StringTable.Get(931032);
                    this.chkLeaveInHours.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931038)].ToString() == StringTable.Get(931070);
                    this.chkJobCost.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931076)].ToString() == StringTable.Get(931104);
                    this.chkGroupByDoor.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931110)].ToString() == StringTable.Get(931148);
                    this.chkShowAllUsers.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931154)].ToString() == StringTable.Get(931194);
                    this.chkDisablePageBreak.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931200)].ToString() == StringTable.Get(931248);
                    this.chkShowSummary.IsChecked = dtReportTemplate.Rows[0][StringTable.Get(931254)].ToString() == StringTable.Get(931298);

                    #region Tardiness Options

                    // Tardiness, health screening and attendance summary options are decoded with
                    // the same helpers and offsets as the scheduler branch.
                    string[] strResult = GetTardinessOptionBySplit(dtReportTemplate.Rows[0][StringTable.Get(931304)].ToString());
                    TardinessOptions objTardinessOptions = GetTardinessOption(strResult);

                    this.chkAbsent.IsChecked = objTardinessOptions.Absent;
                    this.chkEarlyOut.IsChecked = objTardinessOptions.EarlyOut;
                    this.chkExtendedBreak.IsChecked = objTardinessOptions.ExtendedBreak;
                    this.chkLateIn.IsChecked = objTardinessOptions.LateIn;
                    this.chkMissPunch.IsChecked = objTardinessOptions.MissPunch;
                    this.chkOnLeave.IsChecked = objTardinessOptions.OnLeave;
                    this.chkOvertime.IsChecked = objTardinessOptions.Overtime;
                    this.rbAll.IsChecked = objTardinessOptions.RadioButtonAll;
                    this.rbEither.IsChecked = !objTardinessOptions.RadioButtonAll;
                    this.cboOperator.SelectedIndex = objTardinessOptions.ComboBoxOperatorIndex;
                    this.txtTotal.Text = objTardinessOptions.Total;

                    #endregion Tardiness Options

                    #region Health Screening Options

                    string[] strResult2 = GetHealthScreeningOptionBySplit(dtReportTemplate.Rows[0][StringTable.Get(931334)].ToString());
                    HealthScreeningOption objHealthScreeningOption = GetHealthScreeningOption(strResult2);
                    this.rbAllH.IsChecked = objHealthScreeningOption.RadioButtonAll;
                    this.rbEitherH.IsChecked = !objHealthScreeningOption.RadioButtonAll;
                    this.chkTemperature.IsChecked = objHealthScreeningOption.OverTemperatureThreshold;
                    this.chkMask.IsChecked = objHealthScreeningOption.WithoutMask;
                    #endregion


                    #region attendance option

                    this.chkWorkrateAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931378)].ToString(), 0);
                    this.chkTotalDaysAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931412)].ToString(), 2);
                    this.chkPresentAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931446)].ToString(), 4);
                    this.chkWorkdayPresentAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931480)].ToString(), 6);
                    this.chkRestdayAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931514)].ToString(), 8);
                    this.chkOffdayAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931548)].ToString(), 10);
                    this.chkAbsentAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931582)].ToString(), 12);
                    this.chkLeaveTaken.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931616)].ToString(), 14);
                    this.chkLateInAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931650)].ToString(), 16);
                    this.chkEarlyOutAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931684)].ToString(), 18);
                    this.chkMissPunchAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931718)].ToString(), 20);
                    this.chkScheAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931752)].ToString(), 22);
                    this.chkWorkdayOTAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931786)].ToString(), 24);
                    this.chkHolidatOTAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931820)].ToString(), 26);
                    this.chkRestdayOTAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931854)].ToString(), 28);
                    this.chkOffdayOTAtt.IsChecked = GetAttSummaryOption(dtReportTemplate.Rows[0][StringTable.Get(931888)].ToString(), 30);
                    #endregion

                    #endregion Preference Options

                    #region Send Email

                    // Only the email body and subject come from the template. The send-to-user
                    // checkbox and both recipient lists keep the cleared state from the top of the
                    // method, because no recipients are fetched here.
                    emailSetting.email_body = dtReportTemplate.Rows[0][StringTable.Get(931922)].ToString();
                    emailSetting.email_subject = dtReportTemplate.Rows[0][StringTable.Get(931946)].ToString();

                    #endregion Send Email

                    #region Additional Options

                    #region Advanced Options

                    // The advanced filters and visitor fields are copied from the template row the
                    // same way as in the scheduler branch.
                    advancedFilter1 = dtReportTemplate.Rows[0][StringTable.Get(931976)].ToString();
                    advancedFilter2 = dtReportTemplate.Rows[0][StringTable.Get(932006)].ToString();

                    this.txtVCompanyName.Text = dtReportTemplate.Rows[0][StringTable.Get(932030)].ToString();
                    this.txtVEmail.Text = dtReportTemplate.Rows[0][StringTable.Get(932056)].ToString();
                    this.txtVIDCardLicense.Text = dtReportTemplate.Rows[0][StringTable.Get(932078)].ToString();
                    this.txtVMobile.Text = dtReportTemplate.Rows[0][StringTable.Get(932126)].ToString();
                    this.txtVName.Text = dtReportTemplate.Rows[0][StringTable.Get(932150)].ToString();
                    // As before, an empty value gives output index 0 and anything else goes
                    // through ToInt.
                    this.cboVReportOutput.SelectedIndex = dtReportTemplate.Rows[0][StringTable.Get(932170)].ToString() == "" ? 0 : AppLib.lib.clsCommon.ToInt(dtReportTemplate.Rows[0][StringTable.Get(932208)].ToString());

                    #endregion Advanced Options

                    #endregion Additional Options
                }
                else if (schedulerId == "" && dtReportTemplate != null)
                {
                    // An empty template table has no row to copy, so only report 1 is preselected.
                    this.cboReportName.EditValue = 1;
                }
                //init class
                InitObjectClass();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown. The dialog returns control here, so the
                // window stays open with whatever values were filled before the failure.
                DXMessageBox.Show(ex.Message);
            }
        }
    }
}
