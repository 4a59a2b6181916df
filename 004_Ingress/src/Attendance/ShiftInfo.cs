using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>The shifts (schedules) a weekday of a weekly schedule can take.</summary>
    public static class ShiftInfo
    {
        /// <summary>The names of every schedule, with an empty entry first when asked for.</summary>
        public static List<string> GetAll(bool withEmpty)
        {
            List<string> names = new List<string>();
            if (withEmpty) names.Add(string.Empty);
            using (DataTable dt = clsSQL.Sche_Get())
            {
                foreach (DataRow row in dt.Rows) names.Add(row["ScheduleName"].ToString());
            }
            return names;
        }
    }
}
