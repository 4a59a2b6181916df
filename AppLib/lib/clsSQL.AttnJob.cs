using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The jobs of an attendance sheet day: a row each (auto_id, user, day, shift) with its
        // fields kept by name (attendancejob, attendancejobfield in schema.sql). The
        // fields that Attn_Sheet_Job_Create writes carry the names of its parameters.

        /// <summary>The names under which Attn_Sheet_Job_Create keeps a job's fields, in the order of its parameters.</summary>
        public static readonly string[] Attn_Sheet_Job_Fields =
        {
            "time_in_1", "date_in_1", "date_out_1", "att_trans_in", "time_out_1", "date_out_2", "date_in_2", "att_trans_out", "time_out_2", "time_in_2",
            "hours_a", "code_a", "hours_b", "code_b", "hours_c", "camera_in", "camera_out", "joa_id", "job_autoid", "job_status"
        };

        /// <summary>Adds a job to a user's sheet day and shift with its fields; its new auto ID ("" when it was not added).</summary>
        public static string Attn_Sheet_Job_Create(string userID, DateTime workDate, string shiftNo, string timeIn1, string dateIn1, string dateOut1,
            string attTransIn, string timeOut1, string dateOut2, string dateIn2, string attTransOut, string timeOut2, string timeIn2, string hoursA,
            string codeA, string hoursB, string codeB, string hoursC, string cameraIn, string cameraOut, string joaID, string jobAutoID, string jobStatus)
        {
            Dictionary<string, object> p = P("@userid", userID, "@date", workDate.Date, "@shift", shiftNo.ToInt());
            if (!clsCommon.SQLUpdateCommand("INSERT INTO attendancejob (UserID, WorkDate, ShiftNo) VALUES (@userid, @date, @shift)", p))
                return string.Empty;
            string id = clsCommon.SQLGetSingleRecord("SELECT MAX(auto_id) FROM attendancejob WHERE UserID = @userid AND WorkDate = @date AND ShiftNo = @shift", p);
            Attn_Sheet_Job_UpdateMultiRecord(id, Attn_Sheet_Job_Fields, new[] { timeIn1, dateIn1, dateOut1, attTransIn, timeOut1, dateOut2, dateIn2, attTransOut,
                timeOut2, timeIn2, hoursA, codeA, hoursB, codeB, hoursC, cameraIn, cameraOut, joaID, id, jobStatus });
            return id;
        }

        /// <summary>Sets fields of a job.</summary>
        public static bool Attn_Sheet_Job_UpdateMultiRecord(string autoID, System.Collections.IList fields, System.Collections.IList values)
        {
            return SetFields("attendancejobfield", "auto_id = @auto_id", P("@auto_id", autoID.ToInt()), fields, values);
        }

        /// <summary>Removes a job.</summary>
        public static bool Attn_Sheet_Job_Remove(string autoID)
        {
            Dictionary<string, object> p = P("@autoid", autoID.ToInt());
            return clsCommon.SQLUpdateCommand("DELETE FROM attendancejobfield WHERE auto_id = @autoid", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM attendancejob WHERE auto_id = @autoid", p);
        }

        /// <summary>Removes the jobs of a user's sheet day and shift.</summary>
        public static bool Attn_Sheet_Job_Remove(string userID, DateTime workDate, string shiftNo)
        {
            return Attn_Sheet_Job_Remove(userID, workDate, shiftNo, string.Empty);
        }

        /// <summary>Removes the jobs of a user's sheet day and shift but those whose auto IDs the list names (any separator).</summary>
        public static bool Attn_Sheet_Job_Remove(string userID, DateTime workDate, string shiftNo, string keepIDs)
        {
            Dictionary<string, object> p = P("@userid", userID, "@date", workDate.Date, "@shift", shiftNo.ToInt());
            List<string> keep = new List<string>();
            foreach (Match m in Regex.Matches(keepIDs ?? string.Empty, @"\d+")) keep.Add(m.Value);
            string notKept = keep.Count == 0 ? string.Empty : " AND auto_id NOT IN (" + InList(string.Join(",", keep), p, "k") + ")";
            return clsCommon.SQLUpdateCommand("DELETE FROM attendancejobfield WHERE auto_id IN (SELECT auto_id FROM attendancejob WHERE UserID = @userid AND WorkDate = @date " +
                       "AND ShiftNo = @shift" + notKept + ")", p)
                && clsCommon.SQLUpdateCommand("DELETE FROM attendancejob WHERE UserID = @userid AND WorkDate = @date AND ShiftNo = @shift" + notKept, p);
        }

        /// <summary>
        /// Every user's jobs from one date to another: auto_id, user_id, date_in (the date of the
        /// first in, else the day, "yyyy-MM-dd"), date_out (of the first out; empty while the
        /// job is open), shift_no and a column per field.
        /// </summary>
        public static DataTable Attn_Sheet_Job_Get(bool isFromOriginal, DateTime from, DateTime to, string dateSelection)
        {
            DataTable dt = Pivot(clsCommon.SQLDataTable("SELECT j.auto_id, j.UserID AS user_id, j.WorkDate, j.ShiftNo AS shift_no, f.Name, f.Value FROM attendancejob j " +
                "INNER JOIN attendancejobfield f ON f.auto_id = j.auto_id WHERE j.WorkDate BETWEEN @from AND @to ORDER BY j.UserID, j.WorkDate, j.auto_id",
                P("@from", from.Date, "@to", to.Date)), "auto_id", "user_id", "WorkDate", "shift_no");
            dt.Columns.Add("date_in");
            dt.Columns.Add("date_out");
            foreach (DataRow row in dt.Rows)
            {
                string dateIn = dt.Columns.Contains("date_in_1") ? row["date_in_1"].ToString() : string.Empty;
                row["date_in"] = dateIn != string.Empty ? clsCommon.ToDateTime(dateIn).ToString("yyyy-MM-dd") : clsCommon.ToDateTime(row["WorkDate"]).ToString("yyyy-MM-dd");
                row["date_out"] = dt.Columns.Contains("date_out_1") ? row["date_out_1"].ToString() : string.Empty;
            }
            return dt;
        }
    }
}
