using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The chosen columns (comma-separated column names, "alias.column" allowed) of the listed
        /// users (comma-separated IDs, quoted or not), as the user export reads them.
        /// </summary>
        public static DataTable User_Export(string userIDs, string columns)
        {
            List<string> cols = (columns ?? string.Empty).Split(',').Select(c => c.Trim()).Where(c => c != string.Empty).ToList();
            if (cols.Count == 0 || cols.Any(c => !Regex.IsMatch(c, @"^([\p{L}\p{Nd}_]+\.)?[\p{L}\p{Nd}_]+$")))
                return new DataTable();
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT " + string.Join(", ", cols) + " FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")", p);
        }

        /// <summary>The number of palm templates (bio type 8) of the listed users.</summary>
        public static int User_GetPalmTotalCount(string userIDs)
        {
            Dictionary<string, object> p = P("@type", 8);
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userbiotemplate WHERE bio_type = @type AND workcode IN (" + InList(userIDs, p, "u") + ")", p).ToInt();
        }
    }
}
