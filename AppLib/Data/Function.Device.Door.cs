using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Stores whether the door open time zone forces its doors open (1) or closed (2).</summary>
        public static bool UpdatePermanentDoorForceOpenClose(string sTimezoneID, string sMode)
        {
            return clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(sTimezoneID, "ForceOpenClose", sMode);
        }

        /// <summary>
        /// The door open time zone's code (its name), name (its description) and option ("C" when it
        /// forces its doors closed, else "A"), under the columns the time zone panel reads.
        /// </summary>
        public static System.Data.DataTable GetPermenantDoorOpenTimezoneDetails(string sTimezoneID)
        {
            return clsCommon.SQLDataTable("SELECT PermenantDoorOpenTimezone_ID, Name AS HOLIDAY_TIMEZONE_CODE, Description AS HOLIDAY_TIMEZONE_NAME, " +
                "CASE WHEN ForceOpenClose = '2' THEN 'C' ELSE 'A' END AS TIMEZONE_OPTION FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id",
                P("@id", clsCommon.ToInt(sTimezoneID)));
        }
    }
}
