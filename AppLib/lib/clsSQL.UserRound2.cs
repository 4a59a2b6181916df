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
    }
}
