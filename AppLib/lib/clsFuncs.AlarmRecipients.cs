using System.Data;
using System.Net;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>How the events of a priority are announced: its sound, loop count, colour, e-mail and push flags, e-mail title and text.</summary>
        public static DataTable GetSystemEventPriorityDetails(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemeventpriority WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The e-mail title and text (EMAIL_TITLE, EMAIL_MSG, kept HTML-encoded) sent for the events of a priority.</summary>
        public static DataTable GetSystemEventPriorityEmailDetails(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT EMAIL_TITLE, EMAIL_MSG FROM systemeventpriority WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Stores the e-mail title and text (HTML-encoded) sent for the events of a priority.</summary>
        public static bool UpdateSystemEventPriorityEmailDetails(string sPriority, string sTitle, string sMessage)
        {
            return UpdateSystemEventPriority(sPriority, "EMAIL_TITLE", sTitle ?? string.Empty) &&
                   UpdateSystemEventPriority(sPriority, "EMAIL_MSG", WebUtility.HtmlEncode(sMessage ?? string.Empty));
        }

        /// <summary>Every e-mail recipient of the system's messages (RecipientID, Name, Email).</summary>
        public static DataTable GetAllSystemEventEmailRecipient()
        {
            return GetAllSystemEmail();
        }

        /// <summary>The recipients mailed for the events of a priority (RecipientID, Name, Email).</summary>
        public static DataTable GetSystemEventEmailRecipientByPriority(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT a.RecipientID, e.Name, e.Email FROM systemeventalarmemail a LEFT JOIN systememail e ON e.RecipientID = a.RecipientID" +
                                          " WHERE a.Priority = @priority ORDER BY e.Name", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Mails the events of a priority to a recipient.</summary>
        public static bool InsertSystemEventAlarmEmail(string sPriority, string sRecipientID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemeventalarmemail (Priority, RecipientID) VALUES (@priority, @recipient)",
                Params("@priority", clsCommon.ToInt(sPriority), "@recipient", clsCommon.ToInt(sRecipientID)));
        }

        /// <summary>Stops mailing the events of a priority to anyone (before its new recipients are stored).</summary>
        public static bool RemoveSystemEventAlarmEmail(string sPriority)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventalarmemail WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Sends a push notification of the events of a priority to a user.</summary>
        public static bool InsertSystemEventAlarmPushNotification(string sPriority, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemeventalarmpush (Priority, UserID) VALUES (@priority, @user)",
                Params("@priority", clsCommon.ToInt(sPriority), "@user", sUserID ?? string.Empty));
        }

        /// <summary>Stops push notifications of the events of a priority to anyone (before its new recipients are stored).</summary>
        public static bool RemoveSystemEventAlarmPushNotification(string sPriority)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventalarmpush WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The mail server settings the system's messages are sent through (system settings SMTPUsername, SMTPPassword, SMTPServer, SMTPPort, SMTPSSLRequired "1"/"0").</summary>
        public static void GetSystemEventEmailSMTP(ref string sUsername, ref string sPassword, ref string sServer, ref string sPort, ref string sSSLRequired)
        {
            using (DataTable dt = GetAllSystemSettings())
            {
                sUsername = GetDataTableValue_Settings(dt, "SMTPUsername");
                sPassword = GetDataTableValue_Settings(dt, "SMTPPassword");
                sServer = GetDataTableValue_Settings(dt, "SMTPServer");
                sPort = GetDataTableValue_Settings(dt, "SMTPPort");
                sSSLRequired = GetDataTableValue_Settings(dt, "SMTPSSLRequired");
            }
        }
    }
}
