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

        /// <summary>The rounding methods a pay class offers, each with its caption (Name) and stored value (Code).</summary>
        public static IEnumerable List_GetRounding()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Code");
            string[] names = { "Rounding_None", "Rounding_Up", "Rounding_Down", "Rounding_Nearest" };
            for (int i = 0; i < names.Length; i++) dt.Rows.Add(PopulateMultilangual(names[i]), i.ToString());
            return dt.DefaultView;
        }

        /// <summary>
        /// Turns a user's punches (auditdata) from one date to another into the days of the
        /// attendance sheet: each day's punches in time order are its in, break, resume, out,
        /// overtime and done times ("HH:mm", shift 0); the punches are then marked processed.
        /// </summary>
        public static void ProcessAutoGeneratev3(string userID, DateTime from, DateTime to)
        {
            string[] slots = { "in", "break", "resume", "out", "ot", "done" };
            DateTime start = from.Date, end = to.Date.AddDays(1);
            DataTable punches = clsCommon.SQLDataTable("SELECT checktime FROM auditdata WHERE userid = @userid AND checktime >= @from AND checktime < @to ORDER BY checktime",
                Params("@userid", userID, "@from", start, "@to", end));
            foreach (var day in punches.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["checktime"])).GroupBy(t => t.Date))
            {
                int slot = 0;
                foreach (DateTime time in day.Take(slots.Length))
                    clsSQL.Attn_Sheet_UpdateSingleRecord(userID, day.Key, "0", slots[slot++], time.ToString("HH:mm"));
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
