using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>All short messages for the terminals (row number, message ID, text, start and end, user type, and sType: '0' for the terminals' messages, '1' for the users').</summary>
        public static DataTable GetAllSMS()
        {
            return clsCommon.SQLDataTable("SELECT nNo, nSMSID, sSMSID, sSMS, sStartDate, sEndDate, nUserType, CASE WHEN nUserType = 1 THEN '0' ELSE '1' END AS sType FROM sms ORDER BY nNo");
        }

        /// <summary>The short messages for all users of the terminals (user type 1, as pnlSMS stores them).</summary>
        public static DataTable GetAllTerminalSMS()
        {
            return clsCommon.SQLDataTable("SELECT nNo, nSMSID, sSMSID, sSMS, sStartDate, sEndDate, nUserType FROM sms WHERE nUserType = 1 ORDER BY nNo");
        }

        /// <summary>The short messages for single users (user type other than 1); message ID and text also as ID and Msg.</summary>
        public static DataTable GetAllUserSMS()
        {
            return clsCommon.SQLDataTable("SELECT nNo, nSMSID, sSMSID, sSMS, sStartDate, sEndDate, nUserType, nSMSID AS ID, sSMS AS Msg FROM sms WHERE nUserType <> 1 ORDER BY nNo");
        }

        /// <summary>
        /// The terminals that can show short messages (the enabled devices) with their status, and
        /// their connection details also under the names the short-message and multimedia uploads
        /// read (ID, Name, InnerIP, TerminalType "TCP" for a network one, ActivationID: the DeviceID
        /// whose stored key is checked, ...).
        /// </summary>
        public static DataTable GetSMSTerminalList()
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceID AS ID, d.DeviceName AS Name, d.IPAddress AS InnerIP, d.SerialNo AS SerialNumber, d.ConnectionStatus AS DeviceStatus, " +
                "CASE WHEN d.CommMode = 0 THEN 'TCP' ELSE '' END AS TerminalType, '' AS SDKType, 0 AS PanelType, 0 AS BrandCode, '' AS BrandType, '0' AS CloudMode, " +
                "d.DeviceID AS ActivationID, d.Baudrate AS BaudiRate, d.CommKey AS Password, d.CommKey AS CommPassword, d.MachineNo AS MachineNumber, d.CommMode AS ConnectionType " +
                "FROM device d WHERE d.Enabled = 1 ORDER BY d.DeviceName");
        }

        /// <summary>Adds a short message (its ID, text, start, end and user type).</summary>
        public static bool InsertSMS(string sSMSID, string sSMS, string sStartDate, string sEndDate, object objUserType)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO sms (nSMSID, sSMSID, sSMS, sStartDate, sEndDate, nUserType) VALUES (@id, @sid, @text, @start, @end, @type)",
                Params("@id", clsCommon.ToInt(sSMSID), "@sid", sSMSID ?? string.Empty, "@text", sSMS ?? string.Empty, "@start", sStartDate ?? string.Empty,
                       "@end", sEndDate ?? string.Empty, "@type", clsCommon.ToInt(objUserType)));
        }

        /// <summary>Removes the short message with the message ID.</summary>
        public static bool RemoveSMS(string sSMSID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM sms WHERE nSMSID = @id", Params("@id", clsCommon.ToInt(sSMSID)));
        }

        /// <summary>Stores one field of the short message (its message ID given, as RemoveSMS takes it).</summary>
        public static bool UpdateSMSByID(string sNo, string sFieldName, string sValue)
        {
            return UpdateColumnByKey("sms", "nSMSID", clsCommon.ToInt(sNo), sFieldName, sValue);
        }

        /// <summary>Stores one date field of the short message (its message ID given).</summary>
        public static bool UpdateSMSDateByID(string sNo, string sFieldName, string sValue)
        {
            return UpdateSMSByID(sNo, sFieldName, sValue);
        }
    }
}
