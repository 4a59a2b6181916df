using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The permanent door open/close time zones (table permenantdooropentimezone): TimezoneType 0
        // for a week time zone, 1 for a holiday time zone; Timezone holds the day ranges as text.
        private static readonly string[] arrDoorOpenTimezoneColumns = { "Name", "Description", "Timezone", "DateTimeStart", "DateTimeEnd", "ForceOpenClose", "TimezoneType" };

        /// <summary>
        /// The door open time zones as the door tree shows them (PermenantDoorOpenTimezone_ID,
        /// DoorOpenTimezoneName, TimezoneType "Holiday" for a holiday one), as the time zone group's
        /// grid lists them (id, name, description) and as the door panel offers them (TimeZoneName,
        /// Basic_Holiday, PermenantTimeZone, PermenantTimeZoneForStand).
        /// </summary>
        public static DataTable GetAllPermenantDoorOpenTimezone_TreeView()
        {
            return clsCommon.SQLDataTable("SELECT PermenantDoorOpenTimezone_ID, Name AS DoorOpenTimezoneName, CASE WHEN TimezoneType = 1 THEN 'Holiday' ELSE '' END AS TimezoneType, " +
                "PermenantDoorOpenTimezone_ID AS id, Name AS name, Description AS description, Name AS TimeZoneName, CASE WHEN TimezoneType = 1 THEN 'Holiday' ELSE '' END AS Basic_Holiday, " +
                "PermenantDoorOpenTimezone_ID AS PermenantTimeZone, PermenantDoorOpenTimezone_ID AS PermenantTimeZoneForStand FROM permenantdooropentimezone ORDER BY PermenantDoorOpenTimezone_ID");
        }

        /// <summary>The names of the door open time zones (first column), to find a free name.</summary>
        public static DataTable GetAllPermenantDoorOpenName()
        {
            return clsCommon.SQLDataTable("SELECT Name FROM permenantdooropentimezone ORDER BY Name");
        }

        /// <summary>Adds a door open time zone (type 0) or holiday time zone (type 1) and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertNewDoorTimezone(string sName, int iTimezoneType)
        {
            var dictParams = Params("@name", (sName ?? string.Empty).Trim(), "@type", iTimezoneType);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO permenantdooropentimezone (Name, TimezoneType) VALUES (@name, @type)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(PermenantDoorOpenTimezone_ID) FROM permenantdooropentimezone WHERE Name = @name AND TimezoneType = @type", dictParams));
        }

        /// <summary>Whether a door keeps the time zone as its passage or passage holiday time zone.</summary>
        public static bool IsDoorOpenTimezoneInUsed(string sTimezoneID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DoorPassageTZ = @id OR DoorPsgHolidayTZ = @id", Params("@id", (sTimezoneID ?? string.Empty).Trim()))) > 0;
        }

        /// <summary>Removes the door open time zone (the name only tells the audit trail which).</summary>
        public static bool RemoveDoorOpenTimezone(int iTimezoneID, string sName)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id", Params("@id", iTimezoneID));
        }

        /// <summary>Renames the door open time zone.</summary>
        public static bool UpdatePermenantDoorOpenTimezoneName(string sTimezoneID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE permenantdooropentimezone SET Name = @name WHERE PermenantDoorOpenTimezone_ID = @id", Params("@name", (sName ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sTimezoneID)));
        }

        /// <summary>The door open time zone's row (Name, Description, Timezone, DateTimeStart, DateTimeEnd, ForceOpenClose, TimezoneType).</summary>
        public static DataTable GetPermenantDoorOpenTimezoneDetails(string sTimezoneID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id", Params("@id", clsCommon.ToInt(sTimezoneID)));
        }

        /// <summary>Stores one setting (a column of the time zone's row) of the door open time zone; false for a column it doesn't have.</summary>
        public static bool UpdatePermenantDoorOpenTimezoneSettings(string sTimezoneID, string sColumn, string sValue)
        {
            string sName = Array.Find(arrDoorOpenTimezoneColumns, c => string.Equals(c, sColumn, StringComparison.OrdinalIgnoreCase));
            if (sName == null)
                return false;
            return clsCommon.SQLUpdateCommand("UPDATE permenantdooropentimezone SET " + sName + " = @value WHERE PermenantDoorOpenTimezone_ID = @id", Params("@value", sValue ?? string.Empty, "@id", clsCommon.ToInt(sTimezoneID)));
        }

        /// <summary>The name of a door open time zone by its ID; empty when there is none.</summary>
        public static string GetDoorTimezoneNameByID(string sTimezoneID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Name FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id", Params("@id", clsCommon.ToInt(sTimezoneID))) ?? string.Empty;
        }

        /// <summary>The name of an access time zone by its ID; empty when there is none.</summary>
        public static string GetTimezoneNameByID(string sTimezoneID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Name FROM timezone WHERE TimeZoneID = @id", Params("@id", clsCommon.ToInt(sTimezoneID))) ?? string.Empty;
        }
        /// <summary>Writes an error to the log, naming the class of the object that met it.</summary>
        public static void WriteErrorLog(string strModule, object objSender, string strMethod, string strMsg)
        {
            WriteErrorLog(strModule, objSender == null ? string.Empty : objSender.GetType().Name, strMethod, strMsg);
        }
    }
}
