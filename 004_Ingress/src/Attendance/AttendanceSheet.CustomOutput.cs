/*
 * Rolls one employee's attendance across a date range into three running minute totals and writes
 * them back to grid rows. For each day it uses the first attendance-sheet row for that employee.
 * For days after dtFrom it re-runs the schedule calculation and pushes the results into the column
 * named by the row's OTButton. Days with no sheet row fall back to totals from
 * clsSQL.Attn_Sheet_GetTotalSum. Minutes fill a first total up to the roster's OT_Only_After, then
 * a second up to DiffOT_Only_After, then a third; the totals and any shortfall below OT_Only_After
 * go to the first summary row, and keys of edited rows are added to changedRows.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Data;
using System.Linq;
using System.Windows.Threading;
using Newtonsoft.Json;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Grid;
using AppLib.model;
using AppLib;
using AppLib.lib;
using System.ServiceModel;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet
    {
        #region Private Methods

        /// <summary>
        /// Walks each day from temp_date to dtTo for empid, reading dtAttSheet and editing its rows
        /// in place; rows is the summary target and only rows[0] is written. It relies on the
        /// class's bEntry flags and changedRows table, and carries its running totals and the
        /// cached schedule from one day to the next, so days must be handled in date order.
        /// </summary>
        private void ProcessCustomOutputData(ObjRoster objRoster, DataTable dtAttSheet, DataRow[] rows, DateTime dtFrom,
                                            DateTime temp_date, DateTime dtTo, string empid)
        {
            // hour, break_hour and resume_hour hold the current day's minutes for the first,
            // second and third totals, and outminute holds their sum; each is set again before use
            // on every day that counts.
            int days = 0, hour = 0, break_hour = 0, resume_hour = 0, outminute = 0;
            // Running totals for the whole range. tot_done_ot is the first total, which never
            // grows past OT_Only_After; tot_out_ot is the second and tot_ot_ot the third. They end
            // up in WOS_In, WOS_Out and WOS_OT of rows[0].
            int tot_out_ot = 0, tot_ot_ot = 0, tot_done_ot = 0;
            int int_final_miss = 0;

            string str_change_reg = string.Empty, str_change_break = string.Empty, str_change_resume = string.Empty, str_change_out = string.Empty, str_change_ot = string.Empty, str_change_done = string.Empty;
            string WOS_End_Resume = string.Empty, WOS_End_Reg = string.Empty, WOS_End_OT = string.Empty, WOS_End_Done = string.Empty;
            string wos_Final_OT = string.Empty;

            // These objects live outside the loop, so a schedule loaded for one day is reused on
            // later days until the schedule id changes.
            ObjSche objScheFixed = new ObjSche();
            ObjScheSettings objSche = new ObjScheSettings();
            ObjAttendance objAtt = new ObjAttendance();
            try
            {
                //Check each Date , Schedule to data                
                foreach (DateTime day in clsFuncs.EachDay(temp_date, dtTo))
                {
                    // The day is matched as yyyy/MM/dd text; if several rows match, only the first
                    // is used.
                    DataRow[] listAttendance = dtAttSheet.Select(string.Format("Date = '{0}' and UserId = '{1}'", day.ToString("yyyy/MM/dd"), empid));

                    #region -- 1. รับค่าแบบ Attendance Sheet --

                    if (listAttendance.Length > 0)
                    {
                        #region 1.1 Update Value To Temp Data

                        str_change_reg = listAttendance[0]["att_in"].ToString();
                        str_change_break = listAttendance[0]["att_break"].ToString();
                        str_change_resume = listAttendance[0]["att_resume"].ToString();

                        //********************Get & Set Schedules

                        #region Get & Set Schedule

                        #region If > Then Require TimeRecord WSCode

                        if (day > dtFrom)
                        {
                            // The schedule is recalculated only for days strictly after dtFrom
                            // that have at least one of in, break or resume recorded. Other days
                            // skip to the pay-code step with the raw column strings.
                            if (str_change_reg != string.Empty || str_change_break != string.Empty || str_change_resume != string.Empty)
                            {
                                // CountMissCheck is read as an int and used as the schedule id,
                                // both for the cache check and for objAtt.iSche.
                                int_final_miss = AppLib.lib.clsCommon.ToInt(listAttendance[0]["CountMissCheck"]);

                                #region CountMissCheck>0 > Set Color && Check Schedule

                                string sche_wScheduleText = listAttendance[0]["Wsname"].ToString();

                                // The ids are compared as strings; when they are equal, the
                                // settings loaded for an earlier day are kept and
                                // SetObjectSchedule is skipped.
                                if (objScheFixed.ScheduleID != int_final_miss.ToString())
                                    clsFuncs.SetObjectSchedule(objScheFixed, objSche, day, int_final_miss);

                                #endregion CountMissCheck>0 > Set Color && Check Schedule

                                #region Exch Value to Format

                                // All six punch columns are read again here; out, ot and done are
                                // read only on this path.
                                str_change_reg = listAttendance[0]["att_in"].ToString();
                                str_change_break = listAttendance[0]["att_break"].ToString();
                                str_change_resume = listAttendance[0]["att_resume"].ToString();
                                str_change_out = listAttendance[0]["att_out"].ToString();
                                str_change_ot = listAttendance[0]["att_ot"].ToString();
                                str_change_done = listAttendance[0]["att_done"].ToString();
                                string payCode = listAttendance[0]["Pay_Code"].ToString();
                                string wosLeave = listAttendance[0]["WOS_Leave"].ToString();

                                //--------change datetime format
                                str_change_reg = clsFuncs.ProcessDateTimeFormat(str_change_reg, true);
                                str_change_break = clsFuncs.ProcessDateTimeFormat(str_change_break, true);
                                str_change_resume = clsFuncs.ProcessDateTimeFormat(str_change_resume, true);
                                str_change_out = clsFuncs.ProcessDateTimeFormat(str_change_out, true);
                                str_change_ot = clsFuncs.ProcessDateTimeFormat(str_change_ot, true);
                                str_change_done = clsFuncs.ProcessDateTimeFormat(str_change_done, true);
                                // In decimal-hour mode only WOS_Leave is converted with
                                // ConvertHHTOHM before it becomes leavehour minutes. The punch
                                // strings were already normalised by ProcessDateTimeFormat above.
                                if(AppLib.IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                                    wosLeave = clsFuncs.ConvertHHTOHM(wosLeave);

                                //--------calculate total minute of timerecord
                                objAtt = new ObjAttendance();
                                // The schedule id, a fixed shift "1", the six punch strings, their
                                // minute totals, the six _x flags from the row and the leave
                                // minutes are packed into one record for CalculateWorkOTShort.
                                objAtt.cDate = day;
                                objAtt.userid = empid;
                                objAtt.iSche = int_final_miss;
                                objAtt.shiftNo = "1";
                                objAtt.att_in = str_change_reg;
                                objAtt.att_break = str_change_break;
                                objAtt.att_resume = str_change_resume;
                                objAtt.att_out = str_change_out;
                                objAtt.att_ot = str_change_ot;
                                objAtt.att_done = str_change_done;
                                objAtt.total_in = clsFuncs.GetTotalMinute(str_change_reg);
                                objAtt.total_break = clsFuncs.GetTotalMinute(str_change_break);
                                objAtt.total_resume = clsFuncs.GetTotalMinute(str_change_resume);
                                objAtt.total_out = clsFuncs.GetTotalMinute(str_change_out);
                                objAtt.total_ot = clsFuncs.GetTotalMinute(str_change_ot);
                                objAtt.total_done = clsFuncs.GetTotalMinute(str_change_done);
                                objAtt.in_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["In_x"]); 
                                objAtt.break_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["Break_x"]); 
                                objAtt.resume_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["Resume_x"]); 
                                objAtt.out_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["Out_x"]); 
                                objAtt.ot_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["OT_x"]); 
                                objAtt.done_x = AppLib.lib.clsCommon.ToInt(listAttendance[0]["Done_x"]);
                                objAtt.leavehour = clsFuncs.GetTotalMinuteByHour(wosLeave);

                                //--------loop for process calculate - to get recorded timerecord and copy timerecord to wos timerecord
                                string[] TimerecordStatus_Summery = clsFuncs.CalculateWorkOTShort(objAtt, objScheFixed, objSche, sche_wScheduleText, payCode);

                                // CalculateWorkOTShort returns [0] for the in value, [1] as
                                // "break|resume" and [2] for the out value. A null [1] leaves
                                // break and resume as empty strings; a split that does not give
                                // two parts sets only chk.
                                string[] chk_summary = new string[2] { "", "" };
                                if (TimerecordStatus_Summery[1] != null)
                                    chk_summary = TimerecordStatus_Summery[1].Split('|');

                                string chk = "";
                                string chk_brk = "";
                                if (chk_summary.Length == 2)
                                {
                                    chk = chk_summary[0];
                                    chk_brk = chk_summary[1];

                                }    
                                else chk = chk_summary[0];

                                // In decimal-hour mode null [0] and [2] become "00:00" first; then
                                // every value other than "00:00" is converted with ConvertHMToHH,
                                // and "00:00" is kept as it is.
                                if (AppLib.IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                                {
                                    if (TimerecordStatus_Summery[0] == null) TimerecordStatus_Summery[0] = "00:00";
                                    if (TimerecordStatus_Summery[2] == null) TimerecordStatus_Summery[2] = "00:00";
                                    TimerecordStatus_Summery[0] = TimerecordStatus_Summery[0] != "00:00" ? clsFuncs.ConvertHMToHH(TimerecordStatus_Summery[0]) : TimerecordStatus_Summery[0];
                                    chk = chk != "00:00" ? clsFuncs.ConvertHMToHH(chk) : chk;
                                    chk_brk = chk_brk != "00:00" ? clsFuncs.ConvertHMToHH(chk_brk) : chk_brk;
                                    TimerecordStatus_Summery[2] = TimerecordStatus_Summery[2] != "00:00" ? clsFuncs.ConvertHMToHH(TimerecordStatus_Summery[2]) : TimerecordStatus_Summery[2];
                                }

                                // com becomes true only when the in, bg or bk value differs from
                                // the current local string; the out case never sets it.
                                bool com = false;

                                #region Check Com

                                // OTButton picks the single column to overwrite. Each of the in,
                                // bg, bk and out cases also resets that column's _x flag to 0, and
                                // clears the column when the result is empty.
                                if (listAttendance[0]["OTButton"].ToString() == "in")
                                {
                                    if (TimerecordStatus_Summery[0] != string.Empty)
                                    {
                                        listAttendance[0]["att_in"] = TimerecordStatus_Summery[0];
                                        listAttendance[0]["In_x"] = 0;
                                        // Updating str_change_reg also changes the value that is
                                        // turned into minutes later, if this day has a leave pay
                                        // code.
                                        if (str_change_reg != TimerecordStatus_Summery[0])
                                        {
                                            str_change_reg = TimerecordStatus_Summery[0];
                                            com = true;
                                        }
                                    }
                                    else
                                    {
                                        //clear because 00:00 too
                                        listAttendance[0]["att_in"] = string.Empty;
                                        listAttendance[0]["In_x"] = 0;
                                        str_change_reg = string.Empty;
                                    }
                                }

                                if (listAttendance[0]["OTButton"].ToString() == "bg")
                                {
                                    if (chk != string.Empty)
                                    {
                                        listAttendance[0]["att_break"] = chk;
                                        listAttendance[0]["Break_x"] = 0;
                                        if (str_change_break != chk) { str_change_break = chk; com = true; }
                                    }
                                    else
                                    {
                                        //clear because 00:00 too
                                        listAttendance[0]["att_break"] = string.Empty;
                                        listAttendance[0]["Break_x"] = 0;
                                        str_change_break = string.Empty;
                                    }
                                }

                                if (listAttendance[0]["OTButton"].ToString() == "bk")
                                {
                                    if (chk_brk != string.Empty)
                                    {
                                        listAttendance[0]["att_resume"] = chk_brk;
                                        listAttendance[0]["Resume_x"] = 0;
                                        if (str_change_resume != chk_brk) { str_change_resume = chk_brk; com = true; }
                                    }
                                    else
                                    {
                                        //clear because 00:00 too
                                        listAttendance[0]["att_resume"] = string.Empty;
                                        listAttendance[0]["Resume_x"] = 0;
                                        str_change_resume = string.Empty;
                                    }
                                }

                                // The out case writes only to the row; str_change_out and com are
                                // left unchanged.
                                if (listAttendance[0]["OTButton"].ToString() == "out")
                                {
                                    if (TimerecordStatus_Summery[2] != string.Empty)
                                    {
                                        listAttendance[0]["att_out"] = TimerecordStatus_Summery[2];
                                        listAttendance[0]["Out_x"] = 0;
                                    }
                                    else
                                    {
                                        //clear because 00:00 too
                                        listAttendance[0]["att_out"] = string.Empty;
                                        listAttendance[0]["Out_x"] = 0;
                                    }
                                }

                                #endregion

                                // ****** 11Nov20 added more logic for insert back to oright timerecord start ******
                                if (com)
                                {
                                    // changedRows is keyed by UserId, Date and Shift, taken as
                                    // text from this row. The lookup stops a second entry when the
                                    // same row is changed again.
                                    var getRows = changedRows.Select("UserId = '" + empid + "' AND Date = '" + listAttendance[0]["Date"]?.ToString() + "' AND Shift = '" + listAttendance[0]["Shift"]?.ToString() + "'");
                                    if (getRows.Length == 0)
                                    {
                                        //not found add in new
                                        DataRow dtnew = changedRows.NewRow();
                                        dtnew["UserId"] = empid;
                                        dtnew["Date"] = listAttendance[0]["Date"].ToString();
                                        dtnew["Shift"] = listAttendance[0]["Shift"].ToString();
                                        changedRows.Rows.Add(dtnew);
                                    }    
                                }    
                                // ****** 11Nov20 added more logic for insert back to oright timerecord end ******    

                                #endregion Exch Value to Format
                            }
                        }

                        #endregion If > Then Require TimeRecord WSCode

                        // In decimal-hour mode the three strings are converted back with
                        // ConvertHHTOHM before the minute totals below. This also applies to the
                        // raw values of days on or before dtFrom.
                        if (AppLib.IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                        {
                            str_change_reg = clsFuncs.ConvertHHTOHM(str_change_reg);
                            str_change_break = clsFuncs.ConvertHHTOHM(str_change_break);
                            str_change_resume = clsFuncs.ConvertHHTOHM(str_change_resume);
                        }

                        //************ 2. Check PayCode Leave Do Break and Resume then SOS += Do Leave And Shift Auto And WOS recalculate *************

                        bool cr = false;
                        // Only the four leave pay codes can count, and each only when its bEntry
                        // flag (index 0 to 3 in case order) is set. Any other code leaves cr
                        // false, so the day adds nothing to the totals.
                        switch (listAttendance[0]["Pay_Code"].ToString())
                        {
                            case "leave":
                                cr = bEntry[0];
                                break;
                            case "pl-f":
                                cr = bEntry[1];
                                break;
                            case "al-f":
                                cr = bEntry[2];
                                break;
                            case "epl-f":
                                cr = bEntry[3];
                                break;
                        }

                        if (cr)
                        {
                            // Here the in, break and resume columns supply the day's first, second
                            // and third figures; an empty string counts as 0 minutes.
                            hour = str_change_reg != string.Empty ? clsFuncs.GetTotalMinuteByHour(str_change_reg) : 0;
                            break_hour = str_change_break != string.Empty ? clsFuncs.GetTotalMinuteByHour(str_change_break) : 0;
                            resume_hour = str_change_resume != string.Empty ? clsFuncs.GetTotalMinuteByHour(str_change_resume) : 0;
                            outminute = hour + break_hour + resume_hour;

                            // ****** 14Nov20 added more logic for outminute < in case is break after out logic start
                            if (objRoster.Daily_Totals == 1)
                            {
                                // Daily_Totals pools the whole day and refills the totals in
                                // order. Example with OT_Only_After 480, DiffOT_Only_After 600,
                                // tot_done_ot 400, tot_out_ot 0 and outminute 300: 700 exceeds
                                // 480, so hour is 80, break_hour 220, and 100 moves to
                                // resume_hour, leaving break_hour 120.
                                if (tot_done_ot + outminute <= objRoster.OT_Only_After)
                                {
                                    hour = outminute;
                                    break_hour = 0;
                                    resume_hour = 0;
                                    tot_done_ot += outminute;
                                }
                                else
                                {
                                    // hour takes the room left in the first total, so after this
                                    // line tot_done_ot equals OT_Only_After. Because of that, the
                                    // inner test below is true whenever the outer test is true.
                                    hour = objRoster.OT_Only_After - tot_done_ot;
                                    break_hour = outminute - (objRoster.OT_Only_After - tot_done_ot);
                                    tot_done_ot += hour;

                                    // A DiffOT_Only_After of 0 or less turns off the third total:
                                    // resume_hour is set to 0 and all overflow stays in
                                    // break_hour.
                                    if (tot_done_ot + tot_out_ot + break_hour > objRoster.DiffOT_Only_After && objRoster.DiffOT_Only_After > 0)
                                    {
                                        if (tot_out_ot + break_hour > objRoster.DiffOT_Only_After - objRoster.OT_Only_After)
                                        {
                                            // resume_hour is the part beyond the second total's
                                            // limit. Since tot_done_ot now equals OT_Only_After,
                                            // this is break_hour minus the room still left in the
                                            // second total.
                                            resume_hour = break_hour - (objRoster.DiffOT_Only_After - (tot_done_ot + tot_out_ot));
                                            break_hour -= resume_hour;
                                        } 
                                    }
                                    else resume_hour = 0; 
                                }
                            }
                            else if (objRoster.Auto_Calc_OT == 1)
                            {
                                // Auto_Calc_OT keeps the day's own split and only moves overflow.
                                // Example: OT_Only_After 480, DiffOT_Only_After 600, tot_out_ot
                                // 100 and break_hour 50 leave room for 20, so 30 moves to
                                // resume_hour and break_hour becomes 20.
                                if (tot_done_ot + hour <= objRoster.OT_Only_After)
                                {
                                    tot_done_ot += hour;
                                    if (objRoster.DiffOT_Only_After > 0)
                                    {
                                        if (tot_out_ot + break_hour > objRoster.DiffOT_Only_After - objRoster.OT_Only_After) // 16Nov20
                                        {
                                            int tempBreakHour = break_hour - (objRoster.DiffOT_Only_After - objRoster.OT_Only_After - tot_out_ot);
                                            resume_hour += tempBreakHour;
                                            break_hour -= tempBreakHour;
                                        }
                                    }    
                                }
                                else
                                {
                                    // The first-total overflow joins the original break minutes,
                                    // and resume_hour keeps its own value. Example: tot_done_ot
                                    // 450, hour 60, break 90, resume 10 gives hour 30 and
                                    // break_hour 160 - 30 - 10 = 120.
                                    hour = objRoster.OT_Only_After - tot_done_ot;
                                    break_hour = outminute - (objRoster.OT_Only_After - tot_done_ot) - resume_hour;
                                    tot_done_ot += hour;
                                    // Unlike the Daily branch, resume_hour is included in this
                                    // test, but only break_hour beyond the room is moved; with
                                    // room 120 and break_hour 120, nothing moves.
                                    if (tot_done_ot + tot_out_ot + break_hour + resume_hour > objRoster.DiffOT_Only_After && objRoster.DiffOT_Only_After > 0)
                                    {
                                        if (tot_out_ot + break_hour > objRoster.DiffOT_Only_After - objRoster.OT_Only_After)
                                        {
                                            // break_hour is capped at the room left in the second
                                            // total, and the excess is added to the resume minutes
                                            // already there.
                                            resume_hour += break_hour - (objRoster.DiffOT_Only_After - objRoster.OT_Only_After - tot_out_ot);
                                            break_hour = objRoster.DiffOT_Only_After - objRoster.OT_Only_After - tot_out_ot;  
                                        }    
                                    }  
                                }
                            }
                            // ****** 11Nov20 added more logic for out_ot < in case is break after out logic end

                            tot_out_ot += break_hour;
                            // These totals set the room left for later days, so the split of each
                            // day depends on every earlier day in the range.
                            tot_ot_ot += resume_hour;

                            // GetWOSHour turns minutes into text; a result of "00:00" is written
                            // as an empty cell.
                            WOS_End_Reg = clsFuncs.GetWOSHour(hour, false);
                            WOS_End_OT = clsFuncs.GetWOSHour(break_hour, false);
                            WOS_End_Done = clsFuncs.GetWOSHour(resume_hour, false);

                            // Daily_Totals mode writes all three per-day columns for every counted
                            // leave day.
                            if (objRoster.Daily_Totals == 1)
                            {
                                listAttendance[0]["WOS_In"] = WOS_End_Reg != "00:00" ? WOS_End_Reg : string.Empty;
                                listAttendance[0]["WOS_Out"] = WOS_End_OT != "00:00" ? WOS_End_OT : string.Empty;
                                listAttendance[0]["WOS_OT"] = WOS_End_Done != "00:00" ? WOS_End_Done : string.Empty;
                            } 
                            else if (objRoster.Auto_Calc_OT == 1)
                            {
                                // Auto mode writes a per-day value only when the day reached the
                                // first limit (tot_done_ot already includes today's hour) or when
                                // the second total is exactly full. In the second case WOS_In is
                                // never written, and in both cases only the column named by
                                // OTButton is written.
                                if (tot_done_ot + outminute > objRoster.OT_Only_After)
                                {
                                    if (listAttendance[0]["OTButton"].ToString() == "in")
                                        listAttendance[0]["WOS_In"] = WOS_End_Reg != "00:00" ? WOS_End_Reg : string.Empty;    
                                    if (listAttendance[0]["OTButton"].ToString() == "bg")
                                        listAttendance[0]["WOS_Out"] = WOS_End_OT != "00:00" ? WOS_End_OT : string.Empty;
                                    if (listAttendance[0]["OTButton"].ToString() == "bk")
                                        listAttendance[0]["WOS_OT"] = WOS_End_Done != "00:00" ? WOS_End_Done : string.Empty;
                                }
                                else if(tot_out_ot == objRoster.DiffOT_Only_After - objRoster.OT_Only_After)
                                {
                                    if (listAttendance[0]["OTButton"].ToString() == "bg")
                                        listAttendance[0]["WOS_Out"] = WOS_End_OT != "00:00" ? WOS_End_OT : string.Empty;
                                    if (listAttendance[0]["OTButton"].ToString() == "bk")
                                        listAttendance[0]["WOS_OT"] = WOS_End_Done != "00:00" ? WOS_End_Done : string.Empty;
                                }
                            }
                        }

                        #endregion Check PayCode Leave Do Break and Resume then SOS += Do Leave And Shift Auto And WOS recalculate

                        // Counts every day that has a sheet row, whatever its pay code.
                        days++;
                    }

                    #endregion 1.1 Update Value To Temp Data

                    #endregion -- 1. รับค่าแบบ Attendance Sheet --

                    #region -- 2. รับค่าแบบOTZ --

                    else
                    {
                        // Days with no sheet row read totals from the database, and the table is
                        // disposed after use; a null or empty result adds nothing for that day.
                        using (DataTable dtOTZ = clsSQL.Attn_Sheet_GetTotalSum(empid, day))
                        {
                            if (dtOTZ != null && dtOTZ.Rows.Count > 0)
                            {
                                hour = dtOTZ.Rows[0]["Reg"].ToString() != string.Empty ? clsFuncs.GetTotalMinuteByHour(dtOTZ.Rows[0]["Reg"].ToString()) : 0;
                                break_hour = dtOTZ.Rows[0]["Out"].ToString() != string.Empty ? clsFuncs.GetTotalMinuteByHour(dtOTZ.Rows[0]["Out"].ToString()) : 0;
                                resume_hour = dtOTZ.Rows[0]["Done"].ToString() != string.Empty ? clsFuncs.GetTotalMinuteByHour(dtOTZ.Rows[0]["Done"].ToString()) : 0;
                                // The Reg, Out and Done totals feed hour, break_hour and
                                // resume_hour.
                                outminute = hour + break_hour + resume_hour;
                                // ****** 14Nov20 added logic for outminute < in case is break after out logic start
                                if (tot_done_ot + outminute <= objRoster.OT_Only_After)
                                {
                                    // ****** 14Nov20 added logic to show added last over minute on next day start
                                    if (objRoster.Daily_Totals == 1)
                                    {
                                        // When the day fits in the first total, Daily pools
                                        // everything into hour and Auto adds only hour. If neither
                                        // flag is 1, tot_done_ot is unchanged, but break and
                                        // resume are still added below.
                                        hour = outminute;
                                        break_hour = 0;
                                        resume_hour = 0;
                                        tot_done_ot += outminute;
                                    }
                                    else if (objRoster.Auto_Calc_OT == 1)
                                    {
                                        // Under Auto_Calc_OT the fit test uses outminute but only
                                        // hour is added, so Out and Done stay in their own totals
                                        // for the day.
                                        tot_done_ot += hour;
                                    }    
                                    // ****** 14Nov20 added logic to show added last over minute on next day end
                                }
                                else
                                {
                                    // Overflow is split as in the Daily branch no matter which
                                    // mode is set, and no per-day cell is written for these days.
                                    hour = objRoster.OT_Only_After - tot_done_ot;
                                    break_hour = outminute - (objRoster.OT_Only_After - tot_done_ot);
                                    tot_done_ot += hour;

                                    // Same third-total test as the sheet path: with tot_done_ot
                                    // now at OT_Only_After, resume_hour is the part past
                                    // DiffOT_Only_After, or 0 when that limit is off or not
                                    // reached.
                                    if (tot_done_ot + tot_out_ot + break_hour > objRoster.DiffOT_Only_After && objRoster.DiffOT_Only_After > 0)
                                    {
                                        if (tot_out_ot + break_hour > objRoster.DiffOT_Only_After - objRoster.OT_Only_After)
                                        {
                                            resume_hour = break_hour - (objRoster.DiffOT_Only_After - (tot_done_ot + tot_out_ot));
                                            break_hour -= resume_hour;
                                        }

                                    }
                                    else resume_hour = 0;
                                }
                                // ****** 11Nov20 added logic for outminute < in case is break after out logic end

                                tot_out_ot += break_hour;
                                // The database-backed days share the same running totals as the
                                // sheet days, so they use up room in the first two totals for
                                // later days.
                                tot_ot_ot += resume_hour;

                                // Counted only when the database returned at least one row.
                                days++;
                            }
                        }
                    }

                    #endregion -- 2. รับค่าแบบOTZ --
                }

                // Shortfall below the first limit, counted only when some first-total minutes
                // exist. Example: OT_Only_After 480 and tot_done_ot 450 give 30; totals of 0 or
                // 480 and more give 0.
                int tmpAddMin = (tot_done_ot > 0 && tot_done_ot < objRoster.OT_Only_After) ? (objRoster.OT_Only_After - tot_done_ot) : 0;
                // The names are reused here: WOS_End_Done holds the first total, WOS_End_Resume
                // the second, wos_Final_OT the third and WOS_End_OT the shortfall.
                WOS_End_Done = clsFuncs.GetWOSHour(tot_done_ot, false);
                wos_Final_OT = clsFuncs.GetWOSHour(tot_ot_ot, false);
                WOS_End_Resume = clsFuncs.GetWOSHour(tot_out_ot, false);
                WOS_End_OT = clsFuncs.GetWOSHour(tmpAddMin, false);

                // An empty rows array leaves the summary unwritten, and so does a roster with
                // neither Daily_Totals nor Auto_Calc_OT set to 1.
                if (rows.Length > 0)
                {
                    // Both mode branches write the same four columns, with "00:00" stored as an
                    // empty cell.
                    if (objRoster.Daily_Totals == 1)
                    {
                        rows[0]["WOS_In"] = WOS_End_Done != "00:00" ? WOS_End_Done : string.Empty;
                        rows[0]["WOS_Out"] = WOS_End_Resume != "00:00" ? WOS_End_Resume : string.Empty;
                        rows[0]["WOS_OT"] = wos_Final_OT != "00:00" ? wos_Final_OT : string.Empty;
                        rows[0]["Less_ot"] = WOS_End_OT != "00:00" ? WOS_End_OT : string.Empty;
                    }
                    else if (objRoster.Auto_Calc_OT == 1)
                    {
                        rows[0]["WOS_In"] = WOS_End_Done != "00:00" ? WOS_End_Done : string.Empty;
                        rows[0]["WOS_Out"] = WOS_End_Resume != "00:00" ? WOS_End_Resume : string.Empty;
                        rows[0]["WOS_OT"] = wos_Final_OT != "00:00" ? wos_Final_OT : string.Empty;
                        rows[0]["Less_ot"] = WOS_End_OT != "00:00" ? WOS_End_OT : string.Empty;
                    }    
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Cells already changed and changedRows
                // entries already added stay in place, and the summary row is not written.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance Sheet", "ProcessCustomOutputData", ex.ToString());
            }
        }

        #endregion
    }
}
