using System.Collections.Generic;
using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    /// <summary>
    /// The events that the main window announces as they come in (tables in schema.sql):
    /// one event by its ID, or those after the last ID already shown. An event's door is its
    /// device's door (the first, for a device with several).
    /// </summary>
    public static partial class clsFuncs
    {
        private const string EventLogSelect = "SELECT e.id, e.source, e.eventtime, e.eventtype, e.description, e.userid, e.cardno, e.inoutstate, e.flag, e.cameraid, " +
            "d.DeviceName, d.SerialNo, r.DoorID, r.DoorName, r.DoorNo, u.Name AS UserName FROM eventlog e LEFT JOIN device d ON d.DeviceID = e.deviceid " +
            "LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = e.deviceid) LEFT JOIN users u ON u.UserID = e.userid ";

        private static EventLog FillEventLog(DataRow row, EventLog log)
        {
            log.ID = row["id"].ToString();
            log.ori_eventtime = clsCommon.ToDateFormat_24Hour(row["eventtime"]);
            log.eventtime = clsCommon.ToDateTimeFormatByCalendarType(clsCommon.ToDateTime(row["eventtime"]));
            log.eventType = row["eventtype"].ToString();
            log.description = row["description"].ToString();
            log.userid = row["userid"].ToString();
            log.username = row["UserName"].ToString();
            log.cardnum = row["cardno"].ToString();
            log.inoutstate = row["inoutstate"].ToString();
            log.Flag = row["flag"].ToString();
            log.CameraID = row["cameraid"].ToString();
            log.devicename = row["DeviceName"].ToString();
            log.serialno = row["SerialNo"].ToString();
            log.iddoor = row["DoorID"].ToString();
            log.doorname = row["DoorName"].ToString();
            log.doorno = row["DoorNo"].ToString();
            log.controllerflag = row["source"].ToString() == "controller" ? 1 : 0;
            return log;
        }

        private static bool GetEventLog(string sSource, int iEventLogID, EventLog log)
        {
            using (DataTable dt = clsCommon.SQLDataTable(EventLogSelect + "WHERE e.id = @id AND e.source = @source", Params("@id", iEventLogID, "@source", sSource)))
            {
                if (dt.Rows.Count == 0)
                    return false;
                FillEventLog(dt.Rows[0], log);
                return true;
            }
        }

        /// <summary>Fills the log with the remote opening or closing of that ID; false when there is none.</summary>
        public static bool GetEventLog_DoorRemote(int iEventLogID, EventLog log)
        {
            return GetEventLog("remote", iEventLogID, log);
        }

        /// <summary>Fills the log with the standalone terminal's door event of that ID; false when there is none.</summary>
        public static bool GetEventLog_DoorEvent(int iEventLogID, EventLog log)
        {
            return GetEventLog("door", iEventLogID, log);
        }

        /// <summary>The controllers' events after lLastID, oldest first; lLastID moves on to the last one read.</summary>
        public static List<EventLog> GetListEventLog_IngressusEvent(ref int iLastID)
        {
            List<EventLog> list = new List<EventLog>();
            using (DataTable dt = clsCommon.SQLDataTable(EventLogSelect + "WHERE e.source = @source AND e.id > @last ORDER BY e.id", Params("@source", "controller", "@last", iLastID)))
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(FillEventLog(row, new EventLog()));
                    iLastID = System.Math.Max(iLastID, clsCommon.ToInt(row["id"]));
                }
            }
            return list;
        }

        private const string TransactionLogSelect = "SELECT t.id, t.logtime, t.status, t.description, t.userid, t.cardno, t.checktype, t.serialno, " +
            "d.DeviceName, r.DoorID, r.DoorName, r.DoorNo, u.Name AS UserName FROM devicetransactionlog t LEFT JOIN device d ON d.SerialNo = t.serialno " +
            "LEFT JOIN door r ON r.DoorID = (SELECT MIN(x.DoorID) FROM door x WHERE x.DeviceID = d.DeviceID) LEFT JOIN users u ON u.UserID = t.userid ";

        /// <summary>A standalone terminal's transaction as an event (its status is the event type; Flag "S", as the monitor lists them).</summary>
        private static EventLog FillTransactionLog(DataRow row, EventLog log)
        {
            log.ID = row["id"].ToString();
            log.ori_eventtime = clsCommon.ToDateFormat_24Hour(row["logtime"]);
            log.eventtime = clsCommon.ToDateTimeFormatByCalendarType(clsCommon.ToDateTime(row["logtime"]));
            log.eventType = row["status"].ToString();
            log.description = row["description"].ToString();
            log.userid = row["userid"].ToString();
            log.username = row["UserName"].ToString();
            log.cardnum = row["cardno"].ToString();
            log.inoutstate = row["checktype"].ToString();
            log.Flag = "S";
            log.devicename = row["DeviceName"].ToString();
            log.serialno = row["serialno"].ToString();
            log.iddoor = row["DoorID"].ToString();
            log.doorname = row["DoorName"].ToString();
            log.doorno = row["DoorNo"].ToString();
            log.controllerflag = 0;
            return log;
        }

        /// <summary>Fills the log with the standalone terminal's transaction of that ID; false when there is none.</summary>
        public static bool GetEventLog_Transaction(int iTransactionLogID, EventLog log)
        {
            using (DataTable dt = clsCommon.SQLDataTable(TransactionLogSelect + "WHERE t.id = @id", Params("@id", iTransactionLogID)))
            {
                if (dt.Rows.Count == 0)
                    return false;
                FillTransactionLog(dt.Rows[0], log);
                return true;
            }
        }

        /// <summary>The standalone terminals' transactions after iLastID, oldest first; iLastID moves on to the last one read.</summary>
        public static List<EventLog> GetListEventLog_StandAloneTranasctionLogEvent(ref int iLastID)
        {
            List<EventLog> list = new List<EventLog>();
            using (DataTable dt = clsCommon.SQLDataTable(TransactionLogSelect + "WHERE t.id > @last ORDER BY t.id", Params("@last", iLastID)))
            {
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(FillTransactionLog(row, new EventLog()));
                    iLastID = System.Math.Max(iLastID, clsCommon.ToInt(row["id"]));
                }
            }
            return list;
        }
    }
}
