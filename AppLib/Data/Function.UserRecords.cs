using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The genders a user's record takes (users.Gender holds M or F, empty for none), at the
        /// positions pnlUser's DisplayGender selects them by: F at 2, M (unmatched) at 0.
        /// </summary>
        public static List<Gender> List_GetGender()
        {
            return new List<Gender>
            {
                new Gender { id = "M", GenderName = clsFuncs.PopulateMultilangual("Male") },
                new Gender { id = string.Empty, GenderName = string.Empty },
                new Gender { id = "F", GenderName = clsFuncs.PopulateMultilangual("Female") }
            };
        }

        /// <summary>The genders offered by the batch change of users.</summary>
        public static List<Gender> List_GetGenderBatch()
        {
            return List_GetGender();
        }

        /// <summary>
        /// The users of the department panel: GroupID (department), OnlineID (user ID), Name,
        /// LastName, DepartmentNumber, CIPHCode (password), Suspend (Yes/No), FP9 / FP10 / PalmPrint
        /// (numbers of templates), AccessGroup, DutyRosterGroup, Usertype (privilege), StartDate /
        /// EndDate (issue / expiry), Card, Citizen (nationality), Status (marital status), WorkGroup
        /// (race) and the rest of each user's record.
        /// </summary>
        public static DataTable User_GetPanel()
        {
            return clsCommon.SQLDataTable("SELECT u.*, u.DepartmentID AS GroupID, u.UserID AS OnlineID, u.DepartmentID AS DepartmentNumber, u.Password AS CIPHCode, " +
                "CASE WHEN u.IsSuspended = 1 THEN 'Yes' ELSE 'No' END AS Suspend, (SELECT COUNT(*) FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 9) AS FP9, " +
                "(SELECT COUNT(*) FROM usertemplate t WHERE t.UserID = u.UserID AND t.Version = 10) AS FP10, (SELECT COUNT(*) FROM userbiotemplate b WHERE b.workcode = u.UserID AND b.bio_type = 8) AS PalmPrint, " +
                "(SELECT MIN(a.AccessGroupID) FROM accessgroup_user a WHERE a.UserID = u.UserID) AS AccessGroup, u.DutyGroup AS DutyRosterGroup, u.Privilege AS Usertype, " +
                "u.IssueDate AS StartDate, u.ExpiryDate AS EndDate, u.CardNo AS Card, u.Nationality AS Citizen, u.MaritalStatus AS Status, u.Race AS WorkGroup FROM users u ORDER BY u.UserID");
        }

        /// <summary>
        /// The employees of the PC fingerprint reader's screen (winOFIS) in a department (0: all),
        /// only those not terminated when bActive is set: Code, Employee_Name, Active_Status.
        /// </summary>
        public static DataTable User_OFIS(int iDepartmentID, bool bActive)
        {
            return clsCommon.SQLDataTable("SELECT UserID AS Code, Name AS Employee_Name, CASE WHEN IsTerminated = '1' THEN 'False' ELSE 'True' END AS Active_Status FROM users " +
                "WHERE (@dept = 0 OR DepartmentID = @dept) AND (@active = 0 OR IsTerminated <> '1') ORDER BY UserID",
                P("@dept", iDepartmentID, "@active", bActive ? 1 : 0));
        }

        /// <summary>
        /// The users that a batch change names (their IDs in a list: 'a','b',...), with the fields
        /// the change shows and logs: ID and Personnel_ID (the user ID), Department, Designation,
        /// Gender, Issue_Date, Expiry_Date, Suspended_Date, Pay_Rate, Pay_Type, Paid_Payroll (pay
        /// class), Privilege, Verify_Type, Access_Group_ID and GroupRosterName.
        /// </summary>
        public static DataTable User_GetMultipleChangeDisplay(string sUserList)
        {
            List<string> ids = UserIDList(sUserList);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < ids.Count; i++)
                parameters["@u" + i] = ids[i];
            string inList = ids.Count == 0 ? "''" : string.Join(", ", parameters.Keys);
            return clsCommon.SQLDataTable("SELECT u.UserID AS ID, u.UserID AS Personnel_ID, u.DepartmentID AS Department, u.Designation, u.Gender, u.IssueDate AS Issue_Date, " +
                "u.ExpiryDate AS Expiry_Date, u.SuspendedDate AS Suspended_Date, u.PayRate AS Pay_Rate, u.PayType AS Pay_Type, i.PayClassID AS Paid_Payroll, u.Privilege, " +
                "(SELECT v.Name FROM verify v WHERE v.VerifyID = i.VerifyType) AS Verify_Type, " +
                "(SELECT MIN(a.AccessGroupID) FROM accessgroup_user a WHERE a.UserID = u.UserID) AS Access_Group_ID, r.RosterName AS GroupRosterName " +
                "FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID LEFT JOIN roster r ON r.RosterID = u.DutyGroup WHERE u.UserID IN (" + inList + ")", parameters);
        }

        /// <summary>The user IDs of a list as the screens write it ('a','b',... or a,b,...).</summary>
        internal static List<string> UserIDList(string sUserList)
        {
            List<string> ids = new List<string>();
            foreach (string part in (sUserList ?? string.Empty).Split(','))
            {
                string id = part.Trim().Trim('(', ')').Trim().Trim('\'', '"');
                if (id != string.Empty)
                    ids.Add(id);
            }
            return ids;
        }

        /// <summary>
        /// The users to pick for an export to a file: UserID, UserName, FirstName, LastName,
        /// DepartmentName, DeptID; of one department (0: all). The users' records mark no visitor,
        /// so bVisitorGroup narrows nothing.
        /// </summary>
        public static DataTable User_GetTransferList(int iDepartmentID, bool bVisitorGroup)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name AS UserName, u.FirstName, u.LastName, d.DepartmentName, u.DepartmentID AS DeptID " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE (@dept = 0 OR u.DepartmentID = @dept) ORDER BY u.UserID",
                P("@dept", iDepartmentID));
        }

        /// <summary>
        /// The users as the cloud export lists them: DepartmentId, DepartmentName, FunCardID (card),
        /// Title (designation), FirstName, LastName, Gender (1 male), Email, TelephoneNo, JoinDate
        /// (issue date), LastUpdate, isValid and userIsValid (1: enabled, not terminated), EmployeeId.
        /// </summary>
        public static DataTable GetIngressUser_Cloud()
        {
            return CloudUsers(new List<string>());
        }

        /// <summary>The same, of the users of a list ('a','b',...).</summary>
        public static DataTable User_GetTransferList_Info_New(string sUserList)
        {
            List<string> ids = UserIDList(sUserList);
            return CloudUsers(ids.Count == 0 ? new List<string> { string.Empty } : ids);
        }

        private static DataTable CloudUsers(List<string> ids)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < ids.Count; i++)
                parameters["@u" + i] = ids[i];
            return clsCommon.SQLDataTable("SELECT u.DepartmentID AS DepartmentId, d.DepartmentName, u.CardNo AS FunCardID, u.Designation AS Title, u.FirstName, u.LastName, " +
                "CASE WHEN u.Gender = 'M' THEN '1' ELSE '0' END AS Gender, u.Email, u.Phone AS TelephoneNo, u.IssueDate AS JoinDate, i.LastUpdate, " +
                "CASE WHEN u.Enabled = 1 AND u.IsTerminated <> '1' THEN 1 ELSE 0 END AS isValid, CASE WHEN u.Enabled = 1 AND u.IsTerminated <> '1' THEN 1 ELSE 0 END AS userIsValid, u.UserID AS EmployeeId " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN userinfo i ON i.UserID = u.UserID" +
                (ids.Count == 0 ? "" : " WHERE u.UserID IN (" + string.Join(", ", parameters.Keys) + ")") + " ORDER BY u.UserID", parameters);
        }

        /// <summary>
        /// The values of a user's own fields (the list names them UD_name, UD_name2, ...): one row
        /// with a column of each, read from the users' column that holds the field of that name
        /// (empty when not set).
        /// </summary>
        public static DataTable User_GetOthers(string sUserID, string sFieldList)
        {
            DataTable dt = new DataTable();
            List<string> fields = (sFieldList ?? string.Empty).Split(',').Select(f => f.Trim()).Where(f => f != string.Empty).ToList();
            foreach (string field in fields)
                if (!dt.Columns.Contains(field))
                    dt.Columns.Add(field);
            DataRow row = dt.NewRow();
            using (DataTable defined = clsSQL.User_GetUserDefined())
            using (DataTable user = clsCommon.SQLDataTable("SELECT * FROM users WHERE UserID = @id", P("@id", sUserID)))
                foreach (string field in fields)
                {
                    string name = field.StartsWith("UD_") ? field.Substring(3) : field;
                    DataRow found = defined.Rows.Cast<DataRow>().FirstOrDefault(r => r["XTitle"].ToString() == name);
                    row[field] = found == null || user.Rows.Count == 0 ? string.Empty : user.Rows[0][clsSQL.UserDefinedColumn(found)].ToString();
                }
            dt.Rows.Add(row);
            return dt;
        }

        /// <summary>The verification types a user can take (VerifyID, Name).</summary>
        public static DataTable UserVerifyType_Get()
        {
            return clsCommon.SQLDataTable("SELECT VerifyID, Name FROM verify ORDER BY VerifyID");
        }

        /// <summary>
        /// Splits a user's face data into the templates that the WDMS server takes one by one. The
        /// data holds one template a line, as the terminal writes it (PIN=..\tFID=..\tSIZE=..\tVALID=..\tTMP=..);
        /// a line without those keys is one whole template.
        /// </summary>
        public static List<AppLib.Data.model.User_WDMS_Face_Model> WDMSFaceList(string sTmpData)
        {
            var list = new List<AppLib.Data.model.User_WDMS_Face_Model>();
            if (string.IsNullOrEmpty(sTmpData))
                return list;
            foreach (string line in sTmpData.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string part in line.Trim().Split('\t'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                        fields[part.Substring(0, eq).Trim().Replace("FACE ", "")] = part.Substring(eq + 1);
                }
                string tmp = fields.ContainsKey("TMP") ? fields["TMP"] : line.Trim();
                var face = new AppLib.Data.model.User_WDMS_Face_Model
                {
                    PIN = fields.ContainsKey("PIN") ? fields["PIN"] : string.Empty,
                    FID = fields.ContainsKey("FID") ? clsCommon.ToInt(fields["FID"]) : list.Count,
                    SIZE = fields.ContainsKey("SIZE") ? clsCommon.ToInt(fields["SIZE"]) : tmp.Length,
                    VALID = fields.ContainsKey("VALID") ? clsCommon.ToInt(fields["VALID"]) : 1,
                    TMP = tmp
                };
                face.sTemplateData = face.TMP;
                face.sTemplateId = face.FID.ToString();
                face.iTmpLength = face.SIZE.ToString();
                list.Add(face);
            }
            return list;
        }
    }
}
