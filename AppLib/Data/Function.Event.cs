using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The alert settings of the event activities: item, value, email (also as emailto, the recipients' box), content.</summary>
        public static DataTable GetEventActivity()
        {
            return clsCommon.SQLDataTable("SELECT item, value, email, email AS emailto, content FROM eventactivity ORDER BY item");
        }

        /// <summary>The alert settings of the event activities (as <see cref="GetEventActivity"/>).</summary>
        public static DataTable EventActivity_Get()
        {
            return GetEventActivity();
        }

        /// <summary>
        /// Stores the alert setting of one event activity (e-mail recipients, message), adding it
        /// when new. value is the page's list of changes (";emailto;1;-content"): its 1 or 0 is
        /// the alert's new state, kept as it was when the list holds neither.
        /// </summary>
        public static bool Event_Activity_Update(string item, string value, string email, string content)
        {
            string state = Array.FindLast((value ?? string.Empty).Split(';'), change => change == "1" || change == "0");
            var parameters = P("@item", item, "@value", state ?? string.Empty, "@email", email, "@content", content);
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM eventactivity WHERE item = @item", parameters).ToInt() == 0)
                return clsCommon.SQLUpdateCommand("INSERT INTO eventactivity (item, value, email, content) VALUES (@item, @value, @email, @content)", parameters);
            return clsCommon.SQLUpdateCommand("UPDATE eventactivity SET value = CASE WHEN @value = '' THEN value ELSE @value END, email = @email, content = @content WHERE item = @item", parameters);
        }

        /// <summary>
        /// The events of the server's services that started between two times, of one event
        /// kind (-1: all kinds), newest first.
        /// </summary>
        public static DataTable GetServicesEvent_kw(DateTime start, DateTime end, int eventType)
        {
            string sql = "SELECT * FROM servicesevent WHERE starttime >= @start AND starttime <= @end";
            if (eventType >= 0) sql += " AND eventtype = @type";
            return clsCommon.SQLDataTable(sql + " ORDER BY starttime DESC", P("@start", start, "@end", end, "@type", eventType));
        }

        /// <summary>The events of the server's services logged after the event <paramref name="lastID"/>.</summary>
        public static DataTable EventServices_Get(long lastID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM servicesevent WHERE id > @id ORDER BY id", P("@id", lastID));
        }

        /// <summary>The ID of the newest service event; 0 when there is none.</summary>
        public static long GetServicesEvent_LastID()
        {
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM servicesevent"));
        }

        /// <summary>The ID of the last service event the user has seen; 0 when none.</summary>
        public static long EventLastView_GetLastID()
        {
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT LastID FROM eventlastview WHERE id = 1"));
        }

        /// <summary>Records the last service event the user has seen.</summary>
        public static bool EventLastView_UpdateLastID(long lastID)
        {
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM eventlastview WHERE id = 1").ToInt() == 0)
                return clsCommon.SQLUpdateCommand("INSERT INTO eventlastview (id, LastID) VALUES (1, @last)", P("@last", lastID));
            return clsCommon.SQLUpdateCommand("UPDATE eventlastview SET LastID = @last WHERE id = 1", P("@last", lastID));
        }
    }
}
