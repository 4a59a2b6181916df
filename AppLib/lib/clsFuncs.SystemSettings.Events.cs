using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The events of each alarm priority (the event priority screen, pnlEvents_Alarm). An event is
        // named by its type as the screen shows it ("Ingress" for the controllers' events, "Access"
        // for the standalone terminals') and its ID; it belongs to one priority at most.

        /// <summary>The event types of the standalone terminals (0) or of the controllers (1): EventID, Value.</summary>
        public static DataTable GetAllEventType(int iType)
        {
            return iType == 1 ? GetEventType_Controller() : GetEventType_Stand();
        }

        private static string PriorityEventType(int iType)
        {
            return iType == 1 ? "Ingress" : "Access";
        }

        /// <summary>The events of a type (0 standalone, 1 controller) that belong to the priority: EventID, Value.</summary>
        public static DataTable GetSystemEventPriorityEventType(string sPriority, int iType)
        {
            return clsCommon.SQLDataTable(
                "SELECT e.EventID, e.Value FROM eventtype e INNER JOIN systemeventpriorityevent p ON p.EventID = e.EventID AND p.EventType = @type " +
                "WHERE e.Kind = @kind AND p.Priority = @priority ORDER BY e.EventID",
                Params("@type", PriorityEventType(iType), "@kind", iType == 1 ? "controller" : "stand", "@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The events of the priority: EventType, EventID.</summary>
        public static DataTable GetAllSystemAlarmEventType(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT EventType, EventID FROM systemeventpriorityevent WHERE Priority = @priority ORDER BY EventType, EventID",
                Params("@priority", clsCommon.ToInt(sPriority)));
        }

        public static bool RemoveSystemEventPriorityEventType(string sPriority)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventpriorityevent WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The priority that the event belongs to; empty when none.</summary>
        public static string GetEventPriority(string sEventType, string sEventID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Priority FROM systemeventpriorityevent WHERE EventType = @type AND EventID = @id",
                Params("@type", sEventType, "@id", clsCommon.ToInt(sEventID))) ?? string.Empty;
        }

        public static bool InsertSystemEventPriorityEventType(string sPriority, string sEventID, string sEventType)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemeventpriorityevent (Priority, EventType, EventID) VALUES (@priority, @type, @id)",
                Params("@priority", clsCommon.ToInt(sPriority), "@type", sEventType, "@id", clsCommon.ToInt(sEventID)));
        }
    }
}
