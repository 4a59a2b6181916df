/*
 * Builds and loads the database-maintenance part of the system settings panel. InsertNewRoster
 * wipes the roster table and refills it for the previous, current and next calendar year, with one
 * row per month and one row per day. GetDBCleaning reads the stored cleaning settings into string
 * fields of the class, and LoadDBCleaning then turns those fields into combo box selections and an
 * execution time. LoadDropdownItems fills the combo boxes whose item positions those selections
 * point at, so it needs to have run before LoadDBCleaning for the indices to land on the intended
 * entries.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Ingress;
using AppLib.lib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : UserControl
    {
        #region Methods

        /// <summary>
        /// Rebuilds the roster table from scratch and reports true once the delete succeeded and
        /// every year was processed without an exception, or false otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool InsertNewRoster()
        {
            try
            {
                // Nothing is inserted unless the delete of every existing roster row reports
                // success, so a failed delete leaves the old rows and returns false.
                if (AppLib.lib.clsCommon.SQLUpdateCommand("DELETE FROM  tblroster;"))
                {
                    string sql = string.Empty;;

                    // The year comes from the formatted four-digit year of the local clock, for
                    // example 2024, which drives the range 2023 to 2025 below.
                    int currYear = Convert.ToInt32(DateTime.Now.ToString("yyyy"));

                    // Each pass handles one whole year: first its twelve monthly rows, then one
                    // row per calendar day, with the SQL text sent and cleared between the two
                    // batches.
                    for (int year = currYear - 1; year <= currYear + 1; year++)
                    {
                        // Month index i runs 0 to 11, and every branch below appends the same
                        // statement. For example, i = 1 in 2024 gives a type 2 'Open' row dated
                        // '2024-2-1 00:00:00' with rostermonth 2, rosterweek 1 and rosterday 1.
                        for (int i = 0; i < 12; i++)
                        {
                            if (i == 2 || i == 4 || i == 7 || i == 9 || i == 11)
                                sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 2,'" + year.ToString() + "-" + (i + 1).ToString() + "-1 00:00:00', 1, " + (i + 1).ToString() + " ,1, " + year.ToString() + ", 0, 'Open');";
                            else if (i == 1)
                            {
                                if (year % 4 == 0)
                                    sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 2,'" + year.ToString() + "-" + (i + 1).ToString() + "-1 00:00:00', 1, " + (i + 1).ToString() + " ,1, " + year.ToString() + ", 0, 'Open');";
                                else
                                    sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 2,'" + year.ToString() + "-" + (i + 1).ToString() + "-1 00:00:00', 1, " + (i + 1).ToString() + " ,1, " + year.ToString() + ", 0, 'Open');";
                            }
                            else
                                sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 2,'" + year.ToString() + "-" + (i + 1).ToString() + "-1 00:00:00', 1, " + (i + 1).ToString() + " ,1, " + year.ToString() + ", 0, 'Open');";
                        }
                        // All twelve monthly statements go out as one semicolon-joined string. The
                        // return value of this call is not checked, so a failed batch still lets
                        // the method go on and return true.
                        AppLib.lib.clsCommon.SQLUpdateCommand_Split_NoErrorLog(sql);

                        sql = string.Empty;
                        // Starting at 1 January and stepping one day at a time, the loop stops
                        // when AddDays rolls into the next year. That yields 365 rows, or 366 in a
                        // leap year such as 2024.
                        DateTime start = new DateTime(year, 1, 1);
                        for (; start.Year == year; start = start.AddDays(1))
                        {
                            // DayOfWeek casts to 0 for Sunday through 6 for Saturday, so 0 and 6
                            // pick the weekend branch.
                            int DayType = Convert.ToInt32(start.DayOfWeek);
                            int DayNum = start.Day;
                            int MonthNum = start.Month;
                            if (DayType == 0 || DayType == 6)
                            {
                                // Weekend days become type 5 'Weekend' rows. Both rosterweek and
                                // rosterday get the day of the month, and the date is unpadded,
                                // for example '2024-3-2 00:00:00'.
                                sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 5,'" + year.ToString() + "-" + MonthNum.ToString() + "-" + DayNum.ToString() + " 00:00:00', " + DayNum.ToString() + ", " + MonthNum.ToString() + " ," + DayNum.ToString() + ", " + year.ToString() + ", 0, 'Weekend');";
                            }
                            else
                            {
                                // Monday to Friday become type 3 'Shift' rows with the same column
                                // layout as the weekend rows.
                                sql += "INSERT INTO tblroster ( rostertype, rosterdate, rosterweek, rostermonth, rosterday, rosteryear, locked, remark) VALUES ( 3,'" + year.ToString() + "-" + MonthNum.ToString() + "-" + DayNum.ToString() + " 00:00:00', " + DayNum.ToString() + ", "   + MonthNum.ToString() + " ," + DayNum.ToString() + ", " + year.ToString() + ", 0, 'Shift');";
                            }
                        }

                        // The day rows for the year go out in one batch, again without checking
                        // the result.
                        AppLib.lib.clsCommon.SQLUpdateCommand_Split_NoErrorLog(sql);

                        sql = string.Empty;

                    }
                    // Reached only after all three years have been processed.
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                // Any exception, including one thrown partway through the inserts, returns false
                // without writing to the error log. Rows already sent stay in the table.
                return false;
            }
        }

        /// <summary>
        /// Copies each cleaning setting row into the field that matches its Activity text, and
        /// takes the execution time from the first row only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetDBCleaning()
        {
            try
            {
                // The using block disposes the returned table once the loop ends, even when an
                // exception leaves the block early.
                using (DataTable dt = AppLib.Data.Function.GetDbCleaning())
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Activity names outside the seven cases are skipped. If two rows share a
                        // name, the later row's DBcleaning value overwrites the earlier one.
                        switch (dt.Rows[i]["Activity"].ToString())
                        {
                            case "Attendance Sheet":
                                
                                strAttendanceSheet = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "Audit Data":
                                
                                strAuditData = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "Audit Trail":
                                
                                strAuditTrail = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "Roster Calendar":
                                
                                strRosterCalendar = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "Error Log":
                                
                                strErrorLog = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "Device Log":
                                
                                // The device log value is kept in the field named device, which
                                // LoadDBCleaning reads back.
                                device = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                            case "VMS Log":
                                                                
                                strVMSLog = dt.Rows[i]["DBcleaning"].ToString();
                                break;
                        }

                        //execution time
                        if (i == 0)
                        {
                            // When the setting is 12 hours, the stored value passes through
                            // Convert2400ToAMPM. Otherwise it is shown exactly as stored.
                            strExecTime = AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12 ?
                                AppLib.lib.clsFuncs.Convert2400ToAMPM(dt.Rows[i]["ExecutionTime"].ToString()) :
                                dt.Rows[i]["ExecutionTime"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so fields already set by earlier rows keep their new
                // values and the rest keep whatever they held before.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "GetDBCleaning", "-", ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes the settings from the database and shows them in the panel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDBCleaning()
        {
            try
            {
                // The fields must be refreshed before the combo boxes are set, because the
                // assignments below read them.
                GetDBCleaning();

                // DBCleanDropDown converts a stored value into an item position. The result is
                // meant for the seven-entry lists built by LoadDropdownItems: a blank, then six
                // months and one to five years.
                cboAttnSheet.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(strAttendanceSheet);
                cboAdtDta.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(strAuditData);
                cboAdtTrail.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(strAuditTrail);
                // The roster calendar uses its own conversion because its list holds a blank plus
                // three annual options instead of the retention periods.
                cboRstrClndr.SelectedIndex = AppLib.Data.Function.DBCleanDropDown_Roster(strRosterCalendar);
                cboErrLog.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(strErrorLog);
                cboDeviceLog.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(device);
                cboVMS.SelectedIndex = AppLib.Data.Function.DBCleanDropDown(strVMSLog);


                // An empty execution time shows as midnight, "00:00:00", the same default that
                // LoadDropdownItems writes.
                if (strExecTime != string.Empty)
                    txtExecTime.Text = strExecTime;
                else
                    txtExecTime.Text = "00:00:00";
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "LoadDBCleaning", "-", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the item lists of all seven combo boxes with localized captions and resets the
        /// execution time box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownItems()
        {
            try
            {
                // Clearing first keeps repeated calls from stacking duplicate entries, and it sets
                // the index order that the stored settings are mapped onto.
                cboAttnSheet.Items.Clear();
                // The empty first entry occupies index 0, so the 6 months option is index 1 and 5
                // years is index 6.
                cboAttnSheet.Items.Add("");
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboAttnSheet.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                cboAdtDta.Items.Clear();
                cboAdtDta.Items.Add("");
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboAdtDta.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                cboAdtTrail.Items.Clear();
                cboAdtTrail.Items.Add("");
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboAdtTrail.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                // The roster list holds four entries: the blank, then annual roster, annual shift
                // and annual timetable at indices 1 to 3.
                cboRstrClndr.Items.Clear();
                cboRstrClndr.Items.Add("");
                cboRstrClndr.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("rdAnnualRoster", "_AnnualRoster"));
                cboRstrClndr.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("rdAnnualShift", "_AnnualShift"));
                cboRstrClndr.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("rdAnnualTimetable", "_AnnualTimetable"));

                cboErrLog.Items.Clear();
                cboErrLog.Items.Add("");
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboErrLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                cboDeviceLog.Items.Clear();
                cboDeviceLog.Items.Add("");
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboDeviceLog.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                cboVMS.Items.Clear();
                cboVMS.Items.Add("");
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk6Months", "_6Months"));
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk1Year", "_1Year"));
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk2Years", "_2Years"));
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk3Years", "_3Years"));
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk4Years", "_4Years"));
                cboVMS.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual_Original("chk5Years", "_5Years"));

                // Resets the time box to midnight. LoadDBCleaning overwrites it with the stored
                // time when one exists.
                txtExecTime.Text = "00:00:00";
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "LoadDropdownItems", "-", ex.ToString());
            }
        }

        /// <summary>
        /// Maps a zero-based index to a one-based digit string, so 0 becomes "1" and 6 becomes "7".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string DaysOfWeek(int i)
        {
            switch (i)
            {
                case 0:
                    return "1";
                case 1:
                    return "2";
                case 2:
                    return "3";
                case 3:
                    return "4";
                case 4:
                    return "5";
                case 5:
                    return "6";
                case 6:
                    return "7";
            }
            // Any value outside 0 to 6, negative numbers included, also yields "1", the same as
            // index 0.
            return "1";
        }

        /// <summary>
        /// Returns a three-letter weekday name for a zero-based Monday-first index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string DaysAbbreviation(int i)
        {
            switch (i)
            {
                case 0:
                    return "Mon";
                case 1:
                    return "Tue";
                case 2:
                    return "Wed";
                case 3:
                    return "Thu";
                // Every value other than 0 to 3, including 5, 6 and negative numbers, falls
                // through to "Fri".
                default:
                    return "Fri";
            }
        }

        #endregion

    }
}
