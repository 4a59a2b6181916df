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
        /// users (comma-separated IDs, quoted or not), as the user export reads them; "USR_n" is
        /// the user-defined field of that number in User_GetUserDefined's list (its users' column), under the name the
        /// export gives its header. The validity dates (From_Date, To_Date) and the record's
        /// creation and last edit (USR_CreateDate, USR_LastEdit; not kept), which the export
        /// reformats, come with them.
        /// </summary>
        public static DataTable User_Export(string userIDs, string columns)
        {
            List<string> cols = (columns ?? string.Empty).Split(',').Select(c => c.Trim()).Where(c => c != string.Empty).ToList();
            if (cols.Count == 0 || cols.Any(c => !Regex.IsMatch(c, @"^([\p{L}\p{Nd}_]+\.)?[\p{L}\p{Nd}_]+$")))
                return new DataTable();
            Dictionary<string, object> p = P();
            using (DataTable fields = User_GetUserDefined())
                for (int i = 0; i < cols.Count; i++)
                {
                    Match field = Regex.Match(cols[i], @"^USR_(\d+)$");
                    int k = field.Success ? int.Parse(field.Groups[1].Value) - 34 : -1;
                    if (k < 0 || k >= fields.Rows.Count) continue;
                    cols[i] = "u." + Col(UserDefinedColumn(fields.Rows[k])) + " AS `" +
                        fields.Rows[k]["Header"].ToString().Replace(' ', '_').Replace("&", string.Empty).Replace("User_", string.Empty).Replace("`", "``") + "`";
                }
            return clsCommon.SQLDataTable("SELECT " + string.Join(", ", cols) + ", DATE_FORMAT(u.IssueDate, '%Y-%m-%d') AS From_Date, DATE_FORMAT(u.ExpiryDate, '%Y-%m-%d') AS To_Date, " +
                "CAST(NULL AS CHAR) AS USR_CreateDate, CAST(NULL AS CHAR) AS USR_LastEdit FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")", p);
        }

        /// <summary>The number of palm templates (bio type 8) of the listed users.</summary>
        public static int User_GetPalmTotalCount(string userIDs)
        {
            Dictionary<string, object> p = P("@type", 8);
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userbiotemplate WHERE bio_type = @type AND workcode IN (" + InList(userIDs, p, "u") + ")", p).ToInt();
        }
    }
}
