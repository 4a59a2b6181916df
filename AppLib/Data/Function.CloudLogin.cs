using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The columns of cloudlogin that UpdateWebsterField / UpdateWelbeRixField may set.
        private static readonly HashSet<string> CloudLoginColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "sServer", "iPort", "URL", "adminUrl", "CompanyName", "username", "password", "token", "remark", "last_upload",
            "licenseKey", "version", "enabled", "softwareTypes", "appId", "Email", "txnId"
        };

        /// <summary>The stored login of one cloud service or server (a row of cloudlogin; none when it is not set up).</summary>
        private static DataTable GetCloudLogin(string name)
        {
            return clsCommon.SQLDataTable(
                "SELECT username, password, token, sServer, iPort, URL, adminUrl, sServer AS ip_address, URL AS s_URL_Address, sServer AS Domain_Hostname, " +
                "CompanyName, CompanyName AS user_company, password AS user_password, password AS WebsterPassword, Email, remark, last_upload, " +
                "licenseKey, licenseKey AS licence_key, version, enabled, softwareTypes, appId, txnId, port, UpdateInfoDatetime, LastLogID, password AS EncryptPwd, username AS userId, password AS userPass " +
                "FROM cloudlogin WHERE Name = @name", P("@name", name));
        }

        /// <summary>Stores (replaces) the login of one cloud service or server.</summary>
        private static bool SaveCloudLogin(string name, string server, string companyName, string username, string password, string remark)
        {
            clsCommon.SQLUpdateCommand("DELETE FROM cloudlogin WHERE Name = @name", P("@name", name));
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO cloudlogin (Name, sServer, CompanyName, username, password, remark) VALUES (@name, @server, @company, @user, @pwd, @remark)",
                P("@name", name, "@server", server, "@company", companyName, "@user", username, "@pwd", password, "@remark", remark));
        }

        /// <summary>Sets one column of a stored login, making the row when there is none; false for a column that is not kept.</summary>
        private static bool UpdateCloudLoginField(string name, string field, object value)
        {
            if (!CloudLoginColumns.Contains(field ?? string.Empty)) return false;
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM cloudlogin WHERE Name = @name", P("@name", name)).ToInt() == 0)
                clsCommon.SQLUpdateCommand("INSERT INTO cloudlogin (Name) VALUES (@name)", P("@name", name));
            return clsCommon.SQLUpdateCommand("UPDATE cloudlogin SET " + field + " = @value WHERE Name = @name", P("@value", value, "@name", name));
        }

        /// <summary>
        /// The login of a cloud service. The database upload asks for Ingress's: that is the
        /// reporting (PowerBI) login, which its settings page saves.
        /// </summary>
        public static DataTable GetWebsterInfo_login(WelbeRixCloudSolutions solution)
        {
            return GetCloudLogin((solution == WelbeRixCloudSolutions.Ingress ? WelbeRixCloudSolutions.PowerBI : solution).ToString());
        }

        /// <summary>The login of the time-attendance cloud service.</summary>
        public static DataTable GetWebsterInfo_login()
        {
            return GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance);
        }

        /// <summary>
        /// Stores the sign-in of a cloud service: user name and password, or (visitor
        /// management) the access token with an empty second value.
        /// </summary>
        public static bool UpdateWebsterInfo_login1(WelbeRixCloudSolutions solution, string userNameOrToken, string password)
        {
            string name = solution.ToString();
            if (string.IsNullOrEmpty(password) && (solution == WelbeRixCloudSolutions.VisitorManagement || solution == WelbeRixCloudSolutions.IUOB_LIVE))
                return UpdateCloudLoginField(name, "token", userNameOrToken);
            return UpdateCloudLoginField(name, "username", userNameOrToken) && UpdateCloudLoginField(name, "password", password);
        }

        /// <summary>Records when transactions were last downloaded from the time-attendance cloud (empty: now).</summary>
        public static bool UpdateWebsterInfo_LastDownloadLog(string lastDownload)
        {
            return UpdateCloudLoginField(WelbeRixCloudSolutions.TimeAttendance.ToString(), "last_upload",
                string.IsNullOrEmpty(lastDownload) ? clsCommon.GetCurrentDateTime() : lastDownload);
        }

        /// <summary>Sets one column of the Webster login.</summary>
        public static bool UpdateWebsterField(string field, string value)
        {
            return UpdateCloudLoginField("Webster", field, value);
        }

        /// <summary>Sets one column of the WelbeRix login.</summary>
        public static bool UpdateWelbeRixField(string field, string value)
        {
            return UpdateCloudLoginField("WelbeRix", field, value);
        }

        public static DataTable GetADMSLogin() { return GetCloudLogin("ADMS"); }

        public static bool SaveADMSLogin(string server, string companyId, string username, string password, string remark)
        {
            return SaveCloudLogin("ADMS", server, companyId, username, password, remark);
        }

        public static DataTable GetWDMSLogin() { return GetCloudLogin("WDMS"); }

        public static bool SaveWDMSLogin(string server, string companyName, string username, string password, string remark)
        {
            return SaveCloudLogin("WDMS", server, companyName, username, password, remark);
        }

        /// <summary>Stores the WDMS server, sign-in and the token it handed out.</summary>
        public static bool WDMSUpdateToken(string domainUrl, string username, string password, string token)
        {
            return UpdateCloudLoginField("WDMS", "sServer", domainUrl) && UpdateCloudLoginField("WDMS", "username", username)
                && UpdateCloudLoginField("WDMS", "password", password) && UpdateCloudLoginField("WDMS", "token", token);
        }

        public static DataTable GetWebsterLogin() { return GetCloudLogin("Webster"); }

        public static bool SaveWebsterLogin(string server, string companyName, string username, string password, string remark)
        {
            return SaveCloudLogin("Webster", server, companyName, username, password, remark);
        }

        public static DataTable GetWelbeRixLogin() { return GetCloudLogin("WelbeRix"); }

        public static bool SaveWelbeRixLogin(string username, string password)
        {
            return SaveCloudLogin("WelbeRix", string.Empty, string.Empty, username, password, string.Empty);
        }
    }
}
