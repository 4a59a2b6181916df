using System;
using System.Data;

namespace Ingress
{
    /// <summary>
    /// The door time zone that pnlTimezone's day boxes show (the source of their bindings): one
    /// row whose columns are the days' begin and end times, SunBegin1 ... SatEnd3.
    /// </summary>
    public static class RawReaderData
    {
        public static DataRowView static_Timezone { get; } = NewTimezone();

        private static DataRowView NewTimezone()
        {
            DataTable dt = new DataTable("Timezone");
            foreach (string day in new[] { "Sun", "Mon", "Tue", "Wed", "Thur", "Fri", "Sat" })
                for (int i = 1; i <= 3; i++)
                {
                    dt.Columns.Add(day + "Begin" + i, typeof(DateTime));
                    dt.Columns.Add(day + "End" + i, typeof(DateTime));
                }
            dt.Rows.Add(dt.NewRow());
            return dt.DefaultView[0];
        }
    }
}
