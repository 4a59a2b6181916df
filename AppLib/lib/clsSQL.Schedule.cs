using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Schedules

        /// <summary>
        /// Every schedule by its number; its ID, name, description and type also under the names the
        /// schedule lists read: ID, Schedule, RuleDescription, Status (winSchedule, winSche); iID,
        /// sName, sCode, iType (AttendanceSheet); Schedule_ID, Name (winUserDutyBatch); sSchedule
        /// (winRosterBatch, with iId); Sche_ID, the number as an INT (nine digits at most) for
        /// winUserDutyChangeList's Field&lt;int&gt;, and Sche_Name (pnlRosterExpandShift, pnlWScheFlexi,
        /// winHolidaySche as SCHE_NAME); SCHE_CODE (winHolidaySche); SchedulePublicID (pnlNewSchedule).
        /// </summary>
        public static DataTable Sche_Get()
        {
            return clsCommon.SQLDataTable("SELECT *, ScheduleID AS ID, ScheduleName AS Schedule, Long_Description AS RuleDescription, ScheduleType AS Status, "
                + "ScheduleID AS iID, ScheduleName AS sName, ScheduleID AS sCode, ScheduleType AS iType, ScheduleID AS Schedule_ID, ScheduleName AS Name, ScheduleName AS sSchedule, "
                + "CAST(LEFT(ScheduleID, 9) AS SIGNED) AS Sche_ID, ScheduleName AS Sche_Name, ScheduleID AS SCHE_CODE, ScheduleID AS SchedulePublicID FROM schedule ORDER BY Sche_ID, ScheduleID");
        }

        /// <summary>One schedule, its name, description and type also under the names the schedule panels read.</summary>
        public static DataTable Sche_Get(string scheduleID)
        {
            return clsCommon.SQLDataTable("SELECT *, ScheduleName AS Description, ScheduleName AS Name, ScheduleName AS Sname, Long_Description AS `Desc`, Long_Description AS SDesc, "
                + "ScheduleType AS Work_Hour, ScheduleType AS work_type1 FROM schedule WHERE ScheduleID = @id", P("@id", scheduleID));
        }

        /// <summary>Every schedule.</summary>
        public static DataTable Sche_All_Get()
        {
            return Sche_Get();
        }

        /// <summary>
        /// Every schedule but the pay classes (type 3), also under the names the schedule list reads (its type as IsFlexible, and as
        /// col6 for pnlScheExpandWeekly's copy-from list, its place in the list as Serial) and the user panel's pickers label it by (the week's first
        /// in-time and last out-time, ScheduleStore.COL_INTIME and COL_OUTTIME), its description also as
        /// the list's Remark1 (headed Description) and as the attendance tree reads its nodes (d_Index/d_sID
        /// its ID, d_Name; d_ExpiryDate, which nothing stores: empty).
        /// </summary>
        public static DataTable Schedule_Get()
        {
            return clsCommon.SQLDataTable("SELECT *, ScheduleID AS WorkScheduleID, ScheduleName AS Name, Long_Description AS Description, ScheduleType AS IsFlexible, ScheduleType AS col6, "
                + "Long_Description AS Remark1, ScheduleID AS d_Index, ScheduleName AS d_Name, ScheduleID AS d_sID, NULL AS d_ExpiryDate, "
                + "ROW_NUMBER() OVER (ORDER BY ScheduleID) AS Serial, (SELECT MIN(w.Value) FROM scheduleweekday w WHERE w.ScheduleID = schedule.ScheduleID AND w.Name = 'MIN_IN') AS COL_INTIME, "
                + "(SELECT MAX(w.Value) FROM scheduleweekday w WHERE w.ScheduleID = schedule.ScheduleID AND w.Name = 'MIN_OUT') AS COL_OUTTIME FROM schedule WHERE ScheduleType <> 3 ORDER BY ScheduleID");
        }

        /// <summary>True when a schedule of this ID exists.</summary>
        public static bool Schedule_CheckExisted(string scheduleID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule WHERE ScheduleID = @id", P("@id", scheduleID)).ToInt() > 0;
        }

        /// <summary>True when a schedule of this name exists.</summary>
        public static bool Schedule_CheckNameExisted(string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule WHERE ScheduleName = @name", P("@name", name)).ToInt() > 0;
        }

        /// <summary>True when a roster or a user uses the schedule (as any shift of a planner day).</summary>
        public static bool Schedule_CheckInUsed(string scheduleID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM rostercalendar WHERE Value = @id", P("@id", scheduleID)).ToInt() > 0
                || clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM ts_t_planner WHERE @id IN (sche_id, sche_id2, sche_id3)", P("@id", scheduleID)).ToInt() > 0;
        }

        /// <summary>Adds a schedule (ID, name, description, type).</summary>
        public static bool Schedule_Create(string scheduleID, string name, string description, object scheduleType)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO schedule (ScheduleID, ScheduleName, Long_Description, ScheduleType) VALUES (@id, @name, @description, @type)",
                P("@id", scheduleID, "@name", name, "@description", description, "@type", scheduleType.ToInt()));
        }

        /// <summary>Sets one column of a schedule; "Schedule" (pnlPay) and "sch_id" (pnlScheduleDaily) name its ID.</summary>
        public static bool Schedule_UpdateSingleRecord(string scheduleID, string column, string value)
        {
            string old = null;
            if (column == "Schedule" || column == "sch_id") column = "ScheduleID";
            return UpdateColumn("schedule", "ScheduleID", scheduleID, column, value, ref old);
        }

        /// <summary>One column of a schedule.</summary>
        public static string Schedule_GetSingleRecord(string scheduleID, string column)
        {
            return GetColumn("schedule", "ScheduleID", scheduleID, column);
        }

        /// <summary>
        /// Gives a schedule a new ID, with its settings and week days, the users of it as a pay class (PayClassID)
        /// and the rosters' days that hold it (their shifts SHIFT_/班DE, "1|2|3", and winHolidaySche's A1..A31).
        /// </summary>
        public static bool Schedule_UpdateScheduleID(string newID, string oldID)
        {
            Dictionary<string, object> p = P("@new", newID, "@old", oldID, "@shift", RosterCalendar_Shift);
            bool ok = clsCommon.SQLUpdateCommand("UPDATE schedule SET ScheduleID = @new WHERE ScheduleID = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE schedulesetting SET ScheduleID = @new WHERE ScheduleID = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE scheduleweekday SET ScheduleID = @new WHERE ScheduleID = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE userinfo SET PayClassID = @new WHERE PayClassID = @old", p);
            foreach (DataRow day in clsCommon.SQLDataTable("SELECT RosterID, WorkDate, Name, Value FROM rostercalendar WHERE (LEFT(Name, 6) = @shift OR LEFT(Name, 3) = '班DE') " +
                "AND CONCAT('|', Value, '|') LIKE CONCAT('%|', @old, '|%')", p).Rows)
                ok &= clsCommon.SQLUpdateCommand("UPDATE rostercalendar SET Value = @value WHERE RosterID = @id AND WorkDate = @date AND Name = @name", P("@value",
                    string.Join("|", day["Value"].ToString().Split('|').Select(s => s == oldID ? newID : s)), "@id", day["RosterID"], "@date", day["WorkDate"], "@name", day["Name"]));
            for (int d = 1; d <= 31; d++)
                ok &= clsCommon.SQLUpdateCommand("UPDATE Atnd_RosterCalendar SET A" + d + " = @new WHERE A" + d + " = @old", p);
            for (int i = 1; i <= 3; i++)
                ok &= clsCommon.SQLUpdateCommand("UPDATE roster SET AutoSche_Sche_" + i + " = @new WHERE AutoSche_Sche_" + i + " = @old", p);
            return ok;
        }

        /// <summary>Removes a schedule with its settings and week days.</summary>
        public static bool Schedule_Remove(string scheduleID)
        {
            Dictionary<string, object> p = P("@id", scheduleID);
            return clsCommon.SQLUpdateCommand("DELETE FROM schedulesetting WHERE ScheduleID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM scheduleweekday WHERE ScheduleID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM schedule WHERE ScheduleID = @id", p);
        }

        /// <summary>The number of schedules.</summary>
        public static int Schedule_GetTotalCount()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule").ToInt();
        }

        // The weekly schedule panel (pnlSchedule) loads these settings under the first name, compares with the stored one under the second and saves them under the third.
        private static readonly string[,] ScheduleSettingAliases =
        {
            { "IN_Round", "ROUND_IN", "RoundIn" }, { "BRK_Round", "ROUND_BREAK", "RoundBreak" }, { "SBRK_Round", "ROUND_RESUME", "RoundResume" }, { "OUT_Round", "ROUND_OUT", "RoundOut" },
            { "OT_Round", "ROUND_OT", "RoundOT" }, { "EOD_Round", "ROUND_DONE", "RoundDone" }, { "IN_RoundType", "ROUND_IN_UNIT", "RoundInUnit" }, { "BRK_RoundType", "ROUND_BREAK_UNIT", "RoundBreakUnit" },
            { "SBRK_RoundType", "ROUND_RESUME_UNIT", "RoundResumeUnit" }, { "OUT_RoundType", "ROUND_OUT_UNIT", "RoundOutUnit" }, { "OT_RoundType", "ROUND_OT_UNIT", "RoundOTUnit" },
            { "EOD_RoundType", "ROUND_DONE_UNIT", "RoundDoneUnit" }, { "IN_Grace", "IN_GRACE", "GraceIn" }, { "BRK_Grace", "BREAK_GRACE", "GraceBreak" }, { "SBRK_Grace", "RESUME_GRACE", "GraceResume" },
            { "OUT_Grace", "OUT_GRACE", "GraceOut" }, { "OT_Grace", "OT_GRACE", "GraceOT" }, { "EOD_Grace", "DONE_GRACE", "GraceDone" }, { "FBrk_Mins", "FLEXI_BREAK", "FlexiBreak" },
            { "FOTBrk_Mins", "OT_FLEXI_BREAK", "FlexiOTBreak" }, { "FBrk_ExclDayHrs", "IS_EXCLUDED", "ExcludeBreak" }, { "FOTBrk_ExclDayHrs", "IS_OT_EXCLUDED", "ExcludeOTBreak" },
            // The daily panel (pnlScheduleDaily) saves and compares under the second name, loads under the first.
            { "RoundIn", "InRoundValue", "RoundIn" }, { "RoundBreak", "BreakRoundValue", "RoundBreak" }, { "RoundResume", "ResumeRoundValue", "RoundResume" },
            { "RoundOut", "OutRoundValue", "RoundOut" }, { "RoundOT", "OTRoundValue", "RoundOT" }, { "RoundDone", "OTDoneRoundValue", "RoundDone" },
            { "RoundInType", "InRoundBy", "RoundInUnit" }, { "RoundBreakType", "BreakRoundBy", "RoundBreakUnit" }, { "RoundResumeType", "ResumeRoundBy", "RoundResumeUnit" },
            { "RoundOutType", "OutRoundBy", "RoundOutUnit" }, { "RoundOTType", "OTRoundBy", "RoundOTUnit" }, { "RoundDoneType", "OTDoneRoundBy", "RoundDoneUnit" },
            { "GraceDone", "GraceOTDone", "GraceDone" },
            // The pay class panel (pnlPayClass) saves and compares its General and overtime settings under the second name, loads them under the first.
            { "InOutMethod", "IOP", "IOP" }, { "MaxWorkHours", "MaxWork", "MaxWork" }, { "SeparationHours", "SepHours", "SepHours" }, { "LastOutTime", "LastOut", "LastOut" },
            { "WorkExceeds", "AddOvertimeFrom", "AddOvertimeFrom" }, { "DifferentialOvertime", "TotalWorkAddOT", "TotalWorkAddOT" }, { "DoubleTime", "RestdayDoubleTime", "RestdayDoubleTime" },
            { "DoubleTime_O", "OffdayDoubleTime", "OffdayDoubleTime" }, { "DoubleTime_H", "HolidayDoubleTime", "HolidayDoubleTime" }, { "DoubleIgnore", "RestdayDeductBreakTime", "RestdayDeductBreakTime" },
            { "DoubleIgnore_O", "OffdayDeductBreakTime", "OffdayDeductBreakTime" }, { "DoubleIgnore_H", "HolidayDeductBreakTime", "HolidayDeductBreakTime" },
            // The daily and pay class panels' minimum and maximum overtime, saved under the flexible panel's names, which the calculation reads.
            { "MinOT", "MinOT", "Min_OT" }, { "MaxOT", "MaxOT", "Max_OT" },
        };

        // The flexible schedule panel (pnlScheduleFlexi) loads under the first name what its Apply saves under the second, in the form of the third
        // ({0} the saved value): its check boxes saved as Y or N and loaded as "1" when ticked (its automatic and paid break as "0"), and its
        // MaxOT one character past, as its load drops the last one; so too the daily panel's overtime (pnlScheduleDaily's UpdateSchedule_Settings
        // saves, SetControlData loads; its boxes ticked as Yes, True, Include In Time). Joined where the schedule has no setting of the first name.
        // Its device boxes' names, "_ALL_" (all devices) as the "All" the device box (GetDevice) leaves all ticked.
        private const string Saved = "{0}", Ticked = "IIF({0} IN ('Y', 'Yes', 'True', 'Include In Time'), '1', '0')", Unticked = "IIF({0} = 'Y', '0', '1')", OnePast = "{0} + '0'",
            Devices = "IIF({0} = '_ALL_', 'All', {0})";
        private static readonly string[,] ScheduleFlexiNames =
        {
            { "RoundInMinute", "tb_round_tin", Saved }, { "RoundBreakMinute", "tb_round_tbreakout", Saved }, { "RoundResumeMinute", "tb_round_tresume", Saved },
            { "RoundOutMinute", "tb_round_tout", Saved }, { "RoundOTMinute", "tb_round_tot", Saved }, { "RoundDoneMinute", "tb_round_tdone", Saved },
            { "RoundIn", "tb_r_tin", Saved }, { "RoundBreak", "tb_r_tbreakout", Saved }, { "RoundResume", "tb_r_tresume", Saved }, { "RoundOut", "tb_r_tout", Saved },
            { "RoundOT", "tb_r_tot", Saved }, { "RoundDone", "tb_r_done", Saved }, { "FlexiBreak", "flexi_break", Saved }, { "FlexiOTBreak", "flexi_otbreak", Saved },
            { "Rounding", "is_round", Saved }, { "IgnoreBreak", "Ignore_Break", Ticked }, { "AutoAddBreak", "Auto_Add_Break", Unticked }, { "BreakPaid", "Break_Paid", Unticked },
            { "IncludeBreak", "Include_Break", Ticked }, { "ExcludeBreak", "Exclude_Break", Ticked }, { "AutoDeduction", "Auto_Deduction", Ticked },
            { "AutoAddition", "Auto_Addition", Ticked }, { "DeductBreak", "Break_Time", Saved }, { "DeductBreakFromOT", "Ded_break_from_OT", Saved },
            { "OvertimeExceed", "Compensate_overtime", Saved }, { "DeductBreakFromWork", "Deduct_break_from_OT", Saved }, { "TotalWorkExceed", "Total_Surpass_Limit", Saved },
            { "AutoAddTime", "Mandatory_OT", Saved }, { "WorkSurpassed", "Approved_OT", Saved }, { "WorkExceeds", "Approved_Wrk_Exceeds_OT", Saved },
            { "DifferentialOvertime", "Difference_OT_Extts_MIn_OT", Saved }, { "MinOT", "Min_OT", Saved }, { "MaxOT", "Max_OT", OnePast },
            { "DoubleTime", "Double_Time_Half_Day", Ticked }, { "DoubleTime_O", "Off_Day_OT", Ticked }, { "DoubleTime_H", "Holiday_OT", Ticked },
            { "DoubleIgnore", "Ignore_Double_Time_Half_Day", Ticked }, { "DoubleIgnore_O", "Ignore_Off_Day_OT", Ticked }, { "DoubleIgnore_H", "Ignore_Holiday_OT", Ticked },
            { "MinOTAfterShift", "Min_OT", Saved }, { "MaxOAfterShift", "Max_OT", OnePast }, { "DiffOTTime_Start", "DiffOT_From", Saved }, { "DiffOTTime_Start12", "DiffOT_From", Saved },
            { "DiffOTTime_End", "DiffOT_To", Saved }, { "DiffOTTime_End12", "DiffOT_To", Saved }, { "InTimeFlag", "InTime", Ticked }, { "AddOTAfterShift", "AddOT", Saved },
            { "AddOTAfterShiftHH", "AddOT", Saved }, { "AddOTAfterShiftExceed", "AddOTExceed", Saved }, { "AddOTAfterShiftExceedHH", "AddOTExceed", Saved },
            { "AbsentDouble", "RestdayDoubleTime", Ticked }, { "OffDayDouble", "OffdayDoubleTime", Ticked }, { "HolidayDouble", "HolidayDoubleTime", Ticked },
            { "AbsentIgnore", "RestdayDeductBreakTime", Ticked }, { "OffDayIgnore", "OffdayDeductBreakTime", Ticked }, { "HolidayIgnore", "HolidayDeductBreakTime", Ticked },
            { "DeviceIn", "dev_tin", Devices }, { "DeviceBreak", "dev_tbreakout", Devices }, { "DeviceResume", "dev_tresume", Devices }, { "DeviceOut", "dev_tout", Devices },
            { "DeviceOT", "dev_tot", Devices }, { "DeviceDone", "dev_tdone", Devices },
        };

        // The other settings that the schedule, pay class and sheet screens read from the row, empty when not set (ID the flexible panel's rounding and devices compare with).
        private static readonly string[] ScheduleSettingNames = (
            "AbsentDouble AbsentIgnore AddOTAfterShift AddOTAfterShiftExceed AddOTAfterShiftExceedHH AddOTAfterShiftHH AddOvertimeFrom Approved_OT " +
            "Approved_Wrk_Exceeds_OT auto_add_break Auto_Addition Auto_Break_Deduct_Exceed Auto_Deduction AutoAddBreak AutoAddition AutoAddTime AutoDeduction " +
            "AutoIOBreak AutoIODone AutoIOIn AutoIOOT AutoIOOut AutoIOResume break_device Break_Paid break_r Break_Time BreakPaid BRK_Alert BRK_Device BRK_Req " +
            "CaptureBreak CaptureBreakDeviceCode CaptureDone CaptureDoneDeviceCode CaptureIn CaptureInDeviceCode CaptureOT CaptureOTDeviceCode CaptureOut " +
            "CaptureOutDeviceCode CaptureResume CaptureResumeDeviceCode Compensate_overtime DayType Ded_break_from_OT deduct_break_from_ot " +
            "Deduct_Break_If_Above_Hrs deduct_extra_break deduct_lunch deduct_short Deduct_Short_If_Exceed_Hrs DeductBreak DeductBreakAuto DeductBreakFromOT " +
            "DeductBreakFromWork DeductLunchHalfDay DeductShort define_in_out DefineInOut Desc DeviceBreak DeviceBreak_Zone DeviceDone DeviceDone_Zone DeviceIn " +
            "DeviceIn_Zone DeviceOT DeviceOT_Zone DeviceOut DeviceOut_Zone DeviceResume DeviceResume_Zone diff_ot diff_ot_in diff_ot_out " +
            "Difference_OT_Extts_MIn_OT DifferentialOvertime DiffOTTime_End DiffOTTime_End12 DiffOTTime_Start DiffOTTime_Start12 dinner done_device done_r " +
            "double_ignore double_ignore_h double_ignore_o double_time double_time_h Double_Time_Half_Day double_time_o DoubleIgnore DoubleIgnore_H DoubleIgnore_O " +
            "DoublePunch DoubleTime DoubleTime_H DoubleTime_O DT DT_Holiday DT_Ignore DT_Ignore_Holiday DT_Ignore_Overtime DT_Overtime early_hour EarlyOut_Deduct " +
            "EarlyOut_Exceed EarlyOut_Hrs EarlyOut_Leave EarlyOutDeduct EarlyOutDeductHH EarlyOutExceed EarlyOutExceedHH EarlyOutHour EarlyOutHourHH " +
            "EarlyTimeExceed EOD_Alert EOD_Device EOD_Req Exclude_Break ExcludeBreak ExcludeOTBreak first_rounding first_rounding_from first_rounding_to " +
            "FirstFooter FirstHeader FirstReportHeader FirstRound FirstRound12 FirstRoundFrom FirstRoundFrom12 FirstRoundTo FirstRoundTo12 flexi_dinner " +
            "flexi_lunch FlexiBreak FlexiOTBreak formula_and_or GraceBreak GraceDone GraceIn GraceOT GraceOut GraceResume Holiday_OT HolidayDeductBreakTime " +
            "HolidayDouble HolidayDoubleTime HolidayIgnore ID Ignore_Breaks Ignore_Dbl_Tm_Half_Day Ignore_Holiday_OT Ignore_Off_Day_OT IgnoreBreak IN_Alert IN_Device " +
            "in_r IN_Req include_break Include_Break_If_Less_Hrs IncludeBreak IncludeLunch_ND_Half InOutMethod InTimeFlag IOP isFILO isIN_All isOUT_All isWorkCode " +
            "last_rounding last_rounding_from last_rounding_to LastFooter LastHeader LastOut LastOutTime LastReportHeader LastRound LastRound12 LastRoundFrom " +
            "LastRoundFrom12 LastRoundTo LastRoundTo12 LateIn_Deduct LateIn_Exceed LateIn_Hrs LateIn_Leave LateInDeduct LateInDeductHH LateInExceed LateInExceedHH " +
            "LateInHour LateInHourHH LB_End LB_End_12Hour LB_Round LB_Round_Round_12Hour LB_Start LB_Start_12Hour LeaveEarlyOut LeaveLateIn lunch Mandatory_OT " +
            "max_ot MaxOAfterShift MaxOT MaxWork MaxWorkHours min_ot MinOT MinOTAfterShift N_Hrs Name NoofHours NoofHoursHH Off_Day_OT OffdayDeductBreakTime " +
            "OffDayDouble OffdayDoubleTime OffDayIgnore OT_Add OT_Add_Exceed OT_Alert ot_as_in ot_device OT_Early_End OT_Early_End_12Hour OT_Early_Exceed " +
            "OT_Early_Start OT_Early_Start_12Hour OT_Exceed ot_exceeded OT_Max OT_Min ot_r OT_Req OT_Type otdonetowork OUT_Alert out_as_in out_device out_r " +
            "OUT_Req OvertimeExceed OvertimeExceedHH PairID Processing Required RestdayDeductBreakTime RestdayDoubleTime resume_device resume_r " +
            "rotational_qualify_min RotationalQualifyMin round_break_min round_done_min round_in_min round_ot_min round_out_min round_overtime round_overtime_min " +
            "round_resume_min round_short round_short_min round_work round_work_min RoundBreak RoundBreakMinute RoundBreakType RoundDone RoundDoneMinute " +
            "RoundDoneType RoundIn Rounding RoundInMinute RoundInType RoundOT RoundOTMinute RoundOTType RoundOut RoundOutMinute RoundOutType RoundOvertime " +
            "RoundOvertime_By_PayClass RoundOvertimeForm RoundOvertimeType RoundResume RoundResumeMinute RoundResumeType RoundShort RoundShort_By_PayClass " +
            "RoundShortType RoundWork RoundWork_By_PayClass RoundWorkForm RoundWorkType SBRK_Alert SBRK_Device SBRK_Req sche_break_collect_times sche_break_hour " +
            "sche_break_late_minus sche_minus_mandatory sche_ot_alone_minus sche_resume_collect_times sche_resume_hour ScheduleID SeparationHours SepHours " +
            "ShiftType Short_Round Short_Type SLB_End SLB_End_12Hour SLB_Round SLB_Round_Round_12Hour SLB_Start SLB_Start_12Hour Total_Surpass_Limit " +
            "TotalWorkAddOT TotalWorkExceed Use_Scheduled_In_Hrs Work_Round Work_Type WorkExceeds WorkSurpassed " +
            "F_In_Auto_Add F_Method F_Min_Deduct F_No_Of_Hours F_Out_Auto_Min F_Out_Min_Deduct F_Overtime_Exceed R_First R_First_From R_First_To R_Last " +
            "R_Last_From R_Last_To R_Overtime R_Overtime_Type R_Short R_Short_Type R_Work R_Work_Type Work_ActEarlyToleranceMINS " +
            "Work_ActEarlyToleranceMINS_Deduct Work_ActEarlyToleranceMINS_Hours Work_ActEarlyToleranceMINS_Leave Work_ActGrace Work_ActToleranceMINS " +
            "Work_ActToleranceMINS_Deduct Work_ActToleranceMINS_Hours Work_ActToleranceMINS_Leave Work_ActWork").Split(' ');

        /// <summary>
        /// The settings of a schedule as one row (ScheduleID and a column per setting), also for a
        /// schedule that has none yet (the panels' saves compare with Rows[0]); each setting the
        /// weekly, daily or pay class panel saves under one name, compares under another and loads under a third is there under all three,
        /// each the flexible panel saves also under the name it loads it by, and every other setting the screens read is there, empty when not set.
        /// </summary>
        public static DataTable Schedule_GetScheduleSettings(string scheduleID)
        {
            DataTable dt = Pivot(clsCommon.SQLDataTable("SELECT ScheduleID, Name, Value FROM schedulesetting WHERE ScheduleID = @scheduleid", P("@scheduleid", scheduleID)), "ScheduleID");
            if (dt.Rows.Count == 0) dt.Rows.Add(scheduleID);
            // A setting stored before under another of its names (a pay class's MaxOT) gives way to the one saved since under its saved name.
            for (int i = 0; i < ScheduleSettingAliases.GetLength(0); i++)
                for (int j = 0; j < 2; j++)
                    if (dt.Columns.Contains(ScheduleSettingAliases[i, 2]) && dt.Columns.Contains(ScheduleSettingAliases[i, j]) && dt.Columns[ScheduleSettingAliases[i, j]] != dt.Columns[ScheduleSettingAliases[i, 2]]) dt.Columns.Remove(ScheduleSettingAliases[i, j]);
            for (int i = 0; i < ScheduleFlexiNames.GetLength(0); i++)
                if (!dt.Columns.Contains(ScheduleFlexiNames[i, 0]) && dt.Columns.Contains(ScheduleFlexiNames[i, 1]))
                    dt.Columns.Add(ScheduleFlexiNames[i, 0], typeof(string), string.Format(ScheduleFlexiNames[i, 2], "[" + ScheduleFlexiNames[i, 1] + "]"));
            for (int i = 0; i < ScheduleSettingAliases.GetLength(0); i++)
            {
                string saved = ScheduleSettingAliases[i, 2];
                if (!dt.Columns.Contains(saved)) dt.Columns.Add(saved, typeof(string));
                for (int j = 0; j < 2; j++)
                    if (!dt.Columns.Contains(ScheduleSettingAliases[i, j])) dt.Columns.Add(ScheduleSettingAliases[i, j], typeof(string), "[" + saved + "]");
            }
            foreach (string name in ScheduleSettingNames)
                if (!dt.Columns.Contains(name)) dt.Columns.Add(name, typeof(string));
            return dt;
        }

        /// <summary>Sets settings of a schedule, field by field (a setting a panel names otherwise, under its saved name).</summary>
        public static bool Schedule_Settings_UpdateMultiRecord(string scheduleID, System.Collections.IList fields, System.Collections.IList values)
        {
            return SetFields("schedulesetting", "ScheduleID = @scheduleid", P("@scheduleid", scheduleID), SavedNames(fields, ScheduleSettingAliases), values);
        }

        // The fields under the name they are saved under (the last of their row of aliases).
        private static List<string> SavedNames(System.Collections.IList fields, string[,] aliases)
        {
            int saved = aliases.GetLength(1) - 1;
            return fields.Cast<object>().Select(f => Convert.ToString(f)).Select(f => Enumerable.Range(0, aliases.GetLength(0))
                .Where(i => Enumerable.Range(0, saved).Any(j => aliases[i, j] == f)).Select(i => aliases[i, saved]).DefaultIfEmpty(f).First()).ToList();
        }

        /// <summary>
        /// Sets settings of a schedule from the list that the pay class screens build:
        /// "Name = 'value', Name2 = 'value2'" (quotes in values doubled); a setting a panel names otherwise, under its saved name.
        /// </summary>
        public static bool Schedule_Settings_UpdateSingleRecord(string scheduleID, string setList)
        {
            List<string> names = new List<string>(), values = new List<string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(setList ?? string.Empty, @"(\w+)\s*=\s*'((?:[^']|'')*)'"))
            {
                names.Add(m.Groups[1].Value);
                values.Add(m.Groups[2].Value.Replace("''", "'"));
            }
            return SetFields("schedulesetting", "ScheduleID = @scheduleid", P("@scheduleid", scheduleID), SavedNames(names, ScheduleSettingAliases), values);
        }

        /// <summary>One setting of a schedule; empty when it has none.</summary>
        public static string Schedule_Settings_GetSingleRecord(string scheduleID, string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Value FROM schedulesetting WHERE ScheduleID = @id AND Name = @name", P("@id", scheduleID, "@name", name));
        }

        // The weekly schedule panel (pnlSchedule) shows and reads a day's fields under the first name, saves them under the second
        // (the day itself as ID, its name as WEEK_DAY, which its save compares with Day).
        private static readonly string[,] ScheduleWeekdayAliases =
        {
            { "ID", "Weekday" }, { "WeekDay", "WEEK_DAY" }, { "Day", "WEEK_DAY" }, { "MinIn", "MIN_IN" }, { "MinBreak", "MIN_BREAK" },
            { "MinResume", "MIN_RESUME" }, { "MinOut", "MIN_OUT" }, { "MinOT", "MIN_OT" }, { "MinDone", "MIN_DONE" },
            // The daily panel (pnlScheduleDaily) shows and saves a day's times under the first name and compares under the second.
            { "InTime", "MIN_IN" }, { "BreakTime", "MIN_BREAK" }, { "ResumeTime", "MIN_RESUME" }, { "OutTime", "MIN_OUT" }, { "OTTime", "MIN_OT" }, { "OT2Time", "MIN_DONE" },
            { "GraceIn", "MIN_IN" }, { "GraceBreak", "MIN_BREAK" }, { "GraceResume", "MIN_RESUME" }, { "GraceOut", "MIN_OUT" }, { "GraceOT", "MIN_OT" }, { "GraceOTDone", "MIN_DONE" },
        };

        /// <summary>
        /// The week days of a schedule, one row per day (ScheduleID, Weekday and a column per field); the
        /// weekly and daily panels' fields also under the names their week grids show and their saves compare with (editable copies, not expressions).
        /// </summary>
        public static DataTable Schedule_GetScheduleWeekday(string scheduleID)
        {
            DataTable dt = Pivot(clsCommon.SQLDataTable("SELECT ScheduleID, Weekday, Name, Value FROM scheduleweekday WHERE ScheduleID = @id ORDER BY Weekday",
                P("@id", scheduleID)), "ScheduleID", "Weekday");
            for (int i = 0; i < ScheduleWeekdayAliases.GetLength(0); i++)
            {
                string alias = ScheduleWeekdayAliases[i, 0], saved = ScheduleWeekdayAliases[i, 1];
                if (!dt.Columns.Contains(saved)) dt.Columns.Add(saved, typeof(string));
                if (dt.Columns.Cast<DataColumn>().Any(c => c.ColumnName == alias)) continue;
                dt.Columns.Add(alias, dt.Columns[saved].DataType);
                foreach (DataRow row in dt.Rows) row[alias] = row[saved];
            }
            return dt;
        }

        /// <summary>The week days of a schedule (the day-name format is the screen's concern).</summary>
        public static DataTable Schedule_GetScheduleWeekday(string scheduleID, string format)
        {
            return Schedule_GetScheduleWeekday(scheduleID);
        }

        /// <summary>Sets fields of one week day of a schedule (a field a panel names otherwise, under its saved name).</summary>
        public static bool Schedule_Weekday_UpdateMultiRecord(string scheduleID, string weekday, System.Collections.IList fields, System.Collections.IList values)
        {
            return SetFields("scheduleweekday", "ScheduleID = @scheduleid AND Weekday = @weekday", P("@scheduleid", scheduleID, "@weekday", weekday.ToInt()), SavedNames(fields, ScheduleWeekdayAliases), values);
        }

        #endregion

        #region Rosters

        /// <summary>Every roster.</summary>
        public static DataTable Roster_All_Get()
        {
            return clsCommon.SQLDataTable("SELECT * FROM roster ORDER BY RosterID");
        }

        /// <summary>The rosters of a duty group.</summary>
        public static DataTable Roster_All_Get(string dutyGroup)
        {
            return clsCommon.SQLDataTable("SELECT * FROM roster WHERE DutyGroup = @group ORDER BY RosterID", P("@group", dutyGroup));
        }

        /// <summary>ID and name of every roster (also as DutyRosterID and DutyRosterName, which the chart details read).</summary>
        public static DataTable Roster_All_Get_IDName()
        {
            return clsCommon.SQLDataTable("SELECT RosterID, RosterName, CAST(RosterID AS SIGNED) AS ID, RosterName AS Name, CAST(RosterID AS SIGNED) AS DutyRosterID, RosterName AS DutyRosterName FROM roster ORDER BY RosterID");
        }

        /// <summary>True when a roster of this ID exists.</summary>
        public static bool Roster_CheckExisted(string rosterID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM roster WHERE RosterID = @id", P("@id", rosterID)).ToInt() > 0;
        }

        /// <summary>True when a roster of this name exists.</summary>
        public static bool Roster_CheckNameExisted(string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM roster WHERE RosterName = @name", P("@name", name)).ToInt() > 0;
        }

        /// <summary>Adds a roster (ID, name, description, type).</summary>
        public static bool Roster_Create(string rosterID, string name, string description, int rosterType)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO roster (RosterID, RosterName, Description, RosterType) VALUES (@id, @name, @description, @type)",
                P("@id", rosterID, "@name", name, "@description", description, "@type", rosterType));
        }

        /// <summary>Sets one column of a roster; "ROSTER_ID" (pnlRoster) names its ID.</summary>
        public static bool Roster_UpdateSingleRecord(string rosterID, string column, string value)
        {
            string old = null;
            if (column == "ROSTER_ID") column = "RosterID";
            return UpdateColumn("roster", "RosterID", rosterID, column, value, ref old);
        }

        /// <summary>Clears one column of a roster.</summary>
        public static bool Roster_UpdateSingleRecord_ToNull(string rosterID, string column)
        {
            return Roster_UpdateSingleRecord(rosterID, column, "NULL");
        }

        /// <summary>One column of a roster.</summary>
        public static string Roster_GetSingleRecord(string rosterID, string column)
        {
            return GetColumn("roster", "RosterID", rosterID, column);
        }

        /// <summary>Gives a roster a new ID, with its calendar, its months of schedules and its users (DutyGroup).</summary>
        public static bool Roster_UpdateRosterID(string newID, string oldID)
        {
            Dictionary<string, object> p = P("@new", newID, "@old", oldID);
            return clsCommon.SQLUpdateCommand("UPDATE roster SET RosterID = @new WHERE RosterID = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE rostercalendar SET RosterID = @new WHERE RosterID = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE Atnd_RosterCalendar SET RosterCode = @new WHERE RosterCode = @old", p)
                && clsCommon.SQLUpdateCommand("UPDATE users SET DutyGroup = @new WHERE DutyGroup = @old", p);
        }

        /// <summary>Removes a roster with its calendar and its months of schedules.</summary>
        public static bool Roster_Remove(string rosterID)
        {
            Dictionary<string, object> p = P("@id", rosterID);
            return clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM Atnd_RosterCalendar WHERE RosterCode = @id", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", p);
        }

        /// <summary>True when a user is on the roster.</summary>
        public static bool Roster_CheckInUsed(string rosterID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE DutyGroup = @id", P("@id", rosterID)).ToInt() > 0;
        }

        /// <summary>True when the roster has calendar days in the year.</summary>
        public static bool Roster_CheckCalendarExisted(string rosterID, int year)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM rostercalendar WHERE RosterID = @id AND WorkDate BETWEEN @from AND @to",
                P("@id", rosterID, "@from", new DateTime(year, 1, 1), "@to", new DateTime(year, 12, 31))).ToInt() > 0;
        }

        /// <summary>
        /// The roster's calendar from one date to another, one row a month (RosterID, YearImposed,
        /// RosterMonth) with each day's fields under their name ending in the day (SHIFT_5, 班DE5;
        /// the day type as DayType5), as the roster screens read it. Each day 1..31 also gives what
        /// pnlRoster's grid, day menu and saves read of its stored 班DE/日DE/選DE: the day's schedule
        /// as Schedule5 and 班次_5, the saves' chosen schedule 選取班次_5 following Schedule5 (the
        /// cell the day menu and import set), the user as 原始班次_5 and 用戶名_5, the event as
        /// 事件_5; Status5 and H5 (a lock, a leave) are empty, no save stores them.
        /// </summary>
        public static DataTable Roster_GetRosterCalendarDisplay(string rosterID, DateTime from, DateTime to)
        {
            DataTable months = Roster_GetRosterCalendarMonths(rosterID, from, to);
            for (int day = 1; day <= 31; day++)
            {
                string[,] names = { { "Schedule", "班DE" }, { "班次_", "班DE" }, { "原始班次_", "日DE" }, { "用戶名_", "日DE" }, { "事件_", "選DE" }, { "Status", "" }, { "H", "" } };
                for (int i = 0; i < names.GetLength(0); i++)
                {
                    if (months.Columns.Contains(names[i, 0] + day)) continue;
                    months.Columns.Add(names[i, 0] + day, typeof(string));
                    foreach (DataRow row in months.Rows)
                        row[names[i, 0] + day] = months.Columns.Contains(names[i, 1] + day) ? row[names[i, 1] + day] : string.Empty;
                }
                if (!months.Columns.Contains("選取班次_" + day)) months.Columns.Add("選取班次_" + day, typeof(string), "[Schedule" + day + "]");
            }
            return months;
        }

        private static DataTable Roster_GetRosterCalendarMonths(string rosterID, DateTime from, DateTime to)
        {
            DataTable days = clsCommon.SQLDataTable("SELECT RosterID, WorkDate, Name, Value, 0 AS YearImposed, 0 AS RosterMonth FROM rostercalendar WHERE RosterID = @id AND WorkDate BETWEEN @from AND @to ORDER BY WorkDate",
                P("@id", rosterID, "@from", from.Date, "@to", to.Date));
            foreach (DataRow row in days.Rows)
            {
                DateTime date = Convert.ToDateTime(row["WorkDate"]);
                row["YearImposed"] = date.Year;
                row["RosterMonth"] = date.Month;
                if (!row["Name"].ToString().EndsWith(date.Day.ToString())) row["Name"] = row["Name"] + date.Day.ToString();
            }
            return Pivot(days, "RosterID", "YearImposed", "RosterMonth");
        }

        /// <summary>The roster's calendar of one month.</summary>
        public static DataTable Roster_Calendar_Get(string rosterID, int year, int month)
        {
            DateTime from = new DateTime(year, month, 1);
            return Roster_GetRosterCalendarDisplay(rosterID, from, from.AddMonths(1).AddDays(-1));
        }

        /// <summary>
        /// Sets fields of one day of the roster's calendar; a save of the day's shifts (SHIFT_&lt;day&gt;)
        /// clears winHolidaySche's schedule of that day (Atnd_RosterCalendar), so Generate takes the shifts saved last;
        /// pnlRoster's schedule of the day (班DE&lt;day&gt;) is also stored as those shifts.
        /// </summary>
        public static bool Roster_Calendar_UpdateMultiRecord(string rosterID, DateTime workDate, System.Collections.IList fields, System.Collections.IList values)
        {
            int shift = fields.Cast<object>().Select(Convert.ToString).ToList().IndexOf("班DE" + workDate.Day);
            if (shift >= 0 && shift < values.Count)
            {
                fields = fields.Cast<object>().Concat(new object[] { RosterCalendar_Shift + workDate.Day }).ToList();
                values = values.Cast<object>().Concat(new[] { values[shift] }).ToList();
            }
            if (fields.Cast<object>().Any(f => string.Equals(Convert.ToString(f), RosterCalendar_Shift + workDate.Day, StringComparison.OrdinalIgnoreCase)))
                clsCommon.SQLUpdateCommand("UPDATE Atnd_RosterCalendar SET A" + workDate.Day + " = NULL WHERE RosterCode = @rosterid AND AYear = @year AND AMonth = @month",
                    P("@rosterid", rosterID, "@year", workDate.Year, "@month", workDate.Month));
            return SetFields("rostercalendar", "RosterID = @rosterid AND WorkDate = @workdate", P("@rosterid", rosterID, "@workdate", workDate.Date), fields, values);
        }

        /// <summary>Sets one field of one day of the roster's calendar.</summary>
        public static bool Roster_Calendar_UpdateSingleRecord(string rosterID, DateTime workDate, string field, string value)
        {
            return Roster_Calendar_UpdateMultiRecord(rosterID, workDate, new[] { field }, new[] { value });
        }

        #endregion

        #region Planner and attendance sheet

        /// <summary>The user's planner days (UserID, WorkDate, Code and a column per field; the date also as PlannerDate and CurrentDate, the user roster panels' reset) from one date to another.</summary>
        public static DataTable Planner_Get(string userID, DateTime from, DateTime to)
        {
            return PlannerRows("WHERE p.UserID = @userid AND p.WorkDate BETWEEN @from AND @to", P("@userid", userID, "@from", from.Date, "@to", to.Date));
        }

        /// <summary>Every user's planner days from one date to another.</summary>
        public static DataTable Planner_Get(DateTime from, DateTime to)
        {
            return PlannerRows("WHERE p.WorkDate BETWEEN @from AND @to", P("@from", from.Date, "@to", to.Date));
        }

        /// <summary>The public (all users') planner days: the rows of user ID "".</summary>
        public static DataTable Planner_GetPublic()
        {
            return PlannerRows("WHERE p.UserID = ''", P());
        }

        /// <summary>The public planner day of a date; its code also as 班次, the public shift pnlRoster's save reads.</summary>
        public static DataTable Planner_GetPublic(DateTime date)
        {
            DataTable day = PlannerRows("WHERE p.UserID = '' AND p.WorkDate = @date", P("@date", date.Date));
            day.Columns.Add("班次", typeof(string), "Code");
            return day;
        }

        private static readonly string[][] DutyChangeNames =
        {
            new[] { "DayType", "DayTypeID" }, new[] { "LeaveType", "LeaveTypeID" },
            new[] { "WagesWork", "Wages_Work" }, new[] { "WagesOT", "Wages_OT" }, new[] { "WagesDiffOT", "Wages_DiffOT" }, new[] { "Description", "UserRemark" },
            new[] { "LeaveHour", "Leave_Hour" },
        };

        private static DataTable PlannerRows(string where, Dictionary<string, object> p)
        {
            DataTable days = clsCommon.SQLDataTable("SELECT p.userid AS UserID, p.WorkDate, COALESCE(p.sche_id, '') AS Code, p.code AS PlannerDay, p.WorkDate AS PlannerDate, p.WorkDate AS CurrentDate, "
                + "p.sche_id AS Sche1ID, p.sche_id2 AS Sche2ID, p.sche_id3 AS Sche3ID, p.day_type AS DayTypeID, p.leave_type AS LeaveTypeID, p.leave_hour AS Leave_Hour, p.change_date AS TimeModify, "
                + "p.wages_work AS Wages_Work, p.wages_ot AS Wages_OT, p.wages_diffot AS Wages_DiffOT, p.remark AS UserRemark FROM ts_t_planner p " + where + " ORDER BY p.UserID, p.WorkDate", p);
            DataTable fields = Pivot(clsCommon.SQLDataTable("SELECT f.UserID, f.WorkDate, f.Name, f.Value FROM plannerfield f INNER JOIN ts_t_planner p ON p.userid = f.UserID AND p.WorkDate = f.WorkDate " + where, p),
                "UserID", "WorkDate");
            days.PrimaryKey = new[] { days.Columns["UserID"], days.Columns["WorkDate"] };
            days.Merge(fields, false, MissingSchemaAction.Add);
            // The duty batch's fields of the day, where set, under the names the duty change list reads.
            foreach (string[] name in DutyChangeNames)
                if (days.Columns.Contains(name[0]))
                    foreach (DataRow day in days.Rows)
                        if (day[name[0]].ToString() != string.Empty) day[name[1]] = day[name[0]];
            return days;
        }

        /// <summary>
        /// The planner's leave days of every user from one date to another, under the names the sheet screen reads its leaves by
        /// (AttendanceSheet.ShowPanel): user_id, leave_type_id, leave_start and leave_end (the day), the same as first given
        /// (leave_start_o, leave_end_o), and total_min, the planned leave hours in minutes.
        /// </summary>
        public static DataTable Planner_GetLeave(DateTime from, DateTime to)
        {
            DataTable leaves = new DataTable();
            leaves.Columns.Add("user_id");
            leaves.Columns.Add("leave_type_id", typeof(int));
            foreach (string column in new[] { "leave_start", "leave_end", "leave_start_o", "leave_end_o" }) leaves.Columns.Add(column, typeof(DateTime));
            leaves.Columns.Add("total_min", typeof(int));
            foreach (DataRow day in Planner_Get(from, to).Rows)
            {
                int type = day["LeaveTypeID"].ToInt();
                if (type <= 0) continue;
                DateTime start = (DateTime)day["WorkDate"];
                leaves.Rows.Add(day["UserID"], type, start, start.AddDays(1), start, start.AddDays(1), (int)Math.Round(day["Leave_Hour"].ToDouble() * 60));
            }
            return leaves;
        }

        /// <summary>Puts a code (schedule, leave or day type) on the user's planner day, as its first schedule (sche_id, where the roster import writes it, so the last of the two to set the day gives its schedule).</summary>
        public static bool Planner_Create(string userID, DateTime workDate, string code)
        {
            Dictionary<string, object> p = P("@userid", userID, "@day", workDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), "@code", code);
            return Planner_CheckExisted(userID, workDate)
                ? clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET sche_id = @code WHERE userid = @userid AND code = @day", p)
                : clsCommon.SQLUpdateCommand("INSERT INTO ts_t_planner (userid, code, sche_id) VALUES (@userid, @day, @code)", p);
        }

        /// <summary>Sets fields of the user's planner day; its schedules (Sche1..Sche3) go to sche_id..sche_id3, where the roster import writes them, so the last writer of the day gives its schedules.</summary>
        public static bool Planner_UpdateMultiRecord(string userID, DateTime workDate, System.Collections.IList fields, System.Collections.IList values)
        {
            List<object> names = new List<object>(), kept = new List<object>();
            for (int i = 0; i < fields.Count && i < values.Count; i++)
            {
                int shift = Array.IndexOf(new[] { "Sche1", "Sche2", "Sche3" }, Convert.ToString(fields[i]));
                if (shift >= 0) clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET sche_id" + (shift == 0 ? string.Empty : (shift + 1).ToString()) + " = @value WHERE userid = @userid AND WorkDate = @workdate",
                    P("@userid", userID, "@workdate", workDate.Date, "@value", Convert.ToString(values[i])));
                else { names.Add(fields[i]); kept.Add(values[i]); }
            }
            return SetFields("plannerfield", "UserID = @userid AND WorkDate = @workdate", P("@userid", userID, "@workdate", workDate.Date), names, kept);
        }

        /// <summary>Removes the user's planner day.</summary>
        public static bool Planner_Remove(string userID, DateTime workDate)
        {
            Dictionary<string, object> p = P("@userid", userID, "@workdate", workDate.Date);
            return clsCommon.SQLUpdateCommand("DELETE FROM plannerfield WHERE UserID = @userid AND WorkDate = @workdate", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM ts_t_planner WHERE userid = @userid AND WorkDate = @workdate", p);
        }

        /// <summary>Sets one field of the user's attendance sheet day as a whole (shift 0), as the planner gives it.</summary>
        public static bool Attendance_Sheet_UpdateSingleRecord_FromPlanner(string userID, DateTime workDate, string field, string value)
        {
            return SetFields("attendancesheet", "UserID = @userid AND WorkDate = @workdate AND ShiftNo = @shiftno",
                P("@userid", userID, "@workdate", workDate.Date, "@shiftno", 0), new[] { field }, new[] { value });
        }

        /// <summary>The user's attendance sheet days (UserID, WorkDate, ShiftNo and a column per field) from one date to another.</summary>
        public static DataTable Attn_Get(string userID, DateTime from, DateTime to)
        {
            return Pivot(clsCommon.SQLDataTable("SELECT UserID, WorkDate, ShiftNo, Name, Value FROM attendancesheet WHERE UserID = @userid AND WorkDate BETWEEN @from AND @to ORDER BY WorkDate, ShiftNo",
                P("@userid", userID, "@from", from.Date, "@to", to.Date)), "UserID", "WorkDate", "ShiftNo");
        }

        /// <summary>Every user's attendance sheet days from one date to another.</summary>
        public static DataTable Attn_Get_Sche(DateTime from, DateTime to)
        {
            return Pivot(clsCommon.SQLDataTable("SELECT UserID, WorkDate, ShiftNo, Name, Value FROM attendancesheet WHERE WorkDate BETWEEN @from AND @to ORDER BY UserID, WorkDate, ShiftNo",
                P("@from", from.Date, "@to", to.Date)), "UserID", "WorkDate", "ShiftNo");
        }

        /// <summary>The user's attendance records (punches) from the start of one date to the end of the day after another (the morning that ends its night shift).</summary>
        public static DataTable AttnSheet_GetAuditData(string userID, DateTime from, DateTime to)
        {
            return clsCommon.SQLDataTable("SELECT * FROM auditdata WHERE userid = @userid AND checktime >= @from AND checktime < @to ORDER BY checktime",
                P("@userid", userID, "@from", from.Date, "@to", to.Date.AddDays(2)));
        }

        /// <summary>
        /// Removes the user's attendance sheet days outside the user's period: before the issue
        /// date (<paramref name="isIssueDate"/> true) or after the expiry date (false).
        /// </summary>
        public static bool Attn_Sheet_Remove(string userID, DateTime date, bool isIssueDate)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @userid AND WorkDate " + (isIssueDate ? "<" : ">") + " @date",
                P("@userid", userID, "@date", date.Date));
        }

        /// <summary>As Attn_Sheet_Remove, for the users of a comma-separated list of IDs.</summary>
        public static bool Attn_Sheet_Remove_UserLists(string userIDs, DateTime date, bool isIssueDate)
        {
            Dictionary<string, object> p = P("@date", date.Date);
            return clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE WorkDate " + (isIssueDate ? "<" : ">") + " @date AND UserID IN (" +
                InList(userIDs, p, "u") + ")", p);
        }

        /// <summary>Sets fields of one shift of the user's attendance sheet day.</summary>
        public static bool Attn_Sheet_UpdateMultiRecord(string userID, DateTime workDate, string shiftNo, System.Collections.IList fields, System.Collections.IList values)
        {
            return SetFields("attendancesheet", "UserID = @userid AND WorkDate = @workdate AND ShiftNo = @shiftno",
                P("@userid", userID, "@workdate", workDate.Date, "@shiftno", shiftNo.ToInt()), fields, values);
        }

        /// <summary>Sets one field of one shift of the user's attendance sheet day.</summary>
        public static bool Attn_Sheet_UpdateSingleRecord(string userID, DateTime workDate, string shiftNo, string field, string value)
        {
            return Attn_Sheet_UpdateMultiRecord(userID, workDate, shiftNo, new[] { field }, new[] { value });
        }

        /// <summary>
        /// Removes the user's planner days outside the user's period: before the issue date when
        /// <paramref name="beforeDate"/>, after the expiry date when <paramref name="afterDate"/>.
        /// </summary>
        public static bool Planner_Remove_OutOfRange(string userID, DateTime date, bool beforeDate, bool afterDate)
        {
            Dictionary<string, object> p = P("@userid", userID, "@date", date.Date);
            bool ok = true;
            foreach (string table in new[] { "plannerfield", "ts_t_planner" })
            {
                if (beforeDate) ok &= clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @userid AND WorkDate < @date", p);
                if (afterDate) ok &= clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @userid AND WorkDate > @date", p);
            }
            return ok;
        }

        /// <summary>Removes the listed users' planner days before the issue date and/or after the expiry date.</summary>
        public static bool Planner_Remove_OutOfRange_UserLists(string userIDs, DateTime issueDate, DateTime expiryDate, bool byIssueDate, bool byExpiryDate)
        {
            bool ok = true;
            foreach (string id in (userIDs ?? string.Empty).Split(','))
            {
                string userID = id.Trim().Trim('\'');
                if (userID == string.Empty) continue;
                if (byIssueDate) ok &= Planner_Remove_OutOfRange(userID, issueDate, true, false);
                if (byExpiryDate) ok &= Planner_Remove_OutOfRange(userID, expiryDate, false, true);
            }
            return ok;
        }

        #endregion
    }
}
