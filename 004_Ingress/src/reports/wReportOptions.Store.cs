/*
 * Resets the report scheduling window's controls and fields to their blank-schedule state, and
 * saves a schedule with its email recipients and audit trail. StoreReport builds the options
 * object with GetStoreDataInfo and hands it to Function.AddUpdateReportScheduler, then continues
 * only when a non-zero ID comes back. With that ID it calls StoreRecipient, which rewrites the
 * schedule's email rows from chkRecipient and chkCC and registers unknown addresses in the system
 * email table, then WriteAuditLog, which logs every setting from the current control values.
 * StoreReport and WriteAuditLog both treat an empty reportSchedulerID as a new schedule, so that
 * field must not change between the save and the log.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.Data.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ingress;
using objEmail = Ingress.systemsetting.objActivityEmail;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DevExpress.Xpf.Core.DXWindow
    {
        #region "Function"

        #region "CLEAR FUNCTION"

        /// <summary>
        /// Puts every header, recurrence, option, tardiness, health-screening and visitor control
        /// back to its default, together with the fields that mirror them, so a new schedule starts
        /// from one known state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitControlSettings()
        {
            //HEADER SETTINGS
            cboEvery.SelectedIndex = 0;
            cboData.SelectedIndex = 0;
            cboEnabled.IsChecked = false;
            txtDesc.Text = string.Empty;
            txtRuntime.Text = string.Empty;
            headerSelections.Clear();

            //RECURRENCE SETTINGS
            recurrenceSelections.Clear();

            // The six recurrence sets are cleared on their own, separately from
            // recurrenceSelections, so each must be listed here when one is added.
            recurrenceSet1.Clear();
            recurrenceSet2.Clear();
            recurrenceSet3.Clear();
            recurrenceSet4.Clear();
            recurrenceSet5.Clear();
            recurrenceSet6.Clear();

            //OPTION SETTINGS
            optionValue = lastOptionValue = defaultOptionText;
            
            //TARDINESS MANAGEMENT SETTINGS
            //ABSENT
            absentOption1 = true;
            // The tardiness flags start as true, which matches the tardiness check boxes being set
            // to checked further down.
            absentOption2 = true;
            absentOption3 = true;

            //EARLY OUT
            earlyOutOption1 = true;
            earlyOutOption2 = true;
            earlyOutOption3 = true;

            //EXTENDED BREAK
            extendedBreakOption1 = true;
            extendedBreakOption2 = true;
            extendedBreakOption3 = true;
	
			// WriteAuditLog reads this flag to choose between the user and the department member
			// for the txtUserDept entry, so after a reset that entry is logged as department.
			isUserSelection = false;
	
			//CUSTOM REPORT
            txtZoneType.Text = defaultOptionText;
            txtSchedule.Text = defaultOptionText;
            txtGroupDutyRoster.Text = defaultOptionText;
            txtEvent.Text = defaultOptionText;
            txtDoor.Text = defaultOptionText;
            txtUser.Text = defaultOptionText;
            txtUserDept.Text = defaultOptionText;
            txtLeaveType.Text = defaultOptionText;
            txtDevice.Text = defaultOptionText;
            // Tooltips are cleared together with the texts, so no earlier value is left showing on
            // hover once the text is back to the default.
            txtZoneType.ToolTip = null;
            txtSchedule.ToolTip = null;
            txtGroupDutyRoster.ToolTip = null;
            txtEvent.ToolTip = null;
            txtDoor.ToolTip = null;
            txtUser.ToolTip = null;
            txtUserDept.ToolTip = null;
            txtLeaveType.ToolTip = null;
            txtDevice.ToolTip = null;
            // The designation box is reset through its own GetDesignation call with an empty
            // string, not through SelectedIndex like the combo boxes below.
            cboDesignation.GetDesignation(string.Empty);

            cboAccessType.SelectedIndex = 0;
            cboModule.SelectedIndex = 0;
            cboDirection.SelectedIndex = 0;
            cboOrderBy.SelectedIndex = 0;
            cboExportFormat.SelectedIndex = 0;
            // Unlike the other combos, which go to index 0, the language box starts at the index
            // that LanguageHelper gives for the system language code.
            cboLanguage.SelectedIndex = LanguageHelper.GetLanguageIndex(SystemSettings.LanguageCode);
            // Every option check box starts hidden and unchecked.
            foreach (CheckEdit c in optionCheckEdits)
            {
                c.Visibility = Visibility.Collapsed;
                c.IsChecked = false;
            }
            // Because this runs after the loop, chkShowZeroHour ends up checked even if
            // optionCheckEdits also contains it.
            chkShowZeroHour.IsChecked = true;

            // Tardiness check boxes start hidden but checked, which matches the true flag defaults
            // set above.
            foreach (CheckEdit c in tardinessCheckEdits)
            {
                c.Visibility = Visibility.Collapsed;
                c.IsChecked = true;
            }

            // Both radio buttons of each pair are set explicitly, so the pair's state does not
            // depend on the group unchecking the other button.
            rbAll.IsChecked = true;
            rbEither.IsChecked = false;
            cboOperator.SelectedIndex = 0;
            txtTotal.Text = EncodedStrings.Get(933454);

            rbAllH.IsChecked = true;
            rbEitherH.IsChecked = false;

            // Extra options start unchecked, while the health-screening boxes below start checked;
            // all of them start hidden.
            foreach (CheckEdit c in extraCheckEdits)
            {
                c.Visibility = Visibility.Collapsed;
                c.IsChecked = false;
            }

            foreach (CheckEdit c in healthCheckEdits)
            {
                c.Visibility = Visibility.Collapsed;
                c.IsChecked = true;
            }

            // The visitor filter texts are emptied rather than set to defaultOptionText, and the
            // output combo goes back to its first entry.
            cboVReportOutput.SelectedIndex = 0;
            txtVCompanyName.Text = "";
            txtVEmail.Text = "";
            txtVIDCardLicense.Text = "";
            txtVMobile.Text = "";
            txtVName.Text = "";
        }

        #endregion

        #region "STORED DATA"

        /// <summary>
        /// Saves the schedule and, only when the save returns a non-zero ID, its addresses and
        /// audit log. Returns false when the save returns zero or the addresses cannot be stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool StoreReport()
        {
            // This stays 0 only when the save call returns 0, and 0 is the one value treated as
            // failure below.
            long schedulerID = 0;

            objReportOptions objInfo = GetStoreDataInfo();

            // An empty reportSchedulerID means a new schedule, so a fixed encoded key is passed
            // where an update passes the existing ID.
            if (reportSchedulerID == string.Empty)
            {
                //new
                schedulerID = Function.AddUpdateReportScheduler(objInfo, EncodedStrings.Get(933460));
            }
            else {
                //update
                schedulerID = Function.AddUpdateReportScheduler(objInfo, reportSchedulerID);
            }


            if (schedulerID != 0)
            {
                // Any exception from StoreRecipient becomes a false result. The schedule row has
                // already been written by this point, and nothing here removes it.
                try
                {
                    StoreRecipient(schedulerID.ToString());
                }
                catch
                {
                    return false;
                }
                // The audit log is written only after the recipients are stored. Exceptions from
                // WriteAuditLog are not caught here and reach the caller.
                WriteAuditLog(schedulerID.ToString());
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Replaces the email list of schedule sID: it first deletes every stored address, then
        /// inserts each recipient with type 0 and each CC with type 1. An address in both lists is
        /// therefore stored once under each type. Any exception is rethrown, and StoreReport turns
        /// it into false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void StoreRecipient(string sID)
        {
            //REMOVE ALL RECORD FOR THIS REPORT SEND TO (RECIPIENT)
            try
            {
                // Deleting first means re-saving an existing schedule replaces its list instead of
                // adding duplicates to it.
                AppLib.lib.clsFuncs.RemoveReportSchedulerEmail(sID);

                //READ DATA FROM USER VARIABLE LIST TO STORE INTO DATABASE
                //RECIPIENT
                foreach (objEmail o in chkRecipient)
                {
                    AppLib.lib.clsFuncs.InsertReportSchedulerEmail(sID, o.Email, 0);
                }

                //CC
                foreach (objEmail o in chkCC)
                {
                    AppLib.lib.clsFuncs.InsertReportSchedulerEmail(sID, o.Email, 1);
                }

               // The system email table is read once before both loops, and addresses inserted
               // inside the loops are not added to objDT. For example, if an address missing from
               // the table appears in both chkRecipient and chkCC, dr.Length is 0 both times, so
               // InsertSystemEmailRecipient is called twice for it. The using block disposes the
               // table when the checks finish.
               using (DataTable objDT = AppLib.lib.clsFuncs.GetAllSystemEmail())
                {
                    //CHECK EMAIL EXIST IN 'SysEmailRecipient'
                    foreach (objEmail o in chkRecipient)
                    {
                        // The row filter is built by placing the address between two encoded
                        // fragments. A missing address is passed as both arguments of
                        // InsertSystemEmailRecipient.
                        DataRow[] dr = objDT.Select(EncodedStrings.Get(933466) + o.Email + EncodedStrings.Get(933488));
                        if(dr.Length == 0)  AppLib.lib.clsFuncs.InsertSystemEmailRecipient(o.Email, o.Email);
                    }

                    //CC
                    foreach (objEmail o in chkCC)
                    {
                        DataRow[] dr = objDT.Select(EncodedStrings.Get(933494) + o.Email + EncodedStrings.Get(933516));
                        if (dr.Length == 0) AppLib.lib.clsFuncs.InsertSystemEmailRecipient(o.Email, o.Email);
                    }
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Writes one audit entry per schedule setting for schedule sID, each tagged with the
        /// report name. Most entries pass an encoded label, an objReportOptions member and the
        /// current control value as text. The check-box and tardiness entries use a second overload
        /// that takes an extra encoded argument. Check-box values go through GetYesNoDesc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void WriteAuditLog(string sID)
        {
            // The report name is used both as the task label of every entry and as the value in
            // the first entry.
            string TaskName = cboReportName.Text.ToString();

            // This test agrees with the string.Empty test in StoreReport, so a new schedule gets
            // the first label and an update gets the second.
            if (reportSchedulerID == "")
            {
                // For a new schedule an empty string is passed where an update passes
                // objReportOptions.ReportName.
                InsertAuditLog(sID, TaskName, EncodedStrings.Get(933522), "", TaskName);
            }
            else
            {
                InsertAuditLog(sID, TaskName, EncodedStrings.Get(933546), objReportOptions.ReportName, TaskName);
            }

            // These two entries call SelectedItem.ToString() without a null check, so cboData and
            // cboEvery need a selection. InitControlSettings sets both to index 0.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933570), objReportOptions.Data, cboData.SelectedItem.ToString());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933584), objReportOptions.Every, cboEvery.SelectedItem.ToString());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933598), objReportOptions.Runtime, GetRunTime());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933616), objReportOptions.StartRun, GetStartRun());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933636), objReportOptions.Desc, txtDesc.Text.Trim());
            // The enabled state is first turned into a value by GetCheckBoxValue, and that value
            // is then described by GetYesNoDesc.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933662), objReportOptions.Enabled, GetYesNoDesc(GetCheckBoxValue(cboEnabled)));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933680), objReportOptions.export_format, GetExportFormat());

            ////OPTIONS
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933708), objReportOptions.Opt_event, txtEvent.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933744), objReportOptions.Opt_device, txtDevice.Text.Trim());
            // isUserSelection decides which member the user/department text is logged under; the
            // text logged is the same either way.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933772), isUserSelection ? objReportOptions.Opt_user : objReportOptions.Opt_department, txtUserDept.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933798), objReportOptions.Opt_door, txtDoor.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933824), objReportOptions.Opt_roster, txtGroupDutyRoster.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933870), objReportOptions.Opt_schedule, txtSchedule.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933902), objReportOptions.Opt_leavetype, txtLeaveType.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933936), objReportOptions.Opt_zone_type, txtZoneType.Text.Trim());
            // Combo entries from here on log an empty string when nothing is selected, where the
            // header combos above would throw.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933970), objReportOptions.Opt_access_type, (cboAccessType.SelectedItem == null ? "" : cboAccessType.SelectedItem.ToString()));
            // The module entry logs the combo's DisplayText rather than its SelectedItem.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(933996), objReportOptions.Opt_module, cboModule.DisplayText.ToString());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934014), objReportOptions.Opt_designation, cboDesignation.ReturnSelectedString);
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934040), objReportOptions.Opt_orderby, (cboOrderBy.SelectedItem == null ? "" : cboOrderBy.SelectedItem.ToString()));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934060), objReportOptions.Opt_direction, (cboDirection.SelectedItem == null ? "" : cboDirection.SelectedItem.ToString()));
            // Each option check box is passed to GetYesNoDesc as the control itself, not as a
            // value worked out beforehand.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934084), EncodedStrings.Get(934102), objReportOptions.Opt_groupby, GetYesNoDesc(chkGroupBy));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934130), EncodedStrings.Get(934148), objReportOptions.Opt_groupbyroster, GetYesNoDesc(chkGroupByRoster));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934198), EncodedStrings.Get(934216), objReportOptions.Opt_work_ot_total, GetYesNoDesc(chkWorkOTTotal));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934244), EncodedStrings.Get(934262), objReportOptions.Opt_rate_hour, GetYesNoDesc(chkRateHr));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934278), EncodedStrings.Get(934296), objReportOptions.Opt_clocking_count, GetYesNoDesc(chkClockingCount));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934328), EncodedStrings.Get(934346), objReportOptions.Opt_in_out_clocking, GetYesNoDesc(chkInOutClocking));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934378), EncodedStrings.Get(934396), objReportOptions.Opt_remark, GetYesNoDesc(chkRemark));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934414), EncodedStrings.Get(934432), objReportOptions.Opt_ori_clocking, GetYesNoDesc(chkOriClocking));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934468), EncodedStrings.Get(934486), objReportOptions.Opt_work_done_in_days, GetYesNoDesc(chkWorkDoneInDays));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934518), EncodedStrings.Get(934536), objReportOptions.Opt_show_device_zone, GetYesNoDesc(chkShowDevice));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934580), EncodedStrings.Get(934598), objReportOptions.Opt_sche_count, GetYesNoDesc(chkScheduleCount));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934630), EncodedStrings.Get(934648), objReportOptions.Opt_duty_user, GetYesNoDesc(chkUser));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934660), EncodedStrings.Get(934678), objReportOptions.Opt_incompletepair, GetYesNoDesc(chkIncompletePair));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934712), EncodedStrings.Get(934730), objReportOptions.Opt_detailedshort, GetYesNoDesc(chkDetailedShort));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934762), EncodedStrings.Get(934780), objReportOptions.Opt_group_by_door, GetYesNoDesc(chkGroupByDoor));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934808), EncodedStrings.Get(934826), objReportOptions.Opt_show_all_users, GetYesNoDesc(chkShowAllUsers));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934856), EncodedStrings.Get(934874), objReportOptions.Opt_disable_page_break, GetYesNoDesc(chkDisablePageBreak));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934910), EncodedStrings.Get(934928), objReportOptions.Opt_detailed_summary, GetYesNoDesc(chkShowSummary));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(934962), EncodedStrings.Get(934998), objReportOptions.Opt_tardiness_absent, GetYesNoDesc(chkAbsent));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935014), EncodedStrings.Get(935050), objReportOptions.Opt_tardiness_earlyout, GetYesNoDesc(chkEarlyOut));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935070), EncodedStrings.Get(935106), objReportOptions.Opt_tardiness_extenedbreak, GetYesNoDesc(chkExtendedBreak));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935136), EncodedStrings.Get(935172), objReportOptions.Opt_tardiness_latein, GetYesNoDesc(chkLateIn));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935188), EncodedStrings.Get(935224), objReportOptions.Opt_tardiness_mispunch, GetYesNoDesc(chkMissPunch));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935246), EncodedStrings.Get(935282), objReportOptions.Opt_tardiness_onleave, GetYesNoDesc(chkOnLeave));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935300), EncodedStrings.Get(935336), objReportOptions.Opt_tardiness_OT, GetYesNoDesc(chkOvertime));
            // The radio state is turned into 1 or 0 before GetYesNoDesc, and a null IsChecked
            // counts as unchecked. So rbAll unchecked or indeterminate gives 0.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935356), EncodedStrings.Get(935392), objReportOptions.Opt_tardiness_rball, GetYesNoDesc((rbAll.IsChecked ?? false) == true ? 1 : 0));
            // When cboOperator has no EditValue, an encoded default is logged in its place,
            // trimmed like the other texts.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935412), EncodedStrings.Get(935448), objReportOptions.Opt_tardiness_cbooperator, (cboOperator.EditValue ?? EncodedStrings.Get(935468)).ToString().Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935474), EncodedStrings.Get(935510), objReportOptions.Opt_tardiness_total, txtTotal.Text.Trim());
            // The health-screening all/either choice is converted in the same way as the tardiness
            // radio above, with null counting as 0.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935524), EncodedStrings.Get(935570), objReportOptions.Opt_healthscreening_rball, GetYesNoDesc((rbAllH.IsChecked ?? false) == true ? 1 : 0));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935590), EncodedStrings.Get(935636), objReportOptions.Opt_healthscreening_temperature, GetYesNoDesc(chkTemperature));
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935688), EncodedStrings.Get(935734), objReportOptions.Opt_healthscreening_mask, GetYesNoDesc(chkMask));

            //VMS
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935760), objReportOptions.Opt_VMS_Name, txtVName.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935772), objReportOptions.Opt_VMS_CompanyName, txtVCompanyName.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935800), objReportOptions.Opt_VMS_IDCardLicense, txtVIDCardLicense.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935848), objReportOptions.Opt_VMS_Email, txtVEmail.Text.Trim());
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935862), objReportOptions.Opt_VMS_Mobile, txtVMobile.Text.Trim());
            // The visitor output format follows the same null check as the other option combos,
            // giving an empty string when nothing is selected.
            InsertAuditLog(sID, TaskName, EncodedStrings.Get(935880), objReportOptions.Opt_VMS_ReportOutput, (cboVReportOutput.SelectedItem == null ? "" : cboVReportOutput.SelectedItem.ToString()));
        }

        #endregion

        #endregion
    }
}
