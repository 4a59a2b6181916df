/*
 * Copies the planner's choices to one user's planner records. SetData builds parallel lists of
 * field names and values from whichever sections the planner's Is flags switch on. Then, for each
 * day that clsFuncs.EachDay gives from start to end, it makes sure a record exists and updates all
 * the listed fields in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Puts one planner's choices (schedules, day type, leave, wages, remark) on every day from
    /// the start to the end date of a user: SetData takes the user's row (UserID first).
    /// </summary>
    public class UserDutySetBatch
    {
        private readonly UserDutyPlanner planner;
        private readonly string userList;
        private readonly DateTime start;
        private readonly DateTime end;

        public UserDutySetBatch(UserDutyPlanner planner, string userList, DateTime start, DateTime end)
        {
            this.planner = planner;
            this.userList = userList;
            this.start = start;
            this.end = end;
        }

        public void SetData(DataRow row)
        {
            // The first column of the row is used as the user ID, whatever its name.
            string userID = row[0].ToString();
            List<string> fields = new List<string>();
            List<object> values = new List<object>();
            if (planner.IsSche)
            {
                // A null choice is written as an empty string, so a section that is switched on
                // overwrites the stored values even when a field is unset.
                fields.Add("Sche1"); values.Add(planner.Sche1 ?? string.Empty);
                fields.Add("Sche2"); values.Add(planner.Sche2 ?? string.Empty);
                fields.Add("Sche3"); values.Add(planner.Sche3 ?? string.Empty);
            }
            if (planner.IsWages)
            {
                fields.Add("WagesWork"); values.Add(planner.WagesWork ?? string.Empty);
                fields.Add("WagesOT"); values.Add(planner.WagesOT ?? string.Empty);
                fields.Add("WagesDiffOT"); values.Add(planner.WagesDiffOT ?? string.Empty);
            }
            if (planner.IsLeaveType)
            {
                fields.Add("LeaveType"); values.Add(planner.LeaveType ?? string.Empty);
                fields.Add("LeaveHour"); values.Add(planner.LeaveHour ?? string.Empty);
            }
            // DayType is written when either the day type section or the leave type section is on.
            if (planner.IsDayType || planner.IsLeaveType)
            {
                fields.Add("DayType"); values.Add(planner.DayType ?? string.Empty);
            }
            if (planner.IsRemark)
            {
                fields.Add("Description"); values.Add(planner.Desc ?? string.Empty);
            }
            // With no section switched on, no record is created or changed.
            if (fields.Count == 0) return;
            foreach (DateTime day in clsFuncs.EachDay(start, end))
            {
                // Creating the missing record first gives the update a row to change.
                if (!clsSQL.Planner_CheckExisted(userID, day)) clsSQL.Planner_Create(userID, day, string.Empty);
                clsSQL.Planner_UpdateMultiRecord(userID, day, fields, values);
            }
        }
    }
}
