/*
 * Builds the weekly schedule panel's starting data and binds its pickers. LoadUI reads every
 * schedule that passes a filter from the database, then loads each one's settings and weekday
 * table into three parallel lists. It also adds four built-in templates whose defaults are filled
 * in code. It then binds the "copy from" and "use template" combo boxes to those lists and sets up
 * the remaining option combos. The shared fields objSche, objScheSettings and objScheWeekday are
 * reused as scratch objects for each entry, so after LoadUI they refer to the last template built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.model;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using Ingress.Model_View_ViewModel;

namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly : UserControl
    {
        /// <summary>
        /// Fills the lookup lists, schedule caches and template caches, then binds the combo boxes.
        /// Within each group, the lists stay index-aligned with their combo's source list: entry i
        /// of _objSche, _objScheSettings and _objScheWeekday belongs to _listSchedule[i]. The same
        /// holds for the template lists and _listTemplate. NoInlining keeps the JIT from inlining
        /// this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadUI()
        {
            // Any exception ends loading at that step and is only logged. Lists and combos filled
            // before the failure stay as they are.
            try
            {
                // ListRoundWork must be set before loadRounds runs near the end, because that
                // method binds a combo to this list.
                ListRoundWork = clsFuncs.List_GetRounding();
                ListYesNoValue = Function.List_YesNoCollection();
                ListOTtoWork = Function.List_OTDoneToWorkCollection();

                // The first tab is shown and the second is hidden when the panel loads.
                dXTabControl1.ShowTabItem(dXTabItem1, true);
                dXTabControl1.HideTabItem(dXTabItem2, true);
                
                // In .NET date-time patterns, lowercase hh is the 12-hour clock and HH is the
                // 24-hour clock. Only the HourMinute setting gets hh.
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                    txtMaxOT.Mask = "hh:mm";
                else txtMaxOT.Mask = "HH:mm";

                //---------------------------Schedule List-------------------------
                _listSchedule = new List<ScheduleCollection>();
                // Index 0 is a blank placeholder with id 0, so both pickers can start with no real
                // schedule chosen.
                ScheduleCollection sc = new ScheduleCollection();
                sc.scheduleId = 0;
                sc.scheduleName = "";
                _listSchedule.Add(sc);

                // The table is disposed when this block ends. Only the values copied into
                // ScheduleCollection objects are kept.
                using (DataTable objsch = clsSQL.Schedule_Get())
                {
                    // DataTable.Select keeps only rows whose col6 compares less than or equal to
                    // '1'. All other schedules are left out of both the picker and the caches.
                    DataRow[] rows = objsch.Select("col6 <= '1'");
                    if (rows.Length > 0)
                    {
                        // Rows are added in the order Select returns them, and that order sets
                        // each schedule's index in all the parallel lists.
                        for (int i = 0; i < rows.Length; i++)
                        {
                            sc = new ScheduleCollection();
                            // Column 0 holds the id and column 1 the name. The label joins them,
                            // so id 5 named "Office" would show as "5 - Office".
                            sc.scheduleId = clsCommon.ToInt(rows[i][0]);
                            sc.scheduleName = rows[i][0].ToString() + " - " + rows[i][1].ToString(); ;
                            _listSchedule.Add(sc);
                        }
                    }
                }

                // The time format is looked up once and passed to every weekday query below.
                string format = clsFuncs.Schedule_GetQueryTimeFormat(SystemSettings.TimeFormat);
                foreach (var sche in _listSchedule)
                {
                    // Fresh objects are made for each schedule, so each list entry gets its own
                    // instance even though they pass through the shared fields.
                    objSche = new AppLib.model.ObjSche();//object for save in DB schedule settings
                    objScheSettings = new AppLib.model.ObjScheSettings();
                    objScheWeekday = new ObjScheWeekday();//object weekday List<object> in DB
                    #region Schedule Settings
                    // The placeholder is included here too, so settings are also requested for id
                    // 0.
                    int scheduleid = sche.scheduleId;
                    using (DataTable objsc = clsSQL.Schedule_GetScheduleSettings(scheduleid.ToString()))
                    {
                        // With no settings row, the default-constructed objects are still added
                        // below. This keeps the lists aligned with _listSchedule.
                        if (objsc != null && objsc.Rows.Count > 0)
                        {
                            objSche.in_r = objsc.Rows[0]["in_r"].ToString();
                            objSche.break_r = objsc.Rows[0]["break_r"].ToString();
                            objSche.resume_r = objsc.Rows[0]["resume_r"].ToString();
                            objSche.out_r = objsc.Rows[0]["out_r"].ToString();
                            objSche.ot_r = objsc.Rows[0]["ot_r"].ToString();
                            objSche.done_r = objsc.Rows[0]["done_r"].ToString();
                            // Grace, rounding and flag columns go through clsCommon.ToInt, while
                            // the rule columns ending in _r are kept as text.
                            objSche.in_grace = clsCommon.ToInt(objsc.Rows[0]["in_grace"]);
                            objSche.break_grace = clsCommon.ToInt(objsc.Rows[0]["break_grace"]);
                            objSche.resume_grace = clsCommon.ToInt(objsc.Rows[0]["resume_grace"]);
                            objSche.out_grace = clsCommon.ToInt(objsc.Rows[0]["out_grace"]);
                            objSche.ot_grace = clsCommon.ToInt(objsc.Rows[0]["ot_grace"]);
                            objSche.done_grace = clsCommon.ToInt(objsc.Rows[0]["done_grace"]);
                            // The device columns are comma-separated. After Trim, Split always
                            // returns at least one element, so an empty column gives a one-item
                            // array holding an empty string.
                            string[] idevicein = objsc.Rows[0]["in_device"].ToString().Trim().Split(',');
                            string[] idevicebreak = objsc.Rows[0]["break_device"].ToString().Trim().Split(',');
                            string[] idevicersm = objsc.Rows[0]["resume_device"].ToString().Trim().Split(',');
                            string[] idevicerout = objsc.Rows[0]["out_device"].ToString().Trim().Split(',');
                            string[] idevicerot = objsc.Rows[0]["ot_device"].ToString().Trim().Split(',');
                            string[] idevicerdone = objsc.Rows[0]["done_device"].ToString().Trim().Split(',');
                            // Each split array is converted with clsFuncs.StringArrayToListArray
                            // before it is stored.
                            objSche.in_device = clsFuncs.StringArrayToListArray(idevicein);
                            objSche.break_device = clsFuncs.StringArrayToListArray(idevicebreak);
                            objSche.resume_device = clsFuncs.StringArrayToListArray(idevicersm);
                            objSche.out_device = clsFuncs.StringArrayToListArray(idevicerout);
                            objSche.ot_device = clsFuncs.StringArrayToListArray(idevicerot);
                            objSche.done_device = clsFuncs.StringArrayToListArray(idevicerdone);
                            objSche.round_in_min = clsCommon.ToInt(objsc.Rows[0]["round_in_min"]);
                            objSche.round_break_min = clsCommon.ToInt(objsc.Rows[0]["round_break_min"]);
                            objSche.round_resume_min = clsCommon.ToInt(objsc.Rows[0]["round_resume_min"]);
                            objSche.round_out_min = clsCommon.ToInt(objsc.Rows[0]["round_out_min"]);
                            objSche.round_ot_min = clsCommon.ToInt(objsc.Rows[0]["round_ot_min"]);
                            objSche.round_done_min = clsCommon.ToInt(objsc.Rows[0]["round_done_min"]);
                            objSche.round_in = clsCommon.ToInt(objsc.Rows[0]["round_in"]);
                            objSche.round_break = clsCommon.ToInt(objsc.Rows[0]["round_break"]);
                            objSche.round_resume = clsCommon.ToInt(objsc.Rows[0]["round_resume"]);
                            objSche.round_out = clsCommon.ToInt(objsc.Rows[0]["round_out"]);
                            objSche.round_ot = clsCommon.ToInt(objsc.Rows[0]["round_ot"]);
                            objSche.round_done = clsCommon.ToInt(objsc.Rows[0]["round_done"]);
                            // Meal, overtime and deduction options go to objScheSettings, while
                            // punch rules, rounding and devices go to objSche.
                            objScheSettings.flexi_lunch = clsCommon.ToInt(objsc.Rows[0]["flexi_lunch"]);
                            objScheSettings.lunch = objsc.Rows[0]["lunch"].ToString();
                            objScheSettings.flexi_dinner = clsCommon.ToInt(objsc.Rows[0]["flexi_dinner"]);
                            objScheSettings.dinner = objsc.Rows[0]["dinner"].ToString();
                            objScheSettings.min_ot = clsCommon.ToInt(objsc.Rows[0]["min_ot"]);
                            // max_ot is stored with one trailing character that is stripped before
                            // the hour text is turned into minutes. An empty value is passed to
                            // the converter as it is.
                            string maxOt = objsc.Rows[0]["max_ot"].ToString();
                            objScheSettings.max_ot = clsFuncs.GetTotalMinuteByHour(maxOt.Length > 0 ? maxOt.Remove(maxOt.Length - 1) : maxOt);
                            objScheSettings.round_work_min = objsc.Rows[0]["round_work_min"].ToString();
                            objScheSettings.round_overtime_min = objsc.Rows[0]["round_overtime_min"].ToString();
                            objScheSettings.round_short_min = objsc.Rows[0]["round_short_min"].ToString();
                            objScheSettings.round_work = clsCommon.ToInt(objsc.Rows[0]["round_work"]);
                            objScheSettings.round_overtime = clsCommon.ToInt(objsc.Rows[0]["round_overtime"]);
                            objScheSettings.round_short = clsCommon.ToInt(objsc.Rows[0]["round_short"]);
                            // The six rounding boundary columns are converted with GetTotalMinute.
                            // The diff_ot, max_ot, deduct_break_from_ot and ot_exceeded columns
                            // use GetTotalMinuteByHour instead.
                            objSche.first_rounding_from = clsFuncs.GetTotalMinute(objsc.Rows[0]["first_rounding_from"].ToString());
                            objSche.first_rounding_to = clsFuncs.GetTotalMinute(objsc.Rows[0]["first_rounding_to"].ToString());
                            objSche.last_rounding_from = clsFuncs.GetTotalMinute(objsc.Rows[0]["last_rounding_from"].ToString());
                            objSche.last_rounding_to = clsFuncs.GetTotalMinute(objsc.Rows[0]["last_rounding_to"].ToString());
                            objSche.first_rounding = clsFuncs.GetTotalMinute(objsc.Rows[0]["first_rounding"].ToString());
                            objSche.last_rounding = clsFuncs.GetTotalMinute(objsc.Rows[0]["last_rounding"].ToString());
                            objScheSettings.diff_ot_in = objsc.Rows[0]["diff_ot_in"].ToString();
                            objScheSettings.diff_ot_out = objsc.Rows[0]["diff_ot_out"].ToString();
                            // diff_ot is converted, but diff_ot_in and diff_ot_out above are kept
                            // as raw text.
                            objScheSettings.diff_ot = clsFuncs.GetTotalMinuteByHour(objsc.Rows[0]["diff_ot"].ToString());
                            objScheSettings.early_hour = objsc.Rows[0]["early_hour"].ToString();
                            objScheSettings.deduct_short = objsc.Rows[0]["deduct_short"].ToString();
                            objScheSettings.deduct_lunch = objsc.Rows[0]["deduct_lunch"].ToString();
                            objSche.otdonetowork = clsCommon.ToInt(objsc.Rows[0]["otdonetowork"]);
                            objSche.define_in_out = objsc.Rows[0]["define_in_out"].ToString();
                            objScheSettings.auto_add_break = objsc.Rows[0]["auto_add_break"].ToString();
                            objScheSettings.deduct_extra_break = objsc.Rows[0]["deduct_extra_break"].ToString();
                            objScheSettings.include_break = objsc.Rows[0]["include_break"].ToString();
                            objScheSettings.deduct_break_from_ot = clsFuncs.GetTotalMinuteByHour(objsc.Rows[0]["deduct_break_from_ot"].ToString());
                            objScheSettings.ot_exceeded = clsFuncs.GetTotalMinuteByHour(objsc.Rows[0]["ot_exceeded"].ToString());
                            objSche.rotational_qualify_min = clsCommon.ToInt(objsc.Rows[0]["rotational_qualify_min"]);
                            objScheSettings.double_time = objsc.Rows[0]["double_time"].ToString();
                            objScheSettings.double_time_o = objsc.Rows[0]["double_time_o"].ToString();
                            objScheSettings.double_time_h = objsc.Rows[0]["double_time_h"].ToString();
                            objScheSettings.double_ignore = objsc.Rows[0]["double_ignore"].ToString();
                            objScheSettings.double_ignore_o = objsc.Rows[0]["double_ignore_o"].ToString();
                            objScheSettings.double_ignore_h = objsc.Rows[0]["double_ignore_h"].ToString();
                        }
                    }
                    #endregion

                    // The id is read again from the same entry, so it matches the one used for the
                    // settings query.
                    scheduleid = sche.scheduleId;
                    using (DataTable objse = clsSQL.Schedule_GetScheduleWeekday(scheduleid.ToString(), format))
                    {
                        // If the query returns no rows, dt and dt1 keep whatever the new
                        // ObjScheWeekday started with.
                        if ((objse != null) && (objse.Rows.Count > 0))
                        {
                            // dt and dt1 both point to the same DataTable instance, so changing
                            // one changes the other.
                            objScheWeekday.dt = objse;
                            objScheWeekday.dt1 = objse;
                        }
                    }
                    // One settings object, one options object and one weekday object are added for
                    // every schedule, whether or not rows were found. This keeps all three lists
                    // the same length as _listSchedule.
                    _objSche.Add(objSche);
                    _objScheSettings.Add(objScheSettings);
                    _objScheWeekday.Add(objScheWeekday);
                }

                //--copy from schedule-----
                cboCopyFrom.ItemsSource = _listSchedule;
                // The combo shows the "id - name" label and returns the numeric id as its value.
                cboCopyFrom.DisplayMember = "scheduleName";
                cboCopyFrom.ValueMember = "scheduleId";
                // Selecting index 0 picks the blank placeholder.
                cboCopyFrom.SelectedIndex = 0;

                //---------------------------Create Template-------------------------
                _listTemplate = new List<ScheduleCollection>();
                // Template id 0 is the blank "none" choice. Ids 1 to 3 are the named templates,
                // and their ids match their list positions.
                _listTemplate.Add(new ScheduleCollection { scheduleId = 0, scheduleName = "" }); //for none default
                // PopulateMultilangual receives a key and fallback text joined by a pipe.
                _listTemplate.Add(new ScheduleCollection { scheduleId = 1, scheduleName = clsFuncs.PopulateMultilangual("K0210696|Default on Monday to Friday for 8 hours") });
                // The fixed text "10" is put in front of the translated label.
                _listTemplate.Add(new ScheduleCollection { scheduleId = 2, scheduleName = "10" + clsFuncs.PopulateMultilangual("K0210697|Default on Monday to Friday for 8 hours") });
                _listTemplate.Add(new ScheduleCollection { scheduleId = 3, scheduleName = clsFuncs.PopulateMultilangual("K0210698|Shift (4 Shifts) 6 days per week") });
                // All four template entries, including the blank one, get the same defaults below.
                // Nothing in this loop depends on which template it is.
                foreach (var tmp in _listTemplate)
                {
                    objSche = new AppLib.model.ObjSche();//object for save in DB schedule settings
                    objScheSettings = new AppLib.model.ObjScheSettings();
                    objScheWeekday = new ObjScheWeekday();//object weekday List<object> in DB

                    #region Schedule Settings
                    // The default define_in_out is the text "4", and otdonetowork is 1.
                    objSche.define_in_out = "4";
                    objSche.otdonetowork = 1;
                    // All six punch types share the same rule list: in, break, resume and OT here,
                    // and out and done on the next line.
                    objSche.in_r = objSche.break_r = objSche.resume_r = objSche.ot_r = "T,F,W,P,M";
                    objSche.out_r = objSche.done_r = "T,F,W,P,M";
                    // Grace and rounding values are set to zero for all six punch types.
                    objSche.in_grace = objSche.break_grace = objSche.resume_grace = objSche.out_grace = objSche.ot_grace = objSche.done_grace = 0;
                    objSche.round_in = objSche.round_break = objSche.round_resume = objSche.round_out = objSche.round_ot = objSche.round_done = 0;
                    objSche.round_in_min = objSche.round_break_min = objSche.round_resume_min = objSche.round_out_min = objSche.round_ot_min = objSche.round_done_min = 0;
                    // Template device lists are null, unlike loaded schedules, which always get a
                    // list from the split above.
                    objSche.in_device = objSche.break_device = objSche.resume_device = objSche.out_device = objSche.ot_device = objSche.done_device = null;
                    objSche.first_rounding = objSche.first_rounding_from = objSche.first_rounding_to = objSche.last_rounding = objSche.last_rounding_from = objSche.last_rounding_to = 0;
                    // The deduction and break flags use the text "N". The numeric overtime limits
                    // are zero.
                    objScheSettings.deduct_lunch = objScheSettings.auto_add_break = objScheSettings.include_break = objScheSettings.deduct_extra_break = "N";
                    objScheSettings.deduct_break_from_ot = objScheSettings.ot_exceeded = 0;
                    objScheSettings.early_hour = "N";
                    objScheSettings.diff_ot_out = objScheSettings.diff_ot_in = "";
                    objScheSettings.min_ot = objScheSettings.max_ot = 0;
                    objScheSettings.deduct_short = "N";
                    #endregion

                    #region Schedule Weekday Settings
                    // Each template refers to whatever tables the two grids hold at this moment;
                    // no copy is made. All templates share those same instances. The value is null
                    // if a grid's source is not a DataTable.
                    objScheWeekday.dt = gridControl1.ItemsSource as DataTable;
                    objScheWeekday.dt1 = gridControl2.ItemsSource as DataTable;
                    #endregion

                    // Templates go into their own lists in _listTemplate order, separate from the
                    // schedule caches.
                    _objTemplate.Add(objSche);
                    _objSettingsTemplate.Add(objScheSettings);
                    _objWeekdayTemplate.Add(objScheWeekday);
                }

                // The template combo is bound the same way as the copy-from combo. It starts on
                // the blank entry at index 0.
                cboUseTemplate.ItemsSource = _listTemplate;
                cboUseTemplate.DisplayMember = "scheduleName";
                cboUseTemplate.ValueMember = "scheduleId";
                cboUseTemplate.SelectedIndex = 0;

                //-----------ComboBox Round--------------
                loadRounds(cboRoundWork);

                // These combo boxes all get the yes/no setup from ApplyComboBoxYesNo.
                ApplyComboBoxYesNo(cboInOut);
                ApplyComboBoxYesNo(cboDeductLunchHalfDay);
                ApplyComboBoxYesNo(cboAddRemainingBreak);
                ApplyComboBoxYesNo(cboDeductBreak);
                ApplyComboBoxYesNo(cboIncludeBreak);
                ApplyComboBoxYesNo(cboInTime);
                ApplyComboBoxYesNo(cboDeductShortOT);
                ApplyComboBoxYesNo(cboDeductBreakW);
                ApplyComboBoxYesNo(cboReplaceLatest);
                //load combo unit for otdonetowork
                ApplyComboBoxUnitOT_DoneToWork(cboOTDoneToWork);
                ((ComboBoxEdit)cboReplaceLatest).SelectedIndex = 0;
                // The include-break combo starts disabled. It runs after the yes/no setup, so its
                // items are still loaded.
                cboIncludeBreak.IsEnabled = false;
            }
            catch (Exception ex)
            {
                // The logged location text is passed exactly as written here.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheExpandBasic.LoadUI()", String.Empty, ex.ToString());
            }
        }
        /// <summary>
        /// Binds the given combo to ListRoundWork, showing daysname and returning daysvalue. It
        /// must run after LoadUI sets ListRoundWork, or the combo gets whatever the list held
        /// before. NoInlining keeps the JIT from inlining it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void loadRounds(ComboBoxEdit cbo)
        {
            cbo.ItemsSource = ListRoundWork;
            cbo.DisplayMember = "daysname";
            cbo.ValueMember = "daysvalue";
        }
    }
}
