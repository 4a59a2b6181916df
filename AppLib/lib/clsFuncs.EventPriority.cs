using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>How the events of a priority are announced: its sound, loop count, colour, e-mail and push flags.</summary>
        public static DataTable GetSystemEventPriorityDetails(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemeventpriority WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>
        /// Every event given an alarm priority, with how it is announced: EventAlarmPriority,
        /// EventTypeFlag (1 a controller's event, 0 a standalone terminal's), EventTypeID,
        /// PlayCount (the priority's loop count), SoundID and SendEmailFlag (1 when the priority
        /// has e-mail recipients).
        /// </summary>
        public static DataTable GetAllEventAlarmPriority()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT p.Priority AS EventAlarmPriority, p.EventType, p.EventID AS EventTypeID, s.*, " +
                "(SELECT COUNT(*) FROM systemeventemail m WHERE m.Priority = p.Priority) AS EmailCount " +
                "FROM systemeventpriorityevent p LEFT JOIN systemeventpriority s ON s.Priority = p.Priority ORDER BY p.Priority");
            dt.Columns.Add("EventTypeFlag", typeof(int));
            dt.Columns.Add("PlayCount", typeof(int));
            dt.Columns.Add("SendEmailFlag", typeof(int));
            foreach (DataRow row in dt.Rows)
            {
                row["EventTypeFlag"] = row["EventType"].ToString() == "Ingress" ? 1 : 0;
                row["PlayCount"] = clsCommon.ToInt(row["Loop"]);
                row["SendEmailFlag"] = clsCommon.ToInt(row["EmailCount"]) > 0 ? 1 : 0;
            }
            return dt;
        }
    }
}
