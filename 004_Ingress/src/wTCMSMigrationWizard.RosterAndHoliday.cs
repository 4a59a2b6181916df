/*
 * Migrates roster, leave-type and holiday records from imported DataTables into the target
 * database, mostly by building SQL text from string fragments. CreateNewRoster drives roster
 * import: it derives a roster ID, creates the roster, then Roster_InsertRosterSetting joins
 * "column = value, " fragments from the Roster_UpdateRoster* helpers into one UPDATE.
 * Roster_UpdateRosterCalendar then inserts month rows and ensures calendars exist for surrounding
 * years. ProcessLeaveType and ProcessHoliday merge imported names with existing ones and advance
 * the shared prgMigrate progress bar. The chkReplaceLeave checkbox decides whether matching
 * existing entries are renamed.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace Ingress
{
    public partial class wTCMSMigrationWizard : DXWindow
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, e.g. O'Neil
        /// becomes O''Neil; null is returned unchanged.
        /// </summary>
        private static string SqlEscape(string sValue)
        {
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Every fragment builder ends its output with ", " so fragments can be concatenated; the
        /// caller must strip the final two characters before running the statement.
        /// </summary>
        protected string Schedule_UpdateDayType(string sDayType)
        {
            return "DayType = '" + SqlEscape(sDayType) + "', ";
        }

        /// <summary>
        /// sSche is trimmed before escaping, so it must not be null.
        /// </summary>
        protected string Schedule_UpdateSche(string sSche, string sColumn)
        {
            return sColumn + " = '" + SqlEscape(sSche.Trim()) + "', ";
        }

        /// <summary>
        /// The value is emitted without quotes or escaping, so it must already be a valid SQL
        /// literal such as a number.
        /// </summary>
        protected string Schedule_UpdateSettings(string sValue, string sColumn)
        {
            return sColumn + " = " + sValue.Trim() + ", ";
        }

        /// <summary>
        /// Produces a quoted time fragment. When CCCcxDMYJW is "HH" the value first goes through
        /// clsFuncs.ConvertHHTOHM. For the DuplicateTime column under a culture whose decimal
        /// separator is ".", dots become colons, so "1.30" is written as '1:30'.
        /// </summary>
        protected string Schedule_UpdateSettings_HourFormat(string sValue, string sColumn)
        {
            if (CCCcxDMYJW == "HH")
            {
                sValue = clsFuncs.ConvertHHTOHM(sValue);
            }
            if (sColumn == "DuplicateTime" && AppLib.IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ".")
                sValue = sValue.Replace(".", ":");
            return sColumn + " = '" + SqlEscape(sValue.Trim()) + "', ";
        }

        /// <summary>
        /// Matches ignoring case and surrounding spaces, so " rest day " gives "RST"; any
        /// unrecognised text gives an empty string. A null argument throws.
        /// </summary>
        protected string Schedule_GetDayTypeCode(string dayType)
        {
            switch (dayType.ToUpper().Trim())
            {
                case "WORKING DAY":
                    {
                        return "WRK";
                    }
                case "HOLIDAY":
                    {
                        return "HOL";
                    }
                case "REST DAY":
                    {
                        return "RST";
                    }
            }
            return "";
        }

        /// <summary>
        /// Roster IDs are the imported Grp# plus one, so Grp# "0" becomes roster "1". An existing
        /// roster is skipped unless bReplaceExistData is set, in which case it is removed and
        /// rebuilt. Any exception ends the method without reporting, leaving whatever steps already
        /// ran.
        /// </summary>
        protected void CreateNewRoster(DataRow drRoster, DataTable dtCalendar, bool bReplaceExistData)
        {
            try
            {
                string sRosterID = (clsCommon.ToInt(drRoster["Grp#"].ToString()) + 1).ToString();
                if (clsSQL.Roster_CheckExisted(sRosterID))
                {
                    if (!bReplaceExistData)
                    {
                        return;
                    }
                    clsSQL.Roster_Remove(sRosterID);
                }
                string runRoundOnPreLastShift = "0";
                string duplicateTime = "00:00";
                // Any value other than exactly "N", including a blank, is treated as a weekly
                // roster. The resulting "1" or "0" is also passed on as the roster type, which
                // picks the 6- or 30-day pattern limit.
                if (drRoster["Weekly-Roster"].ToString().Trim() != "N")
                {
                    runRoundOnPreLastShift = "1";
                    duplicateTime = drRoster["Period-Duration (hr)"].ToString().Trim();
                }
                // The && chain short-circuits: DuplicateTime is set only if creation succeeds,
                // settings only if that update succeeds, and the calendar is written only when all
                // three succeed. The calendar lookup uses the original Grp#, not the shifted
                // roster ID.
                if (clsSQL.Roster_Create(sRosterID, sRosterID, drRoster["Roster Description"].ToString().Trim(), clsCommon.ToInt(runRoundOnPreLastShift)) && clsSQL.Roster_UpdateSingleRecord(sRosterID, "DuplicateTime", duplicateTime) && Roster_InsertRosterSetting(drRoster, sRosterID, runRoundOnPreLastShift))
                {
                    Roster_UpdateRosterCalendar(dtCalendar, drRoster["Grp#"].ToString(), sRosterID);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one UPDATE for the roster row from fragment helpers. The Sunday-OT code feeds
        /// both pay-code columns, and the SUN schedule code feeds all three day-type schedule
        /// columns.
        /// </summary>
        protected bool Roster_InsertRosterSetting(DataRow drRoster, string sRosterID, string sRosterType)
        {
            string Roster_ColumnsAndData = "";
            // Type "1" is a weekly roster, which uses a 6-day limit; any other type uses a 30-day
            // limit. The pattern builders pad with filler values only while the counter is below
            // this limit.
            int RosterMaxDays = (sRosterType == "1") ? 6 : 30;
            Roster_ColumnsAndData += Roster_UpdateRoster_bool("AllowFlexDuration", drRoster["Enable flexible-duration"].ToString());
            Roster_ColumnsAndData += Roster_UpdateRoster_bool("AllowFlexScheduling", drRoster["Enable flexible-scheduling"].ToString());
            Roster_ColumnsAndData += Roster_UpdateRoster_bool("AllowFlexOTCalculation", drRoster["Enable flexible OT"].ToString());
            Roster_ColumnsAndData += Roster_UpdateRoster("DurationDays", drRoster["Period-Duration (day)"].ToString());
            Roster_ColumnsAndData += Roster_UpdateRoster("DurationHours", drRoster["Period-Duration (hr)"].ToString());
            string sSettingValue = Roster_GetRosterOTOnlyAfterIf(drRoster["Sunday-OT"].ToString());
            Roster_ColumnsAndData += Roster_UpdateRoster("DayTypePHOLPayCode", sSettingValue);
            Roster_ColumnsAndData += Roster_UpdateRoster("DayTypeRSTPayCode", sSettingValue);
            Roster_ColumnsAndData += Roster_UpdateRoster_DayType("DayTypeSetting", drRoster["Day-Type Description"].ToString(), RosterMaxDays);
            Roster_ColumnsAndData += Roster_UpdateRoster_Sche("DayTypeWorkingDaySche", drRoster["Schedule Code SUN"].ToString(), RosterMaxDays);
            Roster_ColumnsAndData += Roster_UpdateRoster_Sche("DayTypeHolidaySche", drRoster["Schedule Code SUN"].ToString(), RosterMaxDays);
            Roster_ColumnsAndData += Roster_UpdateRoster_Sche("DayTypeRestDaySche", drRoster["Schedule Code SUN"].ToString(), RosterMaxDays);
            // Strips the trailing ", " of the last fragment. The three boolean fragments always
            // produce text, so the string is long enough for this.
            Roster_ColumnsAndData = Roster_ColumnsAndData.Remove(Roster_ColumnsAndData.Length - 2, 2);
            return clsCommon.SQLUpdateCommand("update Roster SET " + Roster_ColumnsAndData + " WHERE RosterID = '" + sRosterID + "'");
        }

        /// <summary>
        /// A blank value yields no fragment, so that column is left out of the UPDATE.
        /// </summary>
        protected string Roster_UpdateRoster(string sColumn, string sValue)
        {
            if (sValue.Trim() == "")
                return "";
            else
                return sColumn + " = '" + SqlEscape(sValue.Trim()) + "', ";
        }

        /// <summary>
        /// Splits on single spaces, so a run of two spaces yields an empty entry written as 0;
        /// other entries are shifted by one. With "2  5" and limit 6 the pieces are 2, empty, 5,
        /// giving "3, 0, 6, ", and the counter (starting at 1) reaches 4, so two zeros are padded:
        /// '3, 0, 6, 0, 0, '. The trailing ", " stays inside the quoted value.
        /// </summary>
        protected string Roster_UpdateRoster_Sche(string sColumn, string sValue, int iLength)
        {
            sValue = sValue.Trim(' ').Trim();
            if (sValue == "")
                return "";
            else
            {
                int i = 1;
                string sValueInteger = "";
                string[] schedules = sValue.Split(' ');
                for (int j = 0; j < schedules.Length; j++)
                {
                    if (schedules[j] == "")
                    {
                        sValueInteger += "0" + ", ";
                    }
                    else
                    {
                        sValueInteger += (clsCommon.ToInt(schedules[j]) + 1).ToString() + ", ";
                    }
                    i++;
                }
                for (int j = i; j < iLength; j++)
                {
                    sValueInteger += "0" + ", ";
                }
                return sColumn + " = '" + sValueInteger + "', ";
            }
        }

        /// <summary>
        /// Each character of the description becomes one entry, with padding value 5. For "WWR" and
        /// limit 6 this gives 'W, W, R, 5, 5, ' because the counter starts at 1 and ends at 4
        /// before padding.
        /// </summary>
        protected string Roster_UpdateRoster_DayType(string sColumn, string sValue, int iLength)
        {
            sValue = sValue.Trim();
            if (sValue == "")
                return "";
            else
            {
                int i = 1;
                string sValueInteger = "";
                for (int j = 0; j < sValue.Length; j++)
                {
                    sValueInteger = sValueInteger + SqlEscape(sValue.Substring(j, 1)) + ", ";
                    i++;
                }
                for (int j = i; j < iLength; j++)
                {
                    sValueInteger += "5" + ", ";
                }
                return sColumn + " = '" + sValueInteger + "', ";
            }
        }

        /// <summary>
        /// Only an exact "Y" after trimming gives 1; lowercase "y", blanks and anything else give
        /// 0.
        /// </summary>
        protected string Roster_UpdateRoster_bool(string sColumn, string sValue)
        {
            if (sValue.Trim() == "Y")
                return sColumn + " = 1, ";
            else
                return sColumn + " = 0, ";
        }

        /// <summary>
        /// Maps the imported numeric code to a letter; 2 and any unlisted value, including
        /// non-numeric text, give "N".
        /// </summary>
        protected string Roster_GetRosterOTOnlyAfterIf(string sumon)
        {
            switch (clsCommon.ToInt(sumon))
            {
                case 1:
                    return "O";
                case 3:
                    return "L";
                case 4:
                    return "A";
                case 2:
                    return "N";
            }
            return "N";
        }

        /// <summary>
        /// Inserts one RosterCalendar row per imported month, then ensures calendars exist for last
        /// year, next year and the year after. The year checks run even when no month rows match.
        /// </summary>
        protected void Roster_UpdateRosterCalendar(DataTable dtRosterCalendar, string sGrpNo, string sRosterID)
        {
            string sSQL = string.Empty;
            // sGrpNo is placed unquoted in the DataTable filter, so it must parse as a value
            // comparable with the Grp# column.
            DataRow[] drCalendar = dtRosterCalendar.Select("[Grp#] = " + sGrpNo + " and Day <> ''");
            if (drCalendar.Length != 0)
            {
                string sSQL01 = string.Empty;
                string sSQL02 = string.Empty;
                DataRow[] array = drCalendar;
                foreach (DataRow dr in array)
                {
                    sSQL01 = string.Empty;
                    sSQL02 = string.Empty;
                    sSQL01 = "insert into RosterCalendar(RosterID, CalendarYear, CalendarMonth, ";
                    // sSQL02 opens with ") values(" so that joining the two halves closes the
                    // column list; both halves keep matching order because each column name is
                    // appended together with its value.
                    sSQL02 = ") values('" + sRosterID + "', " + clsCommon.ToInt(dr["Yr"]).ToString() + ", " + clsCommon.ToInt(dr["Mth"]).ToString() + ", ";
                    // DayN is always written, as '' when blank, while DsN, WSCN, ESCN and BSCN are
                    // included only when non-blank; their numbers are shifted by one, so a Ds of 0
                    // is stored as 1.
                    for (int i = 1; i <= 31; i++)
                    {
                        if (dr["Day" + i.ToString()].ToString().Trim() != "")
                        {
                            sSQL01 = sSQL01 + "Day" + i.ToString() + ", ";
                            sSQL02 = sSQL02 + "'" + SqlEscape(dr["Day" + i.ToString()].ToString().Trim()) + "', ";
                        }
                        else
                        {
                            sSQL01 = sSQL01 + "Day" + i.ToString() + ", ";
                            sSQL02 += "'', ";
                        }
                        if (dr["Ds" + i.ToString()].ToString().Trim() != "")
                        {
                            sSQL01 = sSQL01 + "Ds" + i.ToString() + ", ";
                            sSQL02 = sSQL02 + (clsCommon.ToInt(dr["Ds" + i.ToString()]) + 1).ToString() + ", ";
                        }
                        if (dr["WSC" + i.ToString()].ToString().Trim() != "")
                        {
                            sSQL01 = sSQL01 + "WSC" + i.ToString() + ", ";
                            sSQL02 = sSQL02 + (clsCommon.ToInt(dr["WSC" + i.ToString()]) + 1).ToString() + ", ";
                        }
                        if (dr["ESC" + i.ToString()].ToString().Trim() != "")
                        {
                            sSQL01 = sSQL01 + "ESC" + i.ToString() + ", ";
                            sSQL02 = sSQL02 + (clsCommon.ToInt(dr["ESC" + i.ToString()]) + 1).ToString() + ", ";
                        }
                        if (dr["BSC" + i.ToString()].ToString().Trim() != "")
                        {
                            sSQL01 = sSQL01 + "BSC" + i.ToString() + ", ";
                            sSQL02 = sSQL02 + (clsCommon.ToInt(dr["BSC" + i.ToString()]) + 1).ToString() + ", ";
                        }
                    }
                    // Each half drops its trailing ", " before the closing parenthesis is added.
                    // The result of each insert is not checked, so later months still proceed
                    // after a failed one.
                    sSQL = sSQL01.Remove(sSQL01.Length - 2, 2) + sSQL02.Remove(sSQL02.Length - 2, 2) + ")";
                    clsCommon.SQLUpdateCommand(sSQL);
                }
            }
            // Years are taken from the local clock; the current year itself is not checked here.
            if (!clsSQL.Roster_CheckCalendarExisted(sRosterID, DateTime.Now.AddYears(-1).Year))
            {
                clsSQL.Roster_Migration_Create(sRosterID, DateTime.Now.AddYears(-1).Year);
            }
            if (!clsSQL.Roster_CheckCalendarExisted(sRosterID, DateTime.Now.AddYears(1).Year))
            {
                clsSQL.Roster_Migration_Create(sRosterID, DateTime.Now.AddYears(1).Year);
            }
            if (!clsSQL.Roster_CheckCalendarExisted(sRosterID, DateTime.Now.AddYears(2).Year))
            {
                clsSQL.Roster_Migration_Create(sRosterID, DateTime.Now.AddYears(2).Year);
            }
        }

        /// <summary>
        /// Reads leave-type names from the first row of dtLeave, columns "Leave Type Desc 1" to
        /// "Leave Type Desc 20", and caps the total leave types at 20. If dtLeave has no rows,
        /// Rows[0] throws and the catch ends the method.
        /// </summary>
        protected void ProcessLeaveType(DataTable dtLeave)
        {
            try
            {
                using (DataTable dtCurrentLeaveTypes = clsSQL.LeaveType_Get())
                {
                    int iCurrentLeaveTypeCount = dtCurrentLeaveTypes.Rows.Count;
                    // Progress starts at 675; twenty steps of 3.75 add 75, ending at 750.
                    prgMigrate.Value = 675;
                    Delay();
                    if (chkReplaceLeave.IsChecked ?? false)
                    {
                        bool isNameExist = false;
                        for (int i = 1; i <= 20; i++)
                        {
                            string newLeaveName = dtLeave.Rows[0]["Leave Type Desc " + i.ToString()].ToString().Trim();
                            if (newLeaveName != "")
                            {
                                foreach (DataRow dr in dtCurrentLeaveTypes.Rows)
                                {
                                    // Names match ignoring case, so the update can rewrite an
                                    // existing name with the imported casing.
                                    if (dr["LeaveTypeName"].ToString().Equals(newLeaveName, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        isNameExist = true;
                                        clsFuncs.UpdateLeaveTypeName(dr["LeaveTypeID"].ToString(), newLeaveName);
                                        break;
                                    }
                                }
                                // if name is not exist and total leaves is < 20
                                if (!isNameExist && iCurrentLeaveTypeCount < 20)
                                {
                                    // The running count rises only when creation returns a
                                    // non-zero result, so failed creations do not use up the
                                    // 20-type cap.
                                    if (clsSQL.LeaveType_Create(newLeaveName, "") != 0)
                                    {
                                        iCurrentLeaveTypeCount++;
                                    }
                                }
                            }
                            // The flag is declared outside the loop, so it must be reset here;
                            // otherwise one match would block creation for every later slot.
                            isNameExist = false;
                            prgMigrate.Value += 3.75;
                            Delay();
                        }
                    }
                    else
                    {
                        // Without replacement, nothing is added once 20 leave types already exist.
                        if (iCurrentLeaveTypeCount >= 20)
                        {
                            return;
                        }
                        for (int i = 1; i <= 20; i++)
                        {
                            // This branch does not compare against existing names, so an imported
                            // name equal to an existing one is created again.
                            string newLeaveName = dtLeave.Rows[0]["Leave Type Desc " + i.ToString()].ToString().Trim();
                            if (newLeaveName != "")
                            {
                                // if total LeaveTypeID is < 20
                                if (clsSQL.LeaveType_Create(newLeaveName, "") != 0)
                                {
                                    iCurrentLeaveTypeCount++;
                                    if (iCurrentLeaveTypeCount >= 20)
                                    {
                                        return;
                                    }
                                }
                            }
                            prgMigrate.Value += 3.75;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds each imported holiday whose date is not yet stored, or renames the stored one when
        /// chkReplaceLeave is checked. A bad date anywhere throws, and the catch ends the loop,
        /// leaving the remaining rows unprocessed.
        /// </summary>
        protected void ProcessHoliday(DataTable dtHoliday)
        {
            try
            {
                int iHolidayTZIndex = clsSQL.Access_GetFirstHolidayTZ();
                using (DataTable dt = clsSQL.Access_GetHoliday())
                {
                    prgMigrate.Value = 775;
                    Delay();
                    //process holiday not existed then
                    double iStepAdd = 75.0 / dtHoliday.Rows.Count;
                    bool isHolidayExist = false;
                    foreach (DataRow dr in dtHoliday.Rows)
                    {
                        DateTime holidayDate = Convert.ToDateTime(dr["Date"]);
                        string sHolidayDesc = dr["Holiday Description"].ToString().Trim();
                        isHolidayExist = false;

                        foreach (DataRow dr1 in dt.Rows)
                        {
                            // Stored holidays are rebuilt from their year, month and day parts;
                            // invalid parts make the DateTime constructor throw.
                            DateTime dt1 = new DateTime(clsCommon.ToInt(dr1["h_Year"]), clsCommon.ToInt(dr1["h_Month"]), clsCommon.ToInt(dr1["h_Day"]));
                            if (holidayDate.Year == dt1.Year && holidayDate.Month == dt1.Month && holidayDate.Day == dt1.Day)
                            {
                                isHolidayExist = true;
                                // Replace Data's Holiday Description
                                if (chkReplaceLeave.IsChecked ?? false)
                                {
                                    clsFuncs.UpdateHolidayName(dr1["h_HolidayID"].ToString(), sHolidayDesc);
                                }
                                break; 
                            }
                        }
                        if (!isHolidayExist)
                        {
                            // Each imported holiday is stored as a single day, with the same start
                            // and end, under the first holiday time-zone index read before the
                            // loop.
                            if (Holiday_InsertDB(
                                sHolidayDesc,
                                0,
                                holidayDate.Year,
                                holidayDate.Month,
                                holidayDate.Day,
                                holidayDate.Month,
                                holidayDate.Day,
                                iHolidayTZIndex))
                            {
                                // The planner entry is added only after the database insert
                                // succeeds.
                                clsFuncs.Planner_AddHoliday(
                                    holidayDate,
                                    holidayDate,
                                    sHolidayDesc,
                                    "",
                                    false);
                            }
                        }

                        prgMigrate.Value += iStepAdd;
                        Delay();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The ID comes from clsSQL.Access_GetHolidayID; a result of 0, a failed insert or any
        /// exception all return false.
        /// </summary>
        protected bool Holiday_InsertDB(
          string sHolidayDesc,
          int iHolidayID,
          int iYear,
          int iStartMonth,
          int iStartDay,
          int iEndMonth,
          int iEndDay,
          int iTZIndex)
        {
            string sSQL = string.Empty;
            try
            {
                iHolidayID = clsSQL.Access_GetHolidayID();
                if (iHolidayID != 0 && clsFuncs.InsertHoliday(sHolidayDesc, iHolidayID.ToString(), iYear, iStartMonth, iStartDay, iEndMonth, iEndDay, iTZIndex))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
