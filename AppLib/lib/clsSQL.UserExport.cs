using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The standard fields of the user export (ExportToFile's list, keys 1 to 33): the text of
        /// its header and what the user's record gives for it (nothing for the fields that only
        /// attendance records hold).
        /// </summary>
        internal static readonly string[][] UserExportFields =
        {
            new[] { "No.", "ROW_NUMBER() OVER (ORDER BY u.UserID)" }, new[] { "User ID", "u.UserID" }, new[] { "User Name", "u.Name" },
            new[] { "Group", "d.DepartmentName" }, new[] { "Date", null }, new[] { "Day", null }, new[] { "Time", null }, new[] { "Log Message", null },
            new[] { "Status", null }, new[] { "E-Code", "u.EmployeeID" }, new[] { "Terminal", null }, new[] { "Area", null }, new[] { "Reader", null },
            new[] { "IN/OUT", null }, new[] { "Earliest Time", null }, new[] { "Lastest Time", null }, new[] { "Duress", null }, new[] { "M&E", null },
            new[] { "Special Duty", null }, new[] { "Flex Time", null }, new[] { "Payment Rule", "i.PayClassID" }, new[] { "Flag", null },
            new[] { "Remarks", "u.Remark" }, new[] { "PIN", "u.UserID" }, new[] { "Match Type", "i.VerifyType" }, new[] { "E-Mail", "u.Email" },
            new[] { "Remaining Annual Leave", null }, new[] { "Remaining Medical Leave", null }, new[] { "Off Day Earned", null }, new[] { "Day Type", null },
            new[] { "Private flag", null }, new[] { "Attachment Path", null }, new[] { "Clock Time", null }
        };

        /// <summary>The column name that the user export gives a header.</summary>
        private static string UserExportName(string header)
        {
            return "`" + header.Replace(' ', '_').Replace("&", string.Empty).Replace("User_", string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// The chosen columns (comma-separated column names, "alias.column" allowed) of the listed
        /// users (comma-separated IDs, quoted or not), as the user export reads them; "USR_n" is
        /// the standard field n (1 to 33) or the user-defined field of that number in
        /// User_GetUserDefined's list (its users' column), under the name the export gives its
        /// header. The validity dates (From_Date, To_Date) and the record's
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
                    int n = field.Success ? int.Parse(field.Groups[1].Value) : 0, k = n - 34;
                    if (n >= 1 && n <= UserExportFields.Length)
                        cols[i] = (UserExportFields[n - 1][1] ?? "CAST(NULL AS CHAR)") + " AS " + UserExportName(clsFuncs.PopulateMultilangual(UserExportFields[n - 1][0]));
                    if (k < 0 || k >= fields.Rows.Count) continue;
                    cols[i] = "u." + Col(UserDefinedColumn(fields.Rows[k])) + " AS " + UserExportName(fields.Rows[k]["Header"].ToString());
                }
            return clsCommon.SQLDataTable("SELECT " + string.Join(", ", cols) + ", DATE_FORMAT(u.IssueDate, '%Y-%m-%d') AS From_Date, DATE_FORMAT(u.ExpiryDate, '%Y-%m-%d') AS To_Date, " +
                "CAST(NULL AS CHAR) AS USR_CreateDate, CAST(NULL AS CHAR) AS USR_LastEdit FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE u.UserID IN (" + InList(userIDs, p, "u") + ")", p);
        }

        /// <summary>The number of palm templates (bio type 8) of the listed users.</summary>
        public static int User_GetPalmTotalCount(string userIDs)
        {
            Dictionary<string, object> p = P("@type", 8);
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userbiotemplate WHERE bio_type = @type AND workcode IN (" + InList(userIDs, p, "u") + ")", p).ToInt();
        }
    }
}
