using System;
using System.Data;
using System.Threading.Tasks;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The access groups for the trees and the imports: ID and name (intGRP_ID,
        /// strGRP_Description; also DEPTID, DEPTNAME, ISUBGROUP 0 as the import matches them).
        /// Access groups belong to no department, so every role sees them all.
        /// </summary>
        public static DataTable Access_GetTreeView(string userRoleDepartment)
        {
            return clsCommon.SQLDataTable("SELECT AccessGroupID AS intGRP_ID, Name AS strGRP_Description, AccessGroupID AS DEPTID, Name AS DEPTNAME, 0 AS ISUBGROUP " +
                "FROM accessgroup ORDER BY Name");
        }

        /// <summary>Stores on the user how many fingerprints and faces are enrolled (after the user was synchronised).</summary>
        public static bool User_CalcTotalCountFPFace(string userID)
        {
            return clsFuncs.CountFPFaceUser(userID);
        }

        /// <summary>
        /// The users to send to devices: No (from 1), UserID, Name, LastName, Department (its
        /// name) and Username, by user ID.
        /// </summary>
        public static DataTable User_GetTransferList(int languageID, bool multilanguage)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.LastName, d.DepartmentName AS Department, u.Name AS Username, ROW_NUMBER() OVER (ORDER BY u.UserID) AS ID, u.Name AS Code, u.LastName AS Surname " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID ORDER BY u.UserID");
            dt.Columns.Add("No", typeof(int)).SetOrdinal(0);
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["No"] = i + 1;
            return dt;
        }

        /// <summary>Notes when the devices of a class number were last downloaded.</summary>
        public static Task<bool> Device_UpdateDownloadTime(object classNum, DateTime time)
        {
            return Task.Run(() => clsCommon.SQLUpdateCommand("UPDATE device SET LastDownloadTime = @time WHERE ClassNum = @class",
                P("@time", time, "@class", classNum.ToInt())));
        }
    }
}
