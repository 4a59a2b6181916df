/*
 * Copies one schedule's migrated source rows into the tb_Schedule and tb_ScheduleSetting tables by
 * building SQL SET lists from column fragments and sending each as its own UPDATE. Every row in
 * the input produces one per-day update of tb_Schedule. Row zero alone then drives a fixed
 * sequence of settings updates. The schedule type string and the ISMN and Payable values choose
 * which columns each sequence includes. The local string str is cleared and refilled for each
 * statement. Because the settings statements run in order against the same ScheduleID, a column
 * written by a later statement replaces the value an earlier one wrote.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.DirectoryServices;
using VideoOS.Platform.Messaging;
using System.Windows.Automation;
using AppLib.lib;
using AppLib.Data;
using VideoOS.Platform;
using System.Data;
using System.Windows.Controls;
using System.Net.Sockets;
using Newtonsoft.Json;
using System.ServiceModel;
using System.Web.Script.Serialization;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Runtime.CompilerServices;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for TCMSMigrationWizard.xaml
    /// </summary>
    public partial class wTCMSMigrationWizard : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Keeps this method from being inlined, so it stays its own frame in stack traces.
        /// drSchedule must hold at least one row: the day loop reads every row, but everything from
        /// the settings section onward reads only drSchedule[0]. With an empty array the loop is
        /// skipped and the first drSchedule[0] access throws, which the catch rethrows. sScheType
        /// is compared as a string against "1", "2" and "3". Any other value takes the same
        /// branches as a type that is none of those.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateScheduleSettings(DataRow[] drSchedule, string sScheID, string sScheType)
        {
            // Accumulates the comma-separated "column = value" list for whichever UPDATE is
            // currently being built. It is reset before each statement.
            string str = string.Empty;
            string MorY = string.Empty;
            string MorN = string.Empty;
            string availableScheduleWeek = string.Empty;
            string HourType = string.Empty;
            string Day = string.Empty;
            string Half = string.Empty;
            string NonSchedule = string.Empty;
            // Doubles every single quote so the ID can sit inside the quoted SQL literal used in
            // each WHERE clause, for example A'B becomes A''B. A null ID becomes an empty string.
            string sScheIDSql = (sScheID ?? string.Empty).Replace("'", "''");
            try
            {
                // update schedule
                for (int i = 0; i < drSchedule.Length; i++)
                {
                    // Maps the source DayID onto the dayno used by tb_Schedule. 41 through 47
                    // become 1 through 7, so DayID 44 updates dayno 4. Any other DayID becomes 0.
                    int iDay = 0;
                    switch (clsCommon.ToInt(drSchedule[i]["DayID"]))
                    {
                        case 41:
                            iDay = 1;
                            break;
                        case 42:
                            iDay = 2;
                            break;
                        case 43:
                            iDay = 3;
                            break;
                        case 44:
                            iDay = 4;
                            break;
                        case 45:
                            iDay = 5;
                            break;
                        case 46:
                            iDay = 6;
                            break;
                        case 47:
                            iDay = 7;
                            break;
                        default:
                            iDay = 0;
                            break;
                    }
                    // The converted day type code is added first, ahead of the per-column
                    // fragments in the same SET list.
                    string sDayTypeCode = Schedule_GetDayTypeCode(drSchedule[i]["DayTypeCode"].ToString());
                    str = string.Empty;
                    str += Schedule_UpdateDayType(sDayTypeCode);
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Monday"].ToString(), "Monday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Tuesday"].ToString(), "Tuesday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Wednesday"].ToString(), "Wednesday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Thursday"].ToString(), "Thursday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Friday"].ToString(), "Friday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Saturday"].ToString(), "Saturday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Sunday"].ToString(), "Sunday");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_DoubleOverTime"].ToString(), "DoubleOverTime");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Efzaeieh"].ToString(), "Efzaeieh");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Kasr"].ToString(), "Kasr");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Maamouriat"].ToString(), "Maamouriat");
                    str += Schedule_UpdateSche(drSchedule[i]["Schedule_Marzi_Kari"].ToString(), "Marzi_Kari");
                    // Skips the per-day UPDATE when no fragment was produced. This also keeps
                    // Remove from being called on a string with fewer than two characters.
                    if (str != string.Empty)
                    {
                        // Drops the last two characters, the separator left after the final
                        // fragment, so the SET list does not end in a dangling comma.
                        str = str.Remove(str.Length - 2, 2);
                        clsCommon.SQLUpdateCommand("UPDATE tb_Schedule SET " + str + " WHERE " + "ScheduleID" + " = '" + sScheIDSql + "' AND dayno = " + iDay.ToString() + "");
                    }
                }
                // update setting
                MorY = drSchedule[0]["TotalWorkDay"].ToString();
                MorN = drSchedule[0]["UnderHours"].ToString();
                availableScheduleWeek = drSchedule[0]["WorkTime"].ToString();
                // The comparison is made after trimming, so " N" also selects this branch. In that
                // case HourType comes from Payable, and Day and Half are fixed at "0" and "1". Any
                // other ISMN value takes these three from the Efzaeieh, Maamouriat and Marzi_Kari
                // columns instead.
                if (drSchedule[0]["ISMN"].ToString().Trim() == "N")
                {
                    HourType = drSchedule[0]["Payable"].ToString();
                    Day = "0";
                    Half = "1";
                }
                else
                {
                    HourType = drSchedule[0]["Efzaeieh"].ToString();
                    Day = drSchedule[0]["Maamouriat"].ToString();
                    Half = drSchedule[0]["Marzi_Kari"].ToString();
                }
                str = string.Empty;
                str += Schedule_UpdateSettings(drSchedule[0]["Overtimeaftertime"].ToString(), "AfterTime");
                str += Schedule_UpdateSettings(drSchedule[0]["BreakHours"].ToString(), "BreakTime");
                str += Schedule_UpdateSettings(drSchedule[0]["BreakUnderHours"].ToString(), "BreakTimeUnder");
                str += Schedule_UpdateSettings(drSchedule[0]["BreakOvertime"].ToString(), "BreakTimeOver");
                str += Schedule_UpdateSettings(drSchedule[0]["LateToleranceTime"].ToString(), "ExistenceTime");
                str += Schedule_UpdateSettings(drSchedule[0]["EarlyleaveTime"].ToString(), "ExitTime");
                str += Schedule_UpdateSettings(drSchedule[0]["MaximumOverlyGo"].ToString(), "LimitTime");
                str += Schedule_UpdateSettings(drSchedule[0]["DayHalfDay"].ToString(), "DayHalfDayMoment");
                str += Schedule_UpdateSettings(drSchedule[0]["MaximumLateInMonth"].ToString(), "SumTimeExistence");
                str += Schedule_UpdateSettings(drSchedule[0]["TotalWorkDay"].ToString(), "TotalDayWork");
                str += Schedule_UpdateSettings(drSchedule[0]["MinimumWorkTime"].ToString(), "MinWorkTime");
                str += Schedule_UpdateSettings(drSchedule[0]["MaximumWorkTime"].ToString(), "MaxWorkTime");
                str += Schedule_UpdateSettings(MorY, "MorY");
                str += Schedule_UpdateSettings(MorN, "MorN");
                str += Schedule_UpdateSettings(availableScheduleWeek, "AvailableScheduleWeek");
                str += Schedule_UpdateSettings(HourType, "HourType");
                str += Schedule_UpdateSettings(Day, "Day");
                str += Schedule_UpdateSettings(Half, "Half");
                str += Schedule_UpdateSettings(drSchedule[0]["IsTollerance"].ToString(), "FlagUseTollerance");
                str += Schedule_UpdateSettings(drSchedule[0]["IsOverTime"].ToString(), "FlagUseOverTime");
                // Keeps only the first character of the flag text. Math.Min makes an empty value
                // yield an empty string rather than throw.
                str += Schedule_UpdateSettings(drSchedule[0]["ISMN"].ToString().Substring(0, Math.Min(1, drSchedule[0]["ISMN"].ToString().Length)), "FlagMonthlyReplaceDaily");
                str += Schedule_UpdateSettings(drSchedule[0]["IsInUpDown"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsInUpDown"].ToString().Length)), "FlagConsiderInOutSchedule");
                if (sScheType == "1")
                {
                    // Only type "1" writes this flag. This Substring has no length guard, so an
                    // empty OverTimeCriterion throws here.
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString().Substring(0, 1), "FlagOvertimeBasedHourlyCalculate");
                }
                // update extra setting
                str += Schedule_UpdateSche("0", "LoanFlag");
                str += Schedule_UpdateSche("", "NewShift");
                str += Schedule_UpdateSche("000", "NewShiftDays");
                str += Schedule_UpdateSche("", "NewShiftStart");
                str += Schedule_UpdateSche("", "NewShiftEnd");
                str += Schedule_UpdateSche("0", "NewShiftFlag");
                str = str.Remove(str.Length - 2, 2);
                // The first of several UPDATEs against the same ScheduleID. Each later statement
                // may overwrite columns set here.
                clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
                // Runs for every type except "1". All five output flags take the first character
                // of WorkTime, and FlagOutputPayable takes the first character of Payable. These
                // Substring calls are unguarded and need non-empty values.
                if (sScheType != "1")
                {
                    // update setting type 0,2,3
                    str = string.Empty;
                    str += Schedule_UpdateSettings(drSchedule[0]["WorkTime"].ToString().Substring(0, 1), "FlagOutputDaily");
                    str += Schedule_UpdateSettings(drSchedule[0]["WorkTime"].ToString().Substring(0, 1), "FlagOutputSchedule");
                    str += Schedule_UpdateSettings(drSchedule[0]["WorkTime"].ToString().Substring(0, 1), "FlagOutputVirtualSchedule");
                    str += Schedule_UpdateSettings(drSchedule[0]["WorkTime"].ToString().Substring(0, 1), "FlagOutputActual");
                    str += Schedule_UpdateSettings(drSchedule[0]["WorkTime"].ToString().Substring(0, 1), "FlagOutputReal");
                    str += Schedule_UpdateSettings(drSchedule[0]["Payable"].ToString().Substring(0, 1), "FlagOutputPayable");
                    if (sScheType == "3")
                    {
                        // Type "3" also stores the whole Payable text as MinPayableTime, not just
                        // its first character.
                        str += Schedule_UpdateSettings(drSchedule[0]["Payable"].ToString(), "MinPayableTime");
                    }
                    str = str.Remove(str.Length - 2, 2);
                    clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
                }
                str = string.Empty;
                // Sets OffDayState and Formula. Type "3" gets OffDayState 1 and no Formula
                // fragment. Otherwise, a Payable of "N" gives OffDayState 0 with Formula 1. Any
                // other Payable gives OffDayState 2 with Formula 2.
                if (sScheType == "3")
                {
                    NonSchedule = "1";
                }
                else if (drSchedule[0]["Payable"].ToString().Trim() == "N")
                {
                    NonSchedule = "0";
                    str += Schedule_UpdateSettings("1", "Formula");
                    // Forces BreakTime to 0, overriding the BreakHours value that the first
                    // settings UPDATE wrote. This hand-written fragment ends in a single comma. It
                    // is never the last piece, because the OffDayState and MergeOvertime fragments
                    // always follow, so the two-character trim below never lands on it.
                    str += " BreakTime = 0,";
                }
                else
                {
                    NonSchedule = "2";
                    str += Schedule_UpdateSettings("2", "Formula");
                }

                str += Schedule_UpdateSettings(NonSchedule, "OffDayState");
                // MergeOvertime takes the first character of OverTimeCriterion for every type.
                // That same character also feeds OvertimeCalculateState, on this statement for
                // type "2" and on the tolerance statement for other types.
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString().Substring(0, 1), "MergeOvertime");
                if (sScheType == "2")
                {
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeBasedPercent"].ToString(), "HourlyCoefficientPercent");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString().Substring(0, 1), "OvertimeCalculateState");
                    // The percent-start values go through the HourFormat variant of the settings
                    // helper, not the plain one used for the flags around them.
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["BreakOverTimePercent"].ToString(), "BreakTimeOverUsePercent");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["BreakOverTimePercentStart"].ToString(), "BreakTimeOverUsePercentStart");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeStandardIsFixed"].ToString(), "UseFixedOvertime");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeStandardIsInPercent"].ToString(), "UseOvertimePercent");
                }
                str = str.Remove(str.Length - 2, 2);
                clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
                // update overtime limits
                str = string.Empty;
                // Overtime limits are written for every schedule type. OvertimeStart set here is
                // overwritten by the final statement for every type except "2".
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeStandardIsFixedWithEnd"].ToString(), "UseOvertimeShiftEnd");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeStandardIsFixedWithEndIncludeLate"].ToString(), "UseOvertimeShiftEndIncludeLate");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeFixedValue"].ToString(), "OvertimeStart");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeFixedPercentValue"].ToString(), "OvertimePercentStart");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeMaxDaily"].ToString(), "OvertimeMaxDaily");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeMaxMonthly"].ToString(), "OvertimeMaxMonthly");
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeMinDaily"].ToString(), "OvertimeMinDaily");
                str += Schedule_UpdateSettings(drSchedule[0]["UnderHoursMaxDaily"].ToString(), "UnderMaxDaily");
                str += Schedule_UpdateSettings(drSchedule[0]["LeaveHoursMaxDaily"].ToString(), "LeaveMaxDaily");
                str += Schedule_UpdateSettings(drSchedule[0]["MissionHoursMaxDaily"].ToString(), "MissionMaxDaily");
                str = str.Remove(str.Length - 2, 2);
                clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
                // update tolerance and shift coefficients
                str = string.Empty;
                // The tolerance and shift-coefficient switches keep only their first character,
                // guarded so that empty values give empty strings.
                str += Schedule_UpdateSettings(drSchedule[0]["IsUnderTolerance"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsUnderTolerance"].ToString().Length)), "FlagUseUnderTolerance");
                str += Schedule_UpdateSettings(drSchedule[0]["IsNotMissingTolerance"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsNotMissingTolerance"].ToString().Length)), "FlagUseNotMissingTolerance");
                str += Schedule_UpdateSettings(drSchedule[0]["IsShiftCoe"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsShiftCoe"].ToString().Length)), "FlagUseShiftCoe");
                str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["KasrAzKarAfterTolerance"].ToString(), "UnderToleranceStart");
                str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["MoheletAfterTolerance"].ToString(), "NotMissingToleranceStart");
                // Only type "2" carries the shift-coefficient and overtime-percent columns. Every
                // other type writes just OvertimeCalculateState in this statement.
                if (sScheType == "2")
                {
                    str += Schedule_UpdateSettings(drSchedule[0]["IsShiftCoeEarly"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsShiftCoeEarly"].ToString().Length)), "FlagShiftCoeEarly");
                    str += Schedule_UpdateSettings(drSchedule[0]["IsShiftCoeOffDay"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsShiftCoeOffDay"].ToString().Length)), "FlagShiftCoeOffDay");
                    str += Schedule_UpdateSettings(drSchedule[0]["IsShiftCoeOneDay"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsShiftCoeOneDay"].ToString().Length)), "FlagShiftCoeOneDay");
                    str += Schedule_UpdateSettings(drSchedule[0]["IsShiftCoeAbsence"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsShiftCoeAbsence"].ToString().Length)), "FlagShiftCoeAbsence");
                    str += Schedule_UpdateSettings(drSchedule[0]["IsOverTimeEfterKargar"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsOverTimeEfterKargar"].ToString().Length)), "FlagOvertimeShiftEnd");
                    str += Schedule_UpdateSettings(drSchedule[0]["IsOverTimeHadeaghal"].ToString().Substring(0, Math.Min(1, drSchedule[0]["IsOverTimeHadeaghal"].ToString().Length)), "FlagOvertimeUsePercent");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["OverTimeEfterKargar"].ToString(), "OvertimeShiftEndUsePercent");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["OverTimeHadeaghalTime"].ToString(), "OvertimeUsePercentStart");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["ShiftCoeEarly"].ToString(), "ShiftCoeEarly");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["ShiftCoeOffDay"].ToString(), "ShiftCoeOffDay");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["ShiftCoeOneDay"].ToString(), "ShiftCoeOneDay");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["ShiftCoeAbsence"].ToString(), "ShiftCoeAbsence");
                }
                else
                {
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString().Substring(0, 1), "OvertimeCalculateState");
                }
                str = str.Remove(str.Length - 2, 2);
                clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
                // setting
                str = string.Empty;
                str += Schedule_UpdateSettings(drSchedule[0]["OverTimeScaleCriterion"].ToString(), "DivisionMethod");
                // The same source column feeds two settings. DivisionMethod gets the raw text,
                // while OvertimeDivisionDaily gets it parsed as a number and formatted with six
                // decimals, so 7.5 becomes "7.500000". The decimal separator follows the current
                // culture.
                str += Schedule_UpdateSettings_HourFormat(string.Format("{0:0.000000}", clsCommon.ToDouble(drSchedule[0]["OverTimeScaleCriterion"])), "OvertimeDivisionDaily");
                if (sScheType == "2")
                {
                    // For type "2", the daily tolerance and count keep their full values through
                    // the HourFormat helper. Overtime15Mod takes only the first character of the
                    // tolerance.
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["OverTimeTine15Toleranc"].ToString(), "OvertimeAdditionalToleranceDaily");
                    str += Schedule_UpdateSettings_HourFormat(drSchedule[0]["OverTimeTine15"].ToString(), "OvertimeCountDaily");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeTine15Toleranc"].ToString().Substring(0, 1), "Overtime15Mod");
                    // The literal text "Monday" is the value written to OvertimeCountWeekly. It is
                    // not read from the source row.
                    str += Schedule_UpdateSche("Monday", "OvertimeCountWeekly");
                }
                else
                {
                    // Both OvertimeStart and OvertimeEnd receive the full OverTimeCriterion text.
                    // For non-type-2 schedules this replaces the OverTimeFixedValue written by the
                    // overtime-limits statement. The daily count and Overtime15Mod keep just the
                    // first character.
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString(), "OvertimeStart");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeCriterion"].ToString(), "OvertimeEnd");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeTine15"].ToString().Substring(0, 1), "OvertimeCountDaily");
                    str += Schedule_UpdateSettings(drSchedule[0]["OverTimeTine15Toleranc"].ToString().Substring(0, 1), "Overtime15Mod");
                }
                // These closing defaults are written for every type. They go into the last
                // statement, so they replace anything stored earlier in those columns.
                str += Schedule_UpdateSche("Full", "OvertimeMissingAffect");
                str += Schedule_UpdateSche("Delay", "OvertimeMissingType");
                str += Schedule_UpdateSche("Monday", "OvertimeEndWeekly");
                str += Schedule_UpdateSche("0", "UseOvertimeOppositePolarity");
                str += Schedule_UpdateSche("0", "UseOvertimeDailyJustButHasOvertimeWeekly");
                str = str.Remove(str.Length - 2, 2);
                clsCommon.SQLUpdateCommand("UPDATE tb_ScheduleSetting SET " + str + " WHERE ScheduleID = '" + sScheIDSql + "'");
            }
            catch
            {
                throw;
            }
        }
    }
}
