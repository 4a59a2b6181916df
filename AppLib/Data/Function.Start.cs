using System;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>True when the password holds at least one letter and at least one digit.</summary>
        public static bool IsPasswordContainsAlphanumeric(string password)
        {
            return !string.IsNullOrEmpty(password) && password.Any(char.IsLetter) && password.Any(char.IsDigit);
        }

        /// <summary>
        /// True when the password (as stored in the history) is one of the system user's last
        /// <paramref name="lastCount"/> passwords.
        /// </summary>
        public static bool IsPasswordReuse(string systemUserID, string password, int lastCount)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT Password FROM systemuserpasswordhistory WHERE SystemUserID = @id ORDER BY CreatedOn DESC, HistoryID DESC",
                P("@id", clsCommon.ToInt(systemUserID))))
            {
                return dt.Rows.Cast<DataRow>().Take(lastCount).Any(r => r["Password"].ToString() == password);
            }
        }

        /// <summary>Records the password (as the history stores it) as the system user's newest one.</summary>
        public static bool AddPasswordHistory(string systemUserID, string password)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemuserpasswordhistory (SystemUserID, Password, CreatedOn) VALUES (@id, @pwd, @on)",
                P("@id", clsCommon.ToInt(systemUserID), "@pwd", password ?? string.Empty, "@on", DateTime.Now));
        }

        /// <summary>
        /// Records when the system user's password was changed: now while the password policy is
        /// on, none (the password never expires) while it is off.
        /// </summary>
        public static bool UpdateSystemUserPasswordUpdateOn(string systemUserID, bool policyEnabled)
        {
            return clsCommon.SQLUpdateCommand("UPDATE systemuser SET PasswordUpdateOn = @on WHERE SystemUserID = @id",
                P("@on", policyEnabled ? (object)DateTime.Now : DBNull.Value, "@id", clsCommon.ToInt(systemUserID)));
        }

        /// <summary>
        /// The days after which a system user's password expires (system setting
        /// PasswordExpiryDays); clsConst.FrequencyChangePassword_NoExpiry when it is not set.
        /// </summary>
        public static string IsSystemSettingPasswordPolicyEnabled()
        {
            string days = clsFuncs.GetSystemSettingsValue(clsConst.SystemSettingKey.PasswordExpiryDays).Trim();
            return days == string.Empty ? clsConst.FrequencyChangePassword_NoExpiry : days;
        }

        /// <summary>
        /// True when the system user's password is older than the expiry days: changed that many
        /// days ago or more, or never changed under the policy. No expiry days: false.
        /// </summary>
        public static bool IsSystemUserPasswordExpired(string systemUserID, string expiryDays)
        {
            int days = clsCommon.ToInt(expiryDays);
            if (days <= 0)
                return false;
            using (DataTable dt = clsCommon.SQLDataTable("SELECT PasswordUpdateOn FROM systemuser WHERE SystemUserID = @id", P("@id", clsCommon.ToInt(systemUserID))))
            {
                if (dt.Rows.Count == 0)
                    return false;
                object updatedOn = dt.Rows[0]["PasswordUpdateOn"];
                if (updatedOn == null || updatedOn == DBNull.Value)
                    return true;
                return clsCommon.ToDateTime(updatedOn).AddDays(days) <= DateTime.Now;
            }
        }

        /// <summary>Every device the server manages (each device's row).</summary>
        public static DataTable GetDeviceIngressusAll()
        {
            return clsCommon.SQLDataTable("SELECT * FROM device ORDER BY DeviceName");
        }
    }
}
