using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Users written to a door controller in one command.</summary>
        private const int ControllerBatchSize = 500;

        /// <summary>
        /// Rows of a door controller table (Name=Value fields joined by tabs) cut into commands of
        /// at most ControllerBatchSize rows, the rows of a command joined by CR LF.
        /// </summary>
        private static List<string> Controller_Batch(IEnumerable<string> rows)
        {
            List<string> batches = new List<string>();
            List<string> current = new List<string>();
            foreach (string row in rows)
            {
                current.Add(row);
                if (current.Count == ControllerBatchSize)
                {
                    batches.Add(string.Join("\r\n", current));
                    current.Clear();
                }
            }
            if (current.Count > 0)
                batches.Add(string.Join("\r\n", current));
            return batches;
        }

        /// <summary>The user table rows of the users: PIN, card, password, name and privilege.</summary>
        public static List<string> Controller_GetUserInfoFromDataTable(List<ObjUserInfo> users)
        {
            return Controller_Batch(users.Select(u => "Pin=" + u.sUserID + "\tCardNo=" + u.sCardNo + "\tPassword=" + u.sPassword
                + "\tName=" + u.sUsername + "\tSuperAuthorize=" + u.iPrivilege));
        }

        /// <summary>The user table rows that set the users' card numbers.</summary>
        public static List<string> Controller_GetCardNumberFromDataTable(List<ObjUserInfo> users)
        {
            return Controller_Batch(users.Select(u => "Pin=" + u.sUserID + "\tCardNo=" + u.sCardNo));
        }

        /// <summary>The fingerprint template rows (version 10) of the users, one a finger.</summary>
        public static List<string> Controller_GetUserFPFromDataTable(List<ObjUserInfo> users)
        {
            return Controller_Batch(users.Where(u => u.objFP10 != null)
                .SelectMany(u => u.objFP10.Select(fp => "Pin=" + u.sUserID + "\tFingerID=" + fp.idwFingerIndex + "\tValid=1\tTemplate=" + fp.sTmpData)));
        }

        /// <summary>The user authorization rows of the users: the doors they open in a time zone.</summary>
        public static List<string> Controller_GetUserAuthorizeFromDataTable(List<ObjUserInfo> users, string sDoors, int iTimeZone)
        {
            return Controller_Batch(users.Select(u => Controller_GetUserAuthorizeFromDataTable(u.sUserID, sDoors, iTimeZone)));
        }

        /// <summary>The user authorization row of one user.</summary>
        public static string Controller_GetUserAuthorizeFromDataTable(string sUserID, string sDoors, int iTimeZone)
        {
            return "Pin=" + sUserID + "\tAuthorizeTimezoneId=" + iTimeZone + "\tAuthorizeDoorId=" + sDoors;
        }

        /// <summary>The doors of an access group on a door controller as a user authorization names them: doors 1 to 4 as the bits 1, 2, 4 and 8, added up.</summary>
        public static string Controller_GetAccessGroupDoors(string accessGroupID, string deviceID)
        {
            using (DataTable dt = clsSQL.Access_GetAccessGroup_Device(accessGroupID, deviceID))
                return dt.Rows.Cast<DataRow>().Sum(r => 1 << (clsCommon.ToInt(r["DoorNo"]) - 1)).ToString();
        }

        /// <summary>The time zone table of every time zone.</summary>
        public static string Controller_GetAllTimeAccess()
        {
            using (DataTable dt = clsSQL.Access_GetTimeZone())
                return Controller_GetTimeZoneFromDataTable(dt);
        }

        /// <summary>The user table rows that clear the cards of the users of a removal table.</summary>
        public static List<string> Controller_RemoveCardNumberFromDataTable(DataTable dtUser)
        {
            string column = Controller_UserIDColumn(dtUser);
            return Controller_Batch(dtUser.Rows.Cast<DataRow>().Select(r => "Pin=" + r[column] + "\tCardNo="));
        }

        /// <summary>The user authorization conditions that remove the authorizations of the users of a removal table.</summary>
        public static List<string> Controller_DelUserAuthorizeFromDataTable_Batch(DataTable dtUser)
        {
            string column = Controller_UserIDColumn(dtUser);
            return Controller_Batch(dtUser.Rows.Cast<DataRow>().Select(r => "Pin=" + r[column]));
        }

        /// <summary>The user ID column of a removal table: the terminal's enroll number, or the UserID of a table of the database's users.</summary>
        private static string Controller_UserIDColumn(DataTable dtUser)
        {
            return dtUser.Columns.Contains(CommandCode.ColumnUserID) ? CommandCode.ColumnUserID : "UserID";
        }

    }
}
