using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The user authorization rows of the table's users (UserID) for the doors in a time zone, in batches.</summary>
        public static List<string> Controller_GetUserAuthorizeFromDataTable_Batch(DataTable dtUsers, string sDoors, int iTimeZone)
        {
            return Controller_Batch(dtUsers.Rows.Cast<DataRow>().Select(dr => Controller_GetUserAuthorizeFromDataTable(dr["UserID"].ToString(), sDoors, iTimeZone)));
        }

        /// <summary>The time zone indexes (TimeZoneID) of the rows, joined with ':'.</summary>
        public static string Access_GetTZIndex_ByTimeSetID(DataRow[] timeZoneRows)
        {
            return string.Join(":", timeZoneRows.Select(dr => dr["TimeZoneID"].ToString()));
        }

        /// <summary>Who did it, on which computer: the remark of an audit trail line.</summary>
        public static string GetLogInfo()
        {
            return IngressLib.SystemSettings.SystemUserName + "@" + System.Environment.MachineName;
        }

        /// <summary>The characters a door controller takes in no user name (its field and line separators).</summary>
        public static string GetInvalidRegxString()
        {
            return "[\\t\\r\\n,=]";
        }
    }
}
