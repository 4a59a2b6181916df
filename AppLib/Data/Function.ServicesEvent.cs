using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The events that the services logged between the two times (by start time), oldest
        /// first: id, subject, eventname, description, starttime, endtime, metadata,
        /// metadata_other. A type of -1 gives every type.
        /// </summary>
        public static DataTable GetServicesEvent_kw(DateTime dtStart, DateTime dtEnd, int iEventType)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object> { { "@start", dtStart }, { "@end", dtEnd }, { "@type", iEventType } };
            return clsCommon.SQLDataTable("SELECT id, subject, eventname, description, starttime, endtime, metadata, metadata_other FROM servicesevent" +
                                          " WHERE starttime BETWEEN @start AND @end AND (@type = -1 OR eventtype = @type) ORDER BY starttime, id", dictParams);
        }

        /// <summary>The ID of the newest event that the services logged; 0 when there is none.</summary>
        public static long GetServicesEvent_LastID()
        {
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(id), 0) FROM servicesevent"));
        }

        /// <summary>The ID of the last services event that was shown (setting "EventLastViewID"); 0 when none was.</summary>
        public static long EventLastView_GetLastID()
        {
            return clsCommon.ToLong(clsFuncs.GetSystemSettingsValue("EventLastViewID"));
        }

        /// <summary>Records the ID of the last services event that was shown.</summary>
        public static bool EventLastView_UpdateLastID(long lLastID)
        {
            return clsFuncs.UpdateSystemSettings("EventLastViewID", lLastID.ToString());
        }

        /// <summary>The alerts that the services send on their errors: item, value ("1" on), email (the ';'-separated recipients) and content (the message).</summary>
        public static DataTable GetEventActivity()
        {
            return clsCommon.SQLDataTable("SELECT item, value, email, content FROM eventactivity ORDER BY item");
        }

        /// <summary>
        /// Stores what changed of one alert, as its ';'-separated descriptor names it: "emailto"
        /// the recipients, "1" or "0" whether it is on, "-content" its message. The alert is
        /// added the first time.
        /// </summary>
        public static bool Event_Activity_Update(string sItem, string sChanges, string sEmail, string sContent)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object> { { "@item", sItem }, { "@email", sEmail ?? string.Empty }, { "@content", sContent ?? string.Empty } };
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM eventactivity WHERE item = @item", dictParams) == "0"
                && !clsCommon.SQLUpdateCommand("INSERT INTO eventactivity (item) VALUES (@item)", dictParams))
                return false;
            bool ok = true;
            foreach (string change in (sChanges ?? string.Empty).Split(';'))
            {
                if (change == "emailto")
                    ok &= clsCommon.SQLUpdateCommand("UPDATE eventactivity SET email = @email WHERE item = @item", dictParams);
                else if (change == "1" || change == "0")
                    ok &= clsCommon.SQLUpdateCommand("UPDATE eventactivity SET value = '" + change + "' WHERE item = @item", dictParams);
                else if (change == "-content")
                    ok &= clsCommon.SQLUpdateCommand("UPDATE eventactivity SET content = @content WHERE item = @item", dictParams);
            }
            return ok;
        }

        /// <summary>A date and time as the screens show it: the system's date and time formats, in the chosen calendar.</summary>
        public static string UI_SetMask(DateTime dtValue)
        {
            return clsCommon.ToDateTimeFormatByCalendarType(dtValue, clsFuncs.GetToStringDateTimeFormat());
        }
    }
}
