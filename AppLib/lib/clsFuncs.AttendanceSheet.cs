using System;
using System.Collections;
using System.Linq;
using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The period a roster's "overtime only after" threshold counts over: 1 a week, else a month.</summary>
        public static PaymentFrequency ReturnCurrentSelectionDate(int iOTOnlyAfterIf)
        {
            return iOTOnlyAfterIf == 1 ? PaymentFrequency.Weekly : PaymentFrequency.Monthly;
        }

        /// <summary>The row cap of a long list, as the text that the list reads ("LIMIT n").</summary>
        public static string SQLGetRow(int iRows)
        {
            return "LIMIT " + iRows;
        }

        /// <summary>An amount of hours in the configured hour format: "HH:mm", or hours with decimals.</summary>
        public static string Hour_Format(string sHours)
        {
            return SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? ConvertHHTOHM(sHours) : ConvertHMToHH(sHours);
        }

        /// <summary>The caption of a work schedule type (0 fixed, 1 flexible, 2 open).</summary>
        public static string ReturnStringWorkSchedule(int iType)
        {
            return PopulateMultilangual("WorkSchedule" + iType);
        }

        /// <summary>The rounding methods a pay class or schedule offers, each with its caption (Name, ActualHeader) and stored value (Code, Header).</summary>
        public static IEnumerable List_GetRounding()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Code");
            string[] names = { "Rounding_None", "Rounding_Up", "Rounding_Down", "Rounding_Nearest" };
            for (int i = 0; i < names.Length; i++) dt.Rows.Add(PopulateMultilangual(names[i]), i.ToString());
            // pnlSchedule binds the list by ActualHeader (shown) and Header (value).
            dt.Columns.Add("ActualHeader", typeof(string), "Name");
            dt.Columns.Add("Header", typeof(string), "Code");
            return dt.DefaultView;
        }

        /// <summary>
        /// Turns a user's punches (auditdata) from one date to another into the days of the
        /// attendance sheet, as the sheet's own generation does: each day takes the user's schedule
        /// (the planner's, else the roster calendar's, else the day before's, carried from the week
        /// before the first day) and its punches in
        /// time order (In1, Out1, In2, ... of shift 0), and is then worked out
        /// (ReCalculateAttendanceSheet, with the planner's leave and day type); the punches are then marked processed.
        /// </summary>
        public static void ProcessAutoGeneratev3(string userID, DateTime from, DateTime to)
        {
            DateTime start = from.Date, end = to.Date.AddDays(1);
            int[] sche = null;
            using (DataTable punches = clsSQL.AttnSheet_GetAuditData(userID, start, end))
            using (DataTable planner = clsSQL.Planner_Get(start.AddDays(-7), to.Date))
                foreach (DateTime day in EachDay(start.AddDays(-7), to.Date))
                {
                    bool[] isRowExisted = null;
                    bool isOpenSche = false;
                    sche = AppLib.core.AttendanceAlgorithm.GetCurrentSchedule(userID, day, null, null, planner, null, sche, ref isRowExisted, ref isOpenSche);
                    if (day < start) continue;
                    RegenerateAttendanceSheet(null, null, null, null, planner, punches, userID, day, day, sche, false);
                    using (DataTable sheet = clsSQL.Attn_Get(userID, day, day))
                        ReCalculateAttendanceSheet(null, null, null, sheet, planner, userID, day, sche, false);
                }
            clsCommon.SQLUpdateCommand("UPDATE auditdata SET processed = 1 WHERE userid = @userid AND checktime >= @from AND checktime < @to",
                Params("@userid", userID, "@from", start, "@to", end));
        }

        /// <summary>The earlier generation of the sheet from the punches: the same days, in, break, resume, out, overtime and done.</summary>
        public static void ProcessAutoGeneratev2(string userID, DateTime from, DateTime to)
        {
            ProcessAutoGeneratev3(userID, from, to);
        }
    }
}
