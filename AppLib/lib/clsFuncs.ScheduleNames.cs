using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The name, or the name with the first free number after it ("Name (2)", "Name (3)", ...) when the name is taken.</summary>
        private static string GetFreeName(string sName, Func<string, bool> isTaken)
        {
            string sBase = (sName ?? string.Empty).Trim();
            string sFree = sBase;
            for (int i = 2; isTaken(sFree); i++)
                sFree = sBase + " (" + i + ")";
            return sFree;
        }

        /// <summary>The name for a new schedule: the given one, numbered when a schedule already has it.</summary>
        public static string Sche_CheckExistedName(string sName)
        {
            return GetFreeName(sName, clsSQL.Schedule_CheckNameExisted);
        }

        /// <summary>The name for a new roster: the given one, numbered when a roster already has it.</summary>
        public static string Roster_CheckExistedName(string sName)
        {
            return GetFreeName(sName, clsSQL.Roster_CheckNameExisted);
        }

        /// <summary>Removes a schedule with its settings and week days.</summary>
        public static bool RemoveSchedule(string sScheduleID)
        {
            return clsSQL.Schedule_Remove(sScheduleID);
        }

        /// <summary>The names of the time sets (first column), by name.</summary>
        public static DataTable GetAllTimesetName()
        {
            return clsCommon.SQLDataTable("SELECT Name, TimeSetID FROM timeset ORDER BY Name");
        }

        /// <summary>The name of a day type (workday, rest day, ...) by its code, for the attendance log; the code itself when there is no such day type.</summary>
        public static string GetCurrentDayTypeFromDayType(string sDayType)
        {
            string sName = clsCommon.SQLGetSingleRecord("SELECT Name FROM daytype WHERE DayTypeID = @id", Params("@id", clsCommon.ToInt(sDayType)));
            return sName == string.Empty || (sDayType ?? string.Empty).Trim() == string.Empty ? sDayType ?? string.Empty : sName;
        }
    }
}
