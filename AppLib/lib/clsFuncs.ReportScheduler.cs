using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Constants;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The rows of a table whose key is in a stored selection: a comma-separated list of IDs,
        /// which may start with a label ending in ":" ("All user:1,2,3"), each maybe in quotes or
        /// pipes ("|H1U1|,|H1U2|", as wReportOptions stores users). Each ID is a parameter.
        /// </summary>
        private static DataTable GetRowsBySelection(string sSelectColumns, string sKeyColumn, string sSelection, string sOrderBy)
        {
            string sList = sSelection ?? string.Empty;
            int iColon = sList.IndexOf(':');
            if (iColon >= 0)
                sList = sList.Substring(iColon + 1);
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            List<string> lstNames = new List<string>();
            foreach (string sID in sList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sName = "@id" + lstNames.Count;
                lstNames.Add(sName);
                dictParams.Add(sName, sID.Trim().Trim('\'', '|'));
            }
            if (lstNames.Count == 0)
                return clsCommon.SQLDataTable(sSelectColumns + " WHERE 1 = 0");
            return clsCommon.SQLDataTable(sSelectColumns + " WHERE " + sKeyColumn + " IN (" + string.Join(", ", lstNames) + ") ORDER BY " + sOrderBy, dictParams);
        }

        /// <summary>The users of a report's stored user selection (their rows, the ID also in the column wReportOptions stores from and in DeptSchedulerDetailID, which wUserSchedulerOptions stores from), by ID.</summary>
        public static DataTable GetReportSchedulerDetail_User(string sSelection)
        {
            return GetRowsBySelection("SELECT *, UserID AS " + GetMultiLanguageDataColumn() + ", UserID AS DeptSchedulerDetailID FROM users", "UserID", sSelection, "UserID");
        }

        /// <summary>The doors of a stored door selection (door rows, the door's ID also as LockName, the slot the zone device panel saves its doors from, and its device's name as ParentName); any cell may be empty, as wDoor's OK adds (id, name, group) rows to it.</summary>
        public static DataTable GetReportSchedulerDetail_Door(string sSelection)
        {
            return Unconstrained(GetRowsBySelection("SELECT r.*, r.DoorID AS " + DoorTreePanel.column_LockName + ", d.DeviceName AS " + DoorTreePanel.column_ParentName +
                                      " FROM door r LEFT JOIN device d ON d.DeviceID = r.DeviceID", "r.DoorID", sSelection, "r.DoorName"));
        }

        /// <summary>The zone types of a report's stored zone selection (the IDs wZoneZoneType lists): ID, name.</summary>
        public static DataTable GetReportSchedulerDetail_Zone(string sSelection)
        {
            return GetRowsBySelection("SELECT ZoneTypeID, ZoneTypeName FROM zonetype", "ZoneTypeID", sSelection, "ZoneTypeName");
        }

        /// <summary>The leave types of a report's stored leave type selection.</summary>
        public static DataTable GetReportSchedulerDetail_LeaveType(string sSelection)
        {
            return GetRowsBySelection("SELECT * FROM leavetype", "LeaveTypeID", sSelection, "Name");
        }

        /// <summary>The rosters of a report's stored roster selection.</summary>
        public static DataTable GetReportSchedulerDetail_Roster(string sSelection)
        {
            return GetRowsBySelection("SELECT * FROM roster", "RosterID", sSelection, "RosterName");
        }

        /// <summary>The schedules of a report's stored schedule selection.</summary>
        public static DataTable GetReportSchedulerDetail_Schedule(string sSelection)
        {
            return GetRowsBySelection("SELECT * FROM schedule", "ScheduleID", sSelection, "ScheduleName");
        }

        /// <summary>The addresses a scheduled report is mailed to (email_address, email_type "To" or "CC").</summary>
        public static DataTable GetReportSchedulerDetail_Email(string sSchedulerID)
        {
            return clsCommon.SQLDataTable("SELECT email_address, email_type FROM reportscheduleremail WHERE SchedulerID = @id ORDER BY email_type DESC, email_address",
                Params("@id", clsCommon.ToInt(sSchedulerID)));
        }

        /// <summary>Adds an address a scheduled report is mailed to: as a recipient (0) or a copy (1).</summary>
        public static bool InsertReportSchedulerEmail(string sSchedulerID, string sEmail, int iType)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO reportscheduleremail (SchedulerID, email_address, email_type) VALUES (@id, @email, @type)",
                Params("@id", clsCommon.ToInt(sSchedulerID), "@email", (sEmail ?? string.Empty).Trim(), "@type", iType == 1 ? "CC" : "To"));
        }

        /// <summary>Removes every address a scheduled report is mailed to (before its new lists are stored).</summary>
        public static bool RemoveReportSchedulerEmail(string sSchedulerID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM reportscheduleremail WHERE SchedulerID = @id", Params("@id", clsCommon.ToInt(sSchedulerID)));
        }

        /// <summary>Whether the application server has finished a queued command (its status is no longer 1, waiting).</summary>
        public static bool CheckClientCommandIsCompleted(int iCmdID)
        {
            return clsCommon.ToInt(clsSQL.ClientCmd_GetStatus(iCmdID)) != 1;
        }

        /// <summary>Marks a queued command failed (status -1) because the application server could not be reached.</summary>
        public static bool UpdateClientCommandServerNotConnected(int iCmdID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE clientcmd SET Status = -1, ErrorCode = @error WHERE CmdID = @id AND Status = 1",
                Params("@error", "SERVER_NOT_CONNECTED", "@id", iCmdID));
        }
    }
}
