using System;
using System.Data;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The controllers' events of the period made with a card number (i, SoftwareCardNo,
        /// SoftwareUserName, DeviceSerialNo, ChannelNo, DateTime), with ValidCardNum "True" when a
        /// user holds that card.
        /// </summary>
        public static DataTable User_GetEventLog_UnregisterCardNo(DateTime dtFrom, DateTime dtTo)
        {
            return clsCommon.SQLDataTable("SELECT e.id AS i, e.cardno AS SoftwareCardNo, e.userid AS SoftwareUserName, d.SerialNo AS DeviceSerialNo, " +
                "COALESCE((SELECT MIN(o.DoorNo) FROM door o WHERE o.DeviceID = e.deviceid), 1) AS ChannelNo, e.eventtime AS DateTime, " +
                "CASE WHEN EXISTS (SELECT 1 FROM users u WHERE u.CardNo = e.cardno) THEN 'True' ELSE 'False' END AS ValidCardNum " +
                "FROM eventlog e LEFT JOIN device d ON d.DeviceID = e.deviceid WHERE e.cardno <> '' AND e.eventtime BETWEEN @from AND @to ORDER BY e.eventtime",
                P("@from", dtFrom, "@to", dtTo));
        }

        /// <summary>A user's record with the names the fingerprint verification reads (u_id, u_name).</summary>
        public static DataTable User_GetUserInfo_All(string sUserID)
        {
            return clsCommon.SQLDataTable("SELECT u.*, u.UserID AS u_id, u.Name AS u_name FROM users u WHERE u.UserID = @id", P("@id", sUserID));
        }

        /// <summary>The directory attributes that the import from Active Directory maps (DisplayName, Value).</summary>
        public static DataTable User_GetActiveDirectoryProperties()
        {
            return clsCommon.SQLDataTable("SELECT DisplayName, Value, IsRead FROM adproperty ORDER BY ID");
        }

        /// <summary>The attribute names that the import reads for each account (IsRead = iRead).</summary>
        public static string[] User_GetActiveDirectoryProperties(int iRead)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT Value FROM adproperty WHERE IsRead = @read ORDER BY ID", P("@read", iRead)))
                return dt.Rows.Cast<DataRow>().Select(r => r["Value"].ToString()).ToArray();
        }

        /// <summary>
        /// Applies a batch change to the listed users ('a','b',...): the two assignment lists the
        /// screen built (of the users' fields, as it writes them) and, when given, the new access
        /// group in place of their current ones.
        /// </summary>
        public static bool User_UpdateMultipleChange(string sUserList, string sSetFields, string sSetOtherFields, string sAccessGroup)
        {
            System.Collections.Generic.List<string> ids = AppLib.Data.Function.UserIDList(sUserList);
            if (ids.Count == 0)
                return false;
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            for (int i = 0; i < ids.Count; i++)
                parameters["@u" + i] = ids[i];
            string inList = string.Join(", ", parameters.Keys);
            string set = string.Join(", ", new[] { sSetFields, sSetOtherFields }.Select(f => (f ?? string.Empty).Trim().TrimEnd(',').Trim()).Where(f => f != string.Empty));
            bool ok = set == string.Empty || clsCommon.SQLUpdateCommand("UPDATE users SET " + set + " WHERE UserID IN (" + inList + ")", parameters);
            if (ok && !string.IsNullOrEmpty(sAccessGroup))
            {
                parameters["@group"] = sAccessGroup.ToInt();
                ok = clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID IN (" + inList + ")", parameters)
                    && clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_user (AccessGroupID, UserID) SELECT @group, UserID FROM users WHERE UserID IN (" + inList + ")", parameters);
            }
            return ok;
        }

        /// <summary>The number of face templates the user has (userface), as text.</summary>
        public static string User_CalcCountFace(string sUserID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userface WHERE UserID = @id", P("@id", sUserID)).ToInt().ToString();
        }

        /// <summary>
        /// The user's card as the card tab lists it: CardNumber, Attempt, DateInserted and
        /// DateInsertedTime (the issue date), DateIssued, Memo (the remark) and Terminated
        /// ("No Terminate Date" while the user is not terminated, else the suspension date).
        /// </summary>
        public static DataTable User_GetCardDisplay(string sUserID)
        {
            return clsCommon.SQLDataTable("SELECT CardNo AS CardNumber, 0 AS Attempt, IssueDate AS DateInserted, IssueDate AS DateInsertedTime, IssueDate AS DateIssued, Remark AS Memo, " +
                "CASE WHEN IsTerminated = '1' THEN COALESCE(SuspendedDate, '') ELSE 'No Terminate Date' END AS " + Col("Terminated") + " FROM users WHERE UserID = @id AND CardNo <> ''", P("@id", sUserID));
        }
    }
}
